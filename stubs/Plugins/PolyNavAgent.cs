// Stand-in for the PolyNav plug-in's PolyNavAgent (straight-line movement, no path finding).
using System;
using UnityEngine;

/// <summary>
/// Walks its object in a straight line toward a goal at up to maxSpeed units a second, and reports
/// arrival through a callback. A goal inside an enabled PolyNavObstacle is refused.
/// </summary>
public class PolyNavAgent : MonoBehaviour
{
    /// <summary>
    /// Top speed in world units a second.
    /// </summary>
    public float maxSpeed = 3.5f;

    /// <summary>
    /// The last goal asked for.
    /// </summary>
    public Vector2 primeGoal;

    /// <summary>
    /// Unit direction of travel; zero when stopped.
    /// </summary>
    public Vector2 movingDirection { get; private set; }

    private bool moving;
    private Action<bool> reached;

    /// <summary>
    /// Starts walking to goal. The callback gets true on arrival, or false at once when the goal
    /// lies inside an enabled obstacle, in which case nothing moves.
    /// </summary>
    public void SetDestination(Vector2 goal, Action<bool> callback)
    {
        primeGoal = goal;
        if (IsBlocked(goal))
        {
            Stop();
            if (callback != null)
            {
                callback(false);
            }
            return;
        }
        moving = true;
        reached = callback;
        movingDirection = (goal - (Vector2)transform.position).normalized;
    }

    /// <summary>
    /// Ends the walk without calling back.
    /// </summary>
    public void Stop()
    {
        moving = false;
        reached = null;
        movingDirection = Vector2.zero;
    }

    private void Update()
    {
        if (!moving)
        {
            return;
        }
        Vector3 position = transform.position;
        Vector2 here = new Vector2(position.x, position.y);
        Vector2 offset = primeGoal - here;
        float step = maxSpeed * Time.deltaTime;
        if (offset.magnitude <= step)
        {
            transform.position = new Vector3(primeGoal.x, primeGoal.y, position.z);
            Action<bool> callback = reached;
            Stop();
            if (callback != null)
            {
                callback(true);
            }
            return;
        }
        movingDirection = offset.normalized;
        Vector2 next = here + movingDirection * step;
        transform.position = new Vector3(next.x, next.y, position.z);
    }

    private static bool IsBlocked(Vector2 point)
    {
        foreach (PolyNavObstacle obstacle in FindObjectsOfType<PolyNavObstacle>())
        {
            if (!obstacle.enabled)
            {
                continue;
            }
            Collider2D shape = obstacle.GetComponent<Collider2D>();
            if (shape != null && shape.OverlapPoint(point))
            {
                return true;
            }
        }
        return false;
    }
}
