using UnityEngine;

/// <summary>
/// A playable character: its parts, whether it is shown in the room, following Dropsy as a
/// companion, and the reactions that scripts ask of it.
/// </summary>
public class Player : MonoBehaviour, IHandleEvents
{
    /// <summary>
    /// How far a companion may fall behind Dropsy before it walks after him.
    /// </summary>
    const float FollowDistance = 40f;

    public static Dropsy Dropsy;
    public static Player Eughh, Birdy, Mousy;

    static Player current;

    /// <summary>
    /// The character under control; the camera follows each new one.
    /// </summary>
    public static Player Current
    {
        get { return current; }
        set
        {
            current = value;
            if (value != null)
            {
                CameraSystem.Follow(value.transform);
            }
        }
    }

    public Walker walker;
    public AnimationManager manager;
    public AnimationController controller;
    public AudioSource audioSource;
    public SpriteRenderer spriteRenderer;
    public Players PlayerType;
    public bool shouldFollow = true;
    public bool IsWearingBirdMask;

    bool isEnabled = true;
    SpriteRenderer heldItem;

    /// <summary>
    /// False hides the body and stops the walker, so the character neither shows nor moves.
    /// </summary>
    public bool Enabled
    {
        get { return isEnabled; }
        set
        {
            isEnabled = value;
            foreach (Renderer r in GetComponentsInChildren<Renderer>())
            {
                r.enabled = value;
            }
            if (!value && !walker.IsStopped())
            {
                walker.Stop();
            }
            walker.enabled = value;
            GetComponent<PolyNavAgent>().enabled = value;
        }
    }

    /// <summary>
    /// Each character sets its static and PlayerType first, then calls this. On entering a room
    /// Dropsy is shown and a companion when available; while a save loads, each character is
    /// shown only in its saved scene, at its saved position.
    /// </summary>
    protected virtual void Awake()
    {
        walker = GetComponent<Walker>();
        manager = GetComponent<AnimationManager>();
        controller = GetComponentInChildren<AnimationController>();
        audioSource = GetComponent<AudioSource>();
        spriteRenderer = GetComponentInChildren<SpriteRenderer>();

        // Inside Player the names Eughh, Birdy and Mousy mean the static fields, so the classes
        // are named from the global namespace.
        bool available =
            PlayerType == Players.Eughh ? global::Eughh.IsAvailable :
            PlayerType == Players.Birdy ? global::Birdy.IsAvailable :
            PlayerType == Players.Mousy ? global::Mousy.IsAvailable : true;

        if (GameState.IsLoading)
        {
            Enabled = available && GameState.Scenes[PlayerType].ToLower() == Application.loadedLevelName.ToLower();
            if (Enabled)
            {
                transform.position = GameState.Positions[PlayerType];
            }
        }
        else
        {
            Enabled = available;
        }
    }

    /// <summary>
    /// A companion that is not in control walks after Dropsy once he is more than a short way off,
    /// and only then, so its own animations can finish near him.
    /// </summary>
    protected void Update()
    {
        if (heldItem != null)
        {
            heldItem.enabled = Enabled && manager.customAnimationName == "Give";
        }

        if (PlayerType != Players.Dropsy && this != Current && Enabled && shouldFollow &&
            Dropsy != null && Dropsy.Enabled)
        {
            Vector3 target = Dropsy.transform.position;
            float distance = Vector2.Distance(new Vector2(transform.position.x, transform.position.y), new Vector2(target.x, target.y));
            if (distance > FollowDistance)
            {
                walker.WalkTo(target);
            }
        }
    }

    /// <summary>
    /// Fires the event on the current character's object.
    /// </summary>
    public static void FireEvent(string type, string action = null)
    {
        if (Current != null)
        {
            Clickable.FireEventOn(Current.gameObject, type, action);
        }
    }

    public EventResponse HandleEvent(string type, string action)
    {
        if (type == "Shrug")
        {
            EnqueueShrug();
        }
        else if (type == "No")
        {
            EnqueueNo();
        }
        else if (type == "Scared")
        {
            EnqueueScared();
        }
        else
        {
            return EventResponse.Unhandled;
        }
        return EventResponse.Handled;
    }

    public void EnqueueShrug()
    {
        EnqueueReaction("Shrug", null);
    }

    public void EnqueueNo()
    {
        EnqueueReaction("No", null);
    }

    public void EnqueueScared()
    {
        EnqueueReaction("Scared", SoundPlayer.ScriptPlay("Audio/Sounds/Dropsy/scared-1"));
    }

    /// <summary>
    /// Queues: wait for the walker to stop, turn down, play the sound if any, then the animation
    /// to its end.
    /// </summary>
    void EnqueueReaction(string animation, ScriptEvent sound)
    {
        Director.Enqueue(
            ScriptEvent.WaitFor(walker.IsStopped)
                .ThenDo(() => walker.TurnTo(Directions.Down))
                .Until(() => walker.direction == Directions.Down),
            sound,
            manager.ScriptedPlayCustom(animation));
    }

    /// <summary>
    /// Plays the "Give" animation holding the item's sprite (the child of "Item Container" named
    /// after it); the inventory is left as it is.
    /// </summary>
    public void GiveItem(string item)
    {
        GameObject container = GameObject.Find("Item Container");
        Transform child = container != null ? container.transform.FindChild(item) : null;
        InventoryItem inventoryItem = child != null ? child.GetComponent<InventoryItem>() : null;
        GiveObject(inventoryItem != null ? inventoryItem.CursorSprite : null);
    }

    /// <summary>
    /// GiveItem as a step that lasts until the animation ends.
    /// </summary>
    public ScriptEvent ScriptGiveItem(string item)
    {
        return ScriptEvent.Do(GiveItem, item).Until(manager.NotPlayingCustom);
    }

    /// <summary>
    /// Plays the "Give" animation holding the sprite; it is shown only while that animation plays.
    /// </summary>
    public void GiveObject(Sprite sprite)
    {
        if (heldItem == null)
        {
            GameObject held = new GameObject("Held Item");
            held.transform.parent = transform;
            held.transform.localPosition = new Vector3(0f, 24f, -1f);
            heldItem = held.AddComponent<SpriteRenderer>();
        }
        heldItem.sprite = sprite;
        heldItem.enabled = true;
        manager.PlayCustom("Give");
    }
}
