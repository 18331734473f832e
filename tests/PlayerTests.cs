/*
 * Tests the playable characters by building or loading a room, driving clicks or calls on a
 * character, advancing simulated time with Host.Run, Host.RunUntil or RunUntilIdle, and then
 * asserting on positions, enabled state and the animation manager. Rooms are set up through
 * WorldTests.Enter. Availability switches such as Eughh.IsAvailable are set before the room is
 * entered.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The playable characters: walking where the ground is clicked with the companions following,
/// switching control, saving and loading where they stand, and the reactions scripts ask of them.
/// </summary>
public class PlayerTests : GameTest
{
    [Fact]
    public void AGroundClickWalksTheCurrentPlayerThereAndOnlyEnabledCompanionsFollow()
    {
        // Eughh is made available but Birdy is not, and the later assertions on Birdy's placed
        // spot and hidden sprite depend on that.
        Eughh.IsAvailable = true;
        WorldTests.Enter("Follow Room", null);

        ClickWorld(new Vector3(100, 20, 0));
        Assert.True(RunUntilIdle());
        Assert.True(Host.RunUntil(Player.Eughh.walker.IsStopped, 5));

        // Dropsy lands exactly on the click, Eughh only within 40 units of her, and Birdy stays 24
        // units right of the start.
        Assert.Equal(new Vector3(100, 20, 0), Player.Dropsy.transform.position);
        Assert.InRange(Vector3.Distance(Player.Eughh.transform.position, Player.Dropsy.transform.position), 0, 40);
        Assert.Equal(Scenes.DropsyStart + new Vector3(24, 0, 0), Player.Birdy.transform.position);
        Assert.False(Player.Birdy.GetComponentInChildren<SpriteRenderer>().enabled);

        ClickWorld(new Vector3(-100, 20, 0));
        Host.Run(1);
        Assert.False(Player.Eughh.walker.IsStopped());
        // Eughh is moving one second into the second walk, so disabling him must stop his walker
        // at once; his position is taken right after.
        Player.Eughh.Enabled = false;
        Vector3 eughhAt = Player.Eughh.transform.position;
        Assert.True(Player.Eughh.walker.IsStopped());
        Assert.True(RunUntilIdle());

        // Once disabled, Eughh neither moves on nor shows, even after Dropsy's walk has finished.
        Assert.Equal(eughhAt, Player.Eughh.transform.position);
        Assert.False(Player.Eughh.GetComponentInChildren<SpriteRenderer>().enabled);
    }

    [Fact]
    public void ALoadedSaveBringsEachCharacterBackToItsRoomAndPlace()
    {
        Eughh.IsAvailable = Mousy.IsAvailable = true;
        Load(Scenes.FirstRoom);
        Player.Mousy.Enabled = false;
        // Mousy disabled and filed under Outside, and Eughh current at (-60,20), all differ from a
        // fresh first room, so the load must restore each of them.
        GameState.Scenes[Players.Mousy] = Scenes.Outside;
        Player.Current = Player.Eughh;
        Player.Eughh.walker.WalkTo(new Vector3(-60, 20, 0));
        Assert.True(RunUntilIdle());
        Storage.SaveState("game1");

        // Leaving for Outside first means the load has to switch the level back, not only move
        // characters.
        SceneBridge.ChangeToScene(Scenes.Outside);
        Assert.True(Host.RunUntil(() => Application.loadedLevelName == Scenes.Outside, 1));
        Assert.True(RunUntilIdle());
        Storage.LoadState("game1");
        Assert.True(Host.RunUntil(() => !GameState.IsLoading, 5));

        Assert.Equal(Scenes.FirstRoom, Application.loadedLevelName);
        Assert.Same(Player.Eughh, Player.Current);
        Assert.Equal(new Vector3(-60, 20, 0), Player.Eughh.transform.position);
        // Dropsy never moved and is back at her start, and Birdy was never made available.
        Assert.Equal(Scenes.DropsyStart, Player.Dropsy.transform.position);
        Assert.True(Player.Eughh.Enabled);
        Assert.False(Player.Mousy.Enabled);
        Assert.False(Player.Birdy.Enabled);
    }

    [Theory]
    [InlineData("Shrug")]
    [InlineData("No")]
    [InlineData("Scared")]
    public void AnAnswerFiredAtThePlayerPlaysOnceTheWalkerStopsFacingDown(string answer)
    {
        WorldTests.Enter("Answer Room", null);
        Vector3 goal = new Vector3(100, 40, 0);
        Player.Dropsy.walker.WalkTo(goal, Directions.Right);

        // The answer is fired while Dropsy is still walking right; half a second in nothing custom
        // plays, and it starts only after arrival, with her turned Down instead of the requested
        // Right.
        Player.FireEvent(answer);
        Host.Run(0.5f);
        Assert.True(Player.Dropsy.manager.NotPlayingCustom());
        Assert.True(Host.RunUntil(() => Player.Dropsy.manager.customAnimationName == answer, 5));

        Assert.Equal(goal, Player.Dropsy.transform.position);
        Assert.Equal(Directions.Down, Player.Dropsy.walker.direction);
        Assert.True(RunUntilIdle());
        Assert.True(Player.Dropsy.manager.NotPlayingCustom());
    }

    [Fact]
    public void GiveItemHoldsOutTheItemAtOnceAndLeavesTheInventoryAlone()
    {
        Inventory.Add("Business Card", false);
        WorldTests.Enter("Give Room", null);

        // The Give animation starts in the same call, with the card's small sprite on the Held
        // Item child, and that sprite is hidden once the animation ends.
        Player.Dropsy.GiveItem("Business Card");

        Assert.Equal("Give", Player.Dropsy.manager.customAnimationName);
        SpriteRenderer held = Player.Dropsy.transform.FindChild("Held Item").GetComponent<SpriteRenderer>();
        Assert.Equal("Business Card small", held.sprite.name);
        Assert.True(Inventory.Has("Business Card"));
        Assert.True(Host.RunUntil(Player.Dropsy.manager.NotPlayingCustom, 2));
        Assert.False(held.enabled);
    }
}
