/*
 * Cycles a SpriteRenderer through the Cels array at framesPerSecond and loops back to loopToFrame
 * until maxLoops wraps are spent, where a negative value means forever. It then holds the last
 * cel, raises Finished and, if destryOnFinish is set, destroys the object.
 */
using System;
using UnityEngine;

public class AnimatedSprite : MonoBehaviour
{
	public SpriteRenderer spriteRenderer;

	public int framesPerSecond = 6;

	public bool destryOnFinish;

	public int maxLoops = -1;

	public int loopToFrame;

	public Sprite[] Cels;

	private int index;

	private int loops;

	private float timer;

	private float FrameDuration => 1f / framesPerSecond;

	public Sprite CurrentCel
	{
		get
		{
			if (Cels.Length == 0 || index >= Cels.Length)
			{
				return null;
			}
			return Cels[index];
		}
	}

	public Action Finished { get; set; }

	private void Awake()
	{
		if (spriteRenderer == null)
		{
			spriteRenderer = base.gameObject.GetComponent<SpriteRenderer>();
		}
	}

	private void Update()
	{
		// This is a loop, so a long frame can advance several cels at once, and the leftover time
		// carries over to the next Update.
		for (timer += Time.deltaTime; timer >= FrameDuration; timer -= FrameDuration)
		{
			index++;
			if (index >= Cels.Length)
			{
				// Example: with maxLoops 1 the strip wraps once back to loopToFrame and finishes
				// at the end of the next pass.
				if (loops >= maxLoops && maxLoops >= 0)
				{
					index = Cels.Length - 1;
					if (Finished != null)
					{
						Finished();
					}
					if (destryOnFinish)
					{
						UnityEngine.Object.Destroy(base.gameObject);
					}
				}
				else
				{
					loops++;
					index = loopToFrame;
				}
			}
			if (index < 0)
			{
				index = 0;
			}
		}
		spriteRenderer.sprite = Cels[index];
	}
}
