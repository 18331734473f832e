/*
 * Keeps a default phrase running on an object while its flag conditions hold, holding it off each
 * frame while any Dialogue2 on the same object is playing.
 */
using System;
using UnityEngine;

public class DialogueDefault : MonoBehaviour {

	public Phrase phrase;
    public string EnabledByFlag;
    public string DisabledByFlag;

	void Awake()
	{
	}


	// Update is called once per frame
	void Update() {
        // An empty flag name skips its check.
        if (!string.IsNullOrEmpty(this.EnabledByFlag) && !Flags.Get(EnabledByFlag))
        {
            return;
        }
        if (!string.IsNullOrEmpty(this.DisabledByFlag) && Flags.Get(DisabledByFlag))
        {
            return;
        }

		var dialogues = gameObject.GetComponents<Dialogue2>();
		if (phrase != null)
		{
			phrase.IsPlaying = true;
			foreach (var playing in dialogues)
			{
				if (playing.IsPlaying)
				{
					phrase.IsPlaying = false;
				}
			}
			phrase.ManualPlay = true;
		}
	}
}
