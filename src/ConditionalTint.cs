/*
 * Tints a sprite by time of day each LateUpdate, but only while every flag named in FlagsMustBeOn
 * is set and none named in FlagsMustBeOff is.
 */
using System;
using System.Linq;
using UnityEngine;

public class ConditionalTint : MonoBehaviour
{
    private SpriteRenderer spriteRenderer;

    public Color dayColor = Color.white;
    public Color eveningColor = Color.white;
    public Color nightColor = Color.white;
    public Color morningColor = Color.white;

    public string[] FlagsMustBeOn;
    public string[] FlagsMustBeOff;

    private Color currentColor = Color.white; 

    void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    void LateUpdate()
    {
        DoTint();
    }

    private void DoTint()
    {
        // A time other than these four keeps the previous colour.
        if (Clock.CurrentTime == TimeOfDay.Day)
        {
            currentColor = dayColor;
        }
        if (Clock.CurrentTime == TimeOfDay.Dusk)
        {
            currentColor = eveningColor;
        }
        if (Clock.CurrentTime == TimeOfDay.Night)
        {
            currentColor = nightColor;
        }
        if (Clock.CurrentTime == TimeOfDay.Dawn)
        {
            currentColor = morningColor;
        }

        // Empty lists pass, since All over no names is true and Any is false. When a check fails,
        // the sprite keeps the colour it last got: currentColor is chosen but not applied.
        if (!FlagsMustBeOn.All(f => Flags.Get(f)))
        {
            return;
        }
        if (FlagsMustBeOff.Any(f => Flags.Get(f)))
        {
            return;
        }

        if (spriteRenderer != null)
        {
            spriteRenderer.color = currentColor;   
        }

    }
}
