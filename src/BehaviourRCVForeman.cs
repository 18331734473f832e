/*
 * Drives the foreman's part of the brothers quest across several scenes. Start in "Red Clay Island
 * Cabin", reached from "Red Clay Boat Trip", either places him beside the shaman or plays the
 * reunion cutscene. HandleEvent routes clicks, hugs and dropped items by action name. Quest
 * progress lives in Flags: DropsyHasCrank1, DropsyHasPictureHalf2, ForemanBoatTrip and
 * BrothersReunited. Each is checked when a method is called to decide whether the item-granting
 * cutscene steps get queued. The flags themselves are set by steps inside the queued scripts.
 */
using UnityEngine;

public class BehaviourRCVForeman : MonoBehaviour, IHandleEvents {
    
    // Components
    Walker walker;
    AnimationManager manager;
    /// <summary>
    /// Looked up again on every Hug.
    /// </summary>
    Transform foremanhugpoint;
    
    // Prefab References

    public Sprite PictureSprite;
    public Sprite GiveBrokenCrank;
    
    /// <summary>
    /// Components are fetched in Awake, so they are ready before Start and before any event calls.
    /// </summary>
    void Awake() {
        
        walker = gameObject.GetComponent<Walker>();
        manager = gameObject.GetComponent<AnimationManager>();
        
    }
    
    void Start() {
        walker.TurnTo(Directions.Left);
        
        // The reunion applies only when entering the cabin straight from the boat trip. Once
        // reunited, the foreman is made unclickable and placed at the shaman's WalkToPoint instead
        // of replaying the cutscene.
        if (RoomProperties.CurrentSceneName=="Red Clay Island Cabin" && RoomProperties.PreviousSceneName == "Red Clay Boat Trip") {
            
            if (Flags.BrothersReunited){
                
                gameObject.GetComponent<Clickable>().enabled = false;
                
                transform.position = GameObject.Find("Red Clay Shaman").transform.FindChild("WalkToPoint").transform.position;
                walker.SetDirection(Directions.Left);
                
            }
            
            else{ ReuniteBrothers(); }
        }
    }

    public EventResponse HandleEvent(string type, string action) {
        if (type == "Arrive") {
            
            // The broken crank needs an exact action match, while the picture and tome checks use
            // Contains. Any action whose name includes "Picture Half 1" or "Tome Page" matches, in
            // that order. An action matching nothing returns Unhandled.
            if (action=="Mine Crank Broken") { GiveCrank(); }
            else if (action=="Click") { Click(); }
            else if (action=="Hug") { Hug(); }
            else if (action.Contains("Picture Half 1")) { ReceivePicture(); }
            else if (action.Contains("Tome Page")) { TalkAboutTome(); }
            
            else { return EventResponse.Unhandled; }
            return EventResponse.Handled;
        }
        
        return EventResponse.Unhandled;
    }
    
    void Click(){
        
        // The branch depends on two flags. Crank 1 used but not yet reunited gives the picture;
        // crank used and reunited talks about the brother. Crank 1 not yet used asks Dropsy to
        // reopen the mine.
        if (Flags.MineUsedCrank1 && !Flags.BrothersReunited){
            
            GivePicture();
            
        } else if (Flags.MineUsedCrank1 && Flags.BrothersReunited){
            
            Dialogue2.Find("Talk To My Brother", gameObject).Play();
            
        } else {
            
            Dialogue2.Find("Reopen The Mine", gameObject).Play();
            
        }
        
    }
    
    void Hug(){
        
        // This lookup runs before the scene check, so any scene where a hug arrives needs an
        // object named "Foreman Hug Point".
        foremanhugpoint = GameObject.Find ("Foreman Hug Point").transform;
        
        if (Flags.BrothersReunited){
            
            
            // Only in "City North" does Dropsy walk to the hug point first. Elsewhere both hug
            // animations start in place.
            if(RoomProperties.CurrentSceneName == "City North"){
                
                Director.Enqueue(
                    ScriptEvent.Do(()=>{
                        walker.TurnTo(Directions.Right);
                        Player.Dropsy.walker.WalkTo(foremanhugpoint.position.x,foremanhugpoint.position.y, Directions.Left, ()=>{
                            Player.Dropsy.manager.PlayCustom("Hug Success Side");
                            manager.PlayCustom("Hug");
                        });
                    })
                    
                );
                
            } else{
                
                Player.Dropsy.manager.PlayCustom("Hug Success Side");
                manager.PlayCustom("Hug");
                
            }
        }
        else{
            Dialogue2.Find ("No Thank You", gameObject).Play();
            Player.FireEvent("Shrug");
        }
    }
    
