/*
 * Plays the item pickup effect. AddItem primes a shared instance with the item's large and cursor
 * sprites. Update then zooms the large sprite in at the centre of the screen and flies it toward
 * the inventory button while shrinking it, opening the toolbar during the flight. The timer goes
 * up five units per second, from 1 to past 12, so the whole effect takes about 2.2 seconds.
 */
using UnityEngine;

public class CollectItemAnimation : MonoBehaviour 
{
    static CollectItemAnimation inst;
	public Sprite small, big;
	Transform targetIcon;
	
	float timer;
	SpriteRenderer spriteRenderer;

    void Start()
    {
        targetIcon = GameObject.Find("BtnInventory").transform;
        spriteRenderer = GetComponent<SpriteRenderer>();
        inst = this;
    }

    void Update () 
    {
        // A timer below 1 means nothing is playing, so the sprite waits far off screen.
        if (timer < 1)
        {
            transform.localPosition = new Vector3(0, -2000, 0);
        }

        if (timer >= 1)
        {
            float rotateSpeed = Time.deltaTime;
            float shakeSpeed = rotateSpeed * 2;
            float moveSpeed = rotateSpeed * 4;
            float zoomSpeed = rotateSpeed * 8;

            // The timer equals exactly 1 only on the first frame after AddItem, which resets the
            // sprite, position, rotation and scale.
            if (timer == 1)
            {
                spriteRenderer.sprite = big;
                transform.localPosition = new Vector3(0, 0, 0);
                transform.eulerAngles = new Vector3(0, 0, 0);
                transform.localScale = new Vector3(.01f, .01f, .01f);
            }

            if (timer > 4)
            {
                Toolbar.open = true;
            }

            if (timer < 5)
            {        
                transform.localScale = new Vector3(
                    Mathf.Lerp(transform.localScale.x, 1.0f, zoomSpeed),
                    Mathf.Lerp(transform.localScale.y, 1.0f, zoomSpeed),
                    Mathf.Lerp(transform.localScale.z, 1.0f, zoomSpeed));
            }

            if (timer > 5)
            {
                transform.position = Vector3.Lerp(transform.position, new Vector3(targetIcon.position.x, targetIcon.position.y, transform.position.z), moveSpeed);

                // Shrinks in a straight line over six timer units; for example, timer 8 gives
                // scale 0.5, and the scale stops just above zero instead of reaching it.
                float scale = 1f - (timer - 5f) / 6f;
                if (scale <= 0) scale = .0001f;
                transform.localScale = new Vector3(scale, scale, scale);
            }

            // Going back to zero returns to the idle state and closes the toolbar.
            if (timer > 12)
            {
                Toolbar.open = false;
                timer = 0f;
            }

            timer += 5 * Time.deltaTime;
        }

	}

	public static void AddItem(string transformName, Transform origin)
	{
        if (GameObject.Find("Item Container") == null) return;
        // FindChild returns null for an unknown name, which leaves the item null for the check below.
        Transform found = GameObject.Find("Item Container").transform.FindChild(transformName);
        InventoryItem item = found == null ? null : found.GetComponent<InventoryItem>();

        if (inst == null) return;
	    inst.timer = 1f;
	
		if (item != null)
		{
			inst.big = item.LargeSprite;
			inst.small = item.CursorSprite;
		}
	}	
}
