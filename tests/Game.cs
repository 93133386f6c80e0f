using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from the host's reset, with the game's static state cleared as at launch.
/// </summary>
public abstract class GameTest
{
    protected GameTest()
    {
        Host.Reset();
        InGameMusic._instance = null;
        InGameMusic.musicPlayer = null;
        GameFlow._instance = null;
        AudioExtension.sfxMuted = false;
        AudioExtension.musicMuted = false;
        AdMobManager.Instance = null;
        InternetChecker.Instance = null;
        LevelManager.level = string.Empty;
        EndlessManager.level = string.Empty;
        StudioRoomSelect.doorsEntered.Clear();
        typeof(Elevator).GetField("isOpened", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
    }

    protected static T Private<T>(object target, string field)
    {
        return (T)target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
    }

    protected static bool Logged(string line) { return Host.log.Contains(line); }

    /// <summary>Taps the active Button of that name, as the example does.</summary>
    protected static void Tap(string name)
    {
        System.Linq.Enumerable.First(UnityEngine.Object.FindObjectsOfType<Button>(), b => b.enabled && b.name == name).onClick.Invoke();
    }

    protected static GameObject Find(string name) { return GameObject.Find(name); }

    /// <summary>The first scene with its services, run for a second.</summary>
    protected static void Boot()
    {
        Host.AddScene(FirstScene.Name, FirstScene.Build);
        Host.LoadScene(FirstScene.Name);
        Host.Run(1f);
    }

    protected static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        return FirstScene.Object(name, parent, active);
    }

    /// <summary>A GameObject with an enabled box collider, for contacts.</summary>
    protected static GameObject Body(string name, string tag = "Untagged", GameObject parent = null)
    {
        GameObject g = Obj(name, parent);
        g.tag = tag;
        g.AddComponent<BoxCollider2D>();
        return g;
    }

    protected static GameObject Prefab(string name, params Type[] components)
    {
        return Host.Prefab(name, components);
    }

    /// <summary>
    /// The player as the levels hold it: controller, body, health, ground checker and the HUD
    /// objects it looks up (Joystick, HealthBar).
    /// </summary>
    protected static GameObject Player(float x = 0f)
    {
        new GameObject("Joystick", typeof(RectTransform));
        Obj("HealthBar").AddComponent<Slider>();
        GameObject player = Body("Player", "Player");
        player.transform.position = new Vector3(x, 0f, 0f);
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Animator>();
        player.AddComponent<SpriteRenderer>();
        PlayerController controller = player.AddComponent<PlayerController>();
        controller.moveSpeed = 3f;
        controller.jumpHeight = 10f;
        controller.projectileDelay = 0.5f;
        controller.groundCheck = Obj("GroundChecker", player).transform;
        controller.projectilePoint = controller.groundCheck;
        PlayerHealthManager health = player.AddComponent<PlayerHealthManager>();
        health.maxHealth = 100;
        health.deathParticle = Prefab("DeathParticle");
        return player;
    }

    /// <summary>The objects every story level holds: player, camera, manager, HUD and overlays.</summary>
    protected class Story
    {
        public GameObject player;
        public CameraContoller camera;
        public LevelManager manager;
        public GameObject planeTicket;
        public GameObject blocker;
        public GameObject overlay;
        public ScreenFader fader;
        public GameObject levelScene;
    }

    /// <summary>
    /// Loads a story level whose scene holds the common objects, then what <paramref name="extra"/>
    /// adds (its LevelNScene on "LevelInGameScene"), and runs one frame.
    /// </summary>
    protected static Story Level(string name, Action<Story> extra = null)
    {
        Story s = new Story();
        Host.AddScene(name, () =>
        {
            s.player = Player();
            GameObject camera = Obj("Main Camera");
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            s.camera = camera.AddComponent<CameraContoller>();
            s.camera.sheet = Obj("Sheet");
            for (int i = 0; i < 5; i++) Obj("Section" + i, s.camera.sheet);
            GameObject manager = Obj("LevelManager");
            s.manager = manager.AddComponent<LevelManager>();
            s.manager.levelComplete = Obj("LevelComplete", null, false);
            s.manager.levelComplete.AddComponent<AudioSource>().clip = Host.Clip("Fanfare", 2f);
            s.manager.gameOverScreen = Obj("GameOverScreen", null, false);
            GameObject fade = Obj("FadeOverlay", null, false);
            s.manager.fadeOverlay = fade.AddComponent<Image>();
            s.fader = fade.AddComponent<ScreenFader>();
            s.planeTicket = Obj("PlaneTicket");
            s.planeTicket.AddComponent<PlaneTicketUI>().ticketPieces = new GameObject[11];
            for (int i = 0; i < 11; i++) s.planeTicket.GetComponent<PlaneTicketUI>().ticketPieces[i] = Obj("Piece" + i, s.planeTicket, false);
            s.blocker = Obj("JoystickInputBlocker");
            s.blocker.AddComponent<JoystickBlocker>();
            s.overlay = Obj("ScreenOverlay");
            s.levelScene = Obj("LevelInGameScene");
            if (extra != null) extra(s);
        });
        Host.LoadScene(name);
        Host.Frame();
        return s;
    }
}

/// <summary>Scene pieces shared by the level tests.</summary>
public static class Pieces
{
    /// <summary>A LevelNScene on the level's LevelInGameScene object, wired as its scene would.</summary>
    public static T Scene<T>(GameObject levelScene, GameObject player, ScreenFader fader, params string[] movies) where T : MonoBehaviour
    {
        T scene = levelScene.AddComponent<T>();
        Set(scene, "movPath", movies);
        Set(scene, "screenFader", fader);
        Set(scene, "player", player);
        Set(scene, "mainHUD", FirstScene.Object("MainHUD"));
        if (Camera.main != null)
        {
            Set(scene, "sceneCamera", Camera.main.transform);
            Set(scene, "sceneCamera", Camera.main.GetComponent<CameraContoller>());
            Set(scene, "sceneCamera", Camera.main.gameObject);
        }
        return scene;
    }

    static void Set(object target, string field, object value)
    {
        System.Reflection.FieldInfo f = target.GetType().GetField(field);
        if (f != null && f.FieldType.IsInstanceOfType(value)) f.SetValue(target, value);
    }

    /// <summary>The goal trigger of a level.</summary>
    public static GameObject Finish(bool cutSceneEnding)
    {
        GameObject finish = FirstScene.Object("LevelFinish");
        finish.AddComponent<BoxCollider2D>().isTrigger = true;
        finish.AddComponent<LevelFinish>().cutSceneEnding = cutSceneEnding;
        return finish;
    }
}
