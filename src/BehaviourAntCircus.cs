/*
 * Drives the ant's part of the theme park story. Clicks and hugs reach HandleEvent, and Click uses
 * the story flags to pick one scene and queue it on Director. Each scene is an ordered
 * Director.Enqueue list of dialogue, walks, fades, one-shot ScriptEvent actions and numeric
 * entries. While the screen is faded out, those steps move the ant, Dropsy, the camera and the
 * companions. Several flags are set as soon as a scene is queued, which steers the next click away
 * from that scene. GoHome closes the training scenes by restoring the companions and skipping the
 * clock to night.
 */
using UnityEngine;

public class BehaviourAntCircus : MonoBehaviour, IHandleEvents
{
    private AutoVideo cinematic;
    /// <summary>
    /// The ant's own components, fetched from this GameObject in Start. Player.Dropsy.manager and
    /// Player.Dropsy.walker belong to Dropsy, so the two pairs are not interchangeable.
    /// </summary>
    private AnimationManager manager;
    private Walker walker;

    /// <summary>
    /// Found once in Start by the scene object name "AntHugPoint"; Hug walks Dropsy to its
    /// position.
    /// </summary>
    private Transform hugpoint;

    void Start()
    {
        walker = gameObject.GetComponent<Walker>();
        manager = gameObject.GetComponent<AnimationManager>();
        // GameObject.Find returns null when no object has that name, so reading .transform would
        // throw here.
        hugpoint = GameObject.Find("AntHugPoint").transform;
    }

    /// <summary>
    /// Answers only Arrive events: Click and Hug are reported Handled, and any other action or
    /// event type is reported Unhandled.
    /// </summary>
    public EventResponse HandleEvent(string type, string action)
    {
        if (type == Messages.Arrive)
        {
            if (action == Messages.Click)
                Click();
            else if (action == Messages.Hug)
                Hug();
            else
                return EventResponse.Unhandled;

            return EventResponse.Handled;
        }
        return EventResponse.Unhandled;
    }

    void Hug()
    {

        // Dropsy walks to the hug point with Directions.None. The callback starts Dropsy's side
        // hug and the ant's hug animation and switches the ant to its happy idle, and the 2.5
        // entry follows in the same queue.
        Director.Enqueue(Player.Dropsy.walker.ScriptWalkTo(hugpoint.position.x, hugpoint.position.y, Directions.None, () =>
        {
            Player.Dropsy.manager.PlayCustom("Hug Success Side");
            manager.PlayCustom("Hug");
            manager.IdleAnimation = "Idle Happy";
        }), 2.5);
    }

    /// <summary>
    /// The checks run in this order and the first match wins, so a tired Dropsy always gets the
    /// go-home line. For example, with DropsyHasTakenJob set and TrainedEughh unset, Click runs
    /// TrainNew, and the flags TrainNew sets steer the next click past that branch.
    /// </summary>
    void Click()
    {
        if (Flags.DropsyIsTired)
        {
            Director.Enqueue(
                Dialogue2.ScriptPlay("Go Home, Sleep, and Come Back", gameObject));
            return;
        }


        if (Flags.DropsyHasTakenJob && !Flags.TrainedEughh)
        {
            TrainNew();
            return;
        }

        if (Flags.TrainedEughh && !Flags.DropsyHasBirdysMom)
        {
            FindBirdy();
            return;
        }

        // This is checked after the Birdy branch, so while TrainedEughh is set and
        // DropsyHasBirdysMom is not, it is never reached even if Eughh is lost.
        if (Flags.EughhGotLost && !Flags.EughhRescued)
        {
            FindEughh();
            return;
        }

        if(Flags.EughhRescued && !Flags.FinalTrainingComplete)
        {
            FinalTraining();
            return;
        }

        if(Flags.OpeningNight)
        {
            OpeningNight();
            return;
        }


        // Fallback when no story stage matches; it plays the same line as the tired case.
        Director.Enqueue(
            Dialogue2.ScriptPlay("Go Home, Sleep, and Come Back", gameObject));
    }


    /// <summary>
    /// The three Trained flags are set before anything plays, so they already hold while the queued
    /// scenes are running. The four sequences and GoHome are queued in this order. TrainBirdy ends
    /// faded out and relies on GoHome to restore Dropsy, the companions and the picture.
    /// </summary>
    void TrainNew()
    {
        Flags.TrainedEughh = true;
        Flags.TrainedMousy = true;
        Flags.TrainedBirdy = true;

        // Set before WelcomeToThemepark queues its steps; that sequence switches TalkingAnimation
        // to Talk when the second walk's callback runs.
        manager.TalkingAnimation = "Welcome";
        manager.IdleAnimation = "Idle Happy";

        WelcomeToThemepark();
        TrainEughh();
        TrainMousy();
        TrainBirdy();
        GoHome();
        
    }

