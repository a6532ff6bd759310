// Stand-in for Unity's UI library and events (not the real ones): graphics keep their values,
// buttons invoke their listeners when the host presses them, nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        readonly List<(Object target, string method)> persistent = new List<(Object, string)>();

        public void AddListener(UnityAction call) => listeners.Add(call);
        /// <summary>A listener set on the scene or prefab: a method of a component, kept by copies.</summary>
        public void AddPersistentListener(Object target, string method) => persistent.Add((target, method));
        public void Invoke()
        {
            foreach (var (target, method) in persistent.ToArray())
                if (target) Host.Call(target, method, null, false);
            foreach (UnityAction call in listeners.ToArray()) call();
        }
        internal UnityEvent Copy(Dictionary<Object, Object> map)
        {
            var e = (UnityEvent)System.Activator.CreateInstance(GetType());
            foreach (var (target, method) in persistent)
                e.persistent.Add((map.TryGetValue(target, out Object t) ? t : target, method));
            return e;
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
    }

    public class Toggle : MonoBehaviour
    {
        public bool isOn;
    }

    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class InputField : MonoBehaviour
    {
        public UnityEvent onValueChange = new UnityEvent();
        string text_ = "";
        public string text
        {
            get => text_;
            set { if (text_ == value) return; text_ = value; onValueChange.Invoke(); }
        }
    }
}
