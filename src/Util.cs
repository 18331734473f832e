/*
 * Static helpers shared across the game. Directions map to angles clockwise from Up through one
 * table, used both ways, with AngleDistance as the tolerance test and Wrap keeping results in 0 to
 * 360. Easing curves are built on an integer Pow and chosen through Ease. Step and Move2D advance
 * toward a target without overshooting, and vectors convert to and from space-separated text.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

// Class for useful functions
public class Util {

    // Random number generator, can be re-seeded
    public static System.Random random = new System.Random();

    // Angle values for directions
    static Dictionary<Directions, int> DirectionAngles = new Dictionary<Directions, int>()
    {
        {Directions.Up, 0},
        {Directions.UpRight, 45},
        {Directions.Right, 90},
        {Directions.DownRight, 135},
        {Directions.Down, 180},
        {Directions.DownLeft, 225},
        {Directions.Left, 270},
        {Directions.UpLeft, 315},
        
        // No Direction = facing toward camera
        {Directions.None, 180},
    };

    // Easing functions
    public enum EasingType
    {
        Linear, In, Out, Ends
    }

    // Return a random item from an array with multiple entries
    static public T Random<T>(params T[] items)
    {
        // Next's upper bound is exclusive, so every index from 0 to Length - 1 can come up; the
        // array needs at least one item.
        return items[random.Next(0, items.Length)];
    }

    // Convert an angle value to a Direction
    static public Directions DirectionFromAngle(float angle, bool eight)
    {
        // With eight set, any table entry within 22.5 degrees matches; otherwise only the four
        // main directions match, within 45. For example, 100 gives Right either way. None shares
        // 180 with Down.
        foreach(var kv in DirectionAngles)
        {
            if(eight || kv.Key == Directions.Up || kv.Key == Directions.Down || kv.Key == Directions.Left || kv.Key == Directions.Right)
            {
                if(AngleDistance(kv.Value, angle) <= (eight ? 22.5f : 45))
                {
                    return kv.Key;
                }
            }
            
            // else continue chain
        }

        // If 315 etc doesn't work
        return Directions.Down;
    }

    // Returns a nice, wrapped angle from 0-360 from a direction vector
    static public float AngleFromVector(Vector2 vector)
    {
        // Atan2(x, y) measures clockwise from the up axis, so (0, 1) gives 0 and (1, 0) gives 90.
        return Wrap((180/Mathf.PI) * Mathf.Atan2(vector.x, vector.y), 0, 360f);
    }

    static public float AngleFromVector(Vector3 vector)
    {
        return Wrap((180/Mathf.PI) * Mathf.Atan2(vector.x, vector.y), 0, 360f);
    }

    // Constranes value to be from min to max
    static public int Clamp(int value, int min, int max)
    {
        return value > max ? max : value < min ? min : value;
    }

    static public float Clamp(float value, float min, float max)
    {
        return value > max ? max : value < min ? min : value;
    }

    // Wrap value into the range from min to max
    static public float Wrap(float value, float min, float max)
    {
        // Adds or subtracts the range until the value fits, so -90 in 0 to 360 gives 270 and 725
        // gives 5; max itself is kept, so 360 stays 360.
        var range = max - min;

        while(value < min)
        {
            value += range;
        }

        while(value > max)
        {
            value -= range;
        }

        return value;
    }

    // Converts from a Direction to an angle value
    static public float AngleFromDirection(Directions direction)
    {
        return DirectionAngles[direction];
    }

    // Exponent
    static public float Pow(float value, int exponent)
    {
        // Repeated multiplication: Pow(2, 3) is 8, and an exponent of 0 gives 1.
        var multiplier = 1f;

        for(int i = 0; i < exponent; i++)
        {
            multiplier *= value;
        }

        return multiplier;
    }

    static public float Ease(EasingType type, float step, float range)
    {
        // Each curve maps step 0 to 0 and step 1 to range; an unlisted type returns range.
        return type == EasingType.Linear ? EaseLinear(step, range) :

               type == EasingType.In ? EaseIn(step, range) :

               type == EasingType.Out ? EaseOut(step, range) :

               type == EasingType.Ends ? EaseEnds(step, range) :

               range;
    }

    static public float EaseLinear(float step, float range)
    {
        return range * step;
    }

    static public float EaseIn(float step, float range)
    {
        // Cubic: step 0.5 gives 0.125 of the range, a slow start.
        return range * Pow(step, 3);
    }

    static public float EaseOut(float step, float range)
    {
        // Mirrored cubic: step 0.5 gives 0.875 of the range, a slow finish.
        return range * (Pow(step - 1, 3) + 1);
    }

    static public float EaseEnds(float step, float range)
    {
        // The first half runs a cubic ease-in scaled to half the range, and the second an ease-out
        // over the other half: step 0.25 gives 0.0625 of range, 0.5 gives 0.5, and 0.75 gives
        // 0.9375.
        return step * 2 < 1 ? range * 0.5f * Pow(step * 2, 3) : range * 0.5f * (Pow(step * 2 - 2, 3) + 2);
    }

    // Step from one value toward another by amt without overshooting
    static public float Step(float from, float to, float amt)
    {
        // Step(10, 12, 5) returns 12 instead of 15; equal inputs return to unchanged.
        if(to > from)
        {
            return from + amt > to ? to : from + amt;
        }
        
        if(to < from)
        {
            return from - amt < to ? to : from - amt;
        }

        return to;
    }

    static public Vector3 Move2D(Vector3 from, Vector3 to, float speed)
    {
        var dir = (to - from).normalized;

        // Speed is the largest move per call; once within that distance in x and y, the result
        // snaps to the target.
        return Dist2D(from, to) <= speed ? to : from + dir * speed;
    }

    static public float Dist2D(Vector3 a, Vector3 b)
    {
        return Vector2.Distance(new Vector2(a.x, a.y), new Vector2(b.x, b.y)); 
    }

    static public float AngleDistance(float from, float to)
    {
        // DeltaAngle gives the shortest signed difference, so 350 to 10 is 20, not 340.
        var delta = Mathf.DeltaAngle(from, to);

        return delta < 0 ? delta * -1 : delta;
    }

    static public string StringFromVector2(Vector2 input)
    {
        // Single spaces separate the parts, the format the FromString methods split on.
        return string.Format("{0} {1}", input.x, input.y);
    }

    static public string StringFromVector3(Vector3 input)
    {
        return string.Format("{0} {1} {2}", input.x, input.y, input.z);
    }

    static public Vector2 Vector2FromString(string input)
    {
        string[] split = input.Split(' ');

        if(split.Length > 0)
        {
            if(split.Length > 1)
            {
                // Missing parts default to 0: "3" gives (3, 0).
                return new Vector2(float.Parse(split[0]), float.Parse(split[1]));
            }
            else
            {
                return new Vector2(float.Parse(split[0]), 0f);
            }
        }

        return Vector2.zero;
    }

    static public Vector3 Vector3FromString(string input)
    {
        string[] split = input.Split(' ');

        if(split.Length > 0)
        {
            if(split.Length > 1)
            {
                if(split.Length > 2)
                {
                    return new Vector3(float.Parse(split[0]), float.Parse(split[1]), float.Parse(split[2]));
                }
                else
                {
                    return new Vector3(float.Parse(split[0]), float.Parse(split[1]));
                }
            }
            else
            {
                return new Vector3(float.Parse(split[0]), 0f, 0f);
            }
        }

        return Vector3.zero;
    }
}
