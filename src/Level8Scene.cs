/*
 * Sequences the level in one coroutine: an unseen intro movie, gameplay until a Proceed message,
 * then a fade, a stopped player with blocked joystick, the closing movie and level completion. A
 * shared proceed flag carries every signal. It is set by Proceed and by PlayStreamingVideo a
 * second after a movie starts, and cleared after each wait. movIndex picks the movie path and
 * forms the persistent seen-flag key.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Level8Scene : MonoBehaviour {
    public GameObject joystickBlocker;

    public ScreenFader screenFader;
    public GameObject mainHUD;

    private bool proceed;
    private GameObject screenOverlay;
    public string[] movPath;
    private int movIndex;

    void Awake () {
    }

	void Start () {
        joystickBlocker = GameObject.Find("JoystickInputBlocker");
        screenOverlay = GameObject.Find("ScreenOverlay");
        StartCoroutine("ScenePlayThroughCo");
	}

    IEnumerator ScenePlayThroughCo()
    {
        // With movIndex 0 the key ends in CutScene0, so the intro plays until that flag is stored.
        if (!PlayerPrefsBool.GetBool(GameFlow.Instance.GetCurrentLevel().levelName + "CutScene" + movIndex))
        {
            StartCoroutine(PlayStreamingVideo(movPath[movIndex]));
            while (!proceed)
                yield return null;
            proceed = false;
            PlayerPrefsBool.SetBool(GameFlow.Instance.GetCurrentLevel().levelName + "CutScene" + movIndex, true);
        }
        screenOverlay.SetActive(false);
        // The blocker found at start is hidden only once the intro stage has passed.
        joystickBlocker.SetActive(false);
        InGameMusic.Instance.SetMusic(GameFlow.Instance.GetLevelIndex());
        while (!proceed)
        {
            yield return null;
        }
        proceed = false;
        screenFader.FadeIn();
        while (screenFader.isInTransition)
            yield return null;

        InGameMusic.Instance.StopMusic();
        FindObjectOfType<PlayerController>().StopMovement();
        // Player movement is stopped and the blocker shown again before the closing movie starts.
        joystickBlocker.SetActive(true);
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

    /// <summary>
    /// Advances movIndex and plays the next movie; the flag it raises a second later also releases
    /// the coroutine's current wait.
    /// </summary>
    void EndCutScene()
    {
        movIndex++;
        StartCoroutine(PlayStreamingVideo(movPath[movIndex]));
    }
}