    void GiveCrank(){

        Director.Enqueue(
            
            ScriptEvent.Do(Player.Dropsy.GiveItem, "Mine Crank Broken").Until(Player.Dropsy.manager.NotPlayingCustom),
            0.5f,
            Dialogue2.ScriptPlay("Give Crank 1", gameObject)
            
            );
        
        // The check happens when GiveCrank is called, not when the queued steps run.
        // DropsyHasCrank1 is set partway through the walk, and the inventory swap of broken crank
        // for "Mine Crank 1" happens at the end.
        if (!Flags.DropsyHasCrank1) {
            
            Director.Enqueue(
                walker.ScriptWalkTo(322, -84),0.5,
                ScriptEvent.Do(() => { Flags.DropsyHasCrank1 = true; }),
                
                walker.ScriptWalkTo(248, -84),0.5,
                
                ScriptEvent.Do(()=>{
                    Inventory.Add("Mine Crank 1", true);
                    Inventory.Remove("Mine Crank Broken");
                    SoundPlayer.Play("Audio/Sounds/UISounds/incidental-inventory");
                })
                
                );
            
        }
        
    }
    
    /// <summary>
    /// Dropsy hands over "Tome Page 1", then the foreman's dialogue follows.
    /// </summary>
    void TalkAboutTome(){
        
        Director.Enqueue(
            
            Player.Dropsy.ScriptGiveItem("Tome Page 1"), 
            Dialogue2.ScriptPlay("Go To RCV", gameObject)
            
            );
    }
    
    void GivePicture(){
        
        // The cry step waits on the foreman's own custom animation. The crying and dialogue play
        // on every call.
        Director.Enqueue(
            Dialogue2.ScriptPlay("I Don't Have Crank 2", gameObject),
            ScriptEvent.Do(()=>{
                Dialogue2.Find ("Sad", gameObject).Play();
                manager.PlayCustom("Cry");
            }).Until(()=> manager.NotPlayingCustom()),
            1
            );
        
        // Picture Half 2 is handed over only the first time. The world map point below is queued
        // on every call.
        if (!Flags.DropsyHasPictureHalf2) {
            
            Director.Enqueue(
                
                walker.ScriptWalkTo(298, -84),0.5,
                ScriptEvent.Do(() => { Flags.DropsyHasPictureHalf2 = true; }),
                
                walker.ScriptWalkTo(248, -84),0.5,
                
                ScriptEvent.Do(()=>{
                    Inventory.Add("Picture Half 2", true);
                    SoundPlayer.Play("Audio/Sounds/UISounds/incidental-inventory");
                }),                
                1,
                
                Dialogue2.ScriptPlay("Go To RCV", gameObject),
                1

                );
            
        }
        
        WorldMap.EnqueueShowPoint("Shaman Marker");
        
    }
    
    void ReceivePicture(){
        
        // The exit point is read when the method is called, and both picture halves leave the
        // inventory immediately, before the queued give animation plays.
        Vector3 exit = GameObject.Find("Exit to City Main").transform.FindChild("WalkOffPoint").transform.position;

        Inventory.Remove("Picture Half 1");
        Inventory.Remove("Picture Half 2");
        
        Director.Enqueue(
            
            ScriptEvent.Do(Player.Dropsy.GiveItem, "Picture Half 1").Until(Player.Dropsy.manager.NotPlayingCustom),
            0.5f,
            Dialogue2.ScriptPlay("Take Me To My Brother", gameObject),
            1f,
            
            ScriptEvent.Do(()=>{
                // The foreman starts walking out half a step ahead of Dropsy.
                walker.WalkTo(exit);
            }),
            0.5f,
            ScriptEvent.Do(()=>{
                Player.Dropsy.walker.WalkTo(exit);
            }),
            
            4.8f, 
            ScreenFader.ScriptFadeOut(), 
            
            3f,
            
            ScriptEvent.Do(()=>{
                Flags.GeneratorIsOn = true;
                Flags.ShamanIsScared = false;
                // ForemanBoatTrip is set here and cleared at the start of ReuniteBrothers.
                Flags.ForemanBoatTrip = true;
             
                SceneBridge.ChangeToScene("Red Clay Boat Trip");
            }),

            ScreenFader.ScriptFadeIn(),
            3f       
            
        );
    }
    
