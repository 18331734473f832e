/*
 * Each frame, activates the selected objects while the current player is inside the polygon, or
 * deactivates them when EnableWhenOverlapped is false. Collider defaults to the object's own.
 */
using UnityEngine;

public class RegionEnabler : MonoBehaviour
{
	public PolygonCollider2D Collider;
	public GameObject[] Selection;
	public bool EnableWhenOverlapped = true;

	void Awake()
	{
		if (Collider == null)
		{
			Collider = gameObject.GetComponent<PolygonCollider2D>();
		}
	}

	void Update()
	{
		foreach (GameObject go in Selection)
		{
			go.SetActive(Collider.OverlapPoint(Player.Current.transform.position) == EnableWhenOverlapped);
		}
	}
}
