/*
 * Runs a two-part level as one coroutine. The stages are an intro movie, main-scene gameplay until
 * Proceed, a fade and a movie while the scene switches to the boss area, a spawned boss fight,
 * then a final movie and level completion. Each stage waits on one proceed flag that Proceed,
 * BossDefeat and PlayStreamingVideo raise and the coroutine clears. movIndex picks both the movie
 * path and the persistent seen-flag key. It rises by one before each later movie and reaches 2 in
 * this sequence, so movPath needs three entries.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Level9Scene : MonoBehaviour {
    public GameObject joystickBlocker;

    public ScreenFader screenFader;
    public GameObject bossScene;
    public GameObject mainScene;
    public GameObject mainHUD;
    public GameObject boss;
    public Transform bossSpawn;
    public GameObject bossWayPoint;
    public Transform playerSpawn;
    public CameraContoller sceneCamera;
    private LevelManager levelManager;
    private BoxCollider2D bossTrigger;
    private bool proceed;
    private GameObject screenOverlay;
    private PlayerController player;
    public string[] movPath;
    private int movIndex;


    void Awake () {
    }

	void Start () {
        screenOverlay = GameObject.Find("ScreenOverlay");
        levelManager = FindObjectOfType<LevelManager>();
        StartCoroutine("ScenePlayThroughCo");

        // Assigned after StartCoroutine, which runs the coroutine only to its first yield; player
        // is first read much later, after several waits.
        player = FindObjectOfType<PlayerController>();
    }
    IEnumerator ScenePlayThroughCo()
    {
        if (!PlayerPrefsBool.GetBool(GameFlow.Instance.GetCurrentLevel().levelName + "CutScene" + movIndex))
        {
            StartCoroutine(PlayStreamingVideo(movPath[movIndex]));
            while (!proceed)
                yield return null;
            proceed = false;
            PlayerPrefsBool.SetBool(GameFlow.Instance.GetCurrentLevel().levelName + "CutScene" + movIndex, true);
        }
        screenOverlay.SetActive(false);
        InGameMusic.Instance.SetMusic(GameFlow.Instance.GetLevelIndex());
        while (!proceed)
        {
            yield return null;
        }
        proceed = false;
        screenFader.FadeIn();
        while (screenFader.isInTransition)
            yield return null;
        // During a game over, the loop waits and hides the fader's object on each frame until
        // isGameOver clears.
        while (levelManager.isGameOver)
        {
            yield return null;
            screenFader.gameObject.SetActive(false);
        }
        movIndex++;
        StartCoroutine(PlayStreamingVideo(movPath[movIndex]));
        InGameMusic.Instance.StopMusic();
        screenOverlay.SetActive(true);
        // Swaps the active scene root to the boss area, points the camera at it and moves the
        // player to the boss spawn point while the movie plays.
        mainScene.SetActive(false);
        bossScene.SetActive(true);
        bossWayPoint.SetActive(true);
        sceneCamera.ChangeSheet(bossScene);
        FindObjectOfType<PlayerController>().transform.position = playerSpawn.position;
        while (!proceed)
        {
            yield return null;
        }
        proceed = false;
        screenOverlay.SetActive(false);
        InGameMusic.Instance.PlayBossMusic();
        // The prefab reference is replaced by the live instance, which the later GetComponent
        // calls address.
        boss = Instantiate(boss, bossSpawn.position, transform.rotation);
        boss.transform.position = bossSpawn.position;

        screenFader.FadeOut();
        player.StopMovement();
        while (screenFader.isInTransition)
            yield return null;

        player.EnableMovement();
        joystickBlocker.SetActive(false);
        // Two seconds after the fade, the boss's Lenny, Animator and BossMovement components are
        // enabled.
        yield return new WaitForSeconds(2);
        boss.GetComponent<Lenny>().enabled = true;
        boss.GetComponent<Animator>().enabled = true;
        boss.GetComponent<BossMovement>().enabled = true;
        while (!proceed)
        {
            yield return null;
        }
        proceed = false;
        // After BossDefeat or Proceed, the player is stopped and input blocked, then the game-over
        // wait holds the finale back.
        player.GetComponent<PlayerController>().StopMovement();
        joystickBlocker.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        while (levelManager.isGameOver)
        {
            yield return null;
        }

        screenFader.FadeIn();
        while (screenFader.isInTransition)
            yield return null;
        InGameMusic.Instance.StopMusic();
        movIndex++;
        StartCoroutine(PlayStreamingVideo(movPath[movIndex]));
        screenOverlay.SetActive(true);
        while (!proceed)
            yield return null;
        proceed = false;
        FindObjectOfType<LevelManager>().LevelCompleted();
    }

    void Proceed()
    {
        proceed = true;
    }
    IEnumerator PlayStreamingVideo (string url)
    {
        if (!PlayerPrefsBool.GetBool(GameFlow.Instance.GetCurrentLevel().levelName + "CutScene" + movIndex))
        {
            Handheld.PlayFullScreenMovie(url, Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFit);
        }
        else
        {
            Handheld.PlayFullScreenMovie(url, Color.black, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.AspectFit);
        }
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        PlayerPrefsBool.SetBool(GameFlow.Instance.GetCurrentLevel().levelName + "CutScene" + movIndex, true);
        yield return new WaitForSeconds(1);
        proceed = true;
    }

    void EndCutScene()
    {
        movIndex++;
        StartCoroutine(PlayStreamingVideo(movPath[movIndex]));
    }

    /// <summary>
    /// Not called within this class; being private, it is reachable by name through Unity
    /// messaging, and it releases the boss-fight wait.
    /// </summary>
    private void BossDefeat()
    {
        Proceed();
    }
}
