/*
 * Each frame, once Birdy's mom is found and Birdy has not yet cried, waits for the Director to
 * release control and then plays Birdy's grief scene once. The scene closes the closeup window and
 * walks Birdy around Dropsy before restoring normal following.
 */
using UnityEngine;

public class CutsceneBirdySeesMom : MonoBehaviour
{
    private AnimationController controller;

    void Start()
    {
        controller = gameObject.GetComponentInChildren<AnimationController>();
    }

    void Update()
    {
        if(!Director.BlockControl && Flags.DropsyHasBirdysMom && !Flags.BirdyHasCried)
        {
            BirdyCries();
        }
    }

    void BirdyCries()
    {
        // Set first so Update does not queue the scene again on the next frame.
        Flags.BirdyHasCried = true;
        var birdyanim = Player.Birdy.GetComponent<AnimationManager>();

        CloseupWindow.Close();

        Director.Enqueue(
            ScriptEvent.Do(() =>
            {
                Player.Birdy.shouldFollow = false;
                // This lambda reads Dropsy's position when its step runs, while the x - 80 and x -
                // 40 targets below are computed when the list is built.
                Player.Birdy.walker.WalkTo(Player.Dropsy.transform.position.x - 50f, Player.Dropsy.transform.position.y, Directions.Right);
            }),
            Player.Dropsy.walker.ScriptTurnTo(Directions.Left),
            birdyanim.ScriptedPlayCustom("Help"),
            Dialogue2.ScriptPlay ("Mom...", GameObject.Find ("Birdy")),
            0.1f,
            birdyanim.ScriptedPlayCustom("Help"),
            Dialogue2.ScriptPlay ("Sad", GameObject.Find ("Birdy")),
            2f,
            Player.Birdy.walker.ScriptWalkTo(Player.Dropsy.transform.position.x - 80f, Player.Dropsy.transform.position.y, Directions.Left),
            4f,
            Player.Birdy.walker.ScriptWalkTo(Player.Dropsy.transform.position.x - 40f, Player.Dropsy.transform.position.y, Directions.Right),
            birdyanim.ScriptedPlayCustom("Help"),
            Dialogue2.ScriptPlay ("Bury Mom", GameObject.Find ("Birdy")),
            2f,
            ScriptEvent.Do(() =>
            {
                // Soft reset
                Birdy.IsAvailable = true;
                Player.Birdy.Enabled = true;
                Player.Birdy.shouldFollow = true;
                birdyanim.StopCustom();
            })
        );
    }
}
