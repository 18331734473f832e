/*
 * Every LateUpdate, AppearCondition shows or hides the item, and the item is destroyed once
 * DestroyCondition is on.
 */
using UnityEngine;

public class ConditionalItem : MonoBehaviour {
    public string AppearCondition;
    public string DestroyCondition;

    private void LateUpdate () {
        Collider2D col = transform.GetComponent<Collider2D>();
        Clickable clickable = transform.GetComponent<Clickable>();
        // The object needs a child named "Sprite", since its SpriteRenderer is read through that
        // child.
        SpriteRenderer sprite = transform.FindChild("Sprite").GetComponent<SpriteRenderer>();

        bool appear = Flags.Get(AppearCondition);
		if (clickable != null) {
			// The Clickable, collider and sprite all follow the same flag, so a hidden item also
			// has its collider switched off.
			clickable.Disabled = !appear;
		}
		if (col != null) {
			col.enabled = appear;
		}
		if (sprite != null) {
			sprite.enabled = appear;
		}
		
        bool destroy = Flags.Get(DestroyCondition);
        if (destroy) {
            GameObject.Destroy(gameObject);
        }
    }
}
