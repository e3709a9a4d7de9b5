// Stand-in for the Unity engine: Transform and RectTransform.
using System.Collections.Generic;

namespace UnityEngine
{
    // Rotation is kept but does not move children: the world position is the parent's position
    // plus the parent's scale times the local one.
    public class Transform : Component
    {
        [SerializeField] internal Vector3 m_LocalPosition;
        [SerializeField] internal Vector3 m_LocalEulerAngles;
        [SerializeField] internal Vector3 m_LocalScale = Vector3.one;
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();

        internal Transform() { }

        public Transform parent { get { return m_Parent; } }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == this || (p != null && p.IsChildOf(this))) return;
            GameObject go = gameObject;
            bool wasActive = go.activeInHierarchy;
            Vector3 worldPosition = position, worldScale = lossyScale, worldEuler = eulerAngles;
            Attach(p);
            if (worldPositionStays)
            {
                position = worldPosition;
                localScale = Divide(worldScale, p != null ? p.lossyScale : Vector3.one);
                eulerAngles = worldEuler;
            }
            bool nowActive = go.activeInHierarchy;
            if (!wasActive && nowActive) EngineLoop.Activate(go);
            else if (wasActive && !nowActive) EngineLoop.Deactivate(go);
        }

        // Moves this transform under p (last child) without touching local values or life cycle.
        internal void Attach(Transform p)
        {
            if (m_Parent != null) m_Parent.m_Children.Remove(this);
            m_Parent = p;
            if (p != null) p.m_Children.Add(this);
        }

        public int childCount { get { return m_Children.Count; } }

        public Transform GetChild(int index) { return m_Children[index]; }

        // A path of child names ("a/b"); inactive children are found too.
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in t.m_Children)
                {
                    if (child.name == part) { next = child; break; }
                }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        List<Transform> Siblings { get { return m_Parent != null ? m_Parent.m_Children : null; } }

        public void SetSiblingIndex(int index)
        {
            List<Transform> s = Siblings;
            if (s == null) return;
            s.Remove(this);
            s.Insert(Mathf.Clamp(index, 0, s.Count), this);
        }

        public bool IsChildOf(Transform p)
        {
            for (Transform t = this; t != null; t = t.m_Parent)
            {
                if (t == p) return true;
            }
            return false;
        }

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }

        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.position + Vector3.Scale(m_Parent.lossyScale, m_LocalPosition); }
            set { m_LocalPosition = m_Parent == null ? value : Divide(value - m_Parent.position, m_Parent.lossyScale); }
        }

        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

        public Vector3 lossyScale
        {
            get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
        }

        public Vector3 localEulerAngles
        {
            get { return m_LocalEulerAngles; }
            set { m_LocalEulerAngles = Wrap(value); }
        }

        public Vector3 eulerAngles
        {
            get { return m_Parent == null ? m_LocalEulerAngles : Wrap(m_Parent.eulerAngles + m_LocalEulerAngles); }
            set { m_LocalEulerAngles = Wrap(m_Parent == null ? value : value - m_Parent.eulerAngles); }
        }

        public void Rotate(Vector3 eulers) { localEulerAngles = m_LocalEulerAngles + eulers; }

        /// <summary>
        /// Adds straight to the local position; Unity's Translate moves along the object's own
        /// rotated axes in world units, so the two differ once the object or a parent is rotated or
        /// scaled.
        /// </summary>
        public void Translate(Vector3 translation) { m_LocalPosition += translation; }

        static Vector3 Wrap(Vector3 v)
        {
            return new Vector3(Mathf.Repeat(v.x, 360f), Mathf.Repeat(v.y, 360f), Mathf.Repeat(v.z, 360f));
        }

        internal static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
        }
    }

    // The rect is sizeDelta wide and high around the pivot.
    public sealed class RectTransform : Transform
    {
        [SerializeField] Vector2 m_SizeDelta = new Vector2(100f, 100f);
        [SerializeField] Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }

        public Vector2 pivot { get { return m_Pivot; } set { m_Pivot = value; } }

        public Rect rect
        {
            // With no anchors in this stub the rect's size is sizeDelta; in Unity that holds only
            // when the anchors meet at one point, otherwise the anchored span adds to it.
            get { return new Rect(-m_Pivot.x * m_SizeDelta.x, -m_Pivot.y * m_SizeDelta.y, m_SizeDelta.x, m_SizeDelta.y); }
        }
    }
}