    /// <summary>
    /// The camera follows the ant as it walks to x -30 and then to x 110, both at y -55. Each
    /// arrival callback turns Dropsy (left, then right) and speaks. The last step has Dropsy dance
    /// and hands the camera back to the current player.
    /// </summary>
    void WelcomeToThemepark()
    {
        Director.Enqueue(
            Dialogue2.ScriptPlay("Dropsy!", gameObject),
            ScriptEvent.Do(() => CameraSystem.Follow(transform)),

            walker.ScriptWalkTo(-30f, -55f, Directions.Right, () =>
            {
                Player.Dropsy.walker.TurnTo(Directions.Left);
                Dialogue2.Play("Welcome!", gameObject);
            }),
            5,
            walker.ScriptWalkTo(110f, -55f, Directions.Left, () =>
            {
                manager.TalkingAnimation = "Talk";
                Player.Dropsy.walker.TurnTo(Directions.Right);
                Dialogue2.Play("Do You Like It?", gameObject);
            }),
            4,
            // The Big Doo! 
            ScriptEvent.Do(() =>
            {
                Player.Dropsy.manager.PlayCustom("Dance");
                Dropsy.SoundDelighted();
                CameraSystem.Follow(Player.Current.transform);
            }),
            3);
    }

    /// <summary>
    /// A fade-out/fade-in pair cuts to the training vignette and back. While the screen is black,
    /// the companions are switched off, Dropsy and the ant are placed and animated, and the camera
    /// snaps 75 units above Dropsy. The second blackout undoes this, putting Dropsy at (43, -61)
    /// and the ant at (110, -55).
    /// </summary>
    void TrainEughh()
    {
        Director.Enqueue(
            Dialogue2.ScriptPlay("Train Eughh", gameObject),
            ScreenFader.ScriptFadeOut(),
            1,
            ScriptEvent.Do(() =>
            {

                // The same status value is written to Enabled and IsAvailable on all three
                // companions, switching them off for the vignette; a later step writes true to
                // restore them.
                var status = false;

                Player.Eughh.Enabled = status;
                Eughh.IsAvailable = status;
                
                status = false;

                Player.Mousy.Enabled = status;
                Mousy.IsAvailable = status;
                
                status = false;

                Player.Birdy.Enabled = status;
                Birdy.IsAvailable = status;

                Player.Dropsy.transform.position = new Vector3(-90, -52, 0);
                Player.Dropsy.manager.PlayCustom("Train Eughh");

                transform.position = new Vector3(-20f, -55f, 0);
                manager.PlayCustom("Ponder");


                CameraSystem.SnapTo(
                    Player.Dropsy.transform.position.x,
                    Player.Dropsy.transform.position.y + 75);
            }),
            1,
            ScreenFader.ScriptFadeIn(), 3,
            ScreenFader.ScriptFadeOut(), 1,

            ScriptEvent.Do(() =>
            {
                var status = true;

                Player.Eughh.Enabled = status;
                Eughh.IsAvailable = status;
                
                status = true;

                Player.Mousy.Enabled = status;
                Mousy.IsAvailable = status;
                
                status = true;

                Player.Birdy.Enabled = status;
                Birdy.IsAvailable = status;


                // StopCustom ends Dropsy's training animation before Dropsy is moved back to the
                // standing spot.
                Player.Dropsy.manager.StopCustom();
                Player.Dropsy.walker.SetDirection(Directions.Right);
                Player.Dropsy.transform.position = new Vector3(43, -61);

                transform.position = new Vector3(110f, -55f, 0);
                CameraSystem.SnapTo(transform.position);
            }),
            1,
            ScreenFader.ScriptFadeIn(), 1);
    }
    /// <summary>
    /// Same structure as TrainEughh, except the camera centres on Dropsy with no offset. The ant is
    /// turned right during the vignette and left again afterwards.
    /// </summary>
    void TrainMousy()
    {
        Director.Enqueue(
            Dialogue2.ScriptPlay("Train Mousy", gameObject),
            ScreenFader.ScriptFadeOut(),
            1,
            ScriptEvent.Do(() =>
            {

                var status = false;

                Player.Eughh.Enabled = status;
                Eughh.IsAvailable = status;
                
                status = false;

                Player.Mousy.Enabled = status;
                Mousy.IsAvailable = status;
                
                status = false;

                Player.Birdy.Enabled = status;
                Birdy.IsAvailable = status;

                Player.Dropsy.transform.position = new Vector3(85, -80, 0);
                Player.Dropsy.manager.PlayCustom("Train Mousy");

                transform.position = new Vector3(0, -70, 0);
                manager.PlayCustom("Ponder");
                walker.TurnTo(Directions.Right);

                CameraSystem.SnapTo(Player.Dropsy.transform.position.x, Player.Dropsy.transform.position.y);
            }),
            1,
            ScreenFader.ScriptFadeIn(), 3,
            ScreenFader.ScriptFadeOut(), 1,

            ScriptEvent.Do(() =>
            {

                var status = true;

                Player.Eughh.Enabled = status;
                Eughh.IsAvailable = status;
                
                status = true;

                Player.Mousy.Enabled = status;
                Mousy.IsAvailable = status;
                
                status = true;

                Player.Birdy.Enabled = status;
                Birdy.IsAvailable = status;


                Player.Dropsy.manager.StopCustom();
                Player.Dropsy.walker.SetDirection(Directions.Right);
                Player.Dropsy.transform.position = new Vector3(43, -61);


                transform.position = new Vector3(110f, -55f, 0);
                walker.TurnTo(Directions.Left);
                CameraSystem.SnapTo(transform.position);

            }),

            2,
            ScreenFader.ScriptFadeIn(), 1);
    }
    /// <summary>
    /// Ends on a fade-out with the companions still disabled and Dropsy still in the training
    /// animation. Nothing here fades back in, so GoHome has to be queued after it, as TrainNew
    /// does.
    /// </summary>
    void TrainBirdy()
    {

        Director.Enqueue(
            Dialogue2.ScriptPlay("Train Birdy", gameObject),
            ScreenFader.ScriptFadeOut(),
            1,
            ScriptEvent.Do(() =>
            {
                var status = false;

                Player.Eughh.Enabled = status;
                Eughh.IsAvailable = status;
                
                status = false;

                Player.Mousy.Enabled = status;
                Mousy.IsAvailable = status;
                
                status = false;

                Player.Birdy.Enabled = status;
                Birdy.IsAvailable = status;

                Player.Dropsy.transform.position = new Vector3(30, -55, 0);
                Player.Dropsy.manager.PlayCustom("Train Birdy");

                // The ant is not moved here, so it ponders wherever the previous sequence left it,
                // which is (110, -55) after TrainMousy.
                manager.PlayCustom("Ponder");

                CameraSystem.SnapTo(Player.Dropsy.transform.position.x, Player.Dropsy.transform.position.y);
            }


                ),
            1,
            ScreenFader.ScriptFadeIn(), 3,
            ScreenFader.ScriptFadeOut(), 1
            );
    }


