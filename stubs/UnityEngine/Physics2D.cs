// Stand-in for Unity's 2D colliders and Physics2D point queries (no simulation).
using System;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Plugins")]

namespace UnityEngine
{
    /// <summary>
    /// A 2D shape that point queries can hit.
    /// </summary>
    public class Collider2D : Behaviour
    {
        /// <summary>
        /// The shape's corners in world space.
        /// </summary>
        internal virtual Vector2[] WorldPoints()
        {
            return new Vector2[0];
        }

        /// <summary>
        /// True when the collider is enabled on an active object and the point lies inside it.
        /// </summary>
        public bool OverlapPoint(Vector2 point)
        {
            if (!enabled || !gameObject.activeInHierarchy) return false;
            Vector2[] poly = WorldPoints();
            bool inside = false;
            for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
            {
                if ((poly[i].y > point.y) != (poly[j].y > point.y) &&
                    point.x < (poly[j].x - poly[i].x) * (point.y - poly[i].y) / (poly[j].y - poly[i].y) + poly[i].x)
                {
                    inside = !inside;
                }
            }
            return inside;
        }

        /// <summary>
        /// The box around the shape's world points, at the object's z.
        /// </summary>
        public Bounds bounds
        {
            get
            {
                Vector2[] poly = WorldPoints();
                if (poly.Length == 0) return new Bounds(transform.position, Vector3.zero);
                Vector2 min = poly[0];
                Vector2 max = poly[0];
                foreach (Vector2 p in poly)
                {
                    min = new Vector2(Math.Min(min.x, p.x), Math.Min(min.y, p.y));
                    max = new Vector2(Math.Max(max.x, p.x), Math.Max(max.y, p.y));
                }
                var center = new Vector3((min.x + max.x) / 2, (min.y + max.y) / 2, transform.position.z);
                return new Bounds(center, new Vector3(max.x - min.x, max.y - min.y, 0));
            }
        }
    }

    /// <summary>
    /// A collider shaped by a polygon in the object's local space.
    /// </summary>
    public class PolygonCollider2D : Collider2D
    {
        /// <summary>
        /// The polygon's corners, local to the object (scaled and moved by its transform).
        /// </summary>
        public Vector2[] points { get; set; } = new Vector2[0];

        internal override Vector2[] WorldPoints()
        {
            Vector3 origin = transform.position;
            Vector3 scale = transform.lossyScale;
            var world = new Vector2[points.Length];
            for (int i = 0; i < points.Length; i++)
            {
                world[i] = new Vector2(origin.x + scale.x * points[i].x, origin.y + scale.y * points[i].y);
            }
            return world;
        }
    }

    /// <summary>
    /// Point queries against the colliders of active objects.
    /// </summary>
    public static class Physics2D
    {
        /// <summary>
        /// The enabled collider of an active object that contains the point and is nearest the camera (smallest
        /// z; the later made on a tie), or null.
        /// </summary>
        public static Collider2D OverlapPoint(Vector2 point)
        {
            Collider2D best = null;
            foreach (GameObject go in Host.Objects)
            {
                if (go.m_Destroyed) continue;
                foreach (Component c in go.m_Components)
                {
                    var col = c as Collider2D;
                    if ((object)col == null || !col.OverlapPoint(point)) continue;
                    if ((object)best == null || go.transform.position.z <= best.transform.position.z) best = col;
                }
            }
            return best;
        }
    }
}
