/*
 * Hides a dig spot once its flag is set, and reacts when a character arrives at it. A plain click
 * makes Eughh bark and say it can dig. Eughh arriving queues the dig animation, then sets the
 * flag, hides the spot and checks an achievement. Any other action makes the player shrug.
 */
using System;
using UnityEngine;using Random = System.Random;

public class Diggable : MonoBehaviour, IHandleEvents
{
	public string DigFlag;
    public AudioClip revealSound;

    Clickable clickable;

    void Awake()
    {
        clickable = gameObject.GetComponent<Clickable>();
    }

	void Update()
	{
		// With an empty DigFlag the spot never hides itself here.
		if (!String.IsNullOrEmpty(DigFlag))
		{
			// The flag is read every frame, so setting it anywhere, Revealed included, keeps the
			// spot hidden in later frames.
			if (Flags.Get(DigFlag))
            {
				gameObject.SetActive(false);
            }
		}
        if (clickable != null) clickable.Disabled = (Player.Current == Player.Mousy || Player.Current == Player.Birdy);
    }

	public EventResponse HandleEvent(string type, string action)
	{
		if (type == "Arrive")
		{
			if (action == "Click")
			{
				Player.Dropsy.EnqueueShrug();
				Director.Enqueue(
					ScriptEvent.Do(() => Player.Eughh.manager.PlayCustom("Bark")),
					Dialogue2.ScriptPlay("I Can Dig!", Player.Eughh.gameObject)
				);
			}
			else if (action == "Eughh")
			{
                Director.Enqueue(Player.Eughh.manager.ScriptedPlayCustom("Dig"),
                    ScriptEvent.Do(Revealed));
			}
			else
			{
				Player.FireEvent("Shrug");
			}

			return EventResponse.Handled;
		}
		return EventResponse.Unhandled;
	}

    private void Revealed()
    {
        if (revealSound != null) SoundPlayer.PlayClip(revealSound);
        Flags.Set(DigFlag, true);
        gameObject.SetActive(false);
        Achievements.CheckTreasureHunter();
    }
}
