/*
 * Runs story-level flows: death and game over, ads when online, offline or removed, collecting the
 * plane ticket and completing a level, and the pause menu. Level loads a named scene through the
 * host, with an optional builder callback, and returns a Story with the scene's player, camera,
 * manager and other parts. Scene changes are checked by Host.sceneName and by counting "Scene
 * loaded" lines in Host.log, so a reload of the same scene shows up as a second entry. Pause
 * builds a pause menu whose children are Menu, MusicToggle, SfxToggle, Item3 to Item5 and
 * IpodButton, so child 6 is the iPod button.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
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
        // One second after fatal damage the camera is off, the player inactive, the fade overlay
        // fully opaque and the game over screen shown.
        Assert.Equal(1f, s.manager.fadeOverlay.color.a);
        Assert.True(s.manager.gameOverScreen.activeSelf);

        s.manager.RestartLevel();
        Host.Frame();
        // RestartLevel reloads the same scene, giving a second load line for Level02World.
        Assert.Equal(2, Host.log.Count(l => l == "Scene loaded: Level02World"));

        Level("Level02World").manager.Quit();
        Host.Frame();
        Assert.Equal("MainMenu", Host.sceneName);
        // Quitting goes to MainMenu and switches the music back to the playing menu theme.
        Assert.Equal("Menu Theme", InGameMusic.Instance.audioSource.clip.name);
        Assert.True(InGameMusic.Instance.audioSource.isPlaying);
    }

    [Fact]
    public void J8_Ads()
    {
        // With the network reachable, the online ad path is taken instead of the house ad.
        Host.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Boot();
        Tap("OpenLevelSelectMenu");
        Story s = Level("Level01World");
        // A completed level's PlayAd logs an interstitial request and loads the next level on the
        // following frame.
        s.manager.LevelCompleted();
        s.manager.PlayAd();
        Assert.Contains("Ad: interstitial ca-app-pub-XXXXXXXXXXXXXXXX/STORY_INTERSTITIAL_UNIT_ID", Host.log);
        Host.Frame();
        Assert.Equal("Level02World", Host.sceneName);

        s = Level("Level02World");
        s.player.GetComponent<PlayerHealthManager>().DamageTaken(100);
        Host.Run(1f);
        Assert.Contains("Ad: banner defaultBanner shown", Host.log);
        s.manager.RestartLevel();
        // A death shows the banner ad, and restarting removes it.
        Assert.Contains("Ad: banner defaultBanner removed", Host.log);
    }

    [Fact]
    public void Ads_OfflineTheHouseAdClosesIntoTheNextLevelOrAReload()
    {
        Boot();
        Story s = Level("Level01World");
        s.manager.LevelCompleted();
        s.manager.PlayAd();
        // With no network set, PlayAd shows the HouseAd, which moves on to Level02World after
        // about 4 s.
        Assert.True(Find("HouseAd").activeSelf);
        Host.Run(4.1f);
        Assert.Equal("Level02World", Host.sceneName);

        Level("Level02World").player.GetComponent<PlayerHealthManager>().DamageTaken(100);
        Host.Run(1f);
        // Closing the offline ad after a death reloads the current level, giving a second load
        // line.
        Object.FindObjectOfType<OfflineAdManager>().CloseAd();
        Host.Frame();
        Assert.Equal(2, Host.log.Count(l => l == "Scene loaded: Level02World"));
    }

    [Fact]
    public void Ads_RemovedAdsPlayTheNextLevelAtOnce()
    {
        PlayerPrefsBool.SetBool("RemoveAds", true);
        Boot();
        Story s = Level("Level01World");
        s.manager.LevelCompleted();
        s.manager.PlayAd();
        // With RemoveAds saved, no house ad is created and the next level loads on the next frame.
        Assert.False(Find("HouseAd"));
        Host.Frame();
        Assert.Equal("Level02World", Host.sceneName);
    }

    [Fact]
    public void J12_Completion()
    {
        Boot();
        GameObject ticket = null, finish = null;
        Story s = Level("Level03World", l =>
        {
            Pieces.Scene<Level3Scene>(l.levelScene, l.player, l.fader, "level3.mp4");
            ticket = Body("TicketPiece");
            ticket.AddComponent<TicketPiece>();
            finish = Pieces.Finish(false);
        });
        Host.TriggerEnter(ticket, s.player);
        // Picking up the ticket shows the plane ticket's third child and sets
        // planeTicketCollected.
        Assert.True(s.planeTicket.transform.GetChild(2).gameObject.activeSelf);
        Assert.True(s.manager.planeTicketCollected);

        Host.TriggerEnter(finish, s.player);
        // Reaching the finish shows the blocker at once; a frame later the level-complete screen
        // and its audio start.
        Assert.True(s.blocker.activeSelf);
        Host.Frame();
        Assert.True(s.manager.levelComplete.activeSelf);
        Assert.True(s.manager.levelComplete.GetComponent<AudioSource>().isPlaying);
        Assert.True(PlayerPrefsBool.GetBool("Level03WorldTicket"));
        // Completion saves the ticket under scene name plus "Ticket" and unlocks "Track 03" for
        // this third level.
        Assert.True(PlayerPrefsBool.GetBool("Track 03"));
        MusicPlayer iPod = Find("IPlayerOriginal").GetComponent<MusicPlayer>();
        iPod.IPlayerStatus();
        Tap("TrackButton03");
        Assert.True(InGameMusic.Instance.iPlayerInUse);
        // Choosing a track from the iPod opened here sets iPlayerInUse; the ticket object is gone
        // by the next frame.
        iPod.IPlayerStatus();
        Host.Frame();
        Assert.False(ticket);

        s = Level("Level03World", l => ticket = Obj("TicketPiece").AddComponent<TicketPiece>().gameObject);
        Host.Frame();
        // With the ticket already saved, a fresh ticket piece removes itself on the first frame.
        Assert.False(ticket);
        s.manager.PlayNextLevel();
        Host.Frame();
        // The level after Level03World is Level04Survival.
        Assert.Equal("Level04Survival", Host.sceneName);
    }

    static PauseMenu Pause(GameObject parent)
    {
        GameObject pauseObject = Obj("PauseMenu", parent);
        PauseMenu pause = pauseObject.AddComponent<PauseMenu>();
        pause.menu = Obj("Menu", pauseObject, false);
        pause.musicToggle = Obj("MusicToggle", pauseObject);
        pause.musicToggle.AddComponent<Image>();
        pause.sfxToggle = Obj("SfxToggle", pauseObject);
        pause.sfxToggle.AddComponent<Image>();
        for (int i = 3; i < 6; i++) Obj("Item" + i, pauseObject);
        Obj("IpodButton", pauseObject);
        pause.musicSprites = new[] { Host.Sprite("MusicOn"), Host.Sprite("MusicOff") };
        pause.speakerSprites = new[] { Host.Sprite("SoundOn"), Host.Sprite("SoundOff") };
        pause.audioS = pauseObject.AddComponent<AudioSource>();
        pause.audioS.clip = Host.Clip("Click", 0.1f);
        return pause;
    }

    [Fact]
    public void J13_Pause()
    {
        PlayerPrefsBool.SetBool("Track 01", true);
        Boot();
        PauseMenu pause = null;
        Story s = Level("Level02World", l => pause = Pause(Obj("HUD")));
        // The iPod button stays hidden until MusicPlayerUnlocked is saved, as the check after the
        // restart shows.
        Assert.False(pause.transform.GetChild(6).gameObject.activeSelf);
        // Index 1 selects "Track 02", the level track heard again after the iPod closes.
        InGameMusic.Instance.SetMusic(1);
        pause.OpenMenu();
        // Opening the menu freezes time by setting timeScale to 0.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(pause.menu.activeSelf);
        pause.MusicState();
        pause.SFXState();
        Assert.Equal(0f, InGameMusic.Instance.audioSource.volume);
        Assert.Equal("MusicOff", pause.musicToggle.GetComponent<Image>().sprite.name);
        // Each toggle mutes its channel and shows the second sprite of its pair.
        Assert.Equal("SoundOff", pause.sfxToggle.GetComponent<Image>().sprite.name);
        InGameMusic.Instance.levelTrackChanged = true;
        InGameMusic.Instance.StopMusic();
        pause.ReturnToGame();
        Assert.Equal(1f, Time.timeScale);
        Assert.False(pause.menu.activeSelf);
        // With levelTrackChanged set, returning to the game restores timeScale 1 and restarts the
        // stopped music.
        Assert.True(InGameMusic.Instance.audioSource.isPlaying);

        pause.PlayerInc();
        // PlayerInc makes the player invincible.
        Assert.True(s.player.GetComponent<PlayerHealthManager>().isInvicible);
        pause.OpenIpod();
        Assert.True(Find("IPlayer").activeSelf);
        // An iPod track paused and the iPod closed: the level's own track comes back looping.
        Tap("TrackButton01");
        Tap("UpDown");
        Tap("PlayAudio");
        pause.OpenIpod();
        pause.ReturnToGame();
        Host.Run(60f);
        Assert.Equal("Track 02", InGameMusic.Instance.audioSource.clip.name);
        Assert.True(InGameMusic.Instance.audioSource.isPlaying);

        PlayerPrefsBool.SetBool("MusicPlayerUnlocked", true);
        pause.RestartLevel();
        s = Level("Level02World", l => pause = Pause(Obj("HUD")));
        Assert.Equal(2, Host.log.Count(l => l == "Scene loaded: Level02World"));
        // The music and SFX mute states survive the restart, so the new toggles start on the Off
        // sprites.
        Assert.Equal("MusicOff", pause.musicToggle.GetComponent<Image>().sprite.name);
        Assert.Equal("SoundOff", pause.sfxToggle.GetComponent<Image>().sprite.name);
        Assert.True(pause.transform.GetChild(6).gameObject.activeSelf);
        pause.SFXState();
        Assert.False(AudioExtension.sfxMuted);
        // Toggling SFX after the restart unmutes it, clearing AudioExtension.sfxMuted and showing
        // SoundOn.
        Assert.Equal("SoundOn", pause.sfxToggle.GetComponent<Image>().sprite.name);

        pause.ExitToMenu();
        Host.Frame();
        Assert.Equal("MainMenu", Host.sceneName);
        // Exiting goes to MainMenu with the menu theme.
        Assert.Equal("Menu Theme", InGameMusic.Instance.audioSource.clip.name);
    }

    [Fact]
    public void Pause_RestartGoesToTheModeInPlay()
    {
        Boot();
        PauseMenu pause = null;
        Host.AddScene("Survival", () =>
        {
            Player();
            pause = Pause(Obj("HUD"));
            // The survival scene is built by hand with no spawners, so only the manager's restart
            // path is tested.
            SurvivalManager manager = Obj("SurvivalManager").AddComponent<SurvivalManager>();
            manager.player = Find("Player").transform;
            manager.spawners = new EnemySpawner[0];
            manager.hiScoreText = FirstScene.Text("HiScore", manager.gameObject);
            manager.gameOverScreen = Obj("GameOverScreen");
        });
        Host.LoadScene("Survival");
        Host.Frame();
        pause.RestartLevel();
        Assert.True(Find("HouseAd").activeSelf);
        // Restarting from survival mode goes through the HouseAd, and the survival game-over
        // screen no longer exists afterwards.
        Assert.False(Find("GameOverScreen"));
    }
}
