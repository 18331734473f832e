/*
 * Plays a new game from the title: Play loads the intro and then the first room with Dropsy in
 * control, and clicking the potty walks her to (-95,35), marks it used and blocks control until
 * the room is idle.
 */
using UnityEngine;
using Xunit;

public class StartTest : GameTest
{
    [Fact]
    public void PlayWithoutAutosavePlaysTheIntoThenTheFirstRoomWhereAHotspotArrives()
    {
        Load(Scenes.Title);
        Click(Scenes.PlayButtonScreen.x, Scenes.PlayButtonScreen.y);

        Assert.True(Host.RunUntil(() => Application.loadedLevelName == Scenes.Intro, 5));
        Assert.True(Host.RunUntil(() => Application.loadedLevelName == Scenes.FirstRoom, 10));
        Assert.True(RunUntilIdle());
        Assert.Same(Player.Dropsy, Player.Current);

        ClickWorld(Scenes.PottyPosition);

        Assert.True(Host.RunUntil(() => BehaviourPotty.Used, 10));
        Assert.Equal(new Vector3(-95, 35, 0), Player.Dropsy.transform.position);
        Assert.True(Director.BlockControl);
        Assert.True(RunUntilIdle());
    }
}
