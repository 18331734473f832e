using UnityEngine;

/// <summary>
/// Mask kept centred on the current player, in front of the scene at z -600.
/// </summary>
public class Viewhole : MonoBehaviour
{
	public static SpriteRenderer spriteRenderer;

	private void Awake ()
	{
		spriteRenderer = GetComponent<SpriteRenderer>();
	}
	
	private void Update()
	{
		// Stays where it is while there is no current player, as during scene changes.
		if (Player.Current != null) transform.position = new Vector3(Player.Current.transform.position.x, Player.Current.transform.position.y, -600f);
	}
}
