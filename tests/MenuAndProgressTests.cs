/*
 * Checks the launch, menu, saved progress and store flows. Boot builds the first scene and Tap
 * presses buttons by name. Results are read from PlayerPrefs, the GameFlow level list, the ad
 * manager and Host.sceneName. Flags set before Boot stand for data kept from an earlier launch,
 * and clearing GameFlow._instance makes the next Instance read saved data again. A scene load
 * requested by a tap or call is checked only after a Host.Frame has run.
 */
using System.Collections.Generic;
using GooglePlayGames;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuAndProgressTests : GameTest
{
    [Fact]
    public void J1_Boot()
    {
        // RemoveAds is saved before Boot, so the ad manager must start with removeAds true.
        PlayerPrefsBool.SetBool("RemoveAds", true);
        Boot();
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        Assert.False(InternetChecker.Instance.hasInternet);
        Assert.True(AdMobManager.Instance.removeAds);
        Assert.True(PlayGamesPlatform.Instance.IsAuthenticated());
        Assert.False(Find("ServicesManager").transform.Find("iOS").gameObject.activeSelf);

        InGameMusic first = InGameMusic.Instance;
        // A second InGameMusic must be gone after one frame. Assert.False(copy) uses
        // UnityEngine.Object's bool conversion, which is false for a destroyed object.
        GameObject copy = Obj("InGameMusic");
        copy.AddComponent<InGameMusic>();
        Host.Frame();
        Assert.False(copy);

        // The host starts offline. After switching to LAN and running 6 s, the checker reports
        // internet. The music, ad, checker and app-state objects outlive the level load, while the
        // first scene's Canvas does not.
        Host.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Host.LoadScene("Level01World");
        Host.Run(6f);
        Assert.True(InternetChecker.Instance.hasInternet);
        Assert.True(first);
        Assert.True(AdMobManager.Instance);
        Assert.True(InternetChecker.Instance);
        Assert.True(Object.FindObjectOfType<AppStateManager>());
        Assert.False(Find("Canvas"));
    }

    [Fact]
    public void J2_MainMenu()
    {
        Boot();
        Tap("OpenMenu");
        Assert.True(Find("AdsMenu").activeSelf);
        Assert.False(Find("OpenMenu"));

        // UnlockNextLevel creates progress, so PlayGame must ask through PromptScreen instead of
        // starting. The next test shows that without progress there is no prompt.
        Tap("UnlockNextLevel");
        Tap("PlayGame");
        Assert.True(Find("PromptScreen").activeSelf);

        // The high score, the purchase and an unlocked track are set up before StartNewGame. The
        // new game must clear the score and relock the track, keep RemoveAds, keep level 1
        // unlocked, relock level 2, and then load Level01World.
        PlayerPrefs.SetString("EndlessHiScore", "120");
        AdMobManager.Instance.RemoveAdsPurchased();
        Find("IPlayerOriginal").GetComponent<MusicPlayer>().GetTracks()[2].isUnlocked = true;
        Tap("StartNewGame");
        Assert.Equal("", PlayerPrefs.GetString("EndlessHiScore"));
        Assert.True(PlayerPrefsBool.GetBool("RemoveAds"));
        Assert.False(Find("IPlayerOriginal").GetComponent<MusicPlayer>().GetTracks()[2].isUnlocked);
        Assert.True(PlayerPrefsBool.GetBool("Level01World IsUnlocked"));
        Assert.False(GameFlow.Instance.GetAllLevel()[1].isUnlocked);
        Host.Frame();
        Assert.Equal("Level01World", Host.sceneName);
    }

    [Fact]
    public void PlayGame_WithoutProgressStartsANewGameAtOnce()
    {
        Boot();
        Tap("OpenMenu");
        Tap("PlayGame");
        Assert.False(Find("PromptScreen"));
        Host.Frame();
        Assert.Equal("Level01World", Host.sceneName);
    }

    [Fact]
    public void J3_LevelSelect()
    {
        PlayerPrefsBool.SetBool("Level03World IsUnlocked", true);
        Boot();
        Tap("OpenMenu");
        Tap("OpenLevelSelectMenu");
        Host.Frame();
        // Child 0 of a level button is hidden for the unlocked levels 1 and 3 and shown for the
        // locked level 2.
        Assert.False(Find("Level01World").transform.GetChild(0).gameObject.activeSelf);
        Assert.False(Find("Level03World").transform.GetChild(0).gameObject.activeSelf);
        Assert.True(Find("Level02World").transform.GetChild(0).gameObject.activeSelf);

        // Tapping the locked level keeps MainMenu and its music playing. Tapping an unlocked level
        // stops the music at once, and the scene changes on the next frame.
        Tap("Level02World");
        Host.Frame();
        Assert.Equal("MainMenu", Host.sceneName);
        Assert.True(InGameMusic.Instance.audioSource.isPlaying);

        Tap("Level03World");
        Assert.False(InGameMusic.Instance.audioSource.isPlaying);
        Host.Frame();
        Assert.Equal("Level03World", Host.sceneName);
    }

    [Fact]
    public void UnlockNextLevel_UnlocksAndSavesEveryLevel()
    {
        Boot();
        Tap("OpenMenu");
        Tap("UnlockNextLevel");
        Assert.True(GameFlow.Instance.IsGameCompleted());
        // Skip(1) leaves out the first level, which is unlocked from the start; every later level
        // must have its IsUnlocked flag saved.
        foreach (string level in System.Linq.Enumerable.Skip(FirstScene.LevelNames(), 1))
            Assert.True(PlayerPrefsBool.GetBool(level + " IsUnlocked"));
    }

    [Fact]
    public void J5_MiniGames()
    {
        Boot();
        Tap("OpenMenu");
        Tap("OpenMiniGamesMenu");
        Assert.True(Find("MiniGamesMenu").activeSelf);
        // Opening the mini-games menu must leave an interstitial ready. The second Boot returns to
        // the menu scene so that Survival can be tapped.
        Assert.True(admob.Admob.Instance().isInterstitialReady());
        Tap("CloseMiniGamesMenu");
        Assert.False(Find("MiniGamesMenu"));

        Tap("OpenMiniGamesMenu");
        Tap("EndlessRunner");
        Host.Frame();
        Assert.Equal("Endless", Host.sceneName);

        Boot();
        Tap("OpenMenu");
        Tap("OpenMiniGamesMenu");
        Tap("Survival");
        Host.Frame();
        Assert.Equal("Survival", Host.sceneName);
    }

    [Fact]
    public void J6_PurchaseAndRestore()
    {
        Boot();
        Tap("OpenMenu");
        Tap("OpenRestoreStatus");
        // Before any purchase, the restore reports failure, and its screen closes within 1.1 s.
        Assert.Equal("RESTORE UNSUCCESSFUL", Find("RestoreText").GetComponent<Text>().text);
        Host.Run(1.1f);
        Assert.False(Find("RestoreScreen"));

        Tap("BuyRemoveAds");
        Assert.False(AdMobManager.Instance.removeAds);

        // Buying fails until the store is marked paid. After that, the flag is saved, and a new
        // AdMobManager reads it on its first frame.
        SoomlaStore.MarkPaidForTest();
        Tap("BuyRemoveAds");
        Assert.True(AdMobManager.Instance.removeAds);
        Assert.True(PlayerPrefsBool.GetBool("RemoveAds"));
        GameObject nextLaunch = Obj("AdMobManager");
        nextLaunch.AddComponent<AdMobManager>();
        Host.Frame();
        Assert.True(nextLaunch.GetComponent<AdMobManager>().removeAds);

        // A new install restores the purchase from the store.
        PlayerPrefs.DeleteAll();
        nextLaunch.GetComponent<AdMobManager>().removeAds = false;
        Tap("OpenRestoreStatus");
        Assert.Equal("RESTORE SUCCESSFUL", Find("RestoreText").GetComponent<Text>().text);
        Assert.True(PlayerPrefsBool.GetBool("RemoveAds"));
    }

    [Fact]
    public void J4_LevelFlow()
    {
        Boot();
        GameFlow flow = GameFlow.Instance;
        // Eleven levels are listed, and only the first starts unlocked. PlayNextLevel from index 0
        // loads Level02World and saves its unlock.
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

        // Level10World is index 9. Its next step goes to MainMenu and unlocks the music player
        // instead of opening level 11.
        s = Level("Level10World");
        Assert.Equal(9, flow.GetLevelIndex());
        s.manager.PlayNextLevel();
        Host.Frame();
        Assert.Equal("MainMenu", Host.sceneName);
        Assert.True(PlayerPrefsBool.GetBool("MusicPlayerUnlocked"));

        Assert.False(flow.IsGameCompleted());
        // Ten tickets unlock Level11World and save PlaneTicket. Nine are not enough, as
        // GameFlow_NineTicketsLeaveTheLastLevelLocked checks.
        for (int i = 0; i < 10; i++) flow.TicketAcquired();
        Assert.True(PlayerPrefsBool.GetBool("Level11World IsUnlocked"));
        Assert.True(PlayerPrefsBool.GetBool("PlaneTicket"));

        // After the last, ticket-gated level the main menu loads too.
        Level("Level11World").manager.PlayNextLevel();
        Host.Frame();
        Assert.Equal("MainMenu", Host.sceneName);
    }

    [Fact]
    public void GameFlow_ReadsSavedUnlocksAndSkipsIndentedLines()
    {
        PlayerPrefsBool.SetBool("Level05World IsUnlocked", true);
        Boot();
        // Index 4 is Level05World, so the flag saved before Boot must show as unlocked. No level
        // name may contain a space.
        Assert.True(GameFlow.Instance.GetAllLevel()[4].isUnlocked);
        Assert.All(GameFlow.Instance.GetAllLevel(), l => Assert.DoesNotContain(" ", l.levelName));
        // A level name not in the list gives index 0.
        LevelManager.level = "NoSuchScene";
        Assert.Equal(0, GameFlow.Instance.GetLevelIndex());
    }

    [Fact]
    public void GameFlow_NineTicketsLeaveTheLastLevelLocked()
    {
        Boot();
        for (int i = 0; i < 9; i++) GameFlow.Instance.TicketAcquired();
        Assert.False(GameFlow.Instance.GetAllLevel()[10].isUnlocked);
        // LevelManager.level is empty after the reset. GetLevelIndex then gives 0, so the tickets
        // are saved under Level01WorldTicket.
        Assert.True(PlayerPrefsBool.GetBool("Level01WorldTicket"));
    }

    [Fact]
    public void GameFlow_TicketsFromEarlierLaunchesCountUntilANewGame()
    {
        Boot();
        GameFlow flow = GameFlow.Instance;
        List<Level> levels = flow.GetAllLevel();
        // Tickets for levels 0 to 4 are saved as if from an earlier launch. ResetAllData on a
        // fresh instance must discard them, so tickets for levels 5 to 9 make only five and level
        // index 10 stays locked.
        for (int i = 0; i < 5; i++) PlayerPrefsBool.SetBool(levels[i].levelName + "Ticket", true);
        GameFlow._instance = null;
        flow = GameFlow.Instance;
        flow.ResetAllData();
        for (int i = 5; i < 10; i++)
        {
            // SetLevel before each ticket stores it under that level's own name, so each ticket
            // counts separately.
            flow.SetLevel(levels[i].levelName);
            flow.TicketAcquired();
        }
        Assert.False(flow.GetAllLevel()[10].isUnlocked);

        // Another fresh instance without a reset reads the five saved tickets for levels 5 to 9.
        // Five more for levels 0 to 4 reach ten and unlock the last level.
        GameFlow._instance = null;
        flow = GameFlow.Instance;
        for (int i = 0; i < 5; i++)
        {
            flow.SetLevel(levels[i].levelName);
            flow.TicketAcquired();
        }
        Assert.True(flow.GetAllLevel()[10].isUnlocked);
    }
}
