using UnityEngine;

/// <summary>
/// Sets a fixed colour while a story flag matches, optionally only at one time of day.
/// </summary>
public class GameFlagTint : MonoBehaviour
{
    public string flag;//The flag to check.
    public Color color = Color.white; //The tint to set the color when the flag is on.
    /// <summary>
    /// The tint applies when the flag value differs from this setting, so false means tint while
    /// the flag is on.
    /// </summary>
    public bool tintIfFlagIsOff = false; //If true, and the given flag is off, tint.
    public TimeOfDay timeConstraint = TimeOfDay.None;
    SpriteRenderer spriteRenderer;

    // Use this for initialization
    void Awake ()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
	}

    void LateUpdate()
    {
        DoTint();
    }

    void DoTint()
    {
        if (!string.IsNullOrEmpty(flag))
        {
            if(Flags.Get(flag) != tintIfFlagIsOff)
            {
                if(spriteRenderer != null)
                {
                    if(timeConstraint == TimeOfDay.None || timeConstraint == Clock.CurrentTime)
                    {
                        // DayNightTint is switched off, not only overridden, and is never switched
                        // back on here.
                        DayNightTint dayNightTint = GetComponent<DayNightTint>();
                        if(dayNightTint != null) dayNightTint.enabled = false;
                        spriteRenderer.color = color;
                    }
                }
            }
        }
    }
}
