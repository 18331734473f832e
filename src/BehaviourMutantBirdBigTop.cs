/*
 * Runs the hungry bird that blocks the way until it gets the snack cakes. While it still wants
 * them, Update makes it scream and push the player back whenever they come too close. Any arriving
 * action other than handing over the cakes also makes it scream. Giving the cakes plays its flight
 * off screen, disables clicking on it, and sets a flag that destroys it on later loads.
 */
using UnityEngine;

public class BehaviourMutantBirdBigTop : MonoBehaviour, IHandleEvents
{
    public Sprite GiveCake;

    private AnimationController animController;

    private void Start()
    {
        animController = GetComponentInChildren<AnimationController>();
        if (Flags.MutantBirdHasSnackCakes)
            Destroy(gameObject);
    }

    public EventResponse HandleEvent(string type, string action)
    {
        if (type == "Arrive")
        {
            if (action == "Hug")
                ScreamAboutHug();
            else if (action == "Snack Cakes")
                TakesTheCake();
            else
                Scream(false);
            return EventResponse.Handled;
        }
        return EventResponse.Unhandled;
    }

	private void Update ()
    {
        if (!Director.BlockControl && !Flags.MutantBirdHasSnackCakes)
        {
            // The trigger line is 30 units left of the bird, and Scream walks the player back to
            // 80 left of it at their current height. With the bird at x 400, crossing x 370 sends
            // the player back to x 320.
            if (Player.Current.transform.position.x > transform.position.x - 30)
                Scream(true);
        }
	}

    private void Scream(bool tooClose)
    {
        animController.PlayAsInterrupt("Scream");
        SoundPlayer.Play("Audio/Sounds/Characters/scarybird");
        Player.Current.walker.Stop();
        Director.Enqueue(
            Player.Current.walker.ScriptTurnTo(Directions.Right)
            );
        Player.Current.EnqueueScared();
        Director.Enqueue(
            Dialogue2.ScriptPlay("Hungry", gameObject),
            tooClose ? Player.Current.walker.ScriptWalkTo(transform.position.x - 80, Player.Current.transform.position.y, Directions.Right) : null
        );
    }

    private void ScreamAboutHug()
    {
        animController.PlayAsInterrupt("Scream Long");
        SoundPlayer.Play("Audio/Sounds/Characters/scarybird");
        Player.Current.walker.Stop();
        Director.Enqueue(
            Player.Current.walker.ScriptTurnTo(Directions.Right)
            );
        Player.Current.EnqueueScared();
    }

    private void TakesTheCake()
    {
        var player = Player.Current;
        Director.Enqueue(
            Player.Dropsy.walker.ScriptTurnTo(Directions.Right),
            ScriptEvent.Do(Player.Dropsy.GiveItem, "Snack Cakes").Until(player.manager.NotPlayingCustom),
            ScriptEvent.Do(() =>
            {
                SoundPlayer.Play("Audio/Sounds/Characters/scarybird-talk");
                SoundPlayer.Play("Audio/Sounds/World SFX/bird-wingsflapping");
                animController.Play("Fly Cakes");
            }),
            0.8f,
            ScriptEvent.Do(() =>
            {
                SoundPlayer.Play("Audio/Sounds/UISounds/incidental-puzzlesolve");
                Inventory.Remove("Snack Cakes");
                Flags.MutantBirdHasSnackCakes = true;
                // Clicking is switched off so that no further events reach the bird as it leaves.
                GetComponent<Clickable>().Disabled = true;
            }),
            ScriptEvent.WaitFor(FlyAway),
            0.1,
            ScriptEvent.Do(() =>
            {
                Player.Dropsy.manager.PlayCustom("Dance");
                Dropsy.SoundDelighted();
            }),
            2.0,
            ScriptEvent.Do(() =>
            {
                gameObject.SetActive(false);
            })
        );
    }

    /// <summary>
    /// Moves the bird right at 64 units per second and clamps it to x 500, which is why the exact
    /// comparison can succeed. From x 490 with a 0.25-second frame, it moves to 506 and returns
    /// false. On the next frame it snaps to 500 and returns true.
    /// </summary>
    private bool FlyAway()
    {
        var pos = transform.position;
        pos.x = pos.x < 500 ? pos.x + Time.deltaTime * 64 : 500;
        transform.position = pos;
        return pos.x == 500;
    }
}
