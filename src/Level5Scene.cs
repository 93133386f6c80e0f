/*
 * Runs the level's cutscene sequence as one coroutine: an optional intro movie, then play until a
 * Proceed message arrives, then a closing movie and level completion. One proceed flag is shared
 * by ScenePlayThroughCo, the message handlers and PlayStreamingVideo, which raises it a second
 * after starting each movie. The coroutine clears the flag after most waits so that a signal
 * releases one stage. movIndex selects both the movie path and the persistent seen-flag key, so it
 * must advance before each later movie.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Level5Scene : MonoBehaviour {
    public ScreenFader screenFader;
    public Transform sceneCamera;
    public GameObject player;
    public GameObject mainHUD;
    private LevelManager levelManager;
    private bool proceed;
    private GameObject screenOverlay;
    public string[] movPath;
    private int movIndex;
    private bool showHUD = true;

    void Awake () {
    }

	void Start () {
        screenOverlay = GameObject.Find("ScreenOverlay");
        levelManager = FindObjectOfType<LevelManager>();
        // When this level's ScenePlayed flag is stored, no sequence starts at all.
        if (PlayerPrefsBool.GetBool(GameFlow.Instance.GetCurrentLevel().levelName + "ScenePlayed"))
        {
            return;
        }
        StartCoroutine("ScenePlayThroughCo");
	}

    IEnumerator ScenePlayThroughCo()
    {
        // The intro is skipped once its seen flag is stored. The key is the level name, then
        // CutScene, then movIndex, so index 0 gives a key ending in CutScene0.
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
        // Waits through gameplay until a Proceed message, or the movie started by EndCutScene,
        // raises the flag.
        while (!proceed)
        {
            yield return null;
        }
        proceed = false;
        movIndex++;
        // movPath needs at least two entries here, or the index after the increment is out of
        // range.
        StartCoroutine(PlayStreamingVideo(movPath[movIndex]));
        screenOverlay.SetActive(true);
        while (!proceed)
            yield return null;
        FindObjectOfType<LevelManager>().LevelCompleted();
    }

    void Proceed()
    {
        proceed = true;
    }
    /// <summary>
    /// Movies already seen play with hidden controls, while an unseen one uses CancelOnInput so
    /// input can end it.
    /// </summary>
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
        StartCoroutine("EndCutSceneCo");
    }

    private IEnumerator EndCutSceneCo()
    {
        screenFader.FadeIn();
        while (screenFader.isInTransition)
            yield return null;
        movIndex++;
        InGameMusic.Instance.StopMusic();
        StartCoroutine(PlayStreamingVideo(movPath[movIndex]));
        screenOverlay.SetActive(true);
    }

    private void ChangeElements()
    {
        sceneCamera.GetComponent<CameraContoller>().enabled = !sceneCamera.GetComponent<CameraContoller>().enabled;
        player.GetComponent<PlayerController>().enabled = !player.GetComponent<PlayerController>().enabled;
        player.GetComponent<SpriteRenderer>().enabled = !player.GetComponent<SpriteRenderer>().enabled;
        mainHUD.SetActive(showHUD = !showHUD);
    }
    private void EnableElements()
    {
        sceneCamera.GetComponent<CameraContoller>().enabled = true;
        player.GetComponent<PlayerController>().enabled = true;
        mainHUD.SetActive(true);
        levelManager.enabled = true;
    }
}
