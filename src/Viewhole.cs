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
		// Requires a current player every frame; it is null during scene changes.
		transform.position = new Vector3(Player.Current.transform.position.x, Player.Current.transform.position.y, -600f);
	}
}
