/*
 * Turns the kid to face Dropsy every frame and makes him flee once Dropsy comes within 80 units on
 * either side. The exit is picked by scene name and by which side Dropsy is on. GameboyKidRanAway
 * stops further triggering and also destroys him on later loads.
 */
using UnityEngine;

public class BehaviourGameboyKid : MonoBehaviour {
    AnimationManager manager;
    AnimationController controller;
    Walker walker;

    void Start() {
        manager = GetComponent<AnimationManager>();
        controller = GetComponentInChildren<AnimationController>();
        walker = GetComponent<Walker>();

        if(Flags.GameboyKidRanAway){
            Destroy(gameObject);
        }
    }

    void Update() {
        float dropsyX = Player.Dropsy.transform.position.x;
        float x = transform.position.x;
        
        if(!Flags.GameboyKidRanAway){
            walker.SetDirection((dropsyX > x ? Directions.Right : Directions.Left));
        
			// Example: with the kid at x = 500, Dropsy at 450 falls in the left band (420 to 500)
			// and triggers the first exit pair; Dropsy at exactly 420 or 500 triggers neither
			// band.
			if (dropsyX < x && dropsyX > x - 80){
                RunAway(GameObject.Find(Application.loadedLevelName == "City Main" ? "Exit to City Playground" : "Exit to City Main").transform);
           }
            if (dropsyX > x && dropsyX < x + 80){
                RunAway(GameObject.Find(Application.loadedLevelName == "City Main" ? "Exit to Road West D" : "Exit to Forest Sad Tree").transform);
            }
        }
    }

    void RunAway(Transform exit) {
        // Set first so that later frames skip both checks while the queued run-away plays.
        Flags.GameboyKidRanAway = true;
        
        Player.Dropsy.walker.Stop();
        var exitpoint = exit.FindChild("WalkOffPoint");
        Director.Enqueue(new object[] {
            ScriptEvent.Do(()=> {Dialogue2.Play("Dropsy Is Scary", gameObject);}),
            0.3,
            SoundPlayer.ScriptPlay("Audio/Sounds/Characters/People Speech/littlekid-7"),
            1.5,
            SoundPlayer.ScriptPlay("Audio/Sounds/Characters/People Speech/littlekid-scream-long"),
            walker.ScriptWalkTo(exitpoint.position,Directions.None,() => {Destroy(gameObject);}),
            Player.Dropsy.walker.ScriptTurnTo(Directions.DownRight,() => {Player.Dropsy.manager.PlayCustom("Sad Sigh"); Dropsy.SoundSad();})
        });
    }
}
