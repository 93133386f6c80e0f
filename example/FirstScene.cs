/*
 * Builds the main menu scene's objects in code. Build reads the level names once from the
 * NewLevelFlow text resource and uses them for three things: the music clips, the music player's
 * track buttons and the level-select buttons, so each gets one entry per line. It then wires each
 * Button's onClick to a method of the component that button drives. The helpers Object, Text and
 * Button each make a named GameObject under an optional parent, set whether it starts active, and
 * add one component. Panels meant to start hidden are made inactive here and are shown later by
 * the components that hold them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The objects the first scene (MainMenu) holds, made and wired as the scene would hold them.
/// </summary>
public static class FirstScene
{
    public const string Name = "MainMenu";

    /// <summary>
    /// SetActive is called even when active is true, so the only way to make an object start hidden
    /// is to pass false; a null parent leaves the object at the root.
    /// </summary>
    public static GameObject Object(string name, GameObject parent = null, bool active = true)
    {
        GameObject g = new GameObject(name);
        if (parent != null) g.transform.parent = parent.transform;
        g.SetActive(active);
        return g;
    }

    /// <summary>
    /// The text defaults to empty; Program prints only Text components whose text is not empty, so
    /// such labels stay out of its listing until something fills them.
    /// </summary>
    public static Text Text(string name, GameObject parent, string text = "")
    {
        Text t = Object(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    public static Button Button(string name, GameObject parent, UnityAction onClick)
    {
        Button b = Object(name, parent).AddComponent<Button>();
        b.onClick.AddListener(onClick);
        return b;
    }

    /// <summary>
    /// Index 0 is the "Off" sprite and index 1 the "On" sprite; for example, Sprites("Play") gives
    /// PlayOff then PlayOn.
    /// </summary>
    static Sprite[] Sprites(string name)
    {
        return new[] { Host.Sprite(name + "Off"), Host.Sprite(name + "On") };
    }

    /// <summary>The level names of NewLevelFlow, one a line.</summary>
    public static string[] LevelNames()
    {
        // Each line is trimmed, so a "\r\n" line end loses its '\r'. An empty line, including one
        // after a final newline, stays in the array as an empty name. If the resource is absent,
        // Load gives null and reading .text throws.
        return ((TextAsset)Resources.Load("NewLevelFlow")).text.Split('\n').Select(l => l.Trim()).ToArray();
    }

    public static void Build()
    {
        // This array sets how many track clips, track buttons and level buttons are made, and
        // their order.
        string[] levels = LevelNames();

        Object("AppStateManager").AddComponent<AppStateManager>();
        Object("InternetChecker").AddComponent<InternetChecker>();

        GameObject ads = Object("AdMobManager");
        AdMobManager adMob = ads.AddComponent<AdMobManager>();
        GameObject offline = Object("OfflineAdManager", ads);
        OfflineAdManager house = offline.AddComponent<OfflineAdManager>();
        // The house ad and its close button both start inactive.
        house.ads = new[] { Object("HouseAd", offline, false) };
        house.closeButton = Object("CloseAd", offline, false);

        // The music object, with the music player (IPlayerOriginal) under it.
        GameObject music = Object("InGameMusic");
        AudioSource source = music.AddComponent<AudioSource>();
        InGameMusic inGameMusic = music.AddComponent<InGameMusic>();
        inGameMusic.menuMusic = Host.Clip("Menu Theme", 90f);
        inGameMusic.introAudio = Host.Clip("Intro", 20f);
        inGameMusic.bossMusic = Host.Clip("Boss Theme", 120f);
        for (int i = 0; i < levels.Length; i++)
            inGameMusic.levelMusic.Add(Host.Clip("Track " + (i + 1).ToString("00"), 45f + 10f * i));
        // The source starts on the looping menu theme. The music player below is handed this same
        // AudioSource.
        source.clip = inGameMusic.menuMusic;
        source.loop = true;
        source.Play(); // play on awake

        GameObject iPlayerObject = Object("IPlayerOriginal", music);
        MusicPlayer player = iPlayerObject.AddComponent<MusicPlayer>();
        GameObject panel = Object("IPlayer", iPlayerObject, false);
        player.iPlayer = panel;
        player.audioSource = source;
        player.audioTimeScrubber = Object("AudioTimeScrubber", panel).AddComponent<Slider>();
        player.audioTimeScrubber.maxValue = 600f;
        player.volumeScrubber = Object("VolumeScrubber", panel).AddComponent<Slider>();
        player.audioTime = Text("AudioTime", panel);
        player.trackName = Text("TrackName", panel);
        player.lockScreen = Object("LockScreen", panel);
        player.upDown = Object("UpDownIcon", panel).AddComponent<Image>();
        player.shuffle = Object("ShuffleIcon", panel).AddComponent<Image>();
        player.repeat = Object("RepeatIcon", panel).AddComponent<Image>();
        player.playPause = Object("PlayPauseIcon", panel).AddComponent<Image>();
        // ipodView[0], the track list, starts shown and ipodView[1], the controls, starts hidden.
        // The track buttons go under [0] and the transport buttons under [1].
        player.ipodView = new[] { Object("TrackView", panel), Object("ControlView", panel, false) };
        player.playPauses = Sprites("Play");
        player.shuffles = Sprites("Shuffle");
        player.repeats = Sprites("Repeat");
        player.upDowns = Sprites("UpDown");
        List<Button> trackButtons = new List<Button>();
        for (int i = 0; i < levels.Length; i++)
        {
            // The name is padded to match the clip numbering: the first button is TrackButton01,
            // which pairs with "Track 01".
            Button b = Object("TrackButton" + (i + 1).ToString("00"), player.ipodView[0]).AddComponent<Button>();
            MusicTrackButton track = b.gameObject.AddComponent<MusicTrackButton>();
            track.titleText = Text("Title", b.gameObject);
            track.trackLengthText = Text("Length", b.gameObject);
            track.padlock = Object("Padlock", b.gameObject);
            // The Button and the MusicTrackButton sit on the same object, and the component keeps
            // a reference back to that Button.
            track.button = b;
            trackButtons.Add(b);
        }
        player.trackButtons = trackButtons.ToArray();
        Button("PlayAudio", player.ipodView[1], player.PlayAudio);
        Button("NextTrack", player.ipodView[1], player.NextTrack);
        Button("PreviousTrack", player.ipodView[1], player.PreviousTrack);
        Button("ShuffleTracks", player.ipodView[1], player.ShuffleTracks);
        Button("RepeatSettings", player.ipodView[1], player.RepeatSettings);
        // These three hang directly under the panel, not under either view, so they stay reachable
        // whichever view is shown.
        Button("UpDown", panel, player.UpDown);
        Button("LockScreenStatus", panel, player.LockScreenStatus);
        Button("ReturnToMenu", panel, player.ReturnToMenu);

        Object("GooglePlayGame").AddComponent<GooglePlayGame>();
        ServicesManager services = Object("ServicesManager").AddComponent<ServicesManager>();
        services.android = Object("Android", services.gameObject);
        services.iOS = Object("iOS", services.gameObject);

        // The menu and its panels.
        GameObject canvas = Object("Canvas");
        MainMenu menu = canvas.AddComponent<MainMenu>();
        // Only the button's GameObject is kept, so MainMenu can show or hide the tap button as a
        // whole.
        menu.tapButton = Button("OpenMenu", canvas, menu.OpenMenu).gameObject;
        Button("PlayGame", canvas, menu.PlayGame);
        Button("OpenLevelSelectMenu", canvas, menu.OpenLevelSelectMenu);
        Button("OpenMiniGamesMenu", canvas, menu.OpenMiniGamesMenu);
        Button("MusicPlayer", canvas, menu.MusicPlayer);
        Button("OpenLeaderBoard", canvas, menu.OpenLeaderBoard);
        Button("UnlockNextLevel", canvas, menu.UnlockNextLevel);
        // The tap button opens the panel with ads or the one without.
        menu.menus = new[] { Object("AdsMenu", canvas, false), Object("NoAdsMenu", canvas, false) };
        // Both panels get their own OpenRestoreStatus button; BuyRemoveAds goes only into
        // menus[0], the ads panel.
        foreach (GameObject m in menu.menus) Button("OpenRestoreStatus", m, menu.OpenRestoreStatus);
        Button("BuyRemoveAds", menu.menus[0], adMob.BuyRemoveAds);

        menu.promptScreen = Object("PromptScreen", canvas, false);
        Text("PromptText", menu.promptScreen, "Start a new game? Your progress will be lost.");
        Button("StartNewGame", menu.promptScreen, menu.StartNewGame);
        Button("ClosePromptScreen", menu.promptScreen, menu.ClosePromptScreen);

        menu.restoreScreen = Object("RestoreScreen", canvas, false);
        Text("RestoreText", menu.restoreScreen);

        menu.miniGamesMenu = Object("MiniGamesMenu", canvas, false);
        Button("EndlessRunner", menu.miniGamesMenu, menu.EndlessRunner);
        Button("Survival", menu.miniGamesMenu, menu.Survival);
        Button("CloseMiniGamesMenu", menu.miniGamesMenu, menu.CloseMiniGamesMenu);

        menu.levelSelectMenu = Object("LevelSelectMenu", canvas, false);
        LevelSelect select = menu.levelSelectMenu.AddComponent<LevelSelect>();
        select.levels = levels.Select(level =>
        {
            // Each level button is named by its level name and carries a Padlock child;
            // select.levels keeps the file's order.
            GameObject b = Object(level, menu.levelSelectMenu);
            b.AddComponent<Button>();
            Object("Padlock", b);
            return b;
        }).ToArray();
        Button("CloseLevelSelectMenu", menu.levelSelectMenu, menu.CloseLevelSelectMenu);

        // Unlike the other menu panels, the leaderboard panel is created active.
        menu.leaderBoard = Object("LeaderBoardPanel", canvas);
        LeaderBoard board = menu.leaderBoard.AddComponent<LeaderBoard>();
        board.leaderboardTitle = Text("LeaderboardTitle", menu.leaderBoard);
        board.leaderboardText = Text("LeaderboardText", menu.leaderBoard);
        board.leaderBoardType = Text("LeaderboardType", menu.leaderBoard);
        Button("GlobalBoard", menu.leaderBoard, board.GlobalBoard);
        Button("SocialBoard", menu.leaderBoard, board.SocialBoard);
        Button("ShowLeaderboard", menu.leaderBoard, board.ShowLeaderboard);
        Button("CloseLeaderBoard", menu.leaderBoard, menu.CloseLeaderBoard);

        Tutorial tutorial = Object("MusicPlayerTutorial").AddComponent<Tutorial>();
        // The panel starts hidden; Tutorial.StartTutorial shows it and records completion under
        // this object's name.
        tutorial.panel = Object("MusicPlayerTutorialPanel", tutorial.gameObject, false);
    }
}
