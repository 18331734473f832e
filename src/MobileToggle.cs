/*
 * Hides this object's sprite on wake unless it is marked desktop-only.
 */
using UnityEngine;

public class MobileToggle : MonoBehaviour {

    public bool IsDesktopOnly;

    void Awake()
    {
        if (!IsDesktopOnly)
            GetComponent<SpriteRenderer>().enabled = false;
    }
}
