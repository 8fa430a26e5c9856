// The host: what the Unity player does around the game's scripts. It loads HomeScene, then reads
// one command a line from standard input and runs one frame after each; see README.md.
using System;
using Object = UnityEngine.Object;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Start();
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            try { Run(line); }
            catch (Exception e) { Console.WriteLine("Error: " + e); }
        }
    }

    /// <summary>Starts on an empty world: loads the first scene and runs its first frame.</summary>
    public static void Start()
    {
        Engine.Reset();
        SceneManager.sceneBuilder = Scenes.Build;
        Engine.Load("HomeScene");
        Engine.Step();
    }

    /// <summary>Carries out one command, then runs one frame unless the command ran frames or quit;
    /// a frame that loaded a scene is followed by that scene's first frame.</summary>
    public static void Run(string line)
    {
        string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        if (words[0] == "frames")
        {
            for (int i = int.Parse(words[1]); i > 0 && !Engine.quit; i--) Engine.Step();
            return;
        }
        if (words[0] == "key") Engine.KeyUp(Enum.Parse<KeyCode>(words[1]));
        else if (words[0] == "show") Show();
        else if (words[0] == "set" && words.Length >= 2) Set(words[1], words.Length == 3 ? words[2] : "");
        else if (words.Length >= 2) Press(words[0], words[1], words.Length == 3 ? words[2] : null);
        else Console.WriteLine("unknown command: " + line);
        if (!Engine.quit && Engine.Step()) Engine.Step();
    }

    /// <summary>The active object of that name, else one whose script has that class name.</summary>
    static GameObject Target(string name)
    {
        GameObject go = GameObject.Find(name)
            ?? Object.FindObjectsOfType<MonoBehaviour>().FirstOrDefault(b => b.GetType().Name == name)?.gameObject;
        if (go == null) Console.WriteLine("no active object " + name);
        return go;
    }

    /// <summary>A button, joystick or event trigger wired to METHOD on OBJECT.</summary>
    static void Press(string name, string method, string arg)
    {
        GameObject go = Target(name);
        if (go == null) return;
        if (Scenes.wiredButtons.TryGetValue(name + " " + method, out Button button) && button != null
            && !(button.gameObject.activeInHierarchy && button.interactable))
        {
            Console.WriteLine(button.name + (button.gameObject.activeInHierarchy ? " is not interactable" : " is not shown"));
            return;
        }
        MethodInfo handler = Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.gameObject == go)
            .SelectMany(b => b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            .FirstOrDefault(m => m.Name == method && m.GetParameters().Length == (arg == null ? 0 : 1));
        if (handler == null)
        {
            Console.WriteLine(name + " has no " + method + (arg == null ? "()" : "(arg)"));
            return;
        }
        go.SendMessage(method, arg == null ? null : Parse(arg, handler.GetParameters()[0].ParameterType));
    }

    static object Parse(string arg, Type type)
    {
        if (type == typeof(Vector2))
        {
            float[] xy = arg.Split(',').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
            return new Vector2(xy[0], xy[1]);
        }
        return type == typeof(string) ? arg : Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
    }

    /// <summary>The player changes a control: a toggle, a scrollbar, or a text field and Enter.</summary>
    static void Set(string name, string value)
    {
        GameObject go = Target(name);
        if (go == null) return;
        if (go.GetComponent<Toggle>() is Toggle toggle) toggle.isOn = bool.Parse(value);
        else if (go.GetComponent<Scrollbar>() is Scrollbar bar) bar.value = float.Parse(value, CultureInfo.InvariantCulture);
        else if (go.GetComponent<InputField>() is InputField field)
        {
            field.text = value;
            field.onEndEdit.Invoke(value);
        }
        else Console.WriteLine(name + " is no toggle, scrollbar or input field");
    }

    static void Show()
    {
        foreach (Component c in Object.FindObjectsOfType<Component>())
            if (Describe(c) is string value) Console.WriteLine("  " + c.name + ": " + value);
    }

    /// <summary>What the screen shows of a control, an image or a sprite; null for what it doesn't.</summary>
    static string Describe(Component c)
    {
        switch (c)
        {
            case Text t: return t.text;
            case Slider s: return s.value.ToString("0.00");
            case Scrollbar r: return r.value.ToString("0.00");
            case Toggle g: return g.isOn.ToString();
            case Button b: return b.interactable ? "button" : "button, not interactable";
            case InputField f: return f.text;
            case Image i when i.sprite != null || i.fillAmount < 1:
                return (i.sprite != null ? "image " + i.sprite.name : "image") + (i.fillAmount < 1 ? ", fill " + i.fillAmount.ToString("0.00") : "");
            case SpriteRenderer p when p.sprite != null:
                Vector3 at = p.transform.position;
                return "sprite " + p.sprite.name + (p.tag == "Untagged" ? "" : ", tag " + p.tag) + ", at " + at.x.ToString("0.00") + "," + at.y.ToString("0.00");
            default: return null;
        }
    }
}
