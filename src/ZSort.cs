/*
 * Each late update sets z to y divided by 1000, so objects higher up get a larger z; for example,
 * y 500 gives z 0.5.
 */
using UnityEngine;

public class ZSort : MonoBehaviour 
{
	void LateUpdate () 
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.y / 1000);
	}
}
