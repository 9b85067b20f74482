// Stand-in for UnityEngine's Transform and RectTransform: the object tree and plain positions. Every
// GameObject of the stand-in carries a RectTransform, as the objects of a UI scene do. Positions add
// up along the tree; rotation and scale do not move children (there is no renderer to show them).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Links transforms into a tree; SetParent updates both sides of the link and the host's root
    /// list while keeping world position.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentTransform;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();

        internal Vector3 local = Vector3.zero;
        internal Vector3 scale = Vector3.one;
        internal Vector3 euler = Vector3.zero;

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        public Transform root
        {
            get { return parentTransform == null ? this : parentTransform.root; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Vector3 localPosition
        {
            get { return local; }
            set { local = value; }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? local : parentTransform.position + local; }
            set { local = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Vector3 localScale
        {
            get { return scale; }
            set { scale = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return euler; }
            set { euler = value; }
        }

        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            bool wasActive = gameObject.activeInHierarchy;
            if (parentTransform != null) parentTransform.children.Remove(this);
            else Player.RemoveRoot(gameObject);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
            else Player.AddRoot(gameObject);
            position = world;
            Player.ActiveChanged(gameObject, wasActive);
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public int GetSiblingIndex()
        {
            return parentTransform == null ? 0 : parentTransform.children.IndexOf(this);
        }

        /// <summary>Out-of-range indexes are clamped to the last place, as in Unity.</summary>
        public void SetSiblingIndex(int index)
        {
            // Unlike Unity, this changes nothing for a root object's order among the scene's
            // roots.
            if (parentTransform == null) return;
            List<Transform> siblings = parentTransform.children;
            siblings.Remove(this);
            siblings.Insert(Math.Max(0, Math.Min(index, siblings.Count)), this);
        }

        /// <summary>Finds a direct child by name.</summary>
        public Transform Find(string n)
        {
            // Unlike Unity, a name that contains slashes is not followed as a path.
            foreach (Transform child in children)
            {
                if (child.name == n) return child;
            }
            return null;
        }

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            // relativeTo is ignored and the angles are simply added, where Unity rotates in the
            // given space.
            euler = euler + eulers;
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            // point is ignored, so position never moves, unlike Unity.
            euler = euler + axis * angle;
        }

        public void Translate(Vector3 translation)
        {
            local = local + translation;
        }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            local = local + translation;
        }

        public IEnumerator GetEnumerator()
        {
            return new List<Transform>(children).GetEnumerator();
        }
    }

    public class RectTransform : Transform
    {
        internal Vector2 min = new Vector2(0.5f, 0.5f);
        internal Vector2 max = new Vector2(0.5f, 0.5f);
        internal Vector2 size = new Vector2(100f, 100f);

        /// <summary>The position against the anchors; here the local x and y.</summary>
        public Vector2 anchoredPosition
        {
            get { return new Vector2(local.x, local.y); }
            set { local = new Vector3(value.x, value.y, local.z); }
        }

        public Vector2 anchorMin
        {
            get { return min; }
            set { min = value; }
        }

        public Vector2 anchorMax
        {
            get { return max; }
            set { max = value; }
        }

        public Vector2 sizeDelta
        {
            get { return size; }
            set { size = value; }
        }
    }
}
