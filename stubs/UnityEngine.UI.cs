// Stand-in for Unity's UI (UnityEngine.UI, with the UnityEvent it raises): the controls hold their
// values, and a control that the player changes raises its event. Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in listeners.ToArray()) call(arg0); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
        public float fillAmount = 1;
        public void SetNativeSize() { }
    }

    public class Slider : MonoBehaviour
    {
        float current;
        /// <summary>Kept between 0 and 1, as a slider with the default range keeps it.</summary>
        public float value { get { return current; } set { current = Mathf.Clamp01(value); } }
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Toggle : MonoBehaviour
    {
        bool on = true;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        /// <summary>Setting it to a new value raises onValueChanged, as a click on the toggle does.</summary>
        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class InputField : MonoBehaviour
    {
        public class SubmitEvent : UnityEvent<string> { }
        public string text = "";
        public SubmitEvent onEndEdit = new SubmitEvent();
        public void ActivateInputField() { }
    }

    public class Scrollbar : MonoBehaviour
    {
        public float value;
    }

    public class ScrollRect : MonoBehaviour { }
}
