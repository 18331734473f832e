/*
 * Picks each frame which strip an AnimationController should play for a character, unless a custom
 * animation set through PlayCustom is still running. Walking wins over talking, and talking wins
 * over idle. Each name gets a direction suffix from the Walker's facing when that strip exists,
 * and the plain name is the fallback. For jerky walking, HoldPosition is refreshed only when the
 * controller shows a new cel, so the sprite moves in steps between cels.
 */
using System;
using System.Linq;
using UnityEngine;

public class AnimationManager : MonoBehaviour
{
	public enum DirectionalAnimationType
	{
		Single,
		Bidirectional,
		Axial,
		Octodirectional
	}

	public string IdleAnimation = "Idle";

	public string WalkingAnimation = "Walk";

	public string TalkingAnimation = "Talk";

	public AnimationController controller;

	public Walker walker;

	public bool useJerkyWalking = true;

	public DirectionalAnimationType animationDirections;

	public bool distinctSides;

	public string customAnimationName = string.Empty;

	public bool NotPlayingCustom()
	{
		return string.IsNullOrEmpty(customAnimationName);
	}

	public bool PlayingCustom()
	{
		return !string.IsNullOrEmpty(customAnimationName);
	}

	private void Awake()
	{
		controller = controller ?? base.gameObject.GetComponent<AnimationController>() ?? base.gameObject.GetComponentInChildren<AnimationController>();
		walker = walker ?? base.gameObject.GetComponent<Walker>();
	}

	private void Start()
	{
		if (controller != null)
		{
			// With jerky walking the held position updates only on cel changes, and the
			// controller's LateUpdate then pins the object there.
			controller.FrameChanged += delegate
			{
				if (useJerkyWalking)
				{
					controller.HoldPosition = base.transform.position;
				}
			};
		}
	}

	public void Update()
	{
		if (controller != null)
		{
			controller.JerkWalk = useJerkyWalking && walker != null && walker.State == Walker.States.Walking;
		}
		if (!useJerkyWalking)
		{
			controller.HoldPosition = base.transform.position;
		}
		if (walker != null && walker.State == Walker.States.Walking)
		{
			StopCustom();
		}
		// The character counts as talking when any Dialogue on this object is playing, or any
		// child Phrase that is not a thought is playing.
		bool talking = base.gameObject.GetComponents<Dialogue>().Any((Dialogue d) => d.IsPlaying) || base.gameObject.GetComponentsInChildren<Phrase>().Any((Phrase p) => p.IsPlaying && !p.IsThought);
		// A custom strip ends when the controller reports Finished, after which the default choice
		// resumes. Calling Play every frame on the strip already playing does not restart it.
		if (string.IsNullOrEmpty(customAnimationName) || controller.state == AnimationController.States.Finished)
		{
			customAnimationName = string.Empty;
			string name = ((walker != null && walker.State == Walker.States.Walking && !string.IsNullOrEmpty(WalkingAnimation)) ? WalkingAnimation : ((talking && !string.IsNullOrEmpty(TalkingAnimation)) ? TalkingAnimation : IdleAnimation));
			string dname = DirectionalName(name);
			// Tries the directional name first; if neither it nor the plain name exists in the
			// Library, nothing is played.
			if (controller.Library.Any((AnimationStrip a) => a.Name == dname))
			{
				controller.Play(dname);
			}
			else if (controller.Library.Any((AnimationStrip a) => a.Name == name))
			{
				controller.Play(name);
			}
		}
	}

	private void LateUpdate()
	{
	}

	public void FaceLeft()
	{
		controller.FaceLeft();
	}

	public void FaceRight()
	{
		controller.FaceRight();
	}

	public void PlayCustom(string name)
	{
		PlayCustom(name, null);
	}

	public void PlayCustom(string name, Action finished, int keyframe = -1, Action keyaction = null)
	{
		customAnimationName = name;
		controller.Play(name, finished, keyframe, keyaction);
	}

	public ScriptEvent ScriptedPlayCustom(string name, Action finished = null, int keyframe = -1, Action keyaction = null)
	{
		// Waits until the custom name is replaced or cleared, for example by walking or by Update
		// after the strip finished, or until the strip has wrapped once.
		return ScriptEvent.Do(delegate
		{
			customAnimationName = name;
			controller.Play(name, finished, keyframe, keyaction);
		}).Until(() => customAnimationName != name || controller.repeatCount > 0);
	}

	public void StopCustom()
	{
		// Setting null rather than empty still reads as not custom, because every test here uses
		// IsNullOrEmpty.
		if (!string.IsNullOrEmpty(customAnimationName))
		{
			customAnimationName = null;
			controller.Play(DirectionalName(IdleAnimation));
		}
	}

	private string DirectionalName(string animName)
	{
		if (walker == null)
		{
			return animName;
		}
		// Has side effects: it sets the walker's eight-direction mode and mirrors the sprite when
		// facing left without distinct side art.
		walker.eightDir = animationDirections == DirectionalAnimationType.Octodirectional;
		controller.flipped = walker.IsFacingLeft && !distinctSides;
		string directionSuffix;
		// Example: Octodirectional without distinctSides, facing DownLeft, gives Walk DownSide,
		// flipped. Axial turns diagonals into Right, Left or Down, so UpRight gives Right.
		if (animationDirections == DirectionalAnimationType.Octodirectional || animationDirections == DirectionalAnimationType.Axial)
		{
			directionSuffix = ((walker.direction == Directions.Up) ? "Up" : ((walker.direction == Directions.UpRight) ? (walker.eightDir ? (distinctSides ? "UpRight" : "UpSide") : "Right") : ((walker.direction == Directions.Right) ? (distinctSides ? "Right" : "Side") : ((walker.direction == Directions.DownRight) ? (walker.eightDir ? (distinctSides ? "DownRight" : "DownSide") : "Down") : ((walker.direction == Directions.Down) ? "Down" : ((walker.direction == Directions.UpLeft) ? (walker.eightDir ? (distinctSides ? "UpLeft" : "UpSide") : "Left") : ((walker.direction == Directions.Left) ? (distinctSides ? "Left" : "Side") : ((walker.direction != Directions.DownLeft) ? string.Empty : (walker.eightDir ? (distinctSides ? "DownLeft" : "DownSide") : "Down")))))))));
		}
		else
		{
			directionSuffix = string.Empty;
		}
		// Single and Bidirectional add no suffix, and Trim drops the trailing space, so Walk stays
		// Walk.
		return (animName + " " + directionSuffix).Trim();
	}
}
