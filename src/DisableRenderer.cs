/*
 * Hides the object's renderer once at start but leaves the object active.
 */
using UnityEngine;

public class DisableRenderer : MonoBehaviour
{
    #region Functions

    void Start()
	{
		GetComponent<Renderer>().enabled = false;
	}

    #endregion
}
