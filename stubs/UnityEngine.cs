// Stand-in for the Unity engine (UnityEngine): game objects and components with Unity's
// lifecycle, Instantiate/Destroy, the frame loop, 2D triggers, PlayerPrefs kept in a file, and the
// small value types the game's scripts use. Not Unity; only what the game, the host and the
// other stand-ins call. Engine is this stand-in's own face to the host: load, run frames, keys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        internal static int loading;
        public static bool quit;

        /// <summary>Replaces the scene now with the one the host builds for that name.</summary>
        public static void Load(string sceneName)
        {
            foreach (GameObject go in objects.Where(o => o.transform.parent == null && !o.keep).ToList())
                Object.DestroyNow(go);
            loading++;
            UnityEngine.SceneManagement.SceneManager.sceneBuilder(sceneName);
            loading--;
            foreach (GameObject go in objects.ToList()) Awaken(go);
        }

        /// <summary>Ends the world: every object, tween, invoke and pending load goes.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToList()) Object.DestroyNow(go);
            toDestroy.Clear();
            contacts.Clear();
            DG.Tweening.DOTween.active.Clear();
            UnityEngine.SceneManagement.SceneManager.pending = null;
            quit = false;
        }

        /// <summary>The player releases a key; Input.GetKeyUp sees it in the next frame.</summary>
        public static void KeyUp(KeyCode key) { Input.up.Add(key); }

        /// <summary>Runs one frame: Start, Update, due Invokes, tweens, triggers, destroys, a load.
        /// True when it loaded a scene.</summary>
        public static bool Step()
        {
            for (bool again = true; again;)
            {
                again = false;
                foreach (MonoBehaviour b in behaviours.ToList())
                    if (!b.started && b.live) { b.started = true; b.Call("Start"); again = true; }
            }
            foreach (MonoBehaviour b in behaviours.ToList())
                if (b.started && b.live) b.Call("Update");
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour b in behaviours.ToList()) b.RunInvokes();
            DG.Tweening.DOTween.Update(Time.deltaTime);
            Triggers();
            foreach (Object o in toDestroy.ToList()) Object.DestroyNow(o);
            toDestroy.Clear();
            Input.up.Clear();
            string next = UnityEngine.SceneManagement.SceneManager.pending;
            UnityEngine.SceneManagement.SceneManager.pending = null;
            if (next != null) Load(next);
            return next != null;
        }

        internal static void Awaken(GameObject go)
        {
            if (loading > 0 || !go.activeInHierarchy) return;
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
                if (!b.awoken) { b.awoken = true; b.Call("Awake"); }
            foreach (Transform child in go.transform.children.ToList()) Awaken(child.gameObject);
        }

        /// <summary>
        /// Unlike Unity's 2D physics, every enabled collider counts as a trigger without isTrigger
        /// or a Rigidbody2D. Each one is an axis-aligned box of its size, with scale and rotation
        /// ignored, and a CircleCollider2D is tested as that same box.
        /// </summary>
        static void Triggers()
        {
            var live = objects.Where(o => o.activeInHierarchy)
                .SelectMany(o => o.components.OfType<Collider2D>()).Where(c => c.enabled)
                .Select(c => (c, c.transform.position)).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    var (a, pa) = live[i];
                    var (b, pb) = live[j];
                    if (Math.Abs(pa.x - pb.x) * 2 < a.size.x + b.size.x && Math.Abs(pa.y - pb.y) * 2 < a.size.y + b.size.y)
                        now.Add((a, b));
                }
            foreach (var pair in now)
                Touch(pair, contacts.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            foreach (var pair in contacts.Where(p => !now.Contains(p)).ToList()) Touch(pair, "OnTriggerExit2D");
            contacts = now;
        }

        static void Touch((Collider2D a, Collider2D b) pair, string message)
        {
            Send(pair.a, message, pair.b);
            Send(pair.b, message, pair.a);
        }

        static void Send(Collider2D to, string message, Collider2D other)
        {
            if (to == null || other == null || !to.gameObject.activeInHierarchy) return;
            foreach (MonoBehaviour b in to.gameObject.components.OfType<MonoBehaviour>().ToList())
                b.Call(message, other);
        }
    }

    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string objectName;
        public virtual string name { get { return objectName; } set { objectName = value; } }

        /// <summary>As in Unity, a destroyed object equals null.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return base.Equals(other); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        public static T Instantiate<T>(T original) where T : Object { return Clone(original, null, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return Clone(original, parent, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Clone(original, null, (position, rotation));
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return Clone(original, parent, (position, rotation));
        }

        public static void Destroy(Object obj) { if (obj != null) Engine.toDestroy.Add(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.keep = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.objects.Where(o => o.activeInHierarchy)
                .SelectMany(o => o.components.Cast<Object>().Prepend(o)).OfType<T>().ToArray();
        }

        /// <summary>
        /// Unity sends OnDisable and OnDestroy to a behaviour that is destroyed; this stub sends
        /// neither, here or anywhere else, so cleanup written in those methods never runs.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            obj.destroyed = true;
            if (obj is Component c)
            {
                if (!c.gameObject.destroyed) c.gameObject.components.Remove(c);
                if (c is MonoBehaviour b) Engine.behaviours.Remove(b);
                return;
            }
            GameObject go = (GameObject)obj;
            foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
            foreach (Component comp in go.components) DestroyNow(comp);
            go.transform.parent = null;
            Engine.objects.Remove(go);
        }

        /// <summary>
        /// Copies the whole hierarchy with every component's fields; a field that points into the
        /// copied hierarchy points at the copy's part, anything else stays.
        /// </summary>
        static T Clone<T>(T original, Transform parent, (Vector3 position, Quaternion rotation)? place) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            Engine.loading++;
            GameObject copy = Copy(source, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component)
                    for (Type t = pair.Key.GetType(); t != typeof(Object); t = t.BaseType)
                        foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            if ((f.Attributes & FieldAttributes.NotSerialized) == 0) f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
            Engine.loading--;
            copy.transform.parent = parent;
            if (place != null)
            {
                copy.transform.position = place.Value.position;
                copy.transform.rotation = place.Value.rotation;
            }
            Engine.Awaken(copy);
            return (T)map[original];
        }

        static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, active = source.active };
            map[source] = go;
            foreach (Component c in source.components)
                map[c] = c is Transform && c.GetType() == typeof(Transform) ? go.transform : go.AddComponent(c.GetType());
            foreach (Transform child in source.transform.children)
                Copy(child.gameObject, map).transform.parent = go.transform;
            return go;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out Object mapped)) return mapped;
            // Only a generic list gets a fresh copy with its items remapped. An array field is
            // left pointing at the original's array, so the original and the clone share it,
            // whereas Unity gives the clone its own array.
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool active = true, keep, asset;
        public string tag = "Untagged";
        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }

        public GameObject(string name)
        {
            this.name = name;
            Attach(new Transform());
            Engine.objects.Add(this);
        }

        /// <summary>A prefab: an asset outside the scene that Instantiate copies.</summary>
        public static GameObject Prefab(string name)
        {
            var go = new GameObject(name) { asset = true };
            Engine.objects.Remove(go);
            return go;
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && !asset && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Unity sends OnEnable and OnDisable when the active state changes; this stub sends
        /// neither, and activating only calls Awake on behaviours that have not yet woken.
        /// </summary>
        public void SetActive(bool value)
        {
            active = value;
            if (value) Engine.Awaken(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            if (c is Transform t)
            {
                Transform old = transform;
                t.localPosition = old.localPosition;
                t.localScale = old.localScale;
                components.RemoveAt(0);
                components.Insert(0, t);
                t.gameObject = this;
                Transform parent = old.parent;
                old.parent = null;
                t.parent = parent;
                foreach (Transform child in old.children.ToList()) child.parent = t;
                return t;
            }
            Attach(c);
            if (c is MonoBehaviour b && !asset) Engine.behaviours.Add(b);
            Engine.Awaken(this);
            return c;
        }

        void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        /// <summary>
        /// Unity reports an error by default when no component has the method; this stub silently
        /// does nothing in that case.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
                if (value == null) b.Call(methodName); else b.Call(methodName, value);
        }
    }

    public class Component : Object
    {
        [field: NonSerialized] public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;
        [NonSerialized] readonly List<(string method, float due, float rate)> invokes = new List<(string, float, float)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal bool live { get { return enabled && awoken && gameObject.activeInHierarchy; } }

        public void Invoke(string methodName, float time) { invokes.Add((methodName, Time.time + time, -1)); }
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            invokes.Add((methodName, Time.time + time, repeatRate));
        }
        public void CancelInvoke() { invokes.Clear(); }
        public static void print(object message) { Debug.Log(message); }

        internal void RunInvokes()
        {
            if (destroyed || !gameObject.activeInHierarchy) return;
            foreach (var call in invokes.ToList())
            {
                if (call.due > Time.time + 0.0001f || !invokes.Remove(call)) continue;
                if (call.rate >= 0) invokes.Add((call.method, call.due + call.rate, call.rate));
                Call(call.method);
            }
        }

        /// <summary>Calls a method by name anywhere in the class chain, private ones included.</summary>
        internal void Call(string methodName, params object[] args)
        {
            var key = (GetType(), methodName, args.Length);
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                for (Type t = GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
                methods[key] = method;
            }
            if (method == null || destroyed) return;
            try { method.Invoke(this, args); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Throw(e.InnerException); }
        }
    }

    public class Transform : Component
    {
        [NonSerialized] Transform parentRef;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal float localAngle;

        /// <summary>Setting it links this transform under another and keeps its local values.</summary>
        public Transform parent
        {
            get { return parentRef; }
            set
            {
                parentRef?.children.Remove(this);
                parentRef = value;
                value?.children.Add(this);
            }
        }

        float angle { get { return localAngle + (parentRef == null ? 0 : parentRef.angle); } }

        public Vector3 position
        {
            // Parent scale plays no part here: Unity scales localPosition by the parents' scale
            // before placing it, while this stub only turns and offsets it.
            get { return parentRef == null ? localPosition : parentRef.position + Turn(localPosition, parentRef.angle); }
            set { localPosition = parentRef == null ? value : Turn(value - parentRef.position, -parentRef.angle); }
        }

        public Quaternion rotation
        {
            get { return new Quaternion { zAngle = angle }; }
            set { localAngle = value.zAngle - (parentRef == null ? 0 : parentRef.angle); }
        }

        public void Rotate(Vector3 eulers) { localAngle += eulers.z; }

        static Vector3 Turn(Vector3 v, float degrees)
        {
            float r = degrees * Mathf.Deg2Rad, cos = Mathf.Cos(r), sin = Mathf.Sin(r);
            return new Vector3(v.x * cos - v.y * sin, v.x * sin + v.y * cos, v.z);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    /// <summary>Art is a blank placeholder: a sprite is its name.</summary>
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class Collider2D : Behaviour
    {
        /// <summary>The box, centred on the object's world position, that triggers test.</summary>
        public Vector2 size = new Vector2(1, 1);
    }

    public class BoxCollider2D : Collider2D { }
    public class CircleCollider2D : Collider2D { }
    public class Rigidbody2D : Component { }

    public class ParticleSystem : Component
    {
        public void Play() { }
    }

    /// <summary>Sound is a blank placeholder: a clip is its name.</summary>
    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        /// <summary>
        /// Only prints the clip's name to the console; no sound is played.
        /// </summary>
        public void Play() { Console.WriteLine("sound: " + clip); }
    }

    public class HideInInspector : Attribute { }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public float sqrMagnitude { get { return x * x + y * y + z * z; } }
        public static float Distance(Vector3 a, Vector3 b) { return (float)Math.Sqrt((a - b).sqrMagnitude); }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
    }

    /// <summary>The game is 2D: a rotation is its angle about the z axis, in degrees.</summary>
    public struct Quaternion
    {
        internal float zAngle;
        public static Quaternion identity { get { return new Quaternion(); } }
        public static Quaternion Euler(Vector3 euler) { return new Quaternion { zAngle = euler.z }; }
        public static Quaternion AngleAxis(float angle, Vector3 axis) { return new Quaternion { zAngle = angle * axis.z }; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Deg2Rad = PI / 180f;
        public const float Rad2Deg = (float)(180 / Math.PI);
        public static float Abs(float f) { return Math.Abs(f); }
        public static float Clamp01(float value) { return Math.Clamp(value, 0f, 1f); }
        public static float Cos(float f) { return (float)Math.Cos(f); }
        public static float Sin(float f) { return (float)Math.Sin(f); }
        public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }

        /// <summary>Eases current towards target, critically damped, over about smoothTime.</summary>
        public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime)
        {
            float omega = 2f / smoothTime, x = omega * Time.deltaTime;
            float decay = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
            float change = current - target, temp = (currentVelocity + omega * change) * Time.deltaTime;
            currentVelocity = (currentVelocity - omega * temp) * decay;
            return target + (change + temp) * decay;
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) { return random.Next(min, max); }
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at one sixtieth of a second, where Unity measures each real frame; time advances
        /// by this amount only once per Engine.Step.
        /// </summary>
        public static float deltaTime { get { return 1 / 60f; } }
        internal static float time;
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
    }

    public enum RuntimePlatform { Android, IPhonePlayer, OSXPlayer, tvOS }

    public static class Application
    {
        /// <summary>
        /// Both platform and identifier are fixed values here; Unity reports the device the player
        /// actually runs on and the app's own identifier.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static string identifier { get { return "com.example.carbattle"; } }
        public static void Quit() { Engine.quit = true; }
    }

    public static class Handheld
    {
        public static void Vibrate() { Console.WriteLine("vibrate"); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
        }
    }

    /// <summary>Kept in PlayerPrefs.json in the working folder, so progress survives a restart.</summary>
    public static class PlayerPrefs
    {
        const string file = "PlayerPrefs.json";
        static Dictionary<string, string> prefs;

        static Dictionary<string, string> Prefs
        {
            get
            {
                return prefs ??= File.Exists(file)
                    ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file))
                    : new Dictionary<string, string>();
            }
        }

        /// <summary>
        /// Every set rewrites the whole file at once; Unity keeps changes in memory until
        /// PlayerPrefs.Save is called or the application quits.
        /// </summary>
        static void Set(string key, string value)
        {
            Prefs[key] = value;
            File.WriteAllText(file, JsonSerializer.Serialize(prefs));
        }

        public static int GetInt(string key, int defaultValue)
        {
            // All types share one string store, so a key written by SetFloat, such as 1.5, makes
            // int.Parse throw here. Unity's GetInt returns the default for a key of another type.
            return Prefs.TryGetValue(key, out string v) ? int.Parse(v) : defaultValue;
        }
        public static string GetString(string key, string defaultValue)
        {
            return Prefs.TryGetValue(key, out string v) ? v : defaultValue;
        }
        public static void SetInt(string key, int value) { Set(key, value.ToString()); }
        public static void SetFloat(string key, float value) { Set(key, value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, value); }

        public static void DeleteAll()
        {
            Prefs.Clear();
            File.Delete(file);
        }
    }

    /// <summary>
    /// A Java class reached through JNI; here the class is the stand-in of that name in this
    /// library, and calls go to its methods by name.
    /// </summary>
    public class AndroidJavaObject
    {
        internal readonly object target;
        internal AndroidJavaObject(object target) { this.target = target; }

        public void Call(string methodName, params object[] args) { Invoke(target, methodName, args); }
        public T Call<T>(string methodName, params object[] args) { return Wrap<T>(Invoke(target, methodName, args)); }
        public override string ToString() { return target.ToString(); }

        internal object Invoke(object on, string methodName, object[] args)
        {
            Type type = on as Type ?? on.GetType();
            object[] plain = args.Select(a => a is AndroidJavaObject j ? j.target : a).ToArray();
            // Methods are found by name alone. An overloaded name throws an ambiguity error, and a
            // missing one fails on null, unlike Unity, which resolves the Java method by its
            // signature.
            return type.GetMethod(methodName).Invoke(on is Type ? null : on, plain);
        }

        internal static T Wrap<T>(object value)
        {
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(value) : (T)value;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
            : base(typeof(AndroidJavaClass).Assembly.GetType(className) ?? throw new Exception("ClassNotFoundException: " + className)) { }

        public T CallStatic<T>(string methodName, params object[] args) { return Wrap<T>(Invoke(target, methodName, args)); }
        public T GetStatic<T>(string fieldName) { return Wrap<T>(((Type)target).GetField(fieldName).GetValue(null)); }
    }
}
