// Stand-in for UnityEngine.UI, UnityEngine.EventSystems, UnityEngine.Events,
// UnityEngine.Serialization and the editor's UnityEditor.Events: the UI components keep their values (Text its string, Image its sprite,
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
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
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

    [Serializable]
    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();
        // The calls a scene file holds, an object and its method's name: a clone's copy calls the clone.
        internal List<Object> persistentTargets = new List<Object>();
        internal List<string> persistentMethods = new List<string>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            for (int i = 0; i < persistentTargets.Count; i++) persistentTargets[i].GetType().GetMethod(persistentMethods[i]).Invoke(persistentTargets[i], null);
            foreach (UnityAction call in listeners.ToArray()) call();
        }
    }
}

namespace UnityEditor.Events
{
    /// <summary>The editor's way of adding a call to a scene file's event; the host's scene uses it for prefabs.</summary>
    public static class UnityEventTools
    {
        public static void AddPersistentListener(UnityEngine.Events.UnityEvent unityEvent, UnityEngine.Events.UnityAction call)
        {
            unityEvent.persistentTargets.Add((UnityEngine.Object)call.Target);
            unityEvent.persistentMethods.Add(call.Method.Name);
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
