/*
 * On each late update, picks a tint from the clock's time of day. Only if every flag in
 * FlagsMustBeOn is set and every flag in FlagsMustBeOff is clear does it go on. It then turns off
 * the DayNightTint of each enabled character and sets that sprite's colour directly. In scenes
 * whose name contains Dream, it also colours three named scene objects.
 */
using UnityEngine;
using Object = UnityEngine.Object;

public class PlayerTint : MonoBehaviour
{
    public Color dayColor = Color.white;
    public Color eveningColor = Color.white;
    public Color nightColor = Color.white;
    public Color morningColor = Color.white;
    /// <summary>
    /// Starts as white and keeps its last value when the time matches none of the four cases.
    /// </summary>
    Color tint = Color.white;
    public string[] FlagsMustBeOn;
    public string[] FlagsMustBeOff;

    #region Functions

    void LateUpdate()
    {
        DoTint();
    }

    void DoTint()
    {
        if (Clock.CurrentTime == TimeOfDay.Day)
        {
            tint = dayColor;
        }
        if (Clock.CurrentTime == TimeOfDay.Dusk)
        {
            tint = eveningColor;
        }
        if (Clock.CurrentTime == TimeOfDay.Night)
        {
            tint = nightColor;
        }
        if (Clock.CurrentTime == TimeOfDay.Dawn)
        {
            tint = morningColor;
        }
        // A failed flag check leaves all sprites as they are this frame; any DayNightTint turned
        // off in an earlier frame stays off.
        foreach(string flag in FlagsMustBeOn)
        {
            if(!Flags.Get(flag))
            {
                return;
            }
        }
        foreach(string flag in FlagsMustBeOff)
        {
            if(Flags.Get(flag))
            {
                return;
            }
        }
        if(Player.Dropsy.Enabled)
        {
            // The DayNightTint turned off here stays off, because this component never turns it
            // back on.
            Player.Dropsy.GetComponentInChildren<DayNightTint>().enabled = false;
            Player.Dropsy.spriteRenderer.color = tint;
        }
        if (Player.Eughh.Enabled)
        {
            Player.Eughh.GetComponentInChildren<DayNightTint>().enabled = false;
            Player.Eughh.spriteRenderer.color = tint;
        }
        if (Player.Birdy.Enabled)
        {
            Player.Birdy.GetComponentInChildren<DayNightTint>().enabled = false;
            Player.Birdy.spriteRenderer.color = tint;
        }
        if (Player.Mousy.Enabled)
        {
            Player.Mousy.GetComponentInChildren<DayNightTint>().enabled = false;
            Player.Mousy.spriteRenderer.color = tint;
        }
        if (Application.loadedLevelName.Contains("Dream"))
        {
            SpriteRenderer GateKeeperMouth = GameObject.Find("Gate Keeper Mouth").GetComponent<SpriteRenderer>();
            SpriteRenderer GateKeeperTongue = GameObject.Find("Gate Keeper Tongue").GetComponent<SpriteRenderer>();
            SpriteRenderer RoomFront = GameObject.Find("FrontLayer").GetComponent<SpriteRenderer>();
            RoomFront.color = GateKeeperMouth.color = GateKeeperTongue.color = tint;
        }
        return;
    }

    #endregion
}
