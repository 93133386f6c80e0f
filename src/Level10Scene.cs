/*
 * Plays a level's finale as one long coroutine. It waits for the scene speech, sends the lift
 * away, swaps to the final room and plays a movie, then gives control back for a short walk. It
 * then plays a second movie, spawns and starts the boss, waits for its defeat, plays a closing
 * movie and loads the main menu. Each stage blocks on the shared proceed flag and clears it after
 * the wait. movPath is read at indexes 0, 1 and 2.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Level10Scene : MonoBehaviour {

    public GameObject joystickBlocker;
    public GameObject bossScene;
    public GameObject bossSceneContent;
    public GameObject mainScene;
    public GameObject lastRoomContent;
    public GameObject boss;
    public Transform bossSpawn;
    public GameObject bossWayPoint;
    public BoxCollider2D bossTrigger;
    public GameObject[] sceneCharacters;

    public Transform liftDoors;
    public ScreenFader screenFader;
    private LevelManager levelManager;
    private SceneSpeech sceneSpeech;
    public GameObject sceneCamera;
    public GameObject player;
    public GameObject mainHUD;
    private SceneSwitch scene;

    private bool showHUD = true;
    private bool pause;
    private bool proceed = false;

    private GameObject screenOverlay;

    public string[] movPath;
    private int movIndex = 0;

    void Awake()
    {
        
    }

	// Use this for initialization
	void Start () {
        // Looked up by name, replacing any inspector value. GameObject.Find returns only active
        // objects, so the blocker and the overlay must be active when Start runs.
        joystickBlocker = GameObject.Find("JoystickInputBlocker");
        joystickBlocker.SetActive(false);
        screenOverlay = GameObject.Find("ScreenOverlay");
        scene = FindObjectOfType<SceneSwitch>();
        sceneSpeech = GetComponent<SceneSpeech>();
        // Finishing the speech raises Finished, which sets proceed and releases the first wait in
        // ScenePlayThroughCo.
        sceneSpeech.Finished += Proceed;
        levelManager = FindObjectOfType<LevelManager>();
        StartCoroutine("ScenePlayThroughCo");
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    IEnumerator ScenePlayThroughCo()
    {
        screenOverlay.SetActive(false);
        InGameMusic.Instance.SetMusic(GameFlow.Instance.GetLevelIndex());        

        while (!proceed)
        {
            yield return null;
        }                

        proceed = false;
        // Detached so that the lift keeps its own world position once the Elevator component
        // starts moving it, independent of its former parent.
        liftDoors.parent = null;
        liftDoors.GetComponent<Elevator>().enabled = true;

        yield return new WaitForSeconds(2f);

        screenFader.FadeIn();

        while (screenFader.isInTransition)
        {
            yield return null;
        }           

        screenOverlay.SetActive(true);
        mainScene.SetActive(false);
        lastRoomContent.SetActive(false);
        // The doors are placed at a fixed x in the final room and the player is lined up with
        // them; each keeps its current y.
        liftDoors.position = new Vector2(-6.28f, liftDoors.position.y);
        player.transform.position = new Vector2(liftDoors.transform.position.x, player.transform.position.y);
        scene.finalRoom.SetActive(true);
        bossSceneContent.SetActive(true);
        liftDoors.gameObject.SetActive(true);
        sceneCamera.GetComponent<CameraContoller>().ChangeSheet(scene.finalRoom);
        StartCoroutine(PlayStreamingVideo(movPath[movIndex]));
        InGameMusic.Instance.StopMusic();

        FindObjectOfType<BossBattleTrigger>().characterSprite.SetActive(false);

        while (!proceed)
        {
            yield return null;
        }

        proceed = false;

        screenFader.FadeOut();

        while (screenFader.isInTransition)
        {
            yield return null;
        }

        player.GetComponent<PlayerController>().EnableMovement();
        player.GetComponent<Animator>().SetBool("DoorZone", false);
        player.GetComponent<Animator>().SetTrigger("DoorExit");
        screenOverlay.SetActive(false);
        player.GetComponent<Animator>().SetTrigger("DoorReset");
        player.GetComponent<PlayerController>().canJump = true;
        liftDoors.SendMessage("LiftDoorsSlide");

        while (!proceed)
        {
            yield return null;
        }

        proceed = false;

        screenFader.FadeIn();

        while (screenFader.isInTransition)
        {
            yield return null;
        }

        movIndex = movIndex + 1;
        StartCoroutine(PlayStreamingVideo(movPath[movIndex]));
        InGameMusic.Instance.StopMusic();

        FindObjectOfType<BossBattleTrigger>().characterSprite.SetActive(false);

        while (!proceed)
        {
            yield return null;
        }

        proceed = false;

        InGameMusic.Instance.PlayBossMusic();

        // The prefab reference is replaced by the spawned instance, so the component lookups below
        // act on the boss in the scene.
        boss = Instantiate(boss, bossSpawn.position, transform.rotation);
        boss.transform.position = bossSpawn.position;

        player.GetComponent<PlayerController>().StopMovement();

        screenFader.FadeOut();

        while (screenFader.isInTransition)
        {
            yield return null;
        }

        player.GetComponent<PlayerController>().EnableMovement();
        joystickBlocker.SetActive(false);

        yield return new WaitForSeconds(1f);

        boss.GetComponent<Animator>().enabled = true;
        boss.GetComponent<BossMovement>().enabled = true;
        boss.GetComponent<EnemyProjectile>().enabled = true;

        // Released when BossDefeat runs, which forwards to Proceed.
        while (!proceed)
        {            
            yield return null;
        }

        proceed = false;

        player.GetComponent<PlayerController>().StopMovement();
        joystickBlocker.SetActive(true);

        yield return new WaitForSeconds(1.5f);

       

        // Holds the ending movie back while the level manager reports game over.
        while(levelManager.isGameOver)
        {
            yield return null;
        }

        screenFader.FadeIn();

        while (screenFader.isInTransition)
        {
            yield return null;
        }                
            
        movIndex = movIndex + 1;
        StartCoroutine(PlayStreamingVideo(movPath[movIndex]));
        InGameMusic.Instance.StopMusic();
        screenOverlay.SetActive(true);

        while (!proceed)
        {
            yield return null;
        }

        // The flag is written only the first time, but the track unlock and the return to the main
        // menu happen on every finish.
        if (!PlayerPrefsBool.GetBool("MusicPlayerUnlocked"))
        {
            PlayerPrefsBool.SetBool("MusicPlayerUnlocked", true);
        }

        FindObjectOfType<MusicPlayer>().UnlockTrack();        
        InGameMusic.Instance.MainMenu();        
        LoadingScreenManager.LoadScene("MainMenu");
    }

    public void ShowLift()
    {
        liftDoors.gameObject.SetActive(true);
    }

    public void HideLift()
    {
        liftDoors.gameObject.SetActive(false);
    }

    IEnumerator PlayStreamingVideo(string url)
    {
        // The key joins the level name, "CutScene" and the index; for example, a level named Lift
        // at movIndex 1 gives "LiftCutScene1". An unseen movie plays with Hidden controls, which a
        // touch cannot cancel. A seen one uses CancelOnInput, so a touch skips it.
        if(!PlayerPrefsBool.GetBool(GameFlow.Instance.GetCurrentLevel().levelName + "CutScene" + movIndex))
        {
            Handheld.PlayFullScreenMovie(url, Color.black, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.AspectFill);
            // proceed is set straight after the play call, so the waiting stage resumes on its
            // next frame. Meanwhile this coroutine still waits two frames, records the movie as
            // seen and waits one more second.
            proceed = true;
        }
        else
        {
            Handheld.PlayFullScreenMovie(url, Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFill);
            proceed = true;
        } 
        
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        PlayerPrefsBool.SetBool(GameFlow.Instance.GetCurrentLevel().levelName + "CutScene" + movIndex, true);
        yield return new WaitForSeconds(1f);
    }

    private void Proceed()
    {
        proceed = true;
    }

    private void BossDefeat()
    {
        Proceed();
    }

    /// <summary>
    /// Each call flips the camera controller, player controller, player sprite and HUD, so two
    /// calls restore the starting state. The player's movement and velocity are zeroed first so
    /// that no motion carries over.
    /// </summary>
    private void ChangeElements()
    {
        player.GetComponent<PlayerController>().movement = 0f;
        player.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        sceneCamera.GetComponent<CameraContoller>().enabled = !sceneCamera.GetComponent<CameraContoller>().enabled;
        player.GetComponent<PlayerController>().enabled = !player.GetComponent<PlayerController>().enabled;
        player.GetComponent<SpriteRenderer>().enabled = !player.GetComponent<SpriteRenderer>().enabled;
        // showHUD starts true, so the first call hides the HUD and the next shows it again.
        mainHUD.SetActive(showHUD = !showHUD);
    }
}
