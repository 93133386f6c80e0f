/*
 * Runs a story level scene. It registers the scene name with GameFlow, answers the player's death
 * with a fade and a game-over screen, and on completion records a ticket piece, shows the
 * completion panel and unlocks a music track. What follows depends on the ads: when the
 * interstitial watched event fires, InterstitialPath either moves on or reloads. ReloadScene,
 * PlayNextLevel and Quit each remove that handler before leaving the scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelManager : MonoBehaviour
{
    /// <summary>
    /// Static so GameFlow.GetLevelIndex can read the active scene name without a reference; Awake
    /// overwrites it in each level scene.
    /// </summary>
    public static string level = string.Empty;
    PlayerController player;
    public GameObject levelComplete;
    public GameObject deathParticle;
    public Image fadeOverlay;
    public float duration;
    public float transition;
    public bool planeTicketCollected;
    bool isShowing = false;
    EndlessCamera endlessCamera;
    CameraContoller camera;
    public bool miniGame = false;
    public GameObject gameOverScreen;
    public bool isGameOver = false;
    private float gameOverScreenTimer = 0.0f;
    GameObject planeTicketUI;
    AudioSource musicPlayer;
    int levelIndex;

    /// <summary>
    /// Sets GameFlow's current level before any Start in the scene runs, and FindNextLevel later
    /// advances from that level.
    /// </summary>
    private void Awake()
    {
        level = SceneManager.GetActiveScene().name;
        GameFlow.Instance.SetLevel(level);
        player = FindObjectOfType<PlayerController>();
        player.EnableMovement();
    }

    private void Start()
    {
        if (!AdMobManager.Instance.removeAds && InternetChecker.Instance.hasInternet)
        {
            AdMobManager.Instance.RequestAds();
            AdMobManager.Instance.InterstitalWatched += InterstitialPath;
            AdMobManager.Instance.HideBannerAd();
        }
        if (miniGame)
            endlessCamera = FindObjectOfType<EndlessCamera>();
        else
            camera = FindObjectOfType<CameraContoller>();
        planeTicketUI = GameObject.Find("PlaneTicket");
    }

    private void Update()
    {
        if (isGameOver)
        {
        }
    }

    public void PlayerDeath()
    {
        StartCoroutine("PlayerDeathCo");
    }

    /// <summary>
    /// Disables whichever camera matches miniGame and hides the player. Half a second later,
    /// GameOverScreenCo takes over.
    /// </summary>
    IEnumerator PlayerDeathCo()
    {
        if (miniGame)
            endlessCamera.enabled = false;
        else
            camera.enabled = false;
        player.gameObject.SetActive(false);
        player.enabled = false;
        player.GetComponent<Renderer>().enabled = false;
        yield return new WaitForSeconds(0.5f);
        StartCoroutine("GameOverScreenCo");
    }

    /// <summary>
    /// Every branch ends in ReloadScene. The banner is hidden first only when ads are on and
    /// internet is available.
    /// </summary>
    public void RestartLevel()
    {
        if (!AdMobManager.Instance.removeAds)
        {
            if (InternetChecker.Instance.hasInternet)
            {
                AdMobManager.Instance.HideBannerAd();
                ReloadScene();
            }
            else
            {
                ReloadScene();
            }

        }
        else
        {
            ReloadScene();
        }
    }

    /// <summary>
    /// The ticket piece is credited to the GameFlow current level that Awake set, and it is counted
    /// before the panel opens.
    /// </summary>
    public void LevelCompleted()
    {
        if (planeTicketCollected)
        {
            GameFlow.Instance.TicketAcquired();
        }
        levelComplete.SetActive(true);
        if (!AdMobManager.Instance.removeAds && InternetChecker.Instance.hasInternet)
        {
            AdMobManager.Instance.HideBannerAd();
        }
        levelComplete.GetComponent<AudioSource>().Play();
        FindObjectOfType<MusicPlayer>().UnlockTrack();
    }

    public void InterstitialPath()
    {
        if (levelComplete)
        {
            PlayNextLevel();
        }
        else if (isGameOver)
        {
            ReloadScene();
        }
    }

    /// <summary>
    /// Shows an interstitial when the device reports a network and the offline ad otherwise, with
    /// the completion panel closed first. Here the check uses Application.internetReachability
    /// rather than InternetChecker. With ads removed, it goes straight to the next level.
    /// </summary>
    public void PlayAd()
    {
        if (!AdMobManager.Instance.removeAds)
        {
            levelComplete.SetActive(false);
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                // Subscribed again, once, in case the connection came after Start.
                Unsubscribe();
                AdMobManager.Instance.InterstitalWatched += InterstitialPath;
                AdMobManager.Instance.ShowInterstitialAd();
            }
            else
            {
                FindObjectOfType<OfflineAdManager>().ShowAd();
            }
        } 
        else
        {
            PlayNextLevel();
        }
    }

    /// <summary>
    /// Removes the ad handler before GameFlow loads another scene, so a later interstitial does not
    /// call this manager after the scene is gone.
    /// </summary>
    public void PlayNextLevel()
    {
        Unsubscribe();
        GameFlow.Instance.FindNextLevel();
    }

    public void Quit()
    {
        Unsubscribe();
        if (!AdMobManager.Instance.removeAds && InternetChecker.Instance.hasInternet)
        {
            AdMobManager.Instance.HideBannerAd();
            AdMobManager.Instance.StoryAdUnsubscribe();
        }
        InGameMusic.Instance.MainMenu();
        SceneManager.LoadScene("MainMenu");
    }

    public void ShowPlaneTicketUI()
    {
        planeTicketUI.SendMessage("UpdateTicketStatus");
    }

    /// <summary>
    /// Waits frame by frame until the ScreenFader finishes fading in, then shows the game-over
    /// screen. When ads are active, it lowers the interstitial countdown and removes the handler
    /// first, so a watched interstitial no longer reaches InterstitialPath.
    /// </summary>
    public IEnumerator GameOverScreenCo()
    {
        if (FindObjectOfType<JoystickBlocker>())
        {
            GameObject.Find("JoystickInputBlocker").SetActive(false);
        }
        isGameOver = true;
        fadeOverlay.gameObject.SetActive(true);
        if (!AdMobManager.Instance.removeAds && InternetChecker.Instance.hasInternet)
        {
            AdMobManager.Instance.ShowBannerAd();
            AdMobManager.Instance.interstitalCountDown--;
            Unsubscribe();
        }
        fadeOverlay.GetComponent<ScreenFader>().FadeIn();
        while (fadeOverlay.GetComponent<ScreenFader>().isInTransition)
        {
            yield return null;
        }
        gameOverScreen.SetActive(true);
        player.gameObject.SetActive(false);
    }

    void Fade(bool showing, float durationT)
    {
        isShowing = showing;
        duration = durationT;
        transition = (isShowing) ? 0 : 1;
    }

    public static void SetMusic()
    {
        InGameMusic.Instance.SetMusic(0);
    }

    /// <summary>
    /// Reloads the scene named in level, which Awake set to the active scene.
    /// </summary>
    public void ReloadScene()
    {
        Unsubscribe();
        SceneManager.LoadScene(level);
    }

    public void Unsubscribe()
    {
        AdMobManager.Instance.InterstitalWatched -= InterstitialPath;
    }
}
