/*
 * Ends a level once signalled: ScenePlayThroughCo waits for the proceed flag, pauses half a second
 * and reports the level complete to the LevelManager. Proceed and PlayStreamingVideo set that
 * flag. EndCutScene forwards to the object named Intro, whose components' EndCutScene methods run
 * through SendMessage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Level1Scene : MonoBehaviour {

    public ScreenFader screenFader;
    public Transform sceneCamera;
    public GameObject player;
    public GameObject mainHUD;

    private LevelManager levelManager;

    private bool proceed;

    public string[] movPath;
    private int movIndex = 0;

    private bool showHUD = true;

	void Awake () {
        
	}

    private void Start()
    {
        levelManager = FindObjectOfType<LevelManager>();
        StartCoroutine("ScenePlayThroughCo");
    }

    // Update is called once per frame
    void Update () {
		
	}

    IEnumerator ScenePlayThroughCo()
    {                

        while (!proceed)
        {
            yield return null;
        }

        proceed = false;

        yield return new WaitForSeconds(0.5f);

        levelManager.LevelCompleted();
    }

    IEnumerator PlayStreamingVideo(string url)
    {
        // The mode is always CancelOnInput, so a touch skips the movie whether or not it was seen
        // before.
        Handheld.PlayFullScreenMovie(url, Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFill);
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        proceed = true;
    }

    private void Proceed()
    {
        proceed = true;
    }

    private void EndCutScene()
    {
        GameObject.Find("Intro").SendMessage("EndCutScene");
    }

    private void ChangeElements()
    {
        sceneCamera.GetComponent<CameraContoller>().enabled = !sceneCamera.GetComponent<CameraContoller>().enabled;
        player.GetComponent<PlayerController>().enabled = !player.GetComponent<PlayerController>().enabled;
        player.GetComponent<SpriteRenderer>().enabled = !player.GetComponent<SpriteRenderer>().enabled;
        // showHUD starts true, so the first call hides the HUD. Each call also flips the camera
        // controller, player controller and sprite, and a second call restores them.
        mainHUD.SetActive(showHUD = !showHUD);
    }
}
