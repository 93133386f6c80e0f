/*
 * xUnit tests that drive game components through a simulated host and check what each one produces
 * as simulated time advances: a credits card stepping through its lines, a two-bubble scene
 * speech, the text-file parser, and studio doors that move the player between rooms. Most tests
 * call Boot, build their objects inside a Level or Host.Build callback, then call Host.Run,
 * Host.Frame or key and trigger helpers before asserting on scene state. The text-file tests share
 * one Resources file through Read, which rewrites it on every call.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Boot, Level, Obj, Body, Find and Host come from the GameTest base class.
/// </summary>
public class StudioAndTextTests : GameTest
{
    [Fact]
    public void J15_Credits()
    {
        Boot();
        Story s = Level("Level04Survival", l =>
        {
            // The cutscene key for this level is set to true before the scene is built, so the
            // scene starts with that flag already stored.
            PlayerPrefsBool.SetBool("Level04SurvivalCutScene0", true);
            Pieces.Scene<Level4Scene>(l.levelScene, l.player, l.fader);
            GameObject card = Obj("Credits");
            card.AddComponent<Text>();
            // The 1-second clip sets the timing the test checks: the first line shows at once, the
            // second line shows after 1s, and level complete appears after another 1.1s (about
            // 2.1s in all).
            card.AddComponent<Animation>().clip = Host.AnimationClip(1f);
            card.AddComponent<Credits>().fileName = "Credits";
        });
        Text text = Find("Credits").GetComponent<Text>();
        Assert.Equal("Thanks for playing", text.text);
        Host.Run(1f);
        Assert.Equal("Games graphics and media\nMade by", text.text);
        Assert.False(s.manager.levelComplete.activeSelf);
        Host.Run(1.1f);
        Assert.True(s.manager.levelComplete.activeSelf);
    }

    [Fact]
    public void J15_SceneSpeech()
    {
        Boot();
        InGameMusic.Instance.StopMusic();
        SceneSpeech speech = null;
        Host.Build(() =>
        {
            speech = Obj("Speech").AddComponent<SceneSpeech>();
            speech.fileName = "Level10Speech";
            // Index 0 is the Player bubble and index 1 is the Boss bubble; the first speech line
            // is expected in bubble 0 while bubble 1 stays disabled.
            speech.speechBubbles = new List<Text> { FirstScene.Text("Player", null), FirstScene.Text("Boss", null) };
        });
        int finished = 0;
        // Finished is expected to fire once when the first part ends and a second time after the
        // speech resumes.
        speech.Finished += () => finished++;
        Host.Run(0.3f);
        Assert.True(speech.speechBubbles[0].enabled);
        Assert.False(speech.speechBubbles[1].enabled);
        Assert.StartsWith("Wher", speech.speechBubbles[0].text);
        Host.Run(3.5f);
        Assert.Equal("", speech.speechBubbles[0].text);
        Assert.Equal(1, finished);
        // After the first Finished the speech holds with pause set; clearing it on the next line
        // lets the Boss line play.
        Assert.True(speech.pause);
        speech.pause = false;
        Host.Run(2f);
        Assert.Equal("You made it to the top floor.", speech.speechBubbles[1].text);
        Host.Run(8f);
        Assert.Equal(2, finished);
    }

    static TextFileReader Read(string text, bool multiLine)
    {
        // The file goes into a Resources folder beside the assembly that holds GameFlow, so
        // TextFileReader can load it by the bare name "TestText".
        string folder = Path.Combine(Path.GetDirectoryName(typeof(GameFlow).Assembly.Location), "Resources");
        File.WriteAllText(Path.Combine(folder, "TestText.txt"), text);
        TextFileReader reader = new TextFileReader("TestText", multiLine);
        reader.ReadFile();
        return reader;
    }

    [Fact]
    public void J27_TextFiles()
    {
        // A name line is followed by indented value lines; the second "Bob" gets the suffix 1, so
        // the keys are Bob, Ann and Bob1.
        TextFileReader reader = Read("Bob\n  Hello there\nAnn\n  Hi Bob\nBob\n  Bye", false);
        Assert.Equal(new[] { "Bob", "Ann", "Bob1" }, reader.fileData.Keys);
        Assert.Equal("Hi Bob", reader.fileData["Ann"]);
        Assert.Equal("Bye", reader.fileData["Bob1"]);

        // A blank line and a trailing newline add no keys.
        reader = Read("Bob\n  Hello\n\nAnn\n  Hi\n", false);
        Assert.Equal(new[] { "Bob", "Ann" }, reader.fileData.Keys);
        Assert.Equal("Hi", reader.fileData["Ann"]);
    }

    [Fact]
    public void TextFileReader_DuplicatesCountKeysContainingTheName()
    {
        // The suffix counts existing keys that contain the name: "Bob" and "Bobby" both contain
        // "Bob", so the third entry becomes Bob2, not Bob1.
        TextFileReader reader = Read("Bob\n  one\nBobby\n  two\nBob\n  three", false);
        Assert.Equal(new[] { "Bob", "Bobby", "Bob2" }, reader.fileData.Keys);
        Assert.Equal("three", reader.fileData["Bob2"]);
    }

    [Fact]
    public void TextFileReader_MultiLineGivesEveryKeyAllValues()
    {
        // With multiLine true, every key maps to all value lines joined, each with a leading
        // space: " First line" + " Second line".
        TextFileReader reader = Read("Intro\n  First line\nOutro\n  Second line", true);
        Assert.Equal(" First line Second line", reader.fileData["Intro"]);
        Assert.Equal(" First line Second line", reader.fileData["Outro"]);
    }

    /// <summary>
    /// Each door is a tagged body under the studio, with a sprite to swap between shut and open and
    /// a StudioRoomSelect that reacts to the player.
    /// </summary>
    static GameObject Door(string name, string tag, SceneSwitch rooms, GameObject studio)
    {
        GameObject door = Body(name, tag, studio);
        door.AddComponent<SpriteRenderer>();
        door.AddComponent<StudioRoomSelect>();
        return door;
    }

    [Fact]
    public void J17_StudioRooms()
    {
        Boot();
        SceneSwitch rooms = null;
        GameObject red = null, green = null, roomB = null;
        Story s = Level("Level10World", l =>
        {
            GameObject studio = Obj("Studio");
            studio.AddComponent<AudioSource>().clip = Host.Clip("DoorSlide", 1f);
            rooms = Obj("SceneSwitch").AddComponent<SceneSwitch>();
            rooms.doorState = new[] { Host.Sprite("DoorShut"), Host.Sprite("DoorOpen") };
            // Slots: 0 main studio, 1 red, 2 green, 3 RoomB; only the main studio starts active.
            rooms.rooms = new[] { Obj("MainStudio"), Obj("RedRoom", null, false), Obj("GreenRoom", null, false), Obj("RoomB", null, false) };
            for (int i = 0; i < 3; i++) Obj("RedSection" + i, rooms.rooms[1]);
            rooms.currentRoom = rooms.rooms[0];
            rooms.roomContents = new[] { Obj("RedRoomContent", null, false) };
            rooms.fadeOverlay = Obj("RoomFade", null, false).AddComponent<Image>();
            red = Door("RedRoom", "StudioRoomTrigger", rooms, studio);
            green = Door("GreenRoom", "StudioRoomTrigger", rooms, studio);
            roomB = Door("RoomB", "StudioRoomTrigger", rooms, studio);
            rooms.roomExit = Door("Exit", "MainStudioTrigger", rooms, studio);
            GameObject icon = Obj("KeyCardIcon");
            icon.AddComponent<Animation>();
            icon.AddComponent<IconFlash>();
        });
        // Using the green door is expected to start the key-card icon flash and leave the door at
        // x = 0.
        Host.TriggerEnter(green, s.player);
        Host.PressKey(KeyCode.J);
        Host.Frame();
        Assert.True(Object.FindObjectOfType<IconFlash>().GetComponent<Animation>().isPlaying);
        Assert.Equal(0f, green.transform.position.x);
        Host.TriggerExit(green, s.player);

        // Using the red door is expected to show the open sprite and make the player invincible
        // until the 1.5s switch ends.
        Host.TriggerEnter(red, s.player);
        Host.PressKey(KeyCode.J);
        Host.Frame();
        Assert.Equal("DoorOpen", red.GetComponent<SpriteRenderer>().sprite.name);
        Assert.True(s.player.GetComponent<PlayerHealthManager>().isInvicible);
        Host.Run(1.5f);
        Assert.True(rooms.rooms[1].activeSelf);
        Assert.True(Find("RedRoomContent").activeSelf);
        Assert.False(Find("MainStudio"));
        Assert.Equal(new Vector3(-6.3f, 0.6f, 0f), rooms.roomExit.transform.position);
        // Unity's Vector3 == compares within a small tolerance, so a float-rounded position still
        // matches.
        Assert.True(new Vector3(-3.8f, -1.635f, 0f) == s.player.transform.position);
        // The expected camera bound is 19.15 − 18.5 = 0.65, checked to 3 decimals.
        Assert.Equal(19.15f - 18.5f, s.camera.cameraBoundsMax, 3);
        Assert.Equal(0f, red.transform.position.x);
        Assert.False(s.player.GetComponent<PlayerHealthManager>().isInvicible);

        // RedRoom -> RoomB, then Exit back to RedRoom: right of the RoomB door, Exit shown.
        Host.TriggerEnter(roomB, s.player);
        Host.PressKey(KeyCode.J);
        Host.Run(1.5f);
        Assert.True(rooms.rooms[3].activeSelf);
        Host.TriggerEnter(rooms.roomExit, s.player);
        Host.PressKey(KeyCode.J);
        Host.Run(1.5f);
        Assert.True(rooms.rooms[1].activeSelf);
        // Coming back from RoomB places the player 2.5 right of the red-room spawn: −3.8 + 2.5 =
        // −1.3.
        Assert.Equal(-3.8f + 2.5f, s.player.transform.position.x, 3);
        Assert.True(rooms.roomExit.activeSelf);

        Host.TriggerEnter(rooms.roomExit, s.player);
        Host.PressKey(KeyCode.J);
        Host.Run(1.5f);
        Assert.True(Find("MainStudio").activeSelf);
        Assert.False(rooms.rooms[1].activeSelf);
        // Leaving the red room returns the player to x = −2.5 in the main studio and hides the
        // exit again.
        Assert.Equal(-2.5f, s.player.transform.position.x, 3);
        Assert.False(rooms.roomExit.activeSelf);
    }
}
