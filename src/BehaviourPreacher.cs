/*
 * Runs the church preacher. Start moves any tape in the tape player onto the church floor as a
 * pickup, then removes or places the preacher according to the time of day and the flags. Each
 * frame, Update picks one of three modes from the flags, checked in this order: changed, shutter
 * opened (which starts the enlightenment cutscene), or preaching on a timer. While preaching, a
 * playing tape player sends the preacher off to fix the radio. Clicks and hugs come in through
 * HandleEvent and lead to friendly dialogue or a brush-off, depending on Flags.PreacherHasChanged.
 * currentDialogue is shared by the speaking methods, and IsDistracted, once FixRadio sets it,
 * stops preaching and keeps the preach audio off.
 */
using UnityEngine;

public class BehaviourPreacher : MonoBehaviour, IHandleEvents {

    // Components
    Walker walker;
    AnimationManager manager;
    TapePlayer tapePlayer;

    // State
    public bool IsDistracted { get; private set; }

    // Member State
    bool dropsyIsListening = false;

    /// <summary>
    /// Seconds left before the next preach attempt. It starts at the default of 0, so the first
    /// Update in preaching mode preaches at once.
    /// </summary>
    float preachTimer;

    // Prefab References
    public AudioSource preachAudioSource;

    /// <summary>
    /// The last dialogue this behaviour started. Preach checks it to avoid overlapping lines, and
    /// Talk and TellDropsyToGoAway stop it before replacing it.
    /// </summary>
    Dialogue2 currentDialogue;


    void Start () {

        // Needs an object named "Tape Player" in the scene. This must come before
        // PutCassetteOnFloor, which reads tapePlayer.
        tapePlayer = GameObject.Find("Tape Player").GetComponent<TapePlayer>();

        walker = gameObject.GetComponent<Walker>();
        manager = gameObject.GetComponent<AnimationManager>();

        // Runs on every Start, so the tape is moved off the player before preaching mode can check
        // tapePlayer.Playing.
        PutCassetteOnFloor();

        walker.TurnTo(Directions.Left);

        // At night the preacher is removed only when Director.BlockControl is false. After the
        // change, dawn and dusk each get their own fixed spot, facing right. Any other case keeps
        // the scene position, facing left.
        if (Clock.CurrentTime == TimeOfDay.Night && !Director.BlockControl ) {
            Destroy(this.gameObject);
        } else if (Clock.CurrentTime == TimeOfDay.Dawn && Flags.PreacherHasChanged) {
            gameObject.transform.position = new Vector3(218, 0, 0);
            walker.TurnTo(Directions.Right);
        } else if (Clock.CurrentTime == TimeOfDay.Dusk && Flags.PreacherHasChanged) {
            gameObject.transform.position = new Vector3(366, -3, 0);
            walker.TurnTo(Directions.Right);
        }

    }

    void Update(){

        // Disable sound if settings sound is off

        if (Settings.Sound == false) {
            // With sound off the source is disabled. Otherwise it is re-enabled only when not
            // distracted, so the disable done in FixRadio stays in force.
            preachAudioSource.enabled = false;
        }
        else if (!IsDistracted) {
           preachAudioSource.enabled = true;
        }

        // Check for sermon listening - set flag if found

        if(Player.Dropsy.manager.customAnimationName == "Sit Down Church"){
            // The flag is set on the first frame after Dropsy leaves the "Sit Down Church"
            // animation. Sitting for several frames keeps dropsyIsListening true, and standing up
            // then sets DropsyHasListenedToSermon.
            dropsyIsListening = true;
        } else if (dropsyIsListening) {
            dropsyIsListening = false;
            Flags.DropsyHasListenedToSermon = true;
        }

        // After the radio reveal
        if (Flags.PreacherHasChanged) {
            // These names are reassigned every frame while changed, which overrides the "Preach"
            // talking animation that Preach sets.
            manager.IdleAnimation = "Idle";
            manager.TalkingAnimation = "Talk";

            // Enlightened
        } else if (Flags.ChurchShutterOpened) {
            // The cutscene only starts while Director.BlockControl is false.
            if (!Director.BlockControl) BecomeEnlightened();

            // Preaching
        } else {
            
            // The timer counts down only in preaching mode.
            preachTimer -= Time.deltaTime;
            
            if (preachTimer <= 0) {
                // Preach resets the timer to 2 only when it starts a new line. While a line is
                // still playing, the timer stays at or below 0 and Preach is tried again every
                // frame until that line ends.
                if (!IsDistracted) Preach();
            }
            
            if (tapePlayer.Playing && !Flags.PreacherHasChanged) {
                // This is reached every frame while the tape plays. The IsDistracted guard inside
                // FixRadio makes each call after the first do nothing.
                FixRadio();
            }
        }
    }

