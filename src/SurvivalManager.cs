/*
 * Runs the survival scene in waves. Spawners report each spawn through EnemySpawned, and each
 * death arrives through the EnemyDeath events it subscribes to. Reaching waveDefeatLimit kills
 * starts the next wave. The player's death leads to a fade and a paused game-over screen that
 * stores the best wave in PlayerPrefs. Restarting with ads on shows an interstitial whose watched
 * event reloads the scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SurvivalManager : MonoBehaviour
{
    public GameObject gameOverScreen;
    public GameObject fadeOverlay;
    public EnemySpawner[] spawners;
    public Transform player;
    public Transform[] zones;
    private PlayerController playerController;
    public Text waveText;
    public Text gameOverWaveText;
    public Text hiScoreText;
    public GameObject newHighScore;
    public GameObject deathParticle;
    public int enemiesAlive;
    public int enemiesDefeated;
    public int enemiesSpawned;
    public int wave = 1;
    public int maxEnemiesAtOnce = 6;
    /// <summary>
    /// Wave 1 needs 6 kills, and each new wave raises the limit by 3, so wave 2 needs 9 and wave 3
    /// needs 12.
    /// </summary>
    public int waveDefeatLimit = 6;
    int spawnerTwoIndex = 1;
    private bool bossWave;
    string level;
    int spawnerOneIndex = 0;
    private EndlessCamera camera;
    private int hiScore;

    private void Awake()
    {
        level = SceneManager.GetActiveScene().name;
    }

    // Use this for initialization
    void Start ()
    {
		if (FindObjectOfType<Tutorial>())
        {
            FindObjectOfType<Tutorial>().StartTutorial();
        }
        playerController = player.gameObject.GetComponent<PlayerController>();
        playerController.projectileQuantity = 5;
        playerController.EnableMovement();

        if (!AdMobManager.Instance.removeAds && InternetChecker.Instance.hasInternet)
        {
            AdMobManager.Instance.RequestAds();
            // Ads are only requested with internet and ads not removed. ReloadScene and MainMenu
            // always call Unsubscribe, whatever the connection is by then.
            AdMobManager.Instance.EventInterstitalWatched += ReloadScene;
        }
        // The best wave is stored as a string, and a missing key reads as empty and gives 0.
        if (PlayerPrefs.GetString("SurvivalHiScore") != string.Empty)
        {
            hiScore = int.Parse(PlayerPrefs.GetString("SurvivalHiScore"));
        }
        else
        {
            hiScore = 0;
        }

        hiScoreText.text = "HiScore: " + hiScore;

        InGameMusic.Instance.SetMusic(3);
	}

    /// <summary>
    /// This method only counts. Spawns past waveDefeatLimit leave both counters unchanged, so
    /// enemiesSpawned stops at the limit.
    /// </summary>
    public void EnemySpawned()
    {
        if (enemiesSpawned < waveDefeatLimit)
        {
            enemiesAlive++;
            enemiesSpawned++;
        }
    }

    public void EnemyDeathSubscribe(EnemyHealthManager enemy)
    {
        enemy.EnemyDeath += EnemyDeathCount;
    }

    public void EnemyDeathUnSubscribe(EnemyHealthManager enemy)
    {
        enemy.EnemyDeath -= EnemyDeathCount;
    }

    /// <summary>
    /// The new wave starts only on the exact kill that makes enemiesDefeated equal waveDefeatLimit.
    /// Extra kills before NewWaveSetUp resets the counter push it past the limit and start nothing
    /// more.
    /// </summary>
    void EnemyDeathCount()
    {
        enemiesDefeated++;
        enemiesAlive--;
        if (enemiesDefeated == waveDefeatLimit)
        {
            StartCoroutine("NewWaveSetUp");
        }
    }

    public Transform GetPlayer()
    {
        return player;
    }

    /// <summary>
    /// After a 2-second pause, the wave banner shows for 2 seconds. Then the player gets 5 more
    /// projectiles, the counters reset, the limit rises by 3, and spawners 0 and 1 start.
    /// </summary>
    IEnumerator NewWaveSetUp()
    {
        yield return new WaitForSeconds(2);
        wave++;
        waveText.text = "Wave " + wave;
        waveText.enabled = true;
        yield return new WaitForSeconds(2);
        playerController.projectileQuantity += 5;
        waveText.enabled = false;
        enemiesDefeated = 0;
        enemiesAlive = 0;
        enemiesSpawned = 0;
        waveDefeatLimit += 3;
        spawners[0].Spawn();
        spawners[1].Spawn();
        yield return null;
    }

    /// <summary>
    /// Moves the player only along x, at 5 units per second with the controller disabled, toward
    /// zones[wave] until within 1 unit. It then starts the spawners at spawnerOneIndex and
    /// spawnerTwoIndex, so zones needs an entry for the current wave number.
    /// </summary>
    IEnumerator NextZone()
    {
        yield return new WaitForSeconds(2);
        playerController.enabled = false;

        player.localScale = new Vector3(1, 1, 1);

        while (Vector3.Distance(player.transform.position, zones[wave].position) > 1)
        {
            var zonePosition = zones[wave].position;
            var newPosition = new Vector3(zonePosition.x, player.position.y, player.position.z);
            player.position = Vector3.MoveTowards(player.position, newPosition, 5 * Time.deltaTime);
            yield return null;
        }

        playerController.enabled = true;
        spawners[spawnerOneIndex].Spawn();
        spawners[spawnerTwoIndex].Spawn();
    }

    public void PlayerDeath()
    {
        StartCoroutine("PlayerDeathCo");
    }

    IEnumerator PlayerDeathCo()
    {
        player.GetComponent<Renderer>().enabled = false;
        yield return new WaitForSeconds(0.5f);
        StartCoroutine("GameOverScreenCo");
    }

    /// <summary>
    /// Resets timeScale first, since GameOver paused the game. With internet, the scene reloads
    /// from the watched event after the interstitial. Offline, the offline ad is shown and this
    /// method itself does not reload.
    /// </summary>
    public void RestartLevel()
    {
        Time.timeScale = 1;
        if (!AdMobManager.Instance.removeAds)
        {
            if (InternetChecker.Instance.hasInternet)
            {
                AdMobManager.Instance.HideBannerAd();
                // Subscribed again, once, in case the connection came after Start.
                Unsubscribe();
                AdMobManager.Instance.EventInterstitalWatched += ReloadScene;
                AdMobManager.Instance.ShowInterstitialAd();
                gameOverScreen.SetActive(false);
            }
            else
            {
                FindObjectOfType<OfflineAdManager>().ShowAd();
                gameOverScreen.SetActive(false);
            }
        }
        else
        {
            ReloadScene();
        }
    }

    public void MainMenu()
    {
        Time.timeScale = 1;
        Unsubscribe();
        if (!AdMobManager.Instance.removeAds && InternetChecker.Instance.hasInternet)
        {
            AdMobManager.Instance.HideBannerAd();
        }
        InGameMusic.Instance.MainMenu();
        LoadingScreenManager.LoadScene("MainMenu");
    }

    public IEnumerator GameOverScreenCo()
    {
        fadeOverlay.SetActive(true);
        // Polls the fader every frame until isInTransition clears, and only then shows the game
        // over.
        fadeOverlay.GetComponent<ScreenFader>().FadeIn();
        while (fadeOverlay.GetComponent<ScreenFader>().isInTransition)
        {
            yield return null;
        }
        GameOver();
    }

    public void GameOver()
    {
        // Pausing stops scaled time; RestartLevel and MainMenu set it back to 1.
        Time.timeScale = 0;
        hiScoreText.text = string.Empty;
        // The wave in progress was not survived, so dying in wave 4 records 3. A new best is saved
        // to PlayerPrefs, but the hiScore field is left unchanged.
        wave--;
        gameOverScreen.SetActive(true);
        if (!AdMobManager.Instance.removeAds && InternetChecker.Instance.hasInternet)
        {
            AdMobManager.Instance.ShowBannerAd();
        }
        if (wave > hiScore)
        { 
            newHighScore.SetActive(true);
            PlayerPrefs.SetString("SurvivalHiScore", wave.ToString());
        }
        gameOverWaveText.text = "Waves Survived\n" + wave;
    }

    /// <summary>
    /// Always loads the scene named Survival, not the name stored in level.
    /// </summary>
    public void ReloadScene()
    {
        Unsubscribe();
        SceneManager.LoadScene("Survival");
    }

    public static void SetMusic()
    {
        InGameMusic.Instance.SetMusic(0);
    }

    public void Unsubscribe()
    {
        AdMobManager.Instance.EventInterstitalWatched -= ReloadScene;
    }

    public void BossWave()
    {

    }
}
