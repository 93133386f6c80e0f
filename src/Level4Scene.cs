/*
 * Runs a level bracketed by movie 0 and level completion. The opening movie plays only when it is
 * not yet recorded as seen; then the overlay is hidden and the level music starts. The coroutine
 * then waits for proceed, which Proceed or PlayStreamingVideo sets. After that it stops the music,
 * shows the overlay and completes the level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class Level4Scene : MonoBehaviour {
    
    public ScreenFader screenFader;
    public Transform sceneCamera;
    public GameObject player;
    public GameObject mainHUD;

    private LevelManager levelManager;

    private bool proceed;

    private GameObject screenOverlay;

    public string[] movPath;
    private int movIndex = 0;

    private bool showHUD = true;
    
    void Awake()
    {

    }

    // Use this for initialization
    void Start () {
        screenOverlay = GameObject.Find("ScreenOverlay");
        levelManager = FindObjectOfType<LevelManager>();
        StartCoroutine("ScenePlayThroughCo");
    }
	
	// Update is called once per frame
	void Update () {
		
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
            // Cleared after the opening movie so that the second wait needs a fresh signal instead
            // of passing through at once.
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

        InGameMusic.Instance.StopMusic();
        screenOverlay.SetActive(true);
        levelManager.LevelCompleted();
    }

    IEnumerator PlayStreamingVideo(string url)
    {
        // Unseen movies use Hidden controls that a touch cannot cancel, and seen ones use
        // CancelOnInput. The seen key is written after two frames, and proceed is set one second
        // later.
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
        // with the toggled camera controller, player controller and sprite.
        mainHUD.SetActive(showHUD = !showHUD);
    }
}
