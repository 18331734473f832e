/*
 * While AntInvitedDropsy is set and BirdyAskedForHelp is not, queues a scene in which the squirrel
 * walks in, speaks to Dropsy and leads Dropsy right while the screen fades to the Forest Sad Tree
 * scene.
 */
using UnityEngine;

public class CutsceneBigtopSquirrel : MonoBehaviour
    {
        void Start()
        {
            // Fires when the player enters after the invitation, before Birdy has asked for help
            // Walks the player to the sad tree forest
            if(Flags.AntInvitedDropsy && !Flags.BirdyAskedForHelp)
            {
                Play();
            }
        }

        void Play()
        {
            var squirrel = GameObject.Find("Philosophy Squirrel");
            var squirrelWalker = squirrel.GetComponent<Walker>();

            // Nothing here sets a flag; CutsceneBirdyHelp sets BirdyAskedForHelp, which stops this
            // from replaying.
            squirrel.transform.position = new Vector3(340, -7f, 0f);

            Director.Enqueue(
                squirrelWalker.ScriptWalkTo(220f, -2f, Directions.Left),
                Player.Dropsy.walker.ScriptTurnTo(Directions.DownRight),
                Dialogue2.ScriptPlay("Help Birdy", squirrel),
                ScriptEvent.Do(() =>
                {
                    // Neither walk is awaited; the fade and scene change follow after a pause of
                    // 2.
                    squirrelWalker.WalkTo(664f, 0f, Directions.Right);
                    Player.Dropsy.walker.WalkTo(664f, 0f, Directions.Right);
                }),
                2f,
                ScreenFader.ScriptFadeOut(),
                2f,
                ScriptEvent.Do(() =>
                {
                    SceneBridge.ChangeToScene("Forest Sad Tree");
                }),
                ScreenFader.ScriptFadeIn()
            );
        }
    }
