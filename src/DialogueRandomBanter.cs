/*
 * Plays a randomly chosen Dialogue2 from options as idle banter, first after StartingOffset
 * seconds and then about 3 seconds after each one ends.
 */
using System;
using System.Linq;
using UnityEngine;

public class DialogueRandomBanter : MonoBehaviour {

	public Dialogue2[] options;

	public float StartingOffset = 1f;

	private Dialogue2 playing;
	private Dialogue2[] peers;
	private float timer;

    public string EnabledByFlag;
    public string DisabledByFlag;

	void Awake()
	{
		this.peers = gameObject.GetComponents<Dialogue2>();
		this.timer = StartingOffset;
	}


	void Update ()
	{
        if (!string.IsNullOrEmpty(this.EnabledByFlag) && !Flags.Get(EnabledByFlag))
        {
            return;
        }
        if (!string.IsNullOrEmpty(this.DisabledByFlag) && Flags.Get(DisabledByFlag))
        {
            return;
        }

		// Banter stops while control is blocked or another dialogue on this object plays; its own
		// current pick is excluded so that it can keep going.
		if ((Director.BlockControl) ||
            gameObject.GetComponents<Dialogue>().Any(d => d.IsPlaying) ||
            gameObject.GetComponents<Dialogue2>().Any(d => d.IsPlaying && d != playing))
		{
			Stop ();
		} 
		else if (playing == null)
		{
			timer -= Time.deltaTime;
			if (timer <= 0f)
            {
                // peers is captured in Awake, so Dialogue2 components added later are seen only by
                // the check above.
                if (!this.peers.Any(p => p.IsPlaying))
                {
                    PlayNew();
                }
			}
		}
		else if (!playing.IsPlaying)
		{
			playing = null;
		} else {
			timer = 3f;
		}
	}

	private void PlayNew()
	{
		if (options.Length <= 0) return;
		playing = options[new System.Random().Next(options.Length)];
		playing.Play();
	}

    private void Stop ()
    {
		// While control is blocked the countdown is left as it was and resumes afterwards.
		if (!Director.BlockControl)
		{
			timer = 3f;
		}
		if (playing != null)
		{
			playing.Stop();		
        }
        playing = null;
    }
}
