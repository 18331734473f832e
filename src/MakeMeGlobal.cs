/*
 * Keeps one object of this name across scene loads. At start it searches all game objects for
 * another object with the same name. If one exists it destroys its own object; otherwise it marks
 * itself to survive loading.
 */
using System;
using System.Collections;
using UnityEngine;

public class MakeMeGlobal : MonoBehaviour
{
	#region Functions

	void Start()
	{
        GameObject[] allObjects = UnityEngine.Object.FindObjectsOfType<GameObject>();
        int i;
        ArrayList allObjectsWithSameName = new ArrayList();
        for (i = 0; i < allObjects.Length; i++)
        {
            if (allObjects[i].transform.name == this.transform.name)
            {
                if(this.transform != allObjects[i].transform)
                {
                    allObjectsWithSameName.Add(allObjects[i]);
                }
            }
        }
        if(allObjectsWithSameName.Count > 0)
        {
            Destroy(this.gameObject);
        }
        if(allObjectsWithSameName.Count <= 0)
        {
            DontDestroyOnLoad(this.gameObject);
        }
    }

	void Update()
	{

	}

	#endregion
}
