/*
 * On start, plays the clip full screen with hidden controls, filling the screen while keeping its
 * aspect ratio, then logs completion.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayMovie : MonoBehaviour
{
    private string movPath = "clip 2.mp4";
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(PlayStreamingVideo(movPath));
    }

    IEnumerator PlayStreamingVideo(string url){
        Handheld.PlayFullScreenMovie(url, Color.black,
            FullScreenMovieControlMode.Hidden,
            FullScreenMovieScalingMode.AspectFill);

        // Unity pauses during handheld movie playback, so these frames pass after the movie ends.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
		Debug.Log("Video playback completed.");
	}
}
