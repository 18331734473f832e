/*
 * A clickable sprite button that picks its sprite each frame from its state and plays a sound when
 * the cursor first moves onto it. On HandleClick it sends its event and action strings to every
 * IHandleEvents component on the target object. Flash makes it blink between the hover and normal
 * sprites for three seconds, with a repeating blink sound.
 */
using UnityEngine;

public class Button : MonoBehaviour, IClickable 
{
    public CursorHovers cursorHoverAnimation;

    public string targetEvent = string.Empty;
    public string targetAction = string.Empty;
    public GameObject targetObject;

    public Sprite normalSprite;
    public Sprite hoverSprite;
    public Sprite clickSprite;
    public Sprite disabledSprite;
    SpriteRenderer renderer;

    public AudioClip hoverSound;
    public AudioClip clickSound;

    public bool fireOnPress;

    bool hovered;

    float flashTimer;
    float flashCycleTimer;
    float flashSoundTimer;
    bool flash;

    public CursorHovers CursorHoverAnimation { get { return cursorHoverAnimation; } }
    public bool OverrideCursorAnimation { get { return true; } }
    public bool Disabled { get; set; }
    public bool OnMouseDown { get { return fireOnPress; } }
    public bool Highlit { get; set; }
	
	void Awake () 
    {
        renderer = GetComponent<SpriteRenderer>();

        if (renderer != null && normalSprite != null)
        {
            renderer.sprite = normalSprite;
        }
	}

    void Update()
    {
        UpdateFlash();

        if (!Disabled && !Director.BlockControl && Cursor.uiHover == transform)
        {
            // The hover sound plays only on the frame hovering starts, while hovered is still
            // false.
            if (!hovered && hoverSound != null) SoundPlayer.PlayClip(hoverSound);
            hovered = true;
        }
        else
        {
            hovered = false;
        }

        bool click = Input.GetMouseButton(0) && hovered;

        if (renderer != null && (normalSprite != null || hoverSprite != null || clickSprite != null || disabledSprite != null))
        {
            // An active flash comes first, then disabled, highlit, pressed and hovered, with
            // normal last; a null field here leaves the renderer without a sprite.
            renderer.sprite = flashTimer > 0 ? (flash ? hoverSprite : normalSprite) :
                Disabled ? disabledSprite :
                Highlit ? hoverSprite : click ? clickSprite : hovered ? hoverSprite : normalSprite;
        }
    }

    void UpdateFlash()
    {
        if (flashTimer > 0)
        {
            flashTimer -= Time.deltaTime;
            flashCycleTimer -= Time.deltaTime;
            flashSoundTimer -= Time.deltaTime;

            // The sprite toggles every 0.1 seconds, so a three-second flash gives about thirty
            // toggles.
            if (flashCycleTimer <= 0)
            {
                flash = !flash;
                flashCycleTimer = .1f;
            }

            // The blink sound repeats every 0.8 seconds and first plays on the first flash frame,
            // while the timer is still at or below zero.
            if (flashSoundTimer <= 0)
            {
                flashSoundTimer = .8f;
                SoundPlayer.Play("Audio/Sounds/new sounds/finalsounds-interface-blink");
            }
        }
        else
        {
            flash = false;
        }
    }

    public bool HandleClick(string action)
    {
        // A disabled button refuses the click by returning false, and no sound plays.
        if (Disabled) return false;

        if (clickSound != null) SoundPlayer.PlayClip(clickSound);

        if (targetObject != null)
        {
            var components = targetObject.GetComponents<IHandleEvents>();

            foreach (var handler in components)
            {
                handler.HandleEvent(targetEvent, targetAction);
            }
        }
      
        return true;
    }

    public void Flash()
    {
        flashTimer = 3.0f;
    }
}
