/*
 * Shows a large sprite of an inventory item that grows in when opened and shrinks away again.
 * While the inventory window is open, each frame takes the sprite of the hovered item; otherwise
 * the view keeps whatever the static Open call set. The scale value is eased toward 1 or 0 and
 * then applied. A view opened through Open slides toward a point set from Clock.X as it shrinks.
 */
using UnityEngine;

public class LargeItemView : MonoBehaviour
{
    /// <summary>
    /// Set by the most recent Start; Open works on this instance, so a view must have started
    /// first.
    /// </summary>
    static LargeItemView inst;

    SpriteRenderer spriteRenderer;
    public float scale;
    public bool open;
    public bool moveRight;
    public float seenFor;
    #region Functions

    // Use this for initialization
    void Start()
    {
        inst = this;
        transform.localPosition = new Vector3(0, -44, -10);
        transform.localScale = new Vector3(0, 0, 0);
        spriteRenderer = transform.GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        bool showingSomething = false;

        if (InventoryWindow.IsOpen && Cursor.uiHover != null && Cursor.uiHover.GetComponent<InventoryItem>()!=null)
        {
            spriteRenderer.sprite = Cursor.uiHover.GetComponent<InventoryItem>().LargeSprite;
            showingSomething = true;
            if(!open) moveRight = false;
        }

        if (open)
        {
            seenFor += Time.deltaTime;
        }

        if (scale < 0.5f)
        {
            seenFor = 0;
        }

        // Once fully grown, the view closes itself. It closes at once while the window is open,
        // where hovering reopens it below, and otherwise after half a second of being seen.
        if (scale >= 1f)
        {
            if (InventoryWindow.IsOpen || seenFor>0.5f)
            {
                open = false;
            }
        }

        if (showingSomething)
        {
            open = true;
        }

        scale = Mathf.Lerp(scale, open ? 1 : 0, (InventoryWindow.IsOpen ? 8 : 4) * Time.deltaTime);
        // Snaps the last stretch of the lerp. For example, at 0.85 while open the scale jumps to
        // 1, which the close test above needs.
        if (open && scale > 0.8f) scale = 1;
        if (!open && scale < 0.2f) scale = 0;

        var sc = Util.EaseEnds(scale, 1);
        transform.localScale = new Vector3(sc, sc, 1);

        if (moveRight && !open)
        {
            transform.localPosition = new Vector3((1f - sc) * (Clock.X + 10), -44 - (1f-sc) * 28 , transform.localPosition.z);
        }
        else
        {
            transform.localPosition = new Vector3(0, transform.localPosition.y, transform.localPosition.z);
        }
    }
    #endregion

    public static void Open(InventoryItem item)
    {
        inst.spriteRenderer.sprite = item.LargeSprite;
        inst.open = true;
        inst.moveRight = true;
    }
}
