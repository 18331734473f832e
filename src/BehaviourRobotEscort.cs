/*
 * Runs the opening-night escort. On its first frame it queues a scripted walk in which Dropsy
 * follows the robot along a path, then moves the game to the megacircus scene at night. Every
 * frame it also animates a snack ride and bystander reactions. It destroys its own GameObject
 * whenever OpeningNight is unset or PoliceChase is set.
 */
using UnityEngine;

public class BehaviourRobotEscort : MonoBehaviour
{

    private Walker walker;

    private AnimationManager manager;

    private bool gonetotent, snackfall;
    public GameObject reporter, afros;


    // Use this for initialization
    void Start()
    {
        walker = GetComponent<Walker>();
        manager = GetComponent<AnimationManager>();
        gonetotent = false;
        snackfall = false;
    }

    public Transform snackride;
    private Vector3 rideUpPosition = new Vector3(0, 200, 0);
    private Vector3 rideDownPosition = new Vector3(0, -200, 0);
    // Update is called once per frame
    void Update()
    {

        if (!Flags.OpeningNight || Flags.PoliceChase)
        {
            Destroy(gameObject);
            return;
        }

        // The ride climbs at 50 units per second toward local (0, 200). Once within 1 unit it
        // switches to falling at 300 toward (0, -200) and never climbs again, since nothing clears
        // snackfall. From (0, 0) the climb takes 4 seconds and the 400-unit drop about 1.3.
        if (snackfall)
            snackride.localPosition = Vector3.MoveTowards(snackride.localPosition, rideDownPosition, 300 * Time.deltaTime);
        else
            snackride.localPosition = Vector3.MoveTowards(snackride.localPosition, rideUpPosition, 50 * Time.deltaTime);

        if (Vector3.Distance(snackride.localPosition,rideUpPosition) < 1f)
        {
            snackfall = true;
            GameObject.Find("Snack Ride").GetComponent<AnimationController>().Play("Fall");
        }

        // Past the check above, this holds until gonetotent is set, so the escort starts on the
        // first Update.
        if (!Flags.PoliceChase && Flags.OpeningNight && !gonetotent)
        {
            LeadDropsyToTent();
        }


        if (Player.Dropsy.transform.position.x > -130f)
            reporter.GetComponent<AnimationController>().Play("Shocked");


        if (Player.Dropsy.transform.position.x > -230f)
            afros.GetComponent<AnimationController>().Play("Turn");

    }

    void LeadDropsyToTent()
    {
        transform.position = new Vector3(-370f, -20f);
        Player.Dropsy.walker.Stop();

        CameraSystem.Follow(Player.Dropsy.transform);

        Vector2[] path = { 
                 new Vector2(-270f, -50f),

                new Vector2(-100f, -30f),
                new Vector2(70f, -60f),
                new Vector2(430f, -30f)
                         };



        Player.Dropsy.walker.MatchSpeed(walker);

        Director.Enqueue(ScriptEvent.Do(() =>
        {
            walker.Follow(path);
            Player.Dropsy.walker.Follow(path);
        }).ThenRepeat(() => Player.Dropsy.walker.MatchSpeed(walker)).Until(Player.Dropsy.walker.IsStopped),

    2,
    ScreenFader.ScriptFadeOut(),
    2,
    ScriptEvent.Do(() => {
        SceneBridge.ChangeToScene("Snack Cake Complex Megacircus");
        Clock.SkipForwardTo(TimeOfDay.Night);
    }),

    ScreenFader.ScriptFadeIn(),
    1);




        gonetotent = true;
    }

}
