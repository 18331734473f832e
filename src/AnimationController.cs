/*
 * Plays named sprite strips from Library on a SpriteRenderer. Play looks up a strip, and Restart
 * shows its first cel. Update then advances one cel each time the strip's FrameDuration has
 * elapsed. NextFrame handles looping, the finished callback and an optional keyframe action, and
 * AssignCurrentFrame shows the cel and raises FrameChanged. LateUpdate applies facing through the
 * sign of scale x, zeroes rotation, sets the tint and, under JerkWalk, snaps the object to a
 * rounded held position.
 */
using System;
using UnityEngine;

public class AnimationController : MonoBehaviour
{
	public enum States
	{
		Stopped,
		Playing,
		Finished
	}

	public AnimationStrip[] Library;

	public static float Framerate = 0.085f;

	public string Playing;

	public bool flipped;

	public SpriteRenderer spriteRenderer;

	private AnimationStrip currentStrip;

	public int stripIndex;

	private float timer;

	public int repeatCount;

	public States state;

	public Vector3 local;

	public Action<int> FrameChanged;

	private Action finished;

	private int keyframe;

	private Action keyaction;

	private bool wasjerk;

	public Color32 Tint = Color.white;

	private float PlaySpeedMultiplier = 1f;

	public Vector3 HoldPosition { get; set; }

	public bool JerkWalk { get; set; }

	public int CurrentIndex => stripIndex;

	public string CurrentName => currentStrip.Name;

	private void Awake()
	{
		spriteRenderer = base.gameObject.GetComponent<SpriteRenderer>() ?? base.gameObject.AddComponent<SpriteRenderer>();
		local = base.transform.localPosition;
		HoldPosition = base.transform.position;
		if (Library != null && Library.Length > 0)
		{
			if (Playing.Length <= 0)
			{
				Playing = Library[0].Name;
			}
			Play(Playing);
		}
	}

	private void Update()
	{
		// These checks run on every Update and throw on a missing library or strip, an empty
		// strip, or a loop frame outside the strip.
		if (Library == null)
		{
			throw new Exception("Animation library not assigned on object named '" + base.gameObject.name + "'.");
		}
		if (currentStrip == null)
		{
			throw new Exception("Animation strip not assigned on object named '" + base.gameObject.name + "'.");
		}
		if (currentStrip.Cels.Length == 0)
		{
			throw new Exception("Animation strip '" + currentStrip.Name + "' on object named '" + base.gameObject.name + "' has no cels.");
		}
		if (currentStrip.LoopToFrame < 0 || currentStrip.LoopToFrame >= currentStrip.Cels.Length)
		{
			throw new Exception("Animation strip '" + currentStrip.Name + "' on object named '" + base.gameObject.name + "' has a repeatBackToIndex set to outside it's size.");
		}
		if (state == States.Playing)
		{
			timer += Time.deltaTime * PlaySpeedMultiplier;
			// Advances at most one cel per Update, and the overshoot stays in timer instead of
			// being dropped.
			if (timer >= currentStrip.FrameDuration)
			{
				timer -= currentStrip.FrameDuration;
				NextFrame();
			}
		}
	}

	private void LateUpdate()
	{
		Vector3 localScale = base.transform.localScale;
		float scaleX = Math.Abs(localScale.x);
		base.transform.localScale = new Vector3(flipped ? -scaleX : scaleX, localScale.y, localScale.z);
		base.transform.eulerAngles = Vector3.zero;
		base.transform.GetComponent<Renderer>().material.color = Tint;
		if (JerkWalk)
		{
			Vector3 heldPosition = HoldPosition + local;
			// Example: a held position of (10.4, 3.6) plus a local offset of (0, 0) puts the
			// object at (10, 4), and z is not rounded.
			base.transform.position = new Vector3(Mathf.Round(heldPosition.x), Mathf.Round(heldPosition.y), heldPosition.z);
			wasjerk = true;
		}
		else if (wasjerk)
		{
			base.transform.localPosition = local;
		}
	}

