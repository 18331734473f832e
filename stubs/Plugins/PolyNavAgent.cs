// Stand-in for the PolyNav plug-in's PolyNavAgent (shortest path around enabled obstacles' corners).
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Walks its object toward a goal at up to maxSpeed units a second along the shortest path around the
/// enabled PolyNavObstacles (through their corners, moved a little outward), and reports arrival
/// through a callback. An obstacle that holds the object does not block it; a goal inside an enabled
/// obstacle, or walled off by them, is refused.
/// </summary>
public class PolyNavAgent : MonoBehaviour
{
    /// <summary>
    /// How far outside an obstacle's corner the path turns, in world units.
    /// </summary>
    private const float Clearance = 1f;

    /// <summary>
    /// Top speed in world units a second.
    /// </summary>
    public float maxSpeed = 3.5f;

    /// <summary>
    /// The last goal asked for.
    /// </summary>
    public Vector2 primeGoal;

    /// <summary>
    /// Unit direction of the current leg; zero when stopped.
    /// </summary>
    public Vector2 movingDirection { get; private set; }

    private readonly Queue<Vector2> legs = new Queue<Vector2>();
    private Action<bool> reached;

    /// <summary>
    /// Starts walking to goal. The callback gets true on arrival, or false at once when the goal
    /// lies inside an enabled obstacle or they wall it off, in which case nothing moves.
    /// </summary>
    public void SetDestination(Vector2 goal, Action<bool> callback)
    {
        primeGoal = goal;
        Stop();
        List<Vector2> path = FindPath(transform.position, goal);
        if (path == null)
        {
            if (callback != null)
            {
                callback(false);
            }
            return;
        }
        foreach (Vector2 point in path)
        {
            legs.Enqueue(point);
        }
        reached = callback;
        movingDirection = (legs.Peek() - (Vector2)transform.position).normalized;
    }

    /// <summary>
    /// Ends the walk without calling back.
    /// </summary>
    public void Stop()
    {
        legs.Clear();
        reached = null;
        movingDirection = Vector2.zero;
    }

    private void Update()
    {
        if (legs.Count == 0)
        {
            return;
        }
        Vector3 position = transform.position;
        Vector2 here = new Vector2(position.x, position.y);
        Vector2 corner = legs.Peek();
        Vector2 offset = corner - here;
        float step = maxSpeed * Time.deltaTime;
        if (offset.magnitude > step)
        {
            movingDirection = offset.normalized;
            Vector2 next = here + movingDirection * step;
            transform.position = new Vector3(next.x, next.y, position.z);
            return;
        }
        transform.position = new Vector3(corner.x, corner.y, position.z);
        legs.Dequeue();
        if (legs.Count > 0)
        {
            movingDirection = (legs.Peek() - corner).normalized;
            return;
        }
        Action<bool> callback = reached;
        Stop();
        if (callback != null)
        {
            callback(true);
        }
    }

    /// <summary>
    /// The points to pass from start to goal (goal last) on the shortest path over start, goal and the
    /// corners of the enabled obstacles that don't hold start; null when the goal lies inside an
    /// enabled obstacle or no path reaches it.
    /// </summary>
    private static List<Vector2> FindPath(Vector2 start, Vector2 goal)
    {
        var walls = new List<Collider2D>();
        var nodes = new List<Vector2> { start, goal };
        foreach (PolyNavObstacle obstacle in FindObjectsOfType<PolyNavObstacle>())
        {
            Collider2D shape = obstacle.enabled ? obstacle.GetComponent<Collider2D>() : null;
            if (shape == null || !shape.enabled)
            {
                continue;
            }
            if (shape.OverlapPoint(goal))
            {
                return null;
            }
            if (!shape.OverlapPoint(start))
            {
                walls.Add(shape);
            }
        }
        foreach (Collider2D wall in walls)
        {
            Vector2[] corners = wall.WorldPoints();
            for (int i = 0; i < corners.Length; i++)
            {
                Vector2 corner = corners[i];
                Vector2 before = corners[(i + corners.Length - 1) % corners.Length];
                Vector2 after = corners[(i + 1) % corners.Length];
                Vector2 outward = ((corner - before).normalized + (corner - after).normalized).normalized;
                Vector2 node = corner + outward * Clearance;
                if (outward != Vector2.zero && !walls.Exists(w => w.OverlapPoint(node)))
                {
                    nodes.Add(node);
                }
            }
        }

        // Dijkstra from start (node 0) to goal (node 1).
        var distance = new float[nodes.Count];
        var previous = new int[nodes.Count];
        var done = new bool[nodes.Count];
        for (int i = 1; i < nodes.Count; i++)
        {
            distance[i] = float.PositiveInfinity;
        }
        while (!done[1])
        {
            int current = -1;
            for (int i = 0; i < nodes.Count; i++)
            {
                if (!done[i] && (current < 0 || distance[i] < distance[current]))
                {
                    current = i;
                }
            }
            if (float.IsPositiveInfinity(distance[current]))
            {
                return null;
            }
            done[current] = true;
            for (int i = 0; i < nodes.Count; i++)
            {
                float through = distance[current] + Vector2.Distance(nodes[current], nodes[i]);
                if (!done[i] && through < distance[i] && IsClear(walls, nodes[current], nodes[i]))
                {
                    distance[i] = through;
                    previous[i] = current;
                }
            }
        }
        var path = new List<Vector2>();
        for (int i = 1; i != 0; i = previous[i])
        {
            path.Insert(0, nodes[i]);
        }
        return path;
    }

    /// <summary>
    /// True when the segment from a to b crosses no wall's edge and its midpoint lies in no wall.
    /// </summary>
    private static bool IsClear(List<Collider2D> walls, Vector2 a, Vector2 b)
    {
        foreach (Collider2D wall in walls)
        {
            if (wall.OverlapPoint((a + b) / 2))
            {
                return false;
            }
            Vector2[] corners = wall.WorldPoints();
            for (int i = 0, j = corners.Length - 1; i < corners.Length; j = i++)
            {
                if (Side(a, b, corners[i]) * Side(a, b, corners[j]) < 0 &&
                    Side(corners[i], corners[j], a) * Side(corners[i], corners[j], b) < 0)
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Positive when p lies left of the line from a to b, negative right of it, zero on it.
    /// </summary>
    private static float Side(Vector2 a, Vector2 b, Vector2 p)
    {
        return (b.x - a.x) * (p.y - a.y) - (b.y - a.y) * (p.x - a.x);
    }
}
