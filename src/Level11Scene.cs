/*
 * Runs a boss level in one coroutine. The first movie plays only if it is not yet recorded as
 * seen, and then the boss's components are enabled. After the boss is defeated and any game over
 * clears, a closing movie plays before the main menu loads. Stages wait on the proceed flag, which
 * Proceed, BossDefeat or the end of PlayStreamingVideo sets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class Level11Scene : MonoBehaviour {    

    public GameObject joystickBlocker;
    public ScreenFader screenFader;
    public GameObject mainHUD;

    public GameObject boss;

    private LevelManager levelManager;

    private bool proceed = false;

    private GameObject screenOverlay;

    private PlayerController player;

    public string[] movPath;
    private int movIndex = 0;

    void Awake()
    {

    }

    // Use this for initialization
    void Start () {
        joystickBlocker.SetActive(false);
        screenOverlay = GameObject.Find("ScreenOverlay");
        levelManager = FindObjectOfType<LevelManager>();
        StartCoroutine("ScenePlayThroughCo");
        // player is assigned after the coroutine starts. The coroutine first uses player only
        // after several yields, by which time Start has finished.
        player = FindObjectOfType<PlayerController>();
    }

    IEnumerator ScenePlayThroughCo()
    {
        // An intro that was already seen is skipped entirely, and play goes straight to the fight.
        if (!PlayerPrefsBool.GetBool(GameFlow.Instance.GetCurrentLevel().levelName + "CutScene" + movIndex))
        {

            StartCoroutine(PlayStreamingVideo(movPath[movIndex]));

            while (!proceed)
            {
                yield return null;
            }
            
            proceed = false;
            
            PlayerPrefsBool.SetBool(GameFlow.Instance.GetCurrentLevel().levelName + "CutScene" + movIndex, true);
        }

        screenOverlay.SetActive(false);
        InGameMusic.Instance.PlayBossMusic();

        yield return new WaitForSeconds(0.5f);

        Debug.Log("Start");
        boss.GetComponent<Lenny>().enabled = true;
        boss.GetComponent<Animator>().enabled = true;
        boss.GetComponent<BossMovement>().enabled = true;

        // Released when BossDefeat runs.
        while (!proceed)
        {
            yield return null;
        }

        proceed = false;

        player.GetComponent<PlayerController>().StopMovement();
        joystickBlocker.SetActive(true);

        yield return new WaitForSeconds(1.5f);

        while (levelManager.isGameOver)
        {
            yield return null;
        }

        screenFader.FadeIn();

        while (screenFader.isInTransition)
        {
            yield return null;
        }

        InGameMusic.Instance.StopMusic();
        movIndex = movIndex + 1;
        // movIndex is now 1, so movPath needs at least two entries.
        StartCoroutine(PlayStreamingVideo(movPath[movIndex]));
        screenOverlay.SetActive(true);

        while (!proceed)
        {
            yield return null;
        }  
        
        proceed = false;
        
        InGameMusic.Instance.MainMenu();
        LoadingScreenManager.LoadScene("MainMenu");


    }

    private void Proceed()
    {
        proceed = true;
    }

    IEnumerator PlayStreamingVideo(string url)
    {
        // Unseen movies play with Hidden controls that a touch cannot cancel, and replays use
        // CancelOnInput. The seen key for this index is then stored, and proceed is set only after
        // a further second.
        if(!PlayerPrefsBool.GetBool(GameFlow.Instance.GetCurrentLevel().levelName + "CutScene" + movIndex))
        {
            Handheld.PlayFullScreenMovie(url, Color.black, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.AspectFill);
        }
        else
        {
            Handheld.PlayFullScreenMovie(url, Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFill);
        }
        
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        PlayerPrefsBool.SetBool(GameFlow.Instance.GetCurrentLevel().levelName + "CutScene" + movIndex, true);
        yield return new WaitForSeconds(1f);
        proceed = true;
    }

    private void BossDefeat()
    {
        Proceed();
    }
}
