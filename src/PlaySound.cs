/*
 * On a matching event, plays one clip from clips, picked at random or in order, and reports
 * Handled.
 */
using UnityEngine;

public class PlaySound : MonoBehaviour, IHandleEvents {
    public AudioClip[] clips;
    public string onEvent;
    public string withAction;
    public float volume = 1f;
    public bool random = true;
    public bool repeat = true;
    int index;

    public EventResponse HandleEvent(string type, string action) {
        if (onEvent == "Any" || onEvent == type) {
            if (string.IsNullOrEmpty(withAction) || withAction == action) {
                PlayClip();
                return EventResponse.Handled;
            }
        }
        return EventResponse.Unhandled;
    }

    private void PlayClip() {
		// A null clips array throws an exception that names this object.
		if (clips == null) { throw new System.Exception(name + " is trying to play a sound, but has no sound clips assigned."); }
		
        if (random) {
            // Next excludes its upper bound, so the pick lies in [0, Length).
            index = Util.random.Next(0, clips.Length);
        }
        else if (clips != null && index >= clips.Length) {
            return;
        }

        if (clips != null && index >= 0 && index < clips.Length) {
            SoundPlayer.PlayClip(clips[index]);
        }
        index++;
        // With repeat on, the index wraps, so three clips play 0, 1, 2, 0 and so on. In random
        // mode the increment is overwritten on the next call.
        if (repeat && index >= clips.Length) {
            index = 0;
        }
    }
}
