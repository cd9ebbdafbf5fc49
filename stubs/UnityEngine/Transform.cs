// Stand-in for the Unity engine (the host program, not rebuilt): the transform hierarchy.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Enum for the reference space of Transform.Translate: World or Self.
    /// </summary>
    public enum Space { World, Self }

    public class Transform : Component
    {
        [SerializeField] private Vector3 m_LocalPosition;
        [SerializeField] private Quaternion m_LocalRotation = Quaternion.identity;
        [SerializeField] private Vector3 m_LocalScale = Vector3.one;
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
        public int childCount { get { return children.Count; } }

        public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.TransformPoint(localPosition); }
            set { localPosition = parent == null ? value : parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
            if (World.objects.Contains(gameObject)) World.Activate(gameObject);
        }

        public void LookAt(Transform target)
        {
            Vector3 dir = target.position - position;
            if (dir.sqrMagnitude > 0) rotation = Quaternion.LookRotation(dir, Vector3.up);
        }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.World ? translation : rotation * translation;
        }

        private Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parent == null ? v : parent.TransformPoint(v);
        }

        private Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(localRotation) * ((parent == null ? p : parent.InverseTransformPoint(p)) - localPosition);
            return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
        }

        private static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

        // Takes over an object's place in the hierarchy when a RectTransform replaces its Transform.
        internal void CopyFrom(Transform old)
        {
            m_LocalPosition = old.m_LocalPosition;
            m_LocalRotation = old.m_LocalRotation;
            m_LocalScale = old.m_LocalScale;
            parentTransform = old.parentTransform;
            if (parentTransform != null) parentTransform.children[parentTransform.children.IndexOf(old)] = this;
            foreach (Transform child in old.children)
            {
                child.parentTransform = this;
                children.Add(child);
            }
        }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// These are plain fields in this stub, so setting them changes nothing else. In Unity's
        /// RectTransform they are properties that move and resize the rectangle.
        /// </summary>
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta;
    }
}
