using UnityEngine;

/// <summary>
/// A hotspot the player walks up to: a click with an action walks the current player to the
/// "WalkToPoint" child (else to the hotspot), and on arrival fires "Arrive" with that action here.
/// </summary>
public class UseWalkToPoint : MonoBehaviour, IHandleEvents
{
    /// <summary>
    /// The hotspot walked to last. Only it gets "Arrive"; a click on the ground clears it.
    /// </summary>
    public static UseWalkToPoint lastUsed;

    public EventResponse HandleEvent(string type, string action)
    {
        if (type != Messages.Click || string.IsNullOrEmpty(action) || Player.Current == null)
        {
            return EventResponse.Unhandled;
        }

        lastUsed = this;
        Transform point = transform.FindChild("WalkToPoint");
        Vector3 target = point != null ? point.position : transform.position;
        Player.Current.walker.WalkTo(target, Directions.None, () =>
        {
            if (lastUsed == this)
            {
                Clickable.FireEventOn(gameObject, Messages.Arrive, action);
            }
        });

        // Handled still lets the handlers after this one see the click.
        return EventResponse.Handled;
    }
}
