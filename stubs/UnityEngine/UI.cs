// Stand-in for the Unity engine (UnityEngine.UI, .EventSystems, .Events): UI components as plain data, no drawing.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public enum PersistentListenerMode { Void, Object, Int, Float, String, Bool }

    /// <summary>One inspector-made listener: a method on a target object, with at most one fixed argument.</summary>
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public PersistentListenerMode mode = PersistentListenerMode.Void;
        public Object objectArgument;
        public int intArgument;
        public float floatArgument;
        public string stringArgument;
        public bool boolArgument;

        internal void Invoke()
        {
            if (target == null || string.IsNullOrEmpty(methodName)) return;
            var (arg, argType) = mode switch
            {
                PersistentListenerMode.Object => ((object)objectArgument, typeof(Object)), PersistentListenerMode.Int => (intArgument, typeof(int)),
                PersistentListenerMode.Float => (floatArgument, typeof(float)), PersistentListenerMode.String => (stringArgument, typeof(string)),
                PersistentListenerMode.Bool => (boolArgument, typeof(bool)), _ => (null, null)
            };
            for (Type t = target.GetType(); t != null; t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != methodName) continue;
                    var ps = m.GetParameters();
                    if (argType == null ? ps.Length == 0 : ps.Length == 1 && (ps[0].ParameterType == argType
                        || argType == typeof(Object) && argType.IsAssignableFrom(ps[0].ParameterType) && (arg == null || ps[0].ParameterType.IsInstanceOfType(arg))))
                    {
                        m.Invoke(target, argType == null ? null : new[] { arg });
                        return;
                    }
                }
            throw new MissingMethodException(target.GetType().Name, methodName);
        }
    }

    /// <summary>Persistent (inspector) listeners are serialized and run first; runtime ones are not copied.</summary>
    [Serializable]
    public class UnityEvent
    {
        [SerializeField] List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        [NonSerialized] List<UnityAction> runtime;
        List<UnityAction> Runtime => runtime ??= new List<UnityAction>();

        public void AddListener(UnityAction call) => Runtime.Add(call);
        public void RemoveAllListeners() => Runtime.Clear();

        /// <summary>Wires a method of target as a scene's inspector does; argument is an int, float, string, bool, Object or null.</summary>
        public void AddPersistentListener(Object target, string methodName, object argument = null)
        {
            var c = new PersistentCall { target = target, methodName = methodName };
            switch (argument)
            {
                case null: break;
                case int i: c.mode = PersistentListenerMode.Int; c.intArgument = i; break;
                case float f: c.mode = PersistentListenerMode.Float; c.floatArgument = f; break;
                case string s: c.mode = PersistentListenerMode.String; c.stringArgument = s; break;
                case bool b: c.mode = PersistentListenerMode.Bool; c.boolArgument = b; break;
                case Object o: c.mode = PersistentListenerMode.Object; c.objectArgument = o; break;
                default: throw new ArgumentException("unsupported argument type " + argument.GetType().Name);
            }
            (m_PersistentCalls ??= new List<PersistentCall>()).Add(c);
        }

        public void Invoke()
        {
            if (m_PersistentCalls != null) foreach (var c in m_PersistentCalls.ToArray()) c.Invoke();
            foreach (var a in Runtime.ToArray()) a();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour { }

    public class BaseEventData
    {
        /// <summary>
        /// The eventSystem argument is dropped here, unlike Unity, whose BaseEventData keeps it for
        /// its input module and selection.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position { get; set; }
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] bool m_RaycastTarget = true;
        public Color color { get => m_Color; set => m_Color = value; }
        public bool raycastTarget { get => m_RaycastTarget; set => m_RaycastTarget = value; }
    }

    public class Text : Graphic
    {
        [SerializeField] string m_Text = "";
        [SerializeField] FontStyle m_FontStyle;
        /// <summary>Null reads back as "", as in Unity.</summary>
        public string text { get => m_Text; set => m_Text = value ?? ""; }
        public FontStyle fontStyle { get => m_FontStyle; set => m_FontStyle = value; }
    }

    public class Image : Graphic
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1f;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
    }

    public class Selectable : MonoBehaviour
    {
        [SerializeField] bool m_Interactable = true;
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick => m_OnClick;
    }

    /// <summary>value stays within 0..maxValue, re-clamped when the maximum changes.</summary>
    public class Slider : Selectable
    {
        [SerializeField] float m_MaxValue = 1f;
        [SerializeField] float m_Value;
        public float maxValue { get => m_MaxValue; set { m_MaxValue = value; this.value = m_Value; } }
        /// <summary>
        /// Setting value fires no event here, unlike Unity, whose Slider invokes onValueChanged
        /// when the value changes.
        /// </summary>
        public float value { get => m_Value; set => m_Value = Mathf.Clamp(value, 0f, m_MaxValue); }
    }

    public class InputField : Selectable
    {
        [SerializeField] string m_Text = "";
        public string text { get => m_Text; set => m_Text = value ?? ""; }
    }

    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;
    }

    public class Outline : MonoBehaviour { }

    public class Canvas : Behaviour { }

    /// <summary>Hits every active, enabled raycast-target Graphic under this object whose screen rectangle (its RectTransform's
    /// rect around its position, scaled; 100x100 for a plain Transform; rotation ignored) holds the point, topmost first.</summary>
    public class GraphicRaycaster : MonoBehaviour
    {
        public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            var hits = new List<RaycastResult>();
            foreach (var g in GetComponentsInChildren<Graphic>())
            {
                if (!g.enabled || !g.gameObject.activeInHierarchy || !g.raycastTarget) continue;
                Transform t = g.transform;
                Rect r = t is RectTransform rt ? rt.rect : new Rect(-50, -50, 100, 100);
                Vector3 s = t.lossyScale, p = t.position;
                if (new Rect(p.x + r.x * s.x, p.y + r.y * s.y, r.width * s.x, r.height * s.y).Contains(eventData.position))
                    hits.Add(new RaycastResult { gameObject = g.gameObject });
            }
            hits.Reverse();
            resultAppendList.AddRange(hits);
        }
    }
}
