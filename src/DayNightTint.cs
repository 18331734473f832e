/*
 * Sets the attached sprite's colour every LateUpdate to the colour picked for the clock's current
 * time of day, with no flag conditions.
 */
using UnityEngine;

public class DayNightTint : MonoBehaviour
{
    private SpriteRenderer spriteRenderer;

    public Color dayColor = Color.white;
    public Color eveningColor = Color.white;
    public Color nightColor = Color.white;
    public Color morningColor = Color.white;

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

        // Without a SpriteRenderer nothing is tinted; a time outside the four cases reapplies the
        // last colour.
        if (spriteRenderer != null)
        {
            spriteRenderer.color = currentColor;   
        }
    }
}