    void PutCassetteOnFloor() {


        // A tape in the player goes to the floor slot. A cassette already on the floor goes to the
        // inventory first, so it is not lost. Example: floor holds A and the player holds B; A
        // goes to the inventory, the floor gets B, and the player is emptied and stopped.
        if (tapePlayer.HasTape) {
            
            if (!string.IsNullOrEmpty(Strings.ChurchFloorCassette)) {
                Inventory.Add(Strings.ChurchFloorCassette);
            }

            Strings.ChurchFloorCassette = tapePlayer.Tape;
            tapePlayer.Tape = string.Empty;
            tapePlayer.Playing = false;
        }

        // The floor cassette is shown only when the floor slot holds a name. Its granted item is
        // set to that name, and its sprite is copied from the InventoryItem on the object with the
        // same name.
        GameObject cassette = GameObject.Find("Cassette");

        if (cassette != null) {
            
            cassette.SetActive(!string.IsNullOrEmpty(Strings.ChurchFloorCassette));
            cassette.GetComponent<GrantInventoryItem>().ItemToGrant = Strings.ChurchFloorCassette;

            if (!string.IsNullOrEmpty(Strings.ChurchFloorCassette)) {
                cassette.GetComponent<SpriteRenderer>().sprite = 
                    GameObject.Find(Strings.ChurchFloorCassette).GetComponent<InventoryItem>().CursorSprite;
            }

        }
    }

    /// <summary>
    /// Only "Arrive" events are taken. Every Arrive returns Handled, even one whose action matches
    /// no branch.
    /// </summary>
    public EventResponse HandleEvent(string type, string action) {

        if (type == "Arrive") {

            if (action == "Click" && Flags.PreacherHasChanged) {

                Talk();

            } else if (action == "Click" && !Flags.PreacherHasChanged) {

                TellDropsyToGoAway();

            } else if (action == "Hug") {

                Hug();

            }

            return EventResponse.Handled;
        }
        
        return EventResponse.Unhandled;
    }

    void Preach() {

        // Each attempt switches the talking animation back to "Preach".
        manager.TalkingAnimation = "Preach";

        if (currentDialogue == null || !currentDialogue.IsPlaying) {

            // The dialogue name is "Preach" followed by a number from Util.random.
            currentDialogue = Dialogue2.Find("Preach" + Util.random.Next(1, 4), gameObject);
            currentDialogue.Play();
            preachTimer = 2;
        }


    }

    /// <summary>
    /// Stopping the current line first means a preach line never plays over the reply.
    /// </summary>
    void Talk() {

        if (currentDialogue != null)
            currentDialogue.Stop();

        currentDialogue = Dialogue2.Find("Dropsy Is Cool", gameObject);
        currentDialogue.Play();
    }

    public void TellDropsyToGoAway() {

        if (currentDialogue != null)
            currentDialogue.Stop();

        currentDialogue = Dialogue2.Find("No Sandwiches For Clowns", gameObject);
        currentDialogue.Play();
    }

    /// <summary>
    /// The IsDistracted guard makes the radio sequence run only once. Disabling the radio's
    /// collider and closing the closeup window stop further use of the radio. The queue walks
    /// Dropsy near the radio, silences the preacher, then plays "Confused", walks him to the radio
    /// spot and plays "Fix Tape".
    /// </summary>
    void FixRadio() {
        
        if (IsDistracted) return;
        IsDistracted = true;

        GameObject.Find("Radio").GetComponent<PolygonCollider2D>().enabled = false;

        CloseupWindow.Close();

        Director.Enqueue(

            Player.Dropsy.walker.ScriptWalkTo(212,24,Directions.Right), 2,  // make him stop near the radio
            ScriptEvent.Do(() => {
                
                if(currentDialogue != null){
                    currentDialogue.Stop();
                }
                
                preachAudioSource.Stop();
                preachAudioSource.enabled = false;

                manager.PlayCustom("Confused",()=>{
                    walker.WalkTo(312,25,Directions.None,()=>{
                        manager.PlayCustom("Fix Tape");
                    });
                }, 
                -1);

            }), 4

            );

    }

