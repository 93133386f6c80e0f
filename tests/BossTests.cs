/*
 * Drives the boss levels 6, 9, 10 and 11 through Host and checks each stage of their scripted
 * fights: music, movies, the joystick blocker, the boss spawn, its defeat and what the level does
 * afterwards. Each test calls Boot, then Level with a builder that wires the level scene from
 * shared pieces. Boss gives a prefab whose movement, health and attack start switched off, Star
 * and the RubixCube supply what it throws, and Trigger adds the battle start. AssertFights is the
 * shared middle of a fight and ends with Defeat, so the Host.Run waits around it decide which
 * stage a test has reached.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>J16: boss levels 6, 9, 10 and 11.</summary>
public class BossTests : GameTest
{
    /// <summary>
    /// Counts exact "Movie: " lines that the Handheld stub writes to Host.log, so the tests'
    /// Equal(1, …) fails on a replayed movie as well as on a skipped one.
    /// </summary>
    static int Movies(string path) { return Host.log.Count(l => l == "Movie: " + path); }

    /// <summary>A boss prefab: switched off until its level turns it on.</summary>
    static GameObject Boss<TAttack>(GameObject projectile) where TAttack : EnemyProjectile
    {
        GameObject boss = Prefab("Boss", typeof(BoxCollider2D), typeof(Animator));
        boss.tag = "Boss";
        boss.GetComponent<Animator>().enabled = false;
        BossMovement movement = boss.AddComponent<BossMovement>();
        movement.moveSpeed = 2f;
        movement.enabled = false;
        boss.AddComponent<BossHealthManager>();
        TAttack attack = boss.AddComponent<TAttack>();
        attack.projectile = projectile;
        // The throw point is the boss's own transform rather than a child point.
        attack.throwPoint = boss.transform;
        attack.enabled = false;
        return boss;
    }

    static GameObject Star()
    {
        GameObject star = Prefab("EnemyStar", typeof(BoxCollider2D), typeof(Rigidbody2D));
        EnemyStarController controller = star.AddComponent<EnemyStarController>();
        controller.speed = 5f;
        controller.impactEffect = Prefab("Impact");
        return star;
    }

    static GameObject Trigger(GameObject blocker)
    {
        GameObject trigger = Body("BossBattleTrigger");
        BossBattleTrigger battle = trigger.AddComponent<BossBattleTrigger>();
        battle.characterSprite = Obj("Character");
        battle.joystickBlocker = blocker;
        return trigger;
    }

    /// <summary>Six hits, each after the 0.3 s hurt freeze.</summary>
    static void Defeat(BossHealthManager boss)
    {
        for (int i = 0; i < 6; i++)
        {
            boss.DamageTaken(1);
            // 0.35 s is longer than the 0.3 s freeze, so every hit counts; the two-hit test below
            // shows one counted hit leaves 5, so six counted hits take the boss from 6 to 0.
            Host.Run(0.35f);
        }
    }

    static void AssertFights(Story s)
    {
        // Expects a fight already under way: the boss theme plays, movement is on, and the boss
        // has walked left of its x = 10 spawn, facing left with scale x −1.
        BossHealthManager boss = Object.FindObjectOfType<BossHealthManager>();
        Assert.Equal("Boss Theme", InGameMusic.Instance.audioSource.clip.name);
        Assert.True(boss.GetComponent<BossMovement>().enabled);
        Assert.True(boss.transform.position.x < 10f);
        Assert.Equal(-1f, boss.transform.localScale.x);
        // Two seconds later a star has been thrown and sits left of the boss; after Defeat the
        // movement and attack are off and the blocker is raised again.
        Host.Run(2f);
        EnemyStarController star = Object.FindObjectOfType<EnemyStarController>();
        Assert.True(star.transform.position.x < boss.transform.position.x);
        Defeat(boss);
        Assert.False(boss.GetComponent<BossMovement>().enabled);
        Assert.False(boss.GetComponent<EnemyProjectile>().enabled);
        Assert.True(s.blocker.activeSelf);
    }

    [Fact]
    public void J16_Level6Scene()
    {
        Boot();
        GameObject trigger = null;
        Story s = Level("Level06World", l =>
        {
            Level6Scene scene = Pieces.Scene<Level6Scene>(l.levelScene, l.player, l.fader, "l6-intro.mp4", "l6-boss.mp4", "l6-ending.mp4");
            scene.boss = Boss<EnemyProjectile>(Star());
            scene.bossSpawn = Obj("BossSpawn").transform;
            scene.bossSpawn.position = new Vector3(10f, 0f, 0f);
            trigger = Trigger(l.blocker);
        });
        // After 1.1 s the level's own track is playing.
        Host.Run(1.1f);
        Assert.Equal("Track 06", InGameMusic.Instance.audioSource.clip.name);
        // The blocker is up in the same call, before any frame runs.
        Host.TriggerEnter(trigger, s.player);
        Assert.True(s.blocker.activeSelf);
        // Within 1.5 s of the trigger the boss movie has played once and the character sprite is
        // gone; 1.5 s later the blocker drops and the fight runs.
        Host.Run(1.5f);
        Assert.Equal(1, Movies("l6-boss.mp4"));
        Assert.False(Find("Character"));
        Host.Run(1.5f);
        Assert.False(s.blocker.activeSelf);
        AssertFights(s);
        Host.Run(3f);
        Assert.Equal(1, Movies("l6-ending.mp4"));
        Assert.True(s.manager.levelComplete.activeSelf);
    }

    [Fact]
    public void J16_Level9Scene()
    {
        Boot();
        GameObject trigger = null, bossScene = null;
        Story s = Level("Level09World", l =>
        {
            Level9Scene scene = Pieces.Scene<Level9Scene>(l.levelScene, l.player, l.fader, "l9-intro.mp4", "l9-boss.mp4", "l9-ending.mp4");
            scene.joystickBlocker = l.blocker;
            scene.boss = Boss<Lenny>(Star());
            scene.bossSpawn = Obj("BossSpawn").transform;
            scene.bossSpawn.position = new Vector3(10f, 0f, 0f);
            scene.playerSpawn = Obj("PlayerSpawn").transform;
            scene.playerSpawn.position = new Vector3(1f, 0f, 0f);
            scene.mainScene = Obj("MainScene");
            // BossScene and BossWayPoint are built inactive, so the later activeSelf check shows
            // that the level switched the boss scene on.
            bossScene = scene.bossScene = Obj("BossScene", null, false);
            for (int i = 0; i < 4; i++) Obj("BossSection" + i, bossScene);
            scene.bossWayPoint = Obj("BossWayPoint", null, false);
            trigger = Trigger(l.blocker);
        });
        Host.Run(1.1f);
        Host.TriggerEnter(trigger, s.player);
        // Half a second after the trigger, the main scene is off and the player has been moved to
        // the PlayerSpawn x of 1.
        Host.Run(0.5f);
        Assert.True(bossScene.activeSelf);
        Assert.False(Find("MainScene"));
        Assert.Equal(1f, s.player.transform.position.x);
        // With four sections in the boss scene the expected camera bound is 19.15 × 2 − 18.5 =
        // 19.8, the same form the Level10 and camera tests use with other factors.
        Assert.Equal(19.15f * 2 - 18.5f, s.camera.cameraBoundsMax, 3);
        // The fight is on 4 s after the trigger.
        Host.Run(3.5f);
        AssertFights(s);
        Host.Run(3f);
        Assert.Equal(1, Movies("l9-ending.mp4"));
        Assert.True(s.manager.levelComplete.activeSelf);
    }

    [Fact]
    public void J16_Level11Scene()
    {
        Boot();
        Story s = Level("Level11World", l =>
        {
            Level11Scene scene = Pieces.Scene<Level11Scene>(l.levelScene, l.player, l.fader, "l11-intro.mp4", "l11-ending.mp4");
            scene.joystickBlocker = l.blocker;
            // The boss here is an instance already in the scene at x = 10, and there is no battle
            // trigger; 1.7 s after the level starts the fight is on.
            scene.boss = Object.Instantiate(Boss<Lenny>(Star()), new Vector3(10f, 0f, 0f), Quaternion.identity);
        });
        Host.Run(1.7f);
        AssertFights(s);
        Host.Run(3f);
        Assert.Equal(1, Movies("l11-ending.mp4"));
        // This ending leads to MainMenu and the menu theme instead of the level-complete panel.
        Assert.Equal("MainMenu", Host.sceneName);
        Assert.Equal("Menu Theme", InGameMusic.Instance.audioSource.clip.name);
    }

    [Fact]
    public void J16_Level10Scene()
    {
        Boot();
        GameObject lift = null, trigger = null, cube = null;
        Story s = Level("Level10World", l =>
        {
            Level10Scene scene = Pieces.Scene<Level10Scene>(l.levelScene, l.player, l.fader, "l10-lift.mp4", "l10-boss.mp4", "l10-ending.mp4");
            SceneSpeech speech = l.levelScene.AddComponent<SceneSpeech>();
            speech.fileName = "Level10Speech";
            speech.speechBubbles = new System.Collections.Generic.List<Text> { FirstScene.Text("Player", null), FirstScene.Text("Boss", null) };
            cube = Prefab("RubixCube", typeof(BoxCollider2D), typeof(Rigidbody2D));
            cube.AddComponent<RubixController>().speed = 3f;
            scene.boss = Boss<EnemyProjectile>(cube);
            scene.bossSpawn = Obj("BossSpawn").transform;
            scene.bossSpawn.position = new Vector3(10f, 0f, 0f);
            scene.mainScene = Obj("MainScene");
            scene.lastRoomContent = Obj("LastRoomContent");
            scene.bossSceneContent = Obj("BossSceneContent", null, false);
            SceneSwitch rooms = Obj("SceneSwitch").AddComponent<SceneSwitch>();
            rooms.finalRoom = Obj("FinalRoom", null, false);
            for (int i = 0; i < 6; i++) Obj("FinalSection" + i, rooms.finalRoom);
            GameObject doors = Obj("LiftDoors");
            doors.transform.parent = scene.mainScene.transform;
            scene.liftDoors = doors.transform;
            Elevator elevator = doors.AddComponent<Elevator>();
            elevator.liftDoors = new[] { Obj("LeftDoor", doors), Obj("RightDoor", doors) };
            elevator.enabled = false;
            Obj("LiftLight").AddComponent<SpriteRenderer>();
            lift = Body("Lift", "ElevatorTrigger");
            lift.AddComponent<AudioSource>();
            lift.AddComponent<StudioRoomSelect>();
            trigger = Trigger(l.blocker);
        });
        Host.TriggerEnter(lift, s.player);
        Host.PressKey(KeyCode.J);
        Host.Run(1.1f);
        // After 1.1 s the doors are no longer parented to MainScene, and 0.5 s later the left door
        // has slid past x = −0.3.
        Assert.Null(Find("LiftDoors").transform.parent);
        Host.Run(0.5f);
        Assert.True(Find("LeftDoor").transform.localPosition.x < -0.3f);
        Host.Run(2f);
        Assert.Equal(1, Movies("l10-lift.mp4"));
        Assert.True(Find("FinalRoom").activeSelf);
        Assert.False(Find("MainScene"));
        // The player is expected at x = −6.28 in the final room, and six final sections give the
        // bound 19.15 × 4 − 18.5 = 58.1.
        Assert.Equal(-6.28f, s.player.transform.position.x, 3);
        Assert.Equal(19.15f * 4 - 18.5f, s.camera.cameraBoundsMax, 3);

        // The speech types once the music has stopped; its Pause line proceeds to the boss.
        Host.Run(4f);
        Assert.Equal(1, Movies("l10-boss.mp4"));
        Host.Run(1.5f);
        BossHealthManager boss = Object.FindObjectOfType<BossHealthManager>();
        Assert.True(boss.GetComponent<BossMovement>().enabled);
        Host.Run(2f);
        RubixController thrown = Object.FindObjectOfType<RubixController>();
        float x = thrown.transform.position.x;
        // A hit freezes the thrown cube: 0.1 s later it has not moved, and by 0.4 s, past the 0.3
        // s freeze, it has moved left again.
        boss.DamageTaken(1);
        Host.Run(0.1f);
        Assert.Equal(x, thrown.transform.position.x);
        Host.Run(0.3f);
        Assert.True(thrown.transform.position.x < x);
        // The extra 0.1 s ends that first freeze, so all six hits in Defeat count.
        Host.Run(0.1f);
        Defeat(boss);
        Host.Run(3f);
        Assert.Equal(1, Movies("l10-ending.mp4"));
        // The ending unlocks the music player and track 10 in PlayerPrefsBool before returning to
        // MainMenu.
        Assert.True(PlayerPrefsBool.GetBool("MusicPlayerUnlocked"));
        Assert.True(PlayerPrefsBool.GetBool("Track 10"));
        Assert.Equal("MainMenu", Host.sceneName);
    }

    [Fact]
    public void Boss_HitsDuringTheHurtFreezeAreIgnoredAndTheWallOpensWhenItIsGone()
    {
        Boot();
        Story s = Level("Level06World");
        GameObject boss = Object.Instantiate(Boss<EnemyProjectile>(Star()));
        GameObject wall = Obj("BossWall");
        wall.AddComponent<BossWall>();
        Host.Frame();
        BossHealthManager health = boss.GetComponent<BossHealthManager>();
        // Two hits in one frame: the second falls inside the hurt freeze, so health drops by one
        // only, to 5.
        health.DamageTaken(1);
        health.DamageTaken(1);
        Assert.Equal(5, health.enemyHealth);
        Host.Run(0.35f);
        Assert.False(health.isHurt);
        Assert.True(wall);
        // The wall stays while a boss exists and is gone within 0.1 s of the boss being destroyed.
        Object.Destroy(boss);
        Host.Run(0.1f);
        Assert.False(wall);
    }
}
