// Stand-in for UnityEngine.UI, UnityEngine.EventSystems, UnityEngine.Events and
// UnityEngine.Serialization: the UI components keep their values (Text its string, Image its sprite,
// the very instance assigned); a Button's onClick listeners run when the host clicks it; the drag
// and drop interfaces are dispatched by the host as Unity's EventSystem does.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public Sprite overrideSprite;
        public float fillAmount = 1f;

        public void SetNativeSize()
        {
        }
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [NonSerialized] public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public bool interactable = true;
    }

    public class ScrollRect : Behaviour
    {
    }

    public class GridLayoutGroup : Behaviour
    {
        public Vector2 cellSize = new Vector2(100f, 100f);
        public Vector2 spacing = Vector2.zero;
        public RectOffset padding = new RectOffset();
        public int constraintCount = 2;
    }

    public class CanvasGroup : Behaviour
    {
        public bool blocksRaycasts = true;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        internal PointerEventData(GameObject dragged)
        {
            pointerDrag = dragged;
        }

        /// <summary>The object being dragged; a handler sets it to null to cancel the drag.</summary>
        public GameObject pointerDrag { get; set; }

        public Vector2 position { get; set; }
    }

    public interface IBeginDragHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public interface IDropHandler
    {
        void OnDrop(PointerEventData eventData);
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class FormerlySerializedAsAttribute : Attribute
    {
        public FormerlySerializedAsAttribute(string oldName)
        {
        }
    }
}
