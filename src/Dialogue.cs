/*
 * Shows a row of animated icon sprites over an object as a short wordless dialogue. SpriteLoop
 * steps through its cels at a shared frame rate. Dialogue builds one child renderer per loop under
 * a DialoguePoint, lays the row out centred, and grows or shrinks it according to IsPlaying.
 * Playing starts from a matching event, from Play or from a ScriptEvent. It ends after three
 * seconds, on a click release after two, or on Stop, and a Dialogue Finished event fires
 * afterwards.
 */
using System;
using UnityEngine;

[Serializable]
public class SpriteLoop
{
	public Sprite[] cels;
	public float speed = 1f;

	private int index;
	private float timer;
	public static float Framerate = 0.085f;

	public Sprite Cel { get { return cels.Length == 0 || index >= cels.Length ? null : cels[index]; } }

	[NonSerialized]
	public Transform transform;
	[NonSerialized]
	public SpriteRenderer renderer;

	public void Update()
	{
		// Frames advance once per Framerate seconds scaled by speed, keeping the remainder: with
		// speed 1 and a 0.2s frame, two cels pass (0.17s) and 0.03s carries over.
		timer += Time.deltaTime * speed;
		while (timer >= Framerate)
		{
			timer -= Framerate;
			index += 1;
			if (index >= cels.Length)
			{
				index = 0;
			}
		}

        // renderer is set by Dialogue.Awake; Cel is null when there are no cels, which clears the
        // sprite.
        renderer.sprite = Cel;
	}
}

public class Dialogue : MonoBehaviour, IHandleEvents
{
	public SpriteLoop[] iconSprites;
	public bool IsPlaying { get; set; }

	private Transform dialoguePoint;

    public string name = string.Empty;
    public string onEvent = "Arrive";
    public string withAction = "Click";

	private float scaleStep;
	private float activeTimer;

	private System.Action finished;

	void Awake()
	{
        Debug.Log(this.name + "Still has a Dialogue object on it. Get rid of it!!");
		// A DialoguePoint child is created at the object's origin if it is missing; its renderer
		// is hidden and its local position is truncated to whole units.
		this.dialoguePoint = transform.FindChild("DialoguePoint");
		if (this.dialoguePoint == null)
		{
			this.dialoguePoint = new GameObject("DialoguePoint").transform;
			this.dialoguePoint.parent = transform;
			this.dialoguePoint.localPosition = Vector3.zero;
		}
        
        var pointRenderer = dialoguePoint.GetComponent<Renderer>();
        if (pointRenderer != null)
        {
            pointRenderer.enabled = false;
        }
		this.dialoguePoint.localPosition = new Vector3((int)this.dialoguePoint.localPosition.x, (int)this.dialoguePoint.localPosition.y, this.dialoguePoint.localPosition.z);

		foreach (SpriteLoop loop in this.iconSprites)
		{
			loop.transform = new GameObject("DialogueIcon").transform;
			loop.transform.parent = this.dialoguePoint;
			loop.renderer = loop.transform.gameObject.AddComponent<SpriteRenderer>();
			if (loop.cels.Length > 0)
			{
				loop.renderer.sprite = loop.cels[0];
			}
		}
		this.PositionCels();

	}

	void Update()
	{
		foreach (SpriteLoop loop in this.iconSprites)
		{
			loop.Update();
		}
		if (this.IsPlaying)
		{
			// A click ends the dialogue only after 2s and while the Director blocks control;
			// otherwise it ends by itself after 3s.
			if (this.activeTimer > 2f && Cursor.JustReleased && Director.BlockControl)
			{
				this.IsPlaying = false;
			}

			this.activeTimer += Time.deltaTime;
			if (this.activeTimer > 3f)
			{
                this.IsPlaying = false;
			}
		}
		else if (this.activeTimer > 0f)
		{
			// Runs once after playback ends: resetting the timer makes the Dialogue Finished
			// event, sent with the name field, fire a single time. A Stop before any time has
			// accumulated fires nothing.
			this.activeTimer = 0f;
            Clickable.FireEventOn(gameObject, "Dialogue Finished", name);
			if (this.finished != null)
			{
				this.finished();
			}
		}

		this.PositionCels();
		this.ScaleCels();
	}

	public EventResponse HandleEvent(string type, string action)
	{
		if (this.onEvent == "Any" || this.onEvent == type)
		{
			if (string.IsNullOrEmpty(this.withAction) || this.withAction == action)
			{
				this.IsPlaying = true;
                Director.Enqueue(3);
				return EventResponse.Handled;
			}
		}
		return EventResponse.Unhandled;
	}

	public void Play()
	{
		this.IsPlaying = true;
	}

    public void Stop()
    {
        this.IsPlaying = false;
    }

	public bool IsFinished()
	{
		return !this.IsPlaying;
	}

	private void PositionCels()
	{
		float width = 0f;
		foreach (SpriteLoop loop in this.iconSprites)
		{
			// Cels 64 wide are counted as 48 wide. For example, cels 64 and 32 wide give a row 80
			// wide with centres at -16 and 24, placed half a unit off at -15.5 and 24.5, each
			// lifted by half its height.
			width += loop.Cel == null ? 0f : (loop.Cel.rect.width == 64f) ? 48f : loop.Cel.rect.width;
		}
		Vector3 rowPosition = Vector3.zero;
		rowPosition.x -= width / 2f;
		foreach (SpriteLoop loop in this.iconSprites)
		{
			Rect rect = loop.Cel == null ? new Rect() : loop.Cel.rect;
			float celWidth = (rect.width == 64f) ? 48f : rect.width;
			rowPosition.x += celWidth * 0.5f;
			loop.transform.localPosition = new Vector3(0.5f + (int)rowPosition.x, 0.5f + (int)(rowPosition.y + (rect.height * 0.5f)), rowPosition.z);
			rowPosition.x += celWidth * 0.5f;
		}
	}

	private void ScaleCels()
	{
		float scaleDelta = Time.deltaTime * 1.5f;
		// scaleStep moves 1.5 per second between 0 and 1, so growing in or shrinking away takes
		// about two thirds of a second.
		this.scaleStep = Util.Clamp(this.scaleStep + (this.IsPlaying ? scaleDelta : -scaleDelta), 0f, 1f);
		foreach (SpriteLoop loop in this.iconSprites)
		{
			loop.transform.localScale = Vector3.one * Util.EaseEnds(this.scaleStep, 1f);
		}
	}

	public static Dialogue Find(string dialogueName, GameObject searchObject)
	{
		Dialogue[] diags = searchObject.GetComponents<Dialogue>();
		foreach (Dialogue diag in diags)
		{
			// Matches the component's own name field, which hides the inherited Object name.
			if (diag.name == dialogueName)
			{
				return diag;
			}
		}
		return null;

	}

	public static ScriptEvent FindAndPlayUntilEnd(string dialogueName, GameObject searchObject)
	{
		var dialogue = Find(dialogueName, searchObject);
		// Returns null when there is no match, so callers must check before enqueueing.
		if (dialogue == null)
		{
			return null;
		}

		return new ScriptEvent
		{
			StartAction = () =>
			{
				dialogue.IsPlaying = true;
			},
			EndCondition = () =>
			{
				return !dialogue.IsPlaying;
			}
		};
	}
}
