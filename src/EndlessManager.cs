/*
 * Runs an endless-run round by showing the player's x as the distance travelled. PlayerDeath stops
 * tile generation and the camera, hides the player and waits half a second. It then fades in the
 * overlay, pauses time and shows the game-over screen. The best distance is stored as text in
 * PlayerPrefs under EndlessHiScore and sent to the leaderboard when beaten. With ads on and a
 * connection, a restart reloads the scene only when the ad manager raises EventInterstitalWatched.
 * ReloadScene and MainMenu call Unsubscribe before loading, so ReloadScene is removed from that
 * event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class EndlessManager : MonoBehaviour {

    /// <summary>
    /// Because the field is static, it keeps the last scene name across scene loads.
    /// </summary>
    public static string level = string.Empty;
    public Text distanceText;
    public Text hiScoreText;

    public GameObject fadeOverlay;
    public GameObject newHighScore;
    public Text gameOverDistanceText;

    public GameObject gameOverScreen;

    public TileGenerator tile;
    PlayerController player;
    EndlessCamera camera;

    float hiScore;

    bool isGameOver;

    public float distanceCounter;
    AudioSource musicPlayer;


    void Awake () { // grab scene's name
        level = SceneManager.GetActiveScene().name;
        // The player is found in Awake because Update reads its position every frame and
        // PlayerDeathCo hides its renderer.
        player = FindObjectOfType<PlayerController>();
        player.EnableMovement();
	}

	void Start () {

        if(FindObjectOfType<Tutorial>()) FindObjectOfType<Tutorial>().StartTutorial();

        // An empty string means no score has been saved, so the best starts at 0. Any other stored
        // text must parse as a number, or float.Parse throws.
        if (PlayerPrefs.GetString("EndlessHiScore") != string.Empty) {
            hiScore = float.Parse(PlayerPrefs.GetString("EndlessHiScore"));
        } else {
            hiScore = 0f;
        }

        if (!AdMobManager.Instance.removeAds && InternetChecker.Instance.hasInternet) {
            AdMobManager.Instance.RequestAds();
            AdMobManager.Instance.EventInterstitalWatched += ReloadScene;
        }
        
        camera = FindObjectOfType<EndlessCamera>();

        hiScoreText.text = "HiScore: " + hiScore;
        GooglePlayGame.GetHighScore();

        InGameMusic.Instance.SetMusic(1);
	}

	void Update () {
        if (!isGameOver) {
            // Distance is the raw x position. The F0 format rounds it, so 123.6 shows as "124m".
            distanceCounter = player.transform.position.x;
            distanceText.text = distanceCounter.ToString("F0") + "m";
        }
	}

    public void PlayerDeath () {
        StartCoroutine("PlayerDeathCo");
    }

    IEnumerator PlayerDeathCo () {
        tile.enabled = false;
        camera.enabled = false;
        // Setting isGameOver stops Update, which freezes the distance at the point of death.
        isGameOver = true;
        player.GetComponent<Renderer>().enabled = false;
        yield return new WaitForSeconds(.5f);

        StartCoroutine("GameOverScreenCo");
    }

    public void RestartLevel () {
        Time.timeScale = 1f;

        if (!AdMobManager.Instance.removeAds ) {
            Debug.Log("YEEEAAA");
            if (InternetChecker.Instance.hasInternet ) {
                AdMobManager.Instance.HideBannerAd();
                // The scene is not reloaded here; ReloadScene runs when the interstitial closes. It
                // is subscribed again, once, in case the connection came after Start.
                Unsubscribe();
                AdMobManager.Instance.EventInterstitalWatched += ReloadScene;
                AdMobManager.Instance.ShowInterstitialAd();
                gameOverScreen.SetActive(false);
            } else {
                // call offlineAd Manager show ad then set gameovervscreen to false
                FindObjectOfType<OfflineAdManager>().ShowAd();
                Debug.Log("FOUND");
                gameOverScreen.SetActive(false);
            }
        } else {
            ReloadScene();
        }
        
    }

    public void MainMenu () {
        Time.timeScale = 1f;
        Unsubscribe();
        if (!AdMobManager.Instance.removeAds && InternetChecker.Instance.hasInternet) { 
            AdMobManager.Instance.HideBannerAd();
            AdMobManager.Instance.MiniGameUnsubscribe();
        }
        InGameMusic.Instance.MainMenu();
        LoadingScreenManager.LoadScene("MainMenu");
    }

    public IEnumerator GameOverScreenCo () {

        fadeOverlay.SetActive(true);

        fadeOverlay.GetComponent<ScreenFader>().FadeIn();
        // Checks the fader once per frame and calls GameOver only after isInTransition turns
        // false.
        while (fadeOverlay.GetComponent<ScreenFader>().isInTransition) {
            yield return null;
        }
        GameOver();
    }


    public void GameOver () {
        // A timeScale of 0 pauses the game. RestartLevel and MainMenu set it back to 1 before
        // anything loads.
        Time.timeScale = 0f;
        hiScoreText.text = string.Empty;
        gameOverScreen.SetActive(true);
        // Enable banner ad
        if (!AdMobManager.Instance.removeAds && InternetChecker.Instance.hasInternet) {
            AdMobManager.Instance.ShowBannerAd();
        }

        // Worked example: a distance of 150.4 beats a hiScore of 150. It is saved as "150", and
        // long.Parse gives 150 for the leaderboard. The comparison uses the unrounded distance.
        if(distanceCounter > hiScore) {
            newHighScore.SetActive(true);
            PlayerPrefs.SetString("EndlessHiScore", distanceCounter.ToString("F0"));
            GooglePlayGame.AddSorceToLeaderboard("YOUR_LEADERBOARD_ID", long.Parse(PlayerPrefs.GetString("EndlessHiScore")));
        }
        gameOverDistanceText.text = "Distance\n" + distanceCounter.ToString("F0") + "m";
    }

    public void ReloadScene () {
        Unsubscribe();
        SceneManager.LoadScene("Endless");
    }

    public static void SetMusic () {
        InGameMusic.Instance.SetMusic(0);
    }

    public void Unsubscribe () {
        AdMobManager.Instance.EventInterstitalWatched -= ReloadScene; // unsubscriber
    }
}
