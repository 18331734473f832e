/*
 * Sends the companion Eughh to this point to sniff, and optionally to bark, while Dropsy is
 * controlled, nearby and the flag conditions hold. The static currentSniffer lets only one point
 * claim Eughh at a time. When the conditions fail, the claiming point releases Eughh to follow
 * again.
 */
using UnityEngine;
using System;
using System.Linq;

public class SniffPoint : MonoBehaviour
{
	public string[] FlagsMustBeOn;
	public string[] FlagsMustBeOff;
	
	public Directions Direction;
	
	public bool Barker;
	public string[] BarkerFlagsMustBeOn;
	public string[] BarkerFlagsMustBeOff;
	
	private static SniffPoint currentSniffer;
	private bool arrived;
	private float barkTimer;

	private void Awake()
	{
		// Every instance clears the claim on Awake, so no claim carries over from an earlier
		// scene.
		currentSniffer = null;
	}

	private void Update()
	{
		if (Director.BlockControl || !Eughh.IsAvailable)
		{
			return;
		}

		float x = transform.position.x;
		float y = transform.position.y;
		float playerX = Player.Dropsy.transform.position.x;
		float playerY = Player.Dropsy.transform.position.y;

		// Range is a box of ±160 by ±90 around the point: at x 500, Dropsy at x 400 qualifies but
		// not at x 660. Empty flag arrays impose no condition.
		bool shouldSniff =
			Player.Current == Player.Dropsy &&
			(currentSniffer == null || currentSniffer == this) &&
			playerX < x + 160f && playerX > x - 160f &&
			playerY < y + 90f && playerY > y - 90f &&
			!FlagsMustBeOn.Any(f => !Flags.Get(f)) &&
			!FlagsMustBeOff.Any(f => Flags.Get(f));

		bool shouldBark =
			Barker &&
			!BarkerFlagsMustBeOn.Any(f => !Flags.Get(f)) &&
			!BarkerFlagsMustBeOff.Any(f => Flags.Get(f));

		if (shouldSniff && !Director.BlockControl)
		{
			currentSniffer = this;
			Player.Eughh.shouldFollow = false;

			if (!arrived)
			{
				// The walk is requested every frame until its callback sets arrived.
				Player.Eughh.walker.WalkTo(transform.position, Direction, () => { arrived = true; });
			}
			else
			{
				if (shouldBark)
				{
					// barkTimer grows only while the bark flags hold and keeps its value when they
					// fail.
					barkTimer += Time.deltaTime;
				}
				if (barkTimer >= 5f)
				{
					Player.Eughh.audioSource.Stop();
					Player.Eughh.manager.PlayCustom("Bark");
					barkTimer = 0f;
				}
				// Sniff restarts only when neither Sniff nor Bark is playing, so a bark is not cut
				// off.
				if (Player.Eughh.controller.CurrentName != "Sniff" && Player.Eughh.controller.CurrentName != "Bark")
				{
					Player.Eughh.manager.PlayCustom("Sniff");
					if (Settings.Sound)
					{
						Player.Eughh.audioSource.PlayOneShot(Resources.Load<AudioClip>("Audio/Sounds/new sounds/companion sounds/eughh-sniff"));
					}
				}
			}
		}
		else if (currentSniffer == this)
		{
			Player.Eughh.audioSource.Stop();
			arrived = false;
			currentSniffer = null;
			Player.Eughh.shouldFollow = true;
			
			if (Player.Eughh.controller.CurrentName == "Sniff")
			{
				Player.Eughh.manager.StopCustom();
			}
		}
	}
}
