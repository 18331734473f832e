// Stand-in for Unity's UnityEngine.Bounds.
namespace UnityEngine
{
    /// <summary>
    /// An axis-aligned box given by its centre and size.
    /// </summary>
    public struct Bounds
    {
        public Vector3 center;
        public Vector3 size;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            this.size = size;
        }

        /// <summary>
        /// Half the size.
        /// </summary>
        public Vector3 extents { get { return size * 0.5f; } }

        /// <summary>
        /// The corner with the smallest coordinates.
        /// </summary>
        public Vector3 min { get { return center - extents; } }

        /// <summary>
        /// The corner with the largest coordinates.
        /// </summary>
        public Vector3 max { get { return center + extents; } }
    }
}