    void Fullshit()
    {
        Director.Enqueue(
               Dialogue2.ScriptPlay("Dropsy!", gameObject),
               ScriptEvent.Do(() => CameraSystem.Follow(transform)),

               walker.ScriptWalkTo(-30f, -55f, Directions.Right, () =>
               {
                   Player.Dropsy.walker.TurnTo(Directions.Left);
                   Dialogue2.Play("Welcome!", gameObject);
               }),
               5,
               walker.ScriptWalkTo(110f, -55f, Directions.Left, () =>
               {
                   manager.TalkingAnimation = "Talk";
                   Player.Dropsy.walker.TurnTo(Directions.Right);
                   Dialogue2.Play("Do You Like It?", gameObject);
               }),
               4,
            // The Big Doo! 
            ScriptEvent.Do(() =>
            {
                Player.Dropsy.manager.PlayCustom("Dance");
                Dropsy.SoundDelighted();
                CameraSystem.Follow(Player.Current.transform);
            }),
               3,
               Dialogue2.ScriptPlay("Train Eughh", gameObject),

               2,

    // Jump over to Eughh, and enter the train job. 
    ScreenFader.ScriptFadeOut(),
               1,

               ScriptEvent.Do(() =>
               {

                   var status = false;

                   Player.Eughh.Enabled = status;
                   Eughh.IsAvailable = status;
                   
                   status = false;

                   Player.Mousy.Enabled = status;
                   Mousy.IsAvailable = status;
                   
                   status = false;

                   Player.Birdy.Enabled = status;
                   Birdy.IsAvailable = status;

                   Player.Dropsy.transform.position = new Vector3(-90, -52, 0);
                   Player.Dropsy.manager.PlayCustom("Train Eughh");

                   transform.position = new Vector3(-20f, -55f, 0);
                   manager.PlayCustom("Ponder");


                   CameraSystem.SnapTo(
                       Player.Dropsy.transform.position.x,
                       Player.Dropsy.transform.position.y + 75);
               }),
               1,
               ScreenFader.ScriptFadeIn(), 3,
               ScreenFader.ScriptFadeOut(), 1,

               ScriptEvent.Do(() =>
               {
                   var status = true;

                   Player.Eughh.Enabled = status;
                   Eughh.IsAvailable = status;
                   
                   status = true;

                   Player.Mousy.Enabled = status;
                   Mousy.IsAvailable = status;
                   
                   status = true;

                   Player.Birdy.Enabled = status;
                   Birdy.IsAvailable = status;


                   Player.Dropsy.manager.StopCustom();
                   Player.Dropsy.walker.SetDirection(Directions.Right);
                   Player.Dropsy.transform.position = new Vector3(43, -61);

                   transform.position = new Vector3(110f, -55f, 0);
                   CameraSystem.SnapTo(transform.position);
               }),
               1,
               ScreenFader.ScriptFadeIn(), 1,


               Dialogue2.ScriptPlay("Train Mousy", gameObject),


                  2,

               ScreenFader.ScriptFadeOut(), 1,

               ScriptEvent.Do(() =>
               {
                   transform.position = new Vector3(0, -70, 0);
                   walker.TurnTo(Directions.Right);
                   Player.Dropsy.transform.position = new Vector3(85, -80, 0);


                   var status = false;

                   Player.Eughh.Enabled = status;
                   Eughh.IsAvailable = status;
                   
                   status = false;

                   Player.Mousy.Enabled = status;
                   Mousy.IsAvailable = status;
                   
                   status = false;

                   Player.Birdy.Enabled = status;
                   Birdy.IsAvailable = status;

                   Player.Dropsy.manager.PlayCustom("Train Mousy");

                   CameraSystem.SnapTo(Player.Dropsy.transform.position.x, Player.Dropsy.transform.position.y);
               }),
               1,
               ScreenFader.ScriptFadeIn(), manager.ScriptedPlayCustom("Ponder", null, -1),
               6,
               ScreenFader.ScriptFadeOut(), 1,
               ScriptEvent.Do(() =>
               {
                   transform.position = new Vector3(110, -55, 0);
                   walker.TurnTo(Directions.Left);

                   Player.Dropsy.manager.StopCustom();
                   Player.Dropsy.walker.SetDirection(Directions.Right);
                   Player.Dropsy.transform.position = new Vector3(43, -61);

                   CameraSystem.SnapTo(transform.position);
                   var status = true;

                   Player.Eughh.Enabled = status;
                   Eughh.IsAvailable = status;
                   
                   status = true;

                   Player.Mousy.Enabled = status;
                   Mousy.IsAvailable = status;
                   
                   status = true;

                   Player.Birdy.Enabled = status;
                   Birdy.IsAvailable = status;
               }),
               2,
               ScreenFader.ScriptFadeIn(), 1,

               Dialogue2.ScriptPlay("Train Birdy", gameObject),

               ScreenFader.ScriptFadeOut(), 1,

               ScriptEvent.Do(() =>
               {
                   Player.Dropsy.transform.position = new Vector3(30, -55, 0);

                   var status = false;

                   Player.Eughh.Enabled = status;
                   Eughh.IsAvailable = status;
                   
                   status = false;

                   Player.Mousy.Enabled = status;
                   Mousy.IsAvailable = status;
                   
                   status = false;

                   Player.Birdy.Enabled = status;
                   Birdy.IsAvailable = status;


                   Player.Dropsy.manager.PlayCustom("Train Birdy");

                   manager.PlayCustom("Ponder");

                   CameraSystem.SnapTo(Player.Dropsy.transform.position.x, Player.Dropsy.transform.position.y);
               }


                   ),
               1,
               ScreenFader.ScriptFadeIn(), 6,
               ScreenFader.ScriptFadeOut(), 1
               );

    }

