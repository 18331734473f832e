// Stand-in for Unity's Transform: hierarchy, position and scale (no rotation).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Position, scale and place in the hierarchy of a GameObject. A child's world position is
    /// its parent's world position plus the parent's world scale times its localPosition.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> m_Children = new List<Transform>();
        Transform m_Parent;
        Vector3 m_LocalPosition = Vector3.zero;
        Vector3 m_LocalScale = Vector3.one;

        internal Transform()
        {
        }

        /// <summary>
        /// The parent, or null for a root. Setting it keeps the world position, as in Unity.
        /// </summary>
        public Transform parent
        {
            get { return m_Parent; }
            set
            {
                if (ReferenceEquals(value, m_Parent)) return;
                for (Transform t = value; (object)t != null; t = t.m_Parent)
                {
                    if (ReferenceEquals(t, this)) return;
                }
                bool before = gameObject.activeInHierarchy;
                Vector3 world = position;
                if ((object)m_Parent != null) m_Parent.m_Children.Remove(this);
                m_Parent = value;
                if ((object)value != null) value.m_Children.Add(this);
                position = world;
                if (gameObject.activeInHierarchy != before) Host.ActiveChanged(gameObject);
            }
        }

        public Transform GetChild(int index)
        {
            return m_Children[index];
        }

        /// <summary>
        /// The direct child with that name ("a/b" goes down a path), or null.
        /// </summary>
        public Transform FindChild(string name)
        {
            Transform current = this;
            foreach (string part in name.Split('/'))
            {
                current = current.m_Children.Find(c => c.name == part);
                if ((object)current == null) return null;
            }
            return current;
        }

        public IEnumerator GetEnumerator()
        {
            return m_Children.ToArray().GetEnumerator();
        }

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        /// <summary>
        /// The scale in the world: the product of the scales up to the root.
        /// </summary>
        public Vector3 lossyScale
        {
            get { return (object)m_Parent == null ? m_LocalScale : Multiply(m_Parent.lossyScale, m_LocalScale); }
        }

        /// <summary>
        /// The position in the world.
        /// </summary>
        public Vector3 position
        {
            get
            {
                if ((object)m_Parent == null) return m_LocalPosition;
                Vector3 offset = Multiply(m_Parent.lossyScale, m_LocalPosition);
                Vector3 origin = m_Parent.position;
                return new Vector3(origin.x + offset.x, origin.y + offset.y, origin.z + offset.z);
            }
            set
            {
                if ((object)m_Parent == null)
                {
                    m_LocalPosition = value;
                    return;
                }
                Vector3 origin = m_Parent.position;
                Vector3 scale = m_Parent.lossyScale;
                m_LocalPosition = new Vector3(Divide(value.x - origin.x, scale.x),
                    Divide(value.y - origin.y, scale.y), Divide(value.z - origin.z, scale.z));
            }
        }

        /// <summary>
        /// The rotation in degrees; stored only.
        /// </summary>
        public Vector3 eulerAngles { get; set; }

        static Vector3 Multiply(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        static float Divide(float value, float scale)
        {
            return scale == 0 ? 0 : value / scale;
        }
    }
}
