/*
 * Restores Birdy in the mine according to the flags: if Birdy has already rejoined, Birdy follows
 * Dropsy; otherwise a waiting Birdy plays the rejoin scene. A hook on the exit refuses to let
 * Dropsy leave while Birdy is at the mine and the mom is not found. Update marks both flags once
 * she is.
 */
using UnityEngine;

public class CutsceneBirdyMine : MonoBehaviour
{
    public SceneBridge exit;

    void Start()
    {
        if(Flags.BirdyHasRejoined)
        {
            // Make sure birdy is with dropsy and available to be summoned
            Birdy.IsAvailable = true;
            Player.Birdy.Enabled = true;
            Player.Birdy.shouldFollow = true;
        }
        else if(Flags.BirdyAtMine)
        {
            Birdy.IsAvailable = true;
            Player.Birdy.Enabled = true;
            // Birdy stays put for the rejoin scene; its last step turns following back on.
            Player.Birdy.shouldFollow = false;
            BirdyRejoins();
        }

        exit.ExitHook += () =>
        {
            // Allow player to explore the mines until they find birdy's mom
            if(Flags.BirdyAtMine && !Flags.DropsyHasBirdysMom)
            {
                Player.Dropsy.EnqueueNo();

                Director.Enqueue(
                    Dialogue2.ScriptPlay("Find Birdys Mom", GameObject.Find("Eughh"))
                );

                // True is returned only when the refusal plays; otherwise false.
                return true;
            }

            return false;
        };
    }

    void Update()
    {
        // Once the mom is found, keep the rejoin cutscene from playing
        if(Flags.DropsyHasBirdysMom)
        {
            // Forcing both flags makes the next Start take the rejoined branch and the exit hook
            // return false.
            Flags.BirdyAtMine = Flags.BirdyHasRejoined = true;
        }
    }

    void BirdyRejoins()
    {
        var birdyanim = Player.Birdy.GetComponent<AnimationManager> ();

        Player.Birdy.walker.SetDirection(Directions.Left);
        // Birdy waits at (-35, -55) facing left while Dropsy walks to (-85, -60) facing right, 50
        // units to Birdy's left.
        Player.Birdy.transform.position = new Vector3(-35, -55, 0);
        Player.Birdy.walker.Stop();
        CameraSystem.Follow(Player.Dropsy.transform, false);

        Director.Enqueue(
            Player.Dropsy.walker.ScriptWalkTo(-85f, -60f, Directions.Right),
            1.5,
            ScriptEvent.Do(delegate()
            {
                birdyanim.PlayCustom("Help");
            }),
            Dialogue2.ScriptPlay ("Birdy Mom", GameObject.Find ("Birdy")),
            0.1,
            ScriptEvent.Do(delegate()
            {
                // Soft finish
                Flags.BirdyHasRejoined = true;
                Birdy.IsAvailable = true;
                Player.Birdy.Enabled = true;
                Player.Birdy.shouldFollow = true;
                birdyanim.StopCustom();
            })
        );
    }
}
