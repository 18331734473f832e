/*
 * Shows one speech or thought phrase as a row of animated icons with a bubble and a connector tag.
 * Play starts the phrase, stops every sibling phrase under the same parent and plays a random
 * sound. On each Update the timer ends the phrase after display plus padding time, or on a click
 * release while control is blocked. Update also lays the icons out centred in a row and grows or
 * shrinks them according to whether the phrase is displayed. A ManualPlay phrase skips the timer
 * and stays displayed until it is stopped.
 */
using UnityEngine;

public class Phrase : MonoBehaviour
{
	AnimatedSprite[] icons;
	float scaleStep = 0;
    float activeTimer = 0;
    public bool Unskippable;
    public bool ManualPlay;
    public bool IsThought;
    public bool AdvanceAutomatically = true;
	public AudioClip[] sounds;
	public bool IsPlaying { get; set; }
	public double DisplayTime = 3;
	public double PaddingTime = 0.5;
    /// <summary>
    /// True only while playing and between zero and DisplayTime, or all the while a ManualPlay phrase
    /// plays; the padding time after that counts as hidden, so the icons shrink before the phrase ends.
    /// </summary>
    bool IsDisplayed { get { return IsPlaying && (ManualPlay || activeTimer > 0 && activeTimer < DisplayTime); } }
	Transform iconTag, iconBubble;
	SpriteRenderer tagRenderer, bubbleRenderer;
    /// <summary>
    /// These sprites are shared by all phrases and loaded by the first phrase to wake.
    /// </summary>
    static Sprite bubbleSpeak, bubbleThink, tagSpeak, tagThink;

    void Awake()
	{
		icons = gameObject.GetComponentsInChildren<AnimatedSprite>();

        if (bubbleSpeak == null) bubbleSpeak = Resources.Load<Sprite>("Graphics/Dialogue/talking1");
        if (bubbleThink == null) bubbleThink = Resources.Load<Sprite>("Graphics/Dialogue/thinking1");
        if (tagSpeak == null) tagSpeak = Resources.Load<Sprite>("Graphics/Dialogue/bubble-connector-talk");
        if (tagThink == null) tagThink = Resources.Load<Sprite>("Graphics/Dialogue/bubble-connector-thought");

        iconTag = new GameObject("Icon Tag").transform;
		tagRenderer = iconTag.gameObject.AddComponent<SpriteRenderer>();
        iconTag.transform.parent = transform;

		// Sibling phrases share one Dialogue Icon under their parent, which is created only when
		// missing.
		iconBubble = gameObject.transform.parent.FindChild("Dialogue Icon");
        if (iconBubble == null)
        {
            iconBubble = new GameObject("Dialogue Icon").transform;
            iconBubble.parent = transform.parent;
            iconBubble.localPosition = transform.localPosition;
        }
		bubbleRenderer = iconBubble.GetComponent<SpriteRenderer>();
        if (bubbleRenderer == null)
        {
            bubbleRenderer = iconBubble.gameObject.AddComponent<SpriteRenderer>();
        }
	}

	void Update()
	{
        if (!ManualPlay) { 
        activeTimer += Time.deltaTime;
        // A click release skips the phrase, but not in its first 0.2 seconds and not during the
        // padding time.
        if (activeTimer > 0.2 && activeTimer < DisplayTime &&
            Cursor.JustReleased && !Unskippable && Director.BlockControl)
        { IsPlaying = false; }

        if (activeTimer > DisplayTime + PaddingTime && AdvanceAutomatically)
        {
            IsPlaying = false;
        }
        }
        tagRenderer.sprite = IsThought ? tagThink : tagSpeak;
		PositionIcons();
		ScaleIcons();
	}

    private void PositionIcons()
    {
        float width = 0;
        foreach (var icon in icons)
        {
            // An icon whose frame is 64 wide takes up 48 units of row space.
            width += icon.CurrentCel.rect.width == 64 ? 48 : icon.CurrentCel.rect.width;
        }

        Vector3 pos = Vector3.zero;
        pos.x -= width / 2;
        // Each icon is centred in its slot. For widths 64 and 32 the row starts at -40, the first
        // centre is -16 and the second is 24.
        for (int i = 0; i < icons.Length; i++)
        {
            AnimatedSprite icon = icons[i];
            Rect rect = icon.CurrentCel.rect;
            float w = rect.width == 64 ? 48 : rect.width;
            pos.x += w * 0.5f;
            icon.transform.localPosition = new Vector3((int)pos.x, (int)(pos.y + rect.height * 0.5f), 0);
            // The speech tag sits near the left edge of the first icon, and the thought tag under
            // the last icon.
            if (!IsThought && i == 0)
            {
                iconTag.transform.localPosition = pos + new Vector3(-(w / 2) + 8, -3, -1);
            }
            else if (IsThought && i == icons.Length - 1)
            {
                iconTag.transform.localPosition = pos + new Vector3((icon.CurrentCel.rect.width == 64 ? w / 4 : 0f), -3, -1);
            }
            pos.x += w * 0.5f;
        }
    }

	void ScaleIcons()
	{
		float step = Time.deltaTime * 1.5f;
        // At 1.5 per second, a full grow or shrink takes about two thirds of a second, and the tag
        // shows only from 0.9 up.
        scaleStep = Util.Clamp(scaleStep + (IsDisplayed ? step : -step), 0, 1);
		foreach (var icon in icons)
		{
			icon.transform.localScale = Vector3.one * Util.EaseEnds(scaleStep, 1);
		}
        tagRenderer.enabled = (scaleStep >= 0.9);
	}

	public void Play()
	{
		scaleStep = 0;
		activeTimer = 0;
		IsPlaying = true;
		Phrase[] phrases = transform.parent.GetComponentsInChildren<Phrase>();
		foreach (var p in phrases)
		{
			if (p != this)
			{
				p.Stop();
			}
		}
        if (sounds != null && sounds.Length>0) { 
		AudioClip clip = sounds[Util.random.Next(sounds.Length)];
		SoundPlayer.PlayClip(clip);
        }
	}

	public void Stop()
	{
		IsPlaying = false;
	}
}
