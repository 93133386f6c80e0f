using UnityEngine;
using Xunit;

public class MenuAndProgressTests : GameTest
{
    [Fact]
    public void J4_LevelFlow()
    {
        Boot();
        GameFlow flow = GameFlow.Instance;
        Assert.Equal(11, flow.GetAllLevel().Count);
        Assert.True(flow.GetAllLevel()[0].isUnlocked);
        Assert.False(flow.GetAllLevel()[1].isUnlocked);

        Story s = Level("Level01World");
        Assert.Equal(0, flow.GetLevelIndex());
        s.manager.PlayNextLevel();
        Host.Frame();
        Assert.Equal("Level02World", Host.sceneName);
        Assert.True(flow.GetAllLevel()[1].isUnlocked);
        Assert.True(PlayerPrefsBool.GetBool("Level02World IsUnlocked"));

        s = Level("Level10World");
        Assert.Equal(9, flow.GetLevelIndex());
        s.manager.PlayNextLevel();
        Host.Frame();
        Assert.Equal("MainMenu", Host.sceneName);
        Assert.True(PlayerPrefsBool.GetBool("MusicPlayerUnlocked"));

        Assert.False(flow.IsGameCompleted());
        for (int i = 0; i < 10; i++) flow.TicketAcquired();
        Assert.True(PlayerPrefsBool.GetBool("Level11World IsUnlocked"));
        Assert.True(PlayerPrefsBool.GetBool("PlaneTicket"));
    }
}