    /// <summary>
    /// Shaman components and all seven dialogues are resolved before queueing, and Dropsy starts
    /// walking at once, outside the queue. The queued scene has the brothers meet, hug, talk, and
    /// thank Dropsy with a hug. Then, depending on DropsyHasCrank1, either the shaman hands over
    /// Crank 2 or Dropsy walks to him. Finally, the shaman hugs Dropsy and the reunion flags are
    /// set, so Start places the foreman on later entries.
    /// </summary>
    void ReuniteBrothers() {
        
        Flags.ForemanBoatTrip = false;
        //Disable Clickable Component
        gameObject.GetComponent<Clickable>().enabled = false;
        
        // Shaman components
        GameObject shaman = GameObject.Find("Red Clay Shaman");
        AnimationManager shamanManager = shaman.GetComponent<AnimationManager>();
        Walker brothersWalker = shaman.GetComponent<Walker>();
        
        // Dialogue
	    Dialogue2 shamanIsItReally = Dialogue2.Find("Is It Really You Too?", shaman);
	    Dialogue2 shamanNowTalk = Dialogue2.Find("I Love You Too Bro", shaman);
	    Dialogue2 shamanGiveCrank = Dialogue2.Find("Here's Crank 2", shaman);
	    Dialogue2 foremanIsItReally = Dialogue2.Find("Is It Really You?", gameObject);
	    Dialogue2 foremanNowTalk = Dialogue2.Find("I Love You Bro", gameObject);
	    Dialogue2 foremanThankYou = Dialogue2.Find("Thank You", gameObject);
	    Dialogue2 foremanNeedsCrank = Dialogue2.Find("Dropsy Needs Crank 2", gameObject);
        
        Player.Dropsy.walker.WalkTo(-125, -76, Directions.UpRight);
        
        Director.Enqueue(
	        
	        walker.ScriptWalkTo(GameObject.Find("Red Clay Shaman").transform.FindChild("WalkToPoint").transform.position, Directions.Left),
	        
	        foremanIsItReally.ScriptPlay(),
	        shamanIsItReally.ScriptPlay(),
	        
	        ScriptEvent.Do(()=> {
            // The foreman's sprite is hidden while the shaman plays "Hug Brother", and shown again
            // in that animation's callback. Until waits for the shaman's animation to end.
            manager.controller.spriteRenderer.enabled = false;
	            shamanManager.PlayCustom("Hug Brother", ()=>{
                manager.controller.spriteRenderer.enabled = true;
                },-1);
	        }).Until(shamanManager.NotPlayingCustom),
	        
	        foremanNowTalk.ScriptPlay(),
	        shamanNowTalk.ScriptPlay(),
	        
	        walker.ScriptWalkTo(new Vector3(-88, -76, 0)),
	        
	        foremanThankYou.ScriptPlay(),
	        
	        ScriptEvent.Do(()=> {
	            Player.Dropsy.manager.PlayCustom("Hug Success Side");
	                manager.PlayCustom("Hug");
	                Flags.HuggedForeman = true;

	        }).Until(Player.Dropsy.manager.NotPlayingCustom).Finally(()=>{
	            // Finally runs Hugger.ForceAdd(false) after the hug step completes.
	            Hugger.ForceAdd(false);
	        }),
	        
	        2.6f,
	        
	        walker.ScriptTurnTo(Directions.Right)
	        );
        
        // Both checks read DropsyHasCrank1 at call time, so exactly one of the two blocks is
        // queued.
        if (Flags.DropsyHasCrank1) {
            Director.Enqueue(
                
                foremanNeedsCrank.ScriptPlay(),
                brothersWalker.ScriptWalkTo(new Vector3(32, -60, 0)),
                0.2f,
                brothersWalker.ScriptTurnTo(Directions.Left),
                shamanGiveCrank.ScriptPlay(),
                Player.Dropsy.walker.ScriptWalkTo(0f, -64f, Directions.Right),
                0.5f,
                ScriptEvent.Do(()=> {
                    Inventory.Add("Mine Crank 2", true);
	                SoundPlayer.Play("Audio/Sounds/UISounds/incidental-inventory");
	                Flags.DropsyHasCrank2 = true;
            }),
                1f
            );
        }
        
        if (!Flags.DropsyHasCrank1) {
            Director.Enqueue(
                Player.Dropsy.walker.ScriptWalkTo(GameObject.Find("Red Clay Shaman").transform.FindChild("WalkToPoint").transform.position, Directions.Left),
                0.5f
            );
        }
        
        Director.Enqueue(
	        
	        ScriptEvent.Do(()=> {
	            
	            Player.Dropsy.manager.PlayCustom("Hug Success Side");
	            shamanManager.PlayCustom("Hug");
	            
	            
	        }),
	        
	        ScriptEvent.Do(()=> {
	            // Setting BrothersReunited last sends Start down the placement branch on any later
	            // entry.
	            Flags.BrothersReunited = true;
	            Flags.HuggedRCVBros = true;
	            Flags.HuggedShaman = true;
	        })
	        
            );
        

    }
}
