/*
 * One shared close-up panel that shows one object at a time. Show closes the other windows, moves
 * the panel on screen and places the target in front of it on the UI layer. Close hides the target
 * and moves the panel off screen. The static instance is set in Update, so Update must have run at
 * least once before Show is called.
 */
using UnityEngine;

public class CloseupWindow : MonoBehaviour 
{
    static Transform showing;
    public static bool IsOpen;

    static CloseupWindow inst = null;

	// Update is called once per frame
	void Update () 
    {
        inst = this;
        transform.localPosition = new Vector3(0, IsOpen ? 0 : -1000, 100);

	}

    public static void Show(Transform target)
    {
        FileWindow.Close();
        OptionsWindow.Close();
        InventoryWindow.Close();
        SleepClockWindow.Close();

        IsOpen = true;
        inst.transform.localPosition = new Vector3(0, 0, 100);

        if (showing != null)
        {
            // The object shown before is moved off screen, not deactivated.
            showing.position = new Vector3(0, -800, 100);     
        }
        
        showing = target;

        showing.gameObject.SetActive(true);
        showing.position = inst.transform.position + new Vector3(0, -6, -10);
        showing.SetLayerRecursively("UI");  
    }

    public static void Close()
    {
        if (showing != null) showing.gameObject.SetActive(false);
        showing = null;
        IsOpen = false;

        if (inst != null)
        {
            inst.transform.localPosition = new Vector3(0, -1000, 100);
        }

    }

    public static void CloseCheck()
    {
        // Closes when the cursor is over the world and not over anything inside the shown object.
        if (IsOpen && !showing.IsAncestorOf(Cursor.Hover) && Cursor.Hover == Cursor.WorldHover) Close();
    }

    public static bool IsShowing(Transform transform)
    {
        return showing == transform;
    }

    public static bool IsShowingDescendant(Transform transform)
    {
        if (showing == null) return false;

        return showing == transform || showing.IsAncestorOf(transform);
    }
}
