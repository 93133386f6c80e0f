/*
 * Runs a level with no opening movie. ScenePlayThroughCo hides the overlay, starts the level
 * music, starts the tutorial if one exists and waits for proceed before completing the level.
 * EndCutScene starts EndCutSceneCo, which fades out, stops the music and plays movie 0. That
 * movie's coroutine sets proceed when it is done, so the closing movie is what ends the level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class Level3Scene : MonoBehaviour {
    
    public ScreenFader screenFader;
    public Transform sceneCamera;
    public GameObject player;
    public GameObject mainHUD;

    private LevelManager levelManager;

    private bool pause;
    private bool proceed = false;
    private bool showHUD = false;

    private GameObject screenOverlay;

    public string[] movPath;
    private int movIndex = 0;
    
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
        screenOverlay.SetActive(false);
        InGameMusic.Instance.SetMusic(GameFlow.Instance.GetLevelIndex());        

        // A scene without a Tutorial skips this and waits for proceed directly.
        if(FindObjectOfType<Tutorial>() != null)
        {
            FindObjectOfType<Tutorial>().StartTutorial();
        }

        while (!proceed)
        {
            yield return null;
        }

        proceed = false;

        levelManager.LevelCompleted();
    }

    IEnumerator PlayStreamingVideo(string url)
    {
        // The first viewing uses Hidden controls that a touch cannot cancel. Once the seen key is
        // stored, later viewings use CancelOnInput.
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

        InGameMusic.Instance.StopMusic();        
        // movIndex is never advanced in this class, so this is always movPath[0].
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
        // showHUD starts false here, so the first call shows the HUD while it flips the camera
        // controller, player controller and sprite.
        mainHUD.SetActive(showHUD = !showHUD);
    }
}