	private void NextFrame()
	{
		stripIndex++;
		if (stripIndex >= currentStrip.Cels.Length)
		{
			// The state is set to Finished first and put back to Playing only when loops remain.
			// MaxLoops below zero loops forever, and MaxLoops 2 gives three passes.
			state = States.Finished;
			if (currentStrip.MaxLoops < 0 || repeatCount < currentStrip.MaxLoops)
			{
				repeatCount++;
				state = States.Playing;
				stripIndex = currentStrip.LoopToFrame;
			}
			else if (finished != null)
			{
				// On finishing, stripIndex stays one past the end, so AssignCurrentFrame shows
				// nothing new and the last cel remains. Update stops advancing, so this callback
				// is not reached again until Play or Restart starts playback.
				finished();
				keyframe = -1;
				keyaction = null;
			}
		}
		// This is checked after any wrap, so a keyframe equal to LoopToFrame fires on every repeat
		// as well.
		if (keyframe == stripIndex && keyaction != null)
		{
			keyaction();
		}
		AssignCurrentFrame();
	}

	private void AssignCurrentFrame()
	{
		if (stripIndex >= 0 && stripIndex < currentStrip.Cels.Length)
		{
			spriteRenderer.sprite = currentStrip.Cels[stripIndex];
			if (FrameChanged != null)
			{
				FrameChanged(stripIndex);
			}
		}
	}

	public AnimationStrip Get(string name)
	{
		foreach (AnimationStrip animationStrip in Library)
		{
			if (animationStrip.Name == name)
			{
				return animationStrip;
			}
		}
		throw new Exception("Object '" + base.gameObject.name + "' has no animation named '" + name + "'.");
	}

	public void SetSprite(Sprite cel)
	{
		spriteRenderer.sprite = cel;
		// Stopping keeps Update from replacing this cel with the strip's next one.
		state = States.Stopped;
	}

	public void PlayAsInterrupt(string name, Action finished = null)
	{
		// Captures the strip playing now so the completion callback can return to it. A strip that
		// loops forever never completes, so playback never returns to it.
		string cname = CurrentName;
		Action action = delegate
		{
			Play(cname);
			if (finished != null)
			{
				finished();
			}
		};
		Play(name, action);
	}

	public void Play(string name, Action finished = null, int keyframe = -1, Action keyaction = null)
	{
		this.keyframe = keyframe;
		this.keyaction = null;
		this.keyaction += keyaction;
		// Replaying the strip already playing only resets repeatCount, keeping the cel, timer and
		// finished callback, although the keyframe settings above have already been replaced.
		if (currentStrip != null && currentStrip.Name == name && state == States.Playing)
		{
			repeatCount = 0;
			return;
		}
		currentStrip = Get(name);
		this.finished = finished;
		Restart();
	}

	public void Stop()
	{
		state = States.Stopped;
	}

	public void SkipToLastFrame()
	{
		stripIndex = currentStrip.Cels.Length - 1;
		AssignCurrentFrame();
	}

	public void Restart()
	{
		stripIndex = 0;
		timer = 0f;
		repeatCount = 0;
		state = States.Playing;
		Playing = currentStrip.Name;
		AssignCurrentFrame();
	}

	public ScriptEvent PlayAnimationToEnd(string name, Action finished = null)
	{
		// The event ends once the strip has either finished or wrapped once, which means after one
		// full pass.
		return ScriptEvent.Do(delegate
		{
			Play(name, finished);
		}).Until(() => state == States.Finished || repeatCount > 0);
	}

	public ScriptEvent ScriptPlay(string name, Action finished = null)
	{
		return ScriptEvent.Do(delegate
		{
			Play(name, finished);
		});
	}

	public bool HasFinished()
	{
		return state == States.Finished;
	}

	public bool IsRepeating()
	{
		return repeatCount > 0;
	}

	public bool HasPlayedOnce()
	{
		return state == States.Finished || repeatCount > 0;
	}

	public void FaceLeft()
	{
		flipped = true;
	}

	public void FaceRight()
	{
		flipped = false;
	}
}
