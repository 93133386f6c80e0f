/*
 * Runs each story level's script through its flow. Each test calls Boot, builds a level with
 * GameTest.Level, and attaches the level's LevelNScene through Pieces.Scene. It then advances the
 * host clock and checks the host log, saved PlayerPrefs flags, the music track and the
 * LevelManager's LevelComplete object. Movie playback is seen only through "Movie: <path>" log
 * lines, which Movies counts. So a count that stays at one after a second load shows that a
 * first-visit movie was not replayed.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>J14: each story level's script runs its flow as written.</summary>
public class LevelScriptTests : GameTest
{
    /// <summary>
    /// Counts only exact matches, so other paths never add to the count. It counts every matching
    /// entry logged so far in the test, which is why a revisit still expects 1 rather than 0.
    /// </summary>
    static int Movies(string path) { return Host.log.Count(l => l == "Movie: " + path); }

    /// <summary>
    /// The persistent music object's source: tests read clip.name to check the level's track and
    /// isPlaying to check that music stops for an ending movie.
    /// </summary>
    static AudioSource Music { get { return InGameMusic.Instance.audioSource; } }

    [Fact]
    public void J14_Level1Scene_ProceedCompletesTheLevel()
    {
        Boot();
        GameObject finish = null;
        Story s = Level("Level01World", l =>
        {
            Pieces.Scene<Level1Scene>(l.levelScene, l.player, l.fader);
            finish = Pieces.Finish(false);
        });
        // With cutSceneEnding false, no movie is expected; the level gets 0.6 s before
        // LevelComplete must be active.
        Host.TriggerEnter(finish, s.player);
        Host.Run(0.6f);
        Assert.True(s.manager.levelComplete.activeSelf);
    }

    [Fact]
    public void J14_Level1Scene_CutSceneEndingPlaysTheEndingThroughIntro()
    {
        Boot();
        GameObject finish = null;
        Story s = Level("Level01World", l =>
        {
            Pieces.Scene<Level1Scene>(l.levelScene, l.player, l.fader);
            GameObject intro = Obj("Intro");
            intro.AddComponent<AudioSource>();
            intro.AddComponent<InGameSceneManager>().movPath = new[] { "level1-ending.mp4" };
            finish = Pieces.Finish(true);
        });
        // An InGameSceneManager named Intro holds the ending path here. The ending movie must be
        // logged by the trigger itself, before any frame runs, and 0.1 s later the level is
        // complete.
        Host.TriggerEnter(finish, s.player);
        Assert.Equal(1, Movies("level1-ending.mp4"));
        Host.Run(0.1f);
        Assert.True(s.manager.levelComplete.activeSelf);
    }

    /// <summary>Loads a level whose script plays an intro on the first visit.</summary>
    static Story Visit<T>(string level, params string[] movies) where T : MonoBehaviour
    {
        // The movie paths fill movPath in the order given; these tests pass the intro first and
        // the ending second.
        return Level(level, l => Pieces.Scene<T>(l.levelScene, l.player, l.fader, movies));
    }

    [Fact]
    public void J14_Level2Scene()
    {
        Boot();
        Story s = Visit<Level2Scene>("Level02World", "l2-intro.mp4", "l2-ending.mp4");
        // The intro is logged during load. After 1.1 s the scene-named flag Level02WorldCutScene0
        // is saved, the overlay is hidden and Track 02 plays.
        Assert.Equal(1, Movies("l2-intro.mp4"));
        Host.Run(1.1f);
        Assert.True(PlayerPrefsBool.GetBool("Level02WorldCutScene0"));
        Assert.False(s.overlay.activeSelf);
        Assert.Equal("Track 02", Music.clip.name);

        // The goal is created after the level has loaded, and one frame runs before the player
        // enters it, so the new trigger has had its first frame.
        GameObject finish = Pieces.Finish(true);
        Host.Frame();
        Host.TriggerEnter(finish, s.player);
        Host.Run(0.5f);
        Assert.Equal(1, Movies("l2-ending.mp4"));
        Assert.False(Music.isPlaying);
        Host.Run(1.1f);
        Assert.True(s.manager.levelComplete.activeSelf);

        // The second load finds the CutScene0 flag saved: the intro count stays 1 and the overlay
        // starts hidden.
        s = Visit<Level2Scene>("Level02World", "l2-intro.mp4", "l2-ending.mp4");
        Assert.Equal(1, Movies("l2-intro.mp4"));
        Assert.False(s.overlay.activeSelf);
    }

    [Fact]
    public void J14_Level3Scene()
    {
        Boot();
        Story s = Level("Level03World", l =>
        {
            Pieces.Scene<Level3Scene>(l.levelScene, l.player, l.fader, "l3-ending.mp4");
            Obj("Level3Tutorial").AddComponent<Tutorial>().panel = Obj("TutorialPanel", null, false);
        });
        // At load the level picks Track 03, shows the tutorial panel at once and saves
        // Level3TutorialCompleted.
        Assert.Equal("Track 03", Music.clip.name);
        Assert.True(Find("TutorialPanel").activeSelf);
        Assert.True(PlayerPrefsBool.GetBool("Level3TutorialCompleted"));

        GameObject finish = Pieces.Finish(true);
        Host.Frame();
        Host.TriggerEnter(finish, s.player);
        Host.Run(0.5f);
        Assert.Equal(1, Movies("l3-ending.mp4"));
        Host.Run(1.1f);
        Assert.True(s.manager.levelComplete.activeSelf);
    }

    [Fact]
    public void J14_Level4Scene()
    {
        Boot();
        Story s = Visit<Level4Scene>("Level04Survival", "l4-intro.mp4");
        Host.Run(1.1f);
        Assert.True(PlayerPrefsBool.GetBool("Level04SurvivalCutScene0"));
        Assert.Equal("Track 04", Music.clip.name);
        // SendMessage reaches Proceed by name on every component of LevelInGameScene. One frame
        // later the music is stopped, the overlay is shown and the level is complete.
        s.levelScene.SendMessage("Proceed");
        Host.Frame();
        Assert.False(Music.isPlaying);
        Assert.True(s.overlay.activeSelf);
        Assert.True(s.manager.levelComplete.activeSelf);

        Visit<Level4Scene>("Level04Survival", "l4-intro.mp4");
        Assert.Equal(1, Movies("l4-intro.mp4"));
    }

    [Fact]
    public void J14_Level5Scene()
    {
        Boot();
        Story s = Visit<Level5Scene>("Level05World", "l5-intro.mp4", "l5-ending.mp4");
        Host.Run(1.1f);
        Assert.Equal("Track 05", Music.clip.name);
        GameObject finish = Pieces.Finish(false);
        Host.Frame();
        // Even though cutSceneEnding is false here, the level's ending movie must be logged one
        // frame after the player enters.
        Host.TriggerEnter(finish, s.player);
        Host.Frame();
        Assert.Equal(1, Movies("l5-ending.mp4"));
        Host.Run(1.1f);
        Assert.True(s.manager.levelComplete.activeSelf);

        Visit<Level5Scene>("Level05World", "l5-intro.mp4", "l5-ending.mp4");
        Host.Run(1.1f);
        Assert.Equal(1, Movies("l5-intro.mp4"));
    }

    [Fact]
    public void J14_Level8Scene()
    {
        Boot();
        GameObject goal = null;
        GameObject[] toys = null;
        Story s = Level("Level08World", l =>
        {
            Pieces.Scene<Level8Scene>(l.levelScene, l.player, l.fader, "l8-intro.mp4", "l8-ending.mp4");
            goal = Body("Goal");
            Level8Mission mission = goal.AddComponent<Level8Mission>();
            mission.collectedImage = Obj("Collected", null, false);
            Obj("Image", mission.collectedImage).AddComponent<Image>();
            mission.collectedImages = new[] { Host.Sprite("Toy1"), Host.Sprite("Toy2") };
            toys = new[] { Body("Toy1"), Body("Toy2") };
            foreach (GameObject toy in toys) toy.AddComponent<Toy>();
        });
        Host.Run(1.1f);
        Assert.False(s.blocker.activeSelf);
        Assert.Equal("Track 08", Music.clip.name);

        // The first entry comes with no toy collected. After Toy1 the collected image shows its
        // sprite, and a second entry with one of two toys still plays no ending.
        Host.TriggerEnter(goal, s.player);
        Host.TriggerEnter(toys[0], s.player);
        Host.Frame();
        Assert.Equal("Toy1", Find("Image").GetComponent<Image>().sprite.name);
        Host.TriggerEnter(goal, s.player);
        Host.Run(0.5f);
        Assert.Equal(0, Movies("l8-ending.mp4"));

        // With both toys the ending plays, the joystick blocker is shown again and music stops;
        // LevelComplete follows 1.1 s later.
        Host.TriggerEnter(toys[1], s.player);
        Host.TriggerEnter(goal, s.player);
        Host.Run(0.5f);
        Assert.Equal(1, Movies("l8-ending.mp4"));
        Assert.True(s.blocker.activeSelf);
        Assert.False(Music.isPlaying);
        Host.Run(1.1f);
        Assert.True(s.manager.levelComplete.activeSelf);
    }

    [Fact]
    public void J14_InGameScene()
    {
        Boot();
        InGameScene pan = null;
        Story s = Level("Level02World", l =>
        {
            pan = Obj("Pan").AddComponent<InGameScene>();
            pan.sceneType = InGameScene.SceneType.CameraPan;
            pan.sceneCamera = Camera.main.transform;
            pan.destination = new[] { Obj("Destination").transform };
            pan.destination[0].position = new Vector3(4f, 2f, 0f);
            pan.panSpeed = 4f;
        });
        bool finished = false;
        pan.Finished += () => finished = true;
        // The follow camera is disabled so that only the pan moves Main Camera. The pan must raise
        // Finished and end exactly on the destination within 1.2 s.
        s.camera.enabled = false;
        pan.StartScene();
        Host.Run(1.2f);
        Assert.True(finished);
        Assert.Equal(new Vector3(4f, 2f, 0f), Camera.main.transform.position);

        SceneSpeech speech = Obj("Speech").AddComponent<SceneSpeech>();
        speech.enabled = false;
        speech.fileName = "Level10Speech";
        speech.speechBubbles = new System.Collections.Generic.List<Text> { FirstScene.Text("Player", null) };
        // The same InGameScene is switched to Speech and started again. The disabled SceneSpeech
        // reads the Level10Speech file, and after 0.5 s its first bubble must begin with "Where".
        pan.sceneType = InGameScene.SceneType.Speech;
        pan.StartScene();
        Host.Run(0.5f);
        Assert.StartsWith("Where", speech.speechBubbles[0].text);
    }
}