    /// <summary>
    /// Dropsy turns toward the shutter while the preacher looks out, approaches and speaks. The
    /// scene fades out, and PreacherHasChanged is set before jumping to Dusk in "City Alley". After
    /// a fade in and out, time skips to Night and "City Church" loads, where both characters are
    /// placed and hug. BlockPlacement is held true for the whole sequence and released in the last
    /// step.
    /// </summary>
    void BecomeEnlightened(){

        // Face the open shutter!
        Player.Dropsy.walker.WalkTo(330, -20, Directions.UpRight);
        SceneBridge.BlockPlacement = true;
        
        Director.Enqueue(
            
            1.5, 
            walker.ScriptTurnTo(Directions.Right, () => manager.IdleAnimation = "Look Out Window"),
            2,
            walker.ScriptWalkTo(350, 15, Directions.Right),
            
            manager.ScriptedPlayCustom("Surprise"),
            
            Dialogue2.ScriptPlay("Hungry Hungry Hobos", gameObject),
            
            0.5,
            ScreenFader.ScriptFadeOut(),
            2,
            
            // Next level
            ScriptEvent.Do(() => {
                // Flag and clock are set before the load, so Start in the loaded scene already
                // sees the changed state.
                Flags.PreacherHasChanged = true;
                Clock.SkipForwardTo(TimeOfDay.Dusk);
                Application.LoadLevel("City Alley");
            }),
            ScriptEvent.Do(() => {
                GameObject.Find("Church Preacher Happy").GetComponent<SpriteRenderer>().enabled = true;
                manager.FaceLeft();
                Player.Dropsy.transform.position = new Vector3(93, -70, 0);
                Player.Dropsy.walker.TurnTo(Directions.DownLeft);
            }),
            
            0.5,
            ScreenFader.ScriptFadeIn(),
            5,
            ScreenFader.ScriptFadeOut(),
            2,
            
            ScriptEvent.Do(() => {
                Clock.SkipForwardTo(TimeOfDay.Night);
                Application.LoadLevel("City Church");
            }),
            ScriptEvent.Do(() => {

                // After the load, the preacher is looked up by name in the new scene rather than
                // through this component's fields.
                CameraSystem.Follow(GameObject.Find("Church Preacher").transform);
                Player.Dropsy.transform.position = new Vector3(182,10,0);
                GameObject.Find("Church Preacher").transform.position = new Vector3(220,16,0);
                GameObject.Find("Church Preacher").GetComponent<Walker>().TurnTo(Directions.Right);

            }),
            
            1,
            
            ScriptEvent.Do(() => {
                
                Player.Dropsy.transform.position = new Vector3(182,10,0);
                
            }),
            
            ScreenFader.ScriptFadeIn(),
            
            3,
            
            ScriptEvent.Do(() => {
                GameObject.Find("Church Preacher").GetComponent<Walker>().TurnTo(Directions.Left);
                GameObject.Find("Church Preacher").GetComponent<AnimationManager>().FaceLeft();
                Player.Dropsy.manager.PlayCustom("Hug Success Side");
                GameObject.Find("Church Preacher").GetComponent<AnimationManager>().PlayCustom("Hug");
                Flags.HuggedPreacher = true;
                SceneBridge.BlockPlacement = false;
                // Until holds the queue until Dropsy's hug animation ends, so the camera and
                // placement are restored only after the hug.
                CameraSystem.Follow(Player.Dropsy.transform);
            }).Until(Player.Dropsy.manager.NotPlayingCustom),
            0.5
            
            );
    }

    void Hug() {

        // Before the change, a hug is refused the same way as a click.
        if (Flags.PreacherHasChanged){

            Director.Enqueue(

                ScriptEvent.Do(() => {

                    Player.Dropsy.manager.PlayCustom("Hug Success Side");
                    manager.PlayCustom("Hug");
                
                })
            );

        }

        else {

            TellDropsyToGoAway();

        }
           
    }

}
