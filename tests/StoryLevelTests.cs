using UnityEngine;
using Xunit;

public class StoryLevelTests : GameTest
{
    [Fact]
    public void J11_DeathAndGameOver()
    {
        Boot();
        Story s = Level("Level02World");
        s.player.GetComponent<PlayerHealthManager>().DamageTaken(100);
        Host.Run(1f);
        Assert.False(s.camera.enabled);
        Assert.False(s.player.activeSelf);
        Assert.Equal(1f, s.manager.fadeOverlay.color.a);
        Assert.True(s.manager.gameOverScreen.activeSelf);

        s.manager.RestartLevel();
        Host.Frame();
        Assert.Equal(2, Host.log.FindAll(l => l == "Scene loaded: Level02World").Count);

        Level("Level02World").manager.Quit();
        Host.Frame();
        Assert.Equal("MainMenu", Host.sceneName);
        Assert.Equal("Menu Theme", InGameMusic.Instance.audioSource.clip.name);
        Assert.True(InGameMusic.Instance.audioSource.isPlaying);
    }
}
