/*
 * Under the same flags as the squirrel scene, marks that Birdy has asked for help and plays it.
 * The squirrel and Dropsy walk in from the left, Birdy walks to Dropsy, and three dialogues run.
 * Then Birdy's mom is shown on the world map and Birdy goes back to following.
 */
using UnityEngine;

public class CutsceneBirdyHelp : MonoBehaviour
{
    void Start()
    {
        if(Flags.AntInvitedDropsy && !Flags.BirdyAskedForHelp)
        {
            Play();
        }
    }

    void Play()
    {
        var squirrel = GameObject.Find("Philosophy Squirrel");
        var squirrelWalker = squirrel.GetComponent<Walker>();

        // Set before anything is queued, so reloading the scene does not start this again.
        Flags.BirdyAskedForHelp = true;
        Player.Birdy.Enabled = true;
        Birdy.IsAvailable = true;
        Player.Birdy.shouldFollow = false;
        Player.Birdy.transform.position = new Vector3(360f, 20f, 0f);

        Director.Enqueue(
            ScriptEvent.Do(() =>
            {
                squirrel.transform.position = new Vector3(-32f, 0f, 0f);
                squirrelWalker.WalkTo(new Vector3(240f, 16f, 0f), Directions.Left);
                Player.Dropsy.transform.position = new Vector3(-32, 0f, 0f);
                Player.Dropsy.walker.WalkTo(new Vector3(100f, -2f, 0f), Directions.Right);
            }),
            0.1f,
            Player.Birdy.walker.ScriptWalkTo(160f, -2f, Directions.Left, () =>
            {
                // The callback plays Birdy's Help animation once the walk ends; StopCustom in the
                // last queued step ends it.
                Player.Birdy.manager.PlayCustom("Help");
            }
            ),
            Dialogue2.ScriptPlay ("Dropsy Help", GameObject.Find ("Birdy")),
            0.1f,
            Dialogue2.ScriptPlay ("Birdy Mom", GameObject.Find ("Birdy")),
            0.1f,
            Dialogue2.ScriptPlay ("Go To Mines", GameObject.Find ("Birdy")),
            0.5f
        );

        // Show Birdy's mom on the world map
        WorldMap.EnqueueShowPoint("Birdy's Mom Marker");

        Director.Enqueue(
            ScriptEvent.Do(() =>
            {
                Player.Birdy.shouldFollow = true;
                Player.Birdy.manager.StopCustom();
                Achievements.CheckAnimalLover();
            })
        );
    }
}
