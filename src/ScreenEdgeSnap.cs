/*
 * Keeps an object at a fixed offset from a chosen edge of the camera view. Start measures that
 * offset against fixed reference edges, and Update reapplies it against CameraSystem.Aperture
 * every frame.
 */
using UnityEngine;

public class ScreenEdgeSnap : MonoBehaviour
{
	public HorizontalAnchor horizontalAnchor;
	public enum HorizontalAnchor { Left, Center, Right, None }

	public VerticalAnchor verticalAnchor;
	public enum VerticalAnchor { Top, Center, Bottom, None}

	private float x;
	private float y;
	
	private float AnchorX
	{
		get
		{
			return horizontalAnchor == HorizontalAnchor.Left ? -CameraSystem.Aperture.x :
				horizontalAnchor == HorizontalAnchor.Right ? CameraSystem.Aperture.x : 0;
		}
	}
	
	private float AnchorY
	{
		get
		{
			return verticalAnchor == VerticalAnchor.Top ? CameraSystem.Aperture.y : 
				verticalAnchor == VerticalAnchor.Bottom ? -CameraSystem.Aperture.y : 0;
		}
	}
	
	private void Start()
	{
		// For example, an object at local x 150 anchored Right stores x = 150 - 160 = -10 and is
		// later placed at Aperture.x - 10.
		int anchoredX = horizontalAnchor == HorizontalAnchor.Left ? -160 :
			horizontalAnchor == HorizontalAnchor.Right ? 160 : 0;
		int anchoredY = verticalAnchor == VerticalAnchor.Top ? 90 :
			verticalAnchor == VerticalAnchor.Bottom ? -90 : 0;
		x = transform.localPosition.x - anchoredX;
		y = transform.localPosition.y - anchoredY;
	}
	
	private void Update()
	{
		// An axis set to None keeps its current coordinate, and Center anchors at 0.
		transform.localPosition = new Vector3
		(
			horizontalAnchor == HorizontalAnchor.None ? transform.localPosition.x : AnchorX + x,
			verticalAnchor == VerticalAnchor.None ? transform.localPosition.y : AnchorY + y,
			transform.localPosition.z
		);
	}
}
