/*
 * Makes the clown car a clickable travel point that exists only in the scene stored as its
 * location and opens the world map when the player may use it.
 */
using System;
using UnityEngine;

public class ClownCar : MonoBehaviour, IHandleEvents
{
    public Vector3 walkToPoint;

    public static bool IsAvailable
    {
        get
        {
            // Requires owning the car, and is false while Birdy has rejoined without Birdy's mom.
            return Flags.DropsyHasClownCar && !(Flags.BirdyHasRejoined && !Flags.DropsyHasBirdysMom);
        }
    }

    public void Awake()
    {
        this.walkToPoint = gameObject.transform.FindChild("WalkToPoint").position;

        // Disabled when this scene isn't the stored car scene. Start, which runs only once the
        // object is active, destroys it during a police chase or on opening night.
        if (Strings.ClownCarScene != global::UnityEngine.Application.loadedLevelName)
        {
            gameObject.SetActive(false);
        }
    }

    public void Start()
    {
        if (Flags.PoliceChase || Flags.OpeningNight)
        {
            Destroy(gameObject);
        }
    }

    public EventResponse HandleEvent(string type, string action)
    {
        if (type == "Arrive")
        {
            // A hug always plays, whether or not the car is available.
            if (action == "Hug")
            {
                HugCar();
            }
            else if (!IsAvailable)
            {
                Player.Dropsy.EnqueueNo();
                Director.Enqueue(Dialogue2.ScriptPlay("Find Birdys Mom", GameObject.Find("Eughh")));
            }
            else
            {
                WorldMap.Show(string.Empty);
            }

            return EventResponse.Handled;
            
        }
        return EventResponse.Unhandled;
    }

    private void HugCar()
    {
        Director.Enqueue(
            Player.Dropsy.GetComponent<AnimationManager>().ScriptedPlayCustom("Hug Success Side", () => Flags.HuggedClownCar = true)
        );
    }
}
