/*
 * On a mash event, restarts between two and five randomly chosen digit animations. Indices run
 * from 0 to 11, so digits needs at least twelve entries, and the same digit may be picked twice.
 */
using UnityEngine;

public class BehaviourPhoneMasher : MonoBehaviour, IHandleEvents
{
    public AnimationController[] digits;

    public EventResponse HandleEvent(string type, string action)
    {
        if (type == "Mash")
        {
            int numDigits = Util.random.Next(2, 6);
            for (int i = 0; i < numDigits; i++)
            {
                digits[Util.random.Next(12)].Restart();
            }
            return EventResponse.Handled;
        }
        return EventResponse.Unhandled;
    }
}
