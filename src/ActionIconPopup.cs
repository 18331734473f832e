/*
 * Shows a popup that grows from nothing to full size, stays for half a second, then shrinks and
 * destroys itself. Create spawns it from a prefab at a point, puts it under the Stage object if
 * there is one, and plays the named icon animation on it.
 */
using UnityEngine;

public class ActionIconPopup : MonoBehaviour 
{
    const float TimeToSee = .5f;

    float scale;
    float seenTime;

    void Awake()
    {
        scale = 0;
        transform.localScale = Vector3.one * scale;
    }

	// Update is called once per frame
	void Update () 
    {
        if (seenTime < TimeToSee)
        {
            scale = Mathf.Lerp(scale, 1, Time.deltaTime*16);
            // Lerp alone only gets close to 1, so snapping to 1 past 0.8 lets the hold timer below
            // start counting.
            if (scale > .8f) scale = 1;
        }
        else
        {
            scale = Mathf.Lerp(scale, 0, Time.deltaTime*8);
            if (scale < .2f) Destroy(gameObject);
        }

        if (scale >= 1)
        {
            seenTime += Time.deltaTime;
        }

        transform.localScale = Vector3.one * scale;
	}

    public static void Create(Vector2 pos, string icon, string prefab)
    {
        if (icon == "Arrow") return;

        var g = Instantiate(Resources.Load(prefab)) as GameObject;
        g.transform.position = new Vector3(pos.x, pos.y, -10);
        var stage = GameObject.Find("Stage");
        if (stage != null) g.gameObject.transform.parent = stage.transform;

        Debug.Log(icon + " :: " + prefab);
        var anim = g.GetComponent<AnimationController>();
        anim.Play(icon);
    }
}
