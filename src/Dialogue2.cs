/*
 * Plays a named sequence of Phrase objects one after another. Play restarts at the first phrase,
 * and starting any phrase stops the object's other Dialogue2 components. Update moves on whenever
 * the current phrase stops; running past the last one clears IsPlaying and fires a Dialogue
 * Finished event. Find can build a one-phrase Dialogue2 on the fly from a child Phrase, and
 * ScriptPlay wraps playback in a ScriptEvent that ends when IsPlaying goes false.
 */
using System;
using UnityEngine;

public class Dialogue2 : MonoBehaviour, IHandleEvents
{
	public bool BlocksControl = false;
	public Phrase[] phrases;

    public string name = string.Empty;
	public string onEvent = string.Empty;
	public string withAction = string.Empty;

	private int currentPhrase;
	private float scaleStep;
	private float activeTimer;

	private System.Action finished;

	public bool IsPlaying { get; private set; }

	void Update()
	{
		if (IsPlaying && !phrases[currentPhrase].IsPlaying)
		{
			currentPhrase += 1;
			PlayCurrentPhrase();
		}
	}

	public EventResponse HandleEvent(string type, string action)
	{
		// "Any" matches every event type and an empty withAction matches any action; the queued
		// event blocks until the sequence ends.
		if (onEvent == "Any" || onEvent == type)
		{
			if (string.IsNullOrEmpty(withAction) || withAction == action)
			{
				Director.Enqueue(ScriptEvent.Do(Play).Until(() => !IsPlaying));
				return EventResponse.Handled;
			}
		}
		return EventResponse.Unhandled;
	}

	public void Play()
	{
		currentPhrase = 0;
		PlayCurrentPhrase();
	}

    public void Stop()
    {
        IsPlaying = false;
        phrases[currentPhrase].Stop();
		currentPhrase = 0;
    }

	public bool IsFinished()
	{
		return !IsPlaying;
	}

	private void PlayCurrentPhrase()
	{
		StopOtherDialogues();

		// With no phrases left, or none at all, the sequence finishes at once and the index resets
		// for the next Play.
		if (currentPhrase < phrases.Length)
		{
			IsPlaying = true;
			phrases[currentPhrase].Play();
		}
		else
		{
			IsPlaying = false;
	        Clickable.FireEventOn(gameObject, "Dialogue Finished", name);
			if (this.finished != null)
			{
				this.finished();
			}
			currentPhrase = 0;
		}
	}

	public ScriptEvent ScriptPlay()
	{
		return new ScriptEvent
		{
			StartAction = () =>
			{
				this.Play();
			},
			EndCondition = () =>
			{
				return !IsPlaying;
			}
		};
	}

	private void StopOtherDialogues()
	{
		var dialogues = gameObject.GetComponents<Dialogue2>();
		foreach (var d in dialogues)
		{
			if (d != this)
			{
				d.Stop();
			}
		}
	}

	public static Dialogue2 Find(string dialogueName, GameObject searchObject)
	{
		var dialogues = searchObject.GetComponents<Dialogue2>();
		foreach (var diag in dialogues)
		{
			if (diag.name == dialogueName)
			{
				return diag;
			}
		}

		// Fallback: a child Phrase with the name gets a new one-phrase Dialogue2 on this object,
		// which the first loop finds on later calls.
		var phrases = searchObject.GetComponentsInChildren<Phrase>();
		foreach (var phrase in phrases)
		{
			if (phrase.name == dialogueName)
			{
				var d = searchObject.AddComponent<Dialogue2>();
                d.name = dialogueName;
				d.phrases = new Phrase[] { phrase };
				return d;
			}
		}

		return null;
	}

	public static void Play(string name, GameObject search)
	{
		Dialogue2 d = Find(name, search);
		if (d != null)
		{
			d.Play();
		}
	}

	public static ScriptEvent ScriptPlay(string dialogueName, GameObject searchObject)
	{
		var dialogue = Find(dialogueName, searchObject);
		if (dialogue == null)
		{
			return null;
		}

		return dialogue.ScriptPlay();
	}
}
