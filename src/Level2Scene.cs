/*
 * Plays a level's opening and closing movies around ordinary play. ScenePlayThroughCo shows movie
 * 0 only when it is not yet recorded as seen, starts the level music, then waits for proceed
 * again. EndCutScene starts EndCutSceneCo, which fades out, waits out any game over and plays
 * movie 1. The end of that movie sets proceed and lets the level complete.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Level2Scene : MonoBehaviour {

    public GameObject[] sceneCharacters;
    public Transform[] destinations;

    private Vector3 setDestination;

    public ScreenFader screenFader;
    public Transform sceneCamera;
    public GameObject player;
    public GameObject mainHUD;

    private LevelManager levelManager;
    private SceneSpeech sceneSpeech;

    private bool pause;
    private bool proceed;

    private GameObject screenOverlay;

    public string[] movPath;
    private int movIndex = 0;

    private bool showHUD = true;

    private void Start()
    {
        screenOverlay = GameObject.Find("ScreenOverlay");
        levelManager = FindObjectOfType<LevelManager>();
        StartCoroutine("ScenePlayThroughCo");
    }

    // Update is called once per frame
    void Update()
    {

    }

    IEnumerator ScenePlayThroughCo()
    {
        if (!PlayerPrefsBool.GetBool(GameFlow.Instance.GetCurrentLevel().levelName + "CutScene" + movIndex))
        {
            StartCoroutine(PlayStreamingVideo(movPath[movIndex]));
            while (!proceed)
            {
                yield return null;
            }
            // Cleared so that the second wait below blocks until the closing movie finishes.
            proceed = false;

            PlayerPrefsBool.SetBool(GameFlow.Instance.GetCurrentLevel().levelName + "CutScene" + movIndex, true);
        }

        screenOverlay.SetActive(false);
        InGameMusic.Instance.SetMusic(GameFlow.Instance.GetLevelIndex());                

        while (!proceed)
        {
            yield return null;
        }

        levelManager.LevelCompleted();
    }

    IEnumerator PlayStreamingVideo(string url)
    {
        // Unseen movies play with Hidden controls that a touch cannot cancel, and seen ones use
        // CancelOnInput. The key is the level name, "CutScene" and the index; for example,
        // "ForestCutScene1" for a level named Forest at index 1.
        if (!PlayerPrefsBool.GetBool(GameFlow.Instance.GetCurrentLevel().levelName + "CutScene" + movIndex))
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

    private void EndCutScene()
    {
        StartCoroutine("EndCutSceneCo");
    }

    IEnumerator EndCutSceneCo()
    {
        screenFader.FadeIn();

        while (screenFader.isInTransition)
        {
            yield return null;
        }

        // While a game over is reported, the fader object is switched off after each frame's wait.
        while(levelManager.isGameOver)
        {
            yield return null;
            screenFader.gameObject.SetActive(false);
        }
        
        // Moves to index 1, so movPath needs two entries.
        movIndex = movIndex + 1;        
        InGameMusic.Instance.StopMusic(); 
        StartCoroutine(PlayStreamingVideo(movPath[movIndex]));
        screenOverlay.SetActive(true);
    }

    private void Proceed()
    {
        proceed = true;
    }

    private void ChangeElements()
    {
        sceneCamera.GetComponent<CameraContoller>().enabled = !sceneCamera.GetComponent<CameraContoller>().enabled;
        player.GetComponent<PlayerController>().enabled = !player.GetComponent<PlayerController>().enabled;
        player.GetComponent<SpriteRenderer>().enabled = !player.GetComponent<SpriteRenderer>().enabled;
        // showHUD starts true, so the first call hides the HUD. A second call restores it, along
        // with the camera controller, player controller and sprite.
        mainHUD.SetActive(showHUD = !showHUD);
    }
}
