// Stand-in for Unity's UI packages (UnityEngine.Events, UnityEngine.UI, UnityEngine.EventSystems) and
// for TextMesh Pro (TMPro): the components hold their state; a click is a call of Button.onClick.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { foreach (var l in listeners.ToArray()) l(); }

        /// <summary>Instantiate's copy: a listener on a copied object is pointed at its copy.</summary>
        internal UnityEvent CopyFor(Func<object, object> copyOf)
        {
            // Listeners added with AddListener are copied here and pointed at the copied objects.
            // Unity's Instantiate keeps only persistent listeners set up in the Inspector and
            // drops runtime ones.
            var copy = (UnityEvent)Activator.CreateInstance(GetType());
            foreach (var l in listeners)
                copy.listeners.Add(copyOf(l.Target) is object target && target != l.Target ? (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), target, l.Method) : l);
            return copy;
        }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void Invoke(T0 arg0) { foreach (var l in listeners.ToArray()) l(arg0); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount = 1f;
        /// <summary>
        /// This does nothing in the stub. Unity's SetNativeSize resizes the RectTransform to the
        /// sprite's pixel size.
        /// </summary>
        public void SetNativeSize() { }
    }

    public struct SpriteState
    {
        public Sprite highlightedSprite, pressedSprite, disabledSprite;
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public bool interactable = true;
        public SpriteState spriteState;
    }

    public class ScrollRect : Behaviour
    {
        public RectTransform content;
    }

    public class GridLayoutGroup : Behaviour
    {
        public Vector2 spacing;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }
        public int pixelDragThreshold = 10;

        void OnEnable() { current = this; }

        /// <summary>Answers what the host set in Host.pointerOverUI.</summary>
        public bool IsPointerOverGameObject() { return Host.pointerOverUI; }
        public bool IsPointerOverGameObject(int pointerId) { return Host.pointerOverUI; }
    }
}

namespace TMPro
{
    using UnityEngine;

    public enum FontStyles { Normal = 0, Bold = 1 }
    public enum TextAlignmentOptions { Center = 514, MidlineLeft = 513, MidlineRight = 516 }

    public class TMP_FontAsset : ScriptableObject { }

    public class TMP_Text : Behaviour
    {
        public string text;
        public Color color = Color.white;
        public TMP_FontAsset font;
        public FontStyles fontStyle;
        public float fontSize = 36f;
        public TextAlignmentOptions alignment;
    }

    public class TextMeshProUGUI : TMP_Text { }
    public class TextMeshPro : TMP_Text { }
}