    /// <summary>
    /// Plays the hint at once with Dialogue2.Play instead of queuing it on Director; no flags
    /// change, so every click repeats it.
    /// </summary>
    void FindBirdy()
    {
        Dialogue2.Play("Where Is Birdy?", gameObject);
    }

    /// <summary>
    /// Same immediate hint as FindBirdy, for the stage where Eughh is lost.
    /// </summary>
    void FindEughh()
    {
        Dialogue2.Play("Where Is Eughh?", gameObject);
    }


    /// <summary>
    /// FinalTrainingComplete is set before anything is queued. That keeps Click from choosing this
    /// branch again and makes the GoHome call below queue the opening-night transition. Like
    /// TrainBirdy, this sequence ends faded out and leaves the restore to GoHome.
    /// </summary>
    void FinalTraining()
    {
        Flags.FinalTrainingComplete = true;
        manager.IdleAnimation = "Idle Happy";
       Director.Enqueue(Dialogue2.ScriptPlay("You Found Eughh!", gameObject),
           Dialogue2.ScriptPlay("Train Final", gameObject),
           ScreenFader.ScriptFadeOut(),
           1f,
           ScriptEvent.Do(() =>
           {
               Player.Dropsy.transform.position = new Vector3(0, -55, 0);

               var status = false;

               Player.Eughh.Enabled = status;
               Eughh.IsAvailable = status;
               
               status = false;

               Player.Mousy.Enabled = status;
               Mousy.IsAvailable = status;
               
               status = false;

               Player.Birdy.Enabled = status;
               Birdy.IsAvailable = status;

               Player.Dropsy.manager.PlayCustom("Train Final");

               manager.PlayCustom("Ponder");

               CameraSystem.SnapTo(Player.Dropsy.transform.position.x, Player.Dropsy.transform.position.y + 75f);
           }
               ),
           1f,
           ScreenFader.ScriptFadeIn(),
           8f,
           ScreenFader.ScriptFadeOut(),
           1f,
           ScriptEvent.Do(() =>
           {
               // Puts the ant back at its usual spot, so GoHome's first step snaps the camera
               // there.
               transform.position = new Vector3(110, -55, 0);
           }));
        GoHome();

    }


