/*
 * Draws the TV from shared state. The channel name lives in Strings.TVChannel and power in
 * Flags.TVIsOn, while the knob position is a static index. Update shows the channel only when the
 * set is on. On opening night the news-force sprites replace the News channel. LateUpdate copies
 * the small screen's sprite to the full screen.
 */
using UnityEngine;

using LitJson;

public class BehaviourTV : MonoBehaviour, IHandleEvents {
    public AnimationController controller;
    public SpriteRenderer smallScreenRenderer;
    public SpriteRenderer fullScreenRenderer;
    public SpriteRenderer powerKnob;
    public SpriteRenderer channelKnob;
    public Sprite knobOn;
    public Sprite knobOff;
    public Sprite[] knobChannels;
    public static int knobChannelIndex = 0;
    string channelName;

    public SpriteRenderer smallNewsForce;
    public SpriteRenderer fullNewsForce;

    void Awake() {
        channelKnob = GameObject.Find("Channel Knob").GetComponent<SpriteRenderer>();
        powerKnob = GameObject.Find("Power Knob").GetComponent<SpriteRenderer>();

        channelName = Strings.TVChannel;
        // With no saved channel, no library entry matches in ChangeChannel, so the index goes from
        // -1 to 0 and the knob index also advances.
        if (string.IsNullOrEmpty(channelName)) {
            ChangeChannel();
        }
        else {
            controller.Play(channelName);
        }
    }

    void Start() {
        if (Flags.OpeningNight) {
            Flags.TVIsOn = true;
        }
    }

    void Update() {
        if (smallNewsForce != null && fullNewsForce != null)
        {

            bool shouldForceChannel = Flags.TVIsOn && Flags.OpeningNight && channelName == "News";

            fullNewsForce.enabled = shouldForceChannel;
            smallNewsForce.enabled = shouldForceChannel;
        }

        // Hidden while the small news-force overlay is showing, so the overlay takes the picture's
        // place.
        bool shouldDisplayChannel = Flags.TVIsOn && !(smallNewsForce != null && smallNewsForce.enabled);

        smallScreenRenderer.enabled = shouldDisplayChannel;
        fullScreenRenderer.enabled = shouldDisplayChannel;

        powerKnob.sprite = Flags.TVIsOn ? knobOn : knobOff;
        channelKnob.sprite = knobChannels[knobChannelIndex];
    }

    void LateUpdate() {
        // LateUpdate runs after every Update, so the full screen copies the sprite the small
        // screen ends the frame with.
        fullScreenRenderer.sprite = smallScreenRenderer.sprite;
    }

    public EventResponse HandleEvent(string type, string action) {
        if (type == "Change Channel") {
            ChangeChannel();
        }
        else if (type == "Power") {
            TogglePower();
        }
        else {
            return EventResponse.Unhandled;
        }
        return EventResponse.Handled;
    }

    void ChangeChannel() {
        var currentChannelIndex = -1;
        // Takes the last library entry whose name equals the saved channel. Example: with three
        // entries and the saved channel at index 2, the index becomes 3 and wraps to 0, so the
        // first entry plays.
        for (var i = 0; i < controller.Library.Length; i++) {
            if (controller.Library[i].Name == Strings.TVChannel) {
                currentChannelIndex = i;
            }
        }
        currentChannelIndex++;
        if (currentChannelIndex >= controller.Library.Length) {
            currentChannelIndex = 0;
        }
        channelName = controller.Library[currentChannelIndex].Name;
        controller.Play(channelName);
        Strings.TVChannel = channelName;

        // The knob index advances on its own cycle through knobChannels, separate from the library
        // index.
        knobChannelIndex++;
        if (knobChannelIndex >= knobChannels.Length) {
            knobChannelIndex = 0;
        }
    }

    void TogglePower() {
        Flags.TVIsOn = !Flags.TVIsOn;
    }
}
