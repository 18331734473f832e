/*
 * Removes the object named Music on wake, then loads the Intro scene from the eleventh frame on.
 */
using UnityEngine;

public class PreTitle : MonoBehaviour
{
    int timer;
    #region Functions

    void Awake()
    {
        Object.Destroy(GameObject.Find("Music"));
    }

    void Update()
    {
        timer ++;
        if(timer >10)
        {
            Application.LoadLevel("Intro");
        }
    }

    #endregion
}
