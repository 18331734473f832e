/*
 * Static Update method with an empty body, alongside two private static fields.
 */
using UnityEngine;

public class Timeout
{
	private static float idletime = 0;
	private static Vector3 pp;
	
	public static void Update()
	{
	}
}
