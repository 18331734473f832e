/*
 * Moves a character with a navigation agent and keeps a facing angle that sets its animation
 * direction. WalkTo and Follow set one destination or a queue of points. Each point the agent
 * reaches, or that is less than one unit away, takes the next one from the queue, and the last
 * point switches to Turning. Turning rotates toward the requested facing, then runs the stored
 * arrival callback once before stopping. The Script methods wrap these calls as script events that
 * wait until the walker stops or faces the target.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class Walker : MonoBehaviour
{
    public enum States
    {
        Stopped,
        Walking,
        Turning
    }

    States state;
    public States State { get { return state; } set { state = value; } }
    [NonSerialized]
    public bool eightDir = true;

    /// <summary>
    /// The facing angle in degrees, kept between 0 and 360 by RotateTowards; above 180 counts as
    /// facing left.
    /// </summary>
    float currentAngle;
    Directions targetDirection;
    public Directions direction;

    PolyNavAgent navAgent;
    float currentMaxSpeed, originalMaxSpeed;

    Queue<Vector2> path;
    AnimationManager manager;
    Action arrived;

    public bool IsFacingLeft { get { return currentAngle > 180f; } }
    public bool Enabled { get { return enabled; } set { enabled = navAgent.enabled = value; } }
    public Vector2 Destination { get; private set; }
    public Vector3 ActualDestination { get { return navAgent.primeGoal; } }

    //Awake - Called when the script instance is being loaded.
	void Awake ()
    {
        navAgent = gameObject.GetComponent<PolyNavAgent>();
        manager = gameObject.GetComponent<AnimationManager>();
        SetDirection(direction);
	}	

    //Start
    void Start()
    {
        // Read in Start, so the agent's speed at that moment becomes the base speed that
        // UnmatchSpeed restores.
        originalMaxSpeed = currentMaxSpeed = navAgent.maxSpeed;
    }

    //Update
    void Update ()
    {
        if (state == States.Walking)
        {
            // With x and y swapped, Atan2 gives the angle from the up axis toward the right; for
            // example, moving right gives 90 degrees.
            RotateTowards(Mathf.Atan2(navAgent.movingDirection.x, navAgent.movingDirection.y) * 180f / Mathf.PI, 8f);
        }
        else if (state == States.Turning)
        {
            float angle = Util.AngleFromDirection(targetDirection);

            // Turning ends when no facing was asked for, or when the angle is within five degrees
            // of it.
            if (targetDirection == Directions.None || Util.AngleDistance(currentAngle, angle) < 5f)
            {
                FinalAction();
            }
            else
            {
                RotateTowards(angle, 6f);
            }
        }

        direction = Util.DirectionFromAngle(currentAngle, eightDir);

        // Speed scales with facing: 60% up or down and 80% on diagonals, so a base of 10 gives 6
        // vertically and 8 diagonally.
        navAgent.maxSpeed = direction == Directions.Up || direction == Directions.Down ? currentMaxSpeed * .6f :
                            direction == Directions.UpLeft || direction == Directions.UpRight || direction == Directions.DownLeft || direction == Directions.DownRight ? 
                                currentMaxSpeed * .8f : currentMaxSpeed;
    }

    void RotateTowards(float angle, float speed)
    {
        currentAngle = Mathf.LerpAngle(currentAngle, angle, speed * Time.deltaTime);

        // LerpAngle does not wrap its result, so the angle is wrapped back into 0 to 360 here.
        while (currentAngle < 0) 
        {
            currentAngle += 360;
        }

        while (currentAngle > 360)
        {
            currentAngle -= 360;
        }
    }

    void FinalAction()
    {
        state = States.Stopped;

        if (arrived != null) 
        { 
            // The callback is cleared before it runs, so it fires once and can start a new walk or
            // turn of its own.
            Action callback = arrived;
            arrived = null;
            if (callback != null) callback();
        }

        // If the callback set a new state, the agent keeps moving for it.
        if (state == States.Stopped)
        { 
            navAgent.Stop(); 
        }
    }

    public void SetDirection(Directions direction)
    {
        this.direction = targetDirection = direction;
        this.currentAngle = Util.AngleFromDirection(direction);
    }

    public void MatchSpeed(Walker target)
    {
        currentMaxSpeed = target.currentMaxSpeed;
    }

    public void UnmatchSpeed()
    {
        currentMaxSpeed = originalMaxSpeed;
    }

    public ScriptEvent ScriptedMatchSpeed(Walker target)
    {
        return ScriptEvent.Do(delegate { MatchSpeed(target); });
    }

    public ScriptEvent ScriptedUnmatchSpeed()
    {
        return ScriptEvent.Do(delegate { UnmatchSpeed(); });
    }

    public void WalkTo(Vector3 pos, Directions facing = Directions.None, Action arrived = null)
    {
        WalkTo(pos.x, pos.y, facing, arrived);
    }

    public void WalkTo(float x, float y, Directions facing = Directions.None, Action arrived = null)
    {
        if (manager != null)
        {
            manager.StopCustom();
        }

        state = States.Walking;
        targetDirection = facing;
        // A path left from an earlier Follow is dropped, so the walk ends at this point.
        path = null;

        SetDestination(new Vector2(x, y));

        this.arrived = null;
        // Setting null before adding drops any callback left from an earlier call.
        this.arrived += arrived;
    }

    public void Follow(Vector2[] path, Directions facing = Directions.None, Action arrived = null)
    {
        // An empty path is ignored, and the current state and callback stay as they were.
        if (path.Length == 0) return;

        state = States.Walking;
        targetDirection = facing;

        this.path = new Queue<Vector2>(path);
        SetDestination(this.path.Dequeue());

        this.arrived = null;
        this.arrived += arrived;
    }

    void SetDestination(Vector2 dest)
    {
        // A destination less than one unit away is treated as reached at once, so the walker goes
        // on to the next queued point, or straight to turning, and the agent is not asked to path.
        if (Vector2.Distance(new Vector2(transform.position.x, transform.position.y), dest) < 1f)
        {
            if (path != null && path.Count > 0)
            {
                SetDestination(path.Dequeue());
            }
            else
            {
                state = States.Turning;
            }
        }
        else
        {
            Destination = dest;

            // On success the agent moves on to the next queued point or to Turning; on failure the
            // walker stops and the arrival callback is not run.
            navAgent.SetDestination(Destination, delegate(bool success)
            {
                if (success)
                {
                    if (path != null && path.Count > 0)
                    {
                        SetDestination(path.Dequeue());
                    }
                    else
                    {
                        state = States.Turning;

                        if (manager != null)
                        {
                            manager.StopCustom();
                        }
                    }
                }
                else 
                {
                    state = States.Stopped;
                    Destination = transform.position;
                }
            });
        }
    }

    public void TurnTo(Directions facing, Action arrived = null)
    {
        if (manager != null)
        {
            manager.StopCustom();
        }

        navAgent.Stop();

        state = States.Turning;
        targetDirection = facing;

        this.arrived = null;
        this.arrived += arrived;
    }

    public void LookAt(Vector3 pos, Action finished = null)
    {
        LookAt(pos.x, pos.y, finished);
    }

    public void LookAt(float x, float y, Action finished = null)
    {
        navAgent.Stop();
        state = States.Turning;
        // The offset to the point becomes an angle, then one of eight directions, whatever
        // eightDir is set to.
        targetDirection =  Util.DirectionFromAngle(Util.AngleFromVector(
            new Vector2(x - transform.position.x, y - transform.position.y)), true);
        arrived = null;
        arrived += finished;
    }

    public void Stop()
    {
        navAgent.Stop();
        Destination = transform.position;
        state = States.Stopped;
    }

    public bool IsStopped()
    {
        return state == States.Stopped;
    }

    public ScriptEvent ScriptWalkTo(Transform transform, Directions facing = Directions.None, Action arrived = null)
    {
        return ScriptEvent.Do(delegate
        {
            WalkTo(transform.position.x, transform.position.y, facing, arrived);
        })
        .Until(delegate
        {
            // Waits until the walker stops, which happens after the final turn and callback, or
            // when the path fails.
            return state == States.Stopped;
        });
    }

    public ScriptEvent ScriptWalkTo(Vector3 pos, Directions facing = Directions.None, Action arrived = null)
    {
        return ScriptWalkTo(pos.x, pos.y, facing, arrived);
    }

    public ScriptEvent ScriptWalkTo(float x, float y, Directions facing = Directions.None, Action arrived = null)
    {
        return ScriptEvent.Do(delegate
        {
            WalkTo(x, y, facing, arrived);
        })
        .Until(delegate
        {
            return state == States.Stopped;
        });
    }

    public ScriptEvent ScriptTurnTo(Directions facing = Directions.None, Action arrived = null)
    {
        return ScriptEvent.Do(delegate
        {
            TurnTo(facing, arrived);
        })
        .Until(delegate
        {
            // Waits until the facing direction matches, not until the callback has finished.
            return facing == Directions.None || direction == facing;
        });
    }
}