    /// <summary>
    /// While the screen is still faded out, this snaps the camera to the ant. It then restores
    /// Dropsy and the companions, marks Dropsy tired and skips the clock to night, then fades in
    /// for the closing lines. The two conditional blocks below test their flags when GoHome is
    /// called, not when the queue reaches them.
    /// </summary>
    void GoHome()
    {
        Director.Enqueue(
              ScriptEvent.Do(() => CameraSystem.SnapTo(transform.position)),
            1,
            ScriptEvent.Do(() =>
            {
                // From here on Click answers only with the go-home line, because the tired check
                // comes first.
                Flags.DropsyIsTired = true;

               Clock.SkipForwardTo(TimeOfDay.Night);
               Player.Dropsy.manager.StopCustom();
               Player.Dropsy.walker.SetDirection(Directions.Right);
               Player.Dropsy.transform.position = new Vector3(43, -61);

               var status = true;

               Player.Eughh.Enabled = status;
               Eughh.IsAvailable = status;
               
               status = true;

               Player.Mousy.Enabled = status;
               Mousy.IsAvailable = status;
               
               status = true;

               Player.Birdy.Enabled = status;
               Birdy.IsAvailable = status;
           }),
            1,
            ScreenFader.ScriptFadeIn(), 1,
            Dialogue2.ScriptPlay("Good Job", gameObject),
            1,
            Dialogue2.ScriptPlay("Go Home, Sleep, and Come Back", gameObject)
           );

        // True only when called from FinalTraining, which sets the flag first. The transition
        // jumps to dusk, sets both the current and previous scene names to Road West B, then loads
        // BigTop Outside.
        if(Flags.FinalTrainingComplete)
            Director.Enqueue(1,
                    Dialogue2.ScriptPlay("Opening Night", gameObject),
                    2,
                    ScreenFader.ScriptFadeOut(),
                    3,
                    ScriptEvent.Do(() =>
                    {
                        Clock.SkipForwardTo(TimeOfDay.Dusk);
                        RoomProperties.CurrentSceneName = RoomProperties.PreviousSceneName = "Road West B";
                        SceneBridge.ChangeToScene("BigTop Outside");
                    }),
                    ScreenFader.ScriptFadeIn(),
                    3
                );


        // The clown car is granted once: the flag is set right away, so later GoHome calls skip
        // this block. Strings.ClownCarScene is set to Snack Cake Complex Main.
        if (!Flags.DropsyHasClownCar)
        {
            Flags.DropsyHasClownCar = true;
            Strings.ClownCarScene = "Snack Cake Complex Main";

            Director.Enqueue(1,
                Dialogue2.ScriptPlay("Present For Dropsy", gameObject));
        }


    }

    void OpeningNight()
    {
    }
}
