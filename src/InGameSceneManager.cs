/*
 * Coordinates an intro sequence through the proceed flag. GameIntroCoo waits for proceed, stops
 * the audio, waits again and then completes the level. PlayStreamingVideo, started by EndCutScene
 * for movPath[movIndex], plays the movie and then sets proceed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class InGameSceneManager : MonoBehaviour {

    public AudioSource audioSource;
    public Camera mainCamera;
    private bool proceed;

    public string[] movPath;
    private int movIndex = 0;

	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    IEnumerator GameIntroCoo()
    {
        while (!proceed)
        {
            yield return null;
        }

        proceed = false;

        audioSource.Stop();

        while (!proceed)
        {
            yield return null;
        }

        proceed = false;

        FindObjectOfType<LevelManager>().LevelCompleted();
    }

    IEnumerator PlayStreamingVideo(string url)
    {
        Handheld.PlayFullScreenMovie(url, Color.black, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.AspectFill);
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        // movIndex starts at 0, so with a single entry in movPath this check holds and the level
        // is completed here, before proceed is set.
        if(movIndex == movPath.Length - 1)
        {
            FindObjectOfType<LevelManager>().LevelCompleted();
        }

        proceed = true;
    }

    private void EndCutScene()
    {
        StartCoroutine(PlayStreamingVideo(movPath[movIndex]));
    }
}
