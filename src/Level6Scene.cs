/*
 * Drives the boss level as one coroutine that waits on a shared proceed flag between stages. The
 * stages are an optional intro movie, gameplay until a Proceed message, a fade and a second movie,
 * the boss spawn and fight, then a final movie and level completion. The flag is raised by
 * Proceed, by BossDefeat, and by PlayStreamingVideo a second after it starts each movie. It is
 * cleared after each wait so that one signal releases only one stage. movIndex both picks the
 * movie path and forms the persistent seen-flag key.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Level6Scene : MonoBehaviour {
    public GameObject joystickBlocker;

    public ScreenFader screenFader;
    public GameObject mainHUD;
    public GameObject boss;
    public Transform bossSpawn;

    private LevelManager levelManager;
    private BoxCollider2D bossTrigger;
    private bool proceed;
    private GameObject screenOverlay;
    public string[] movPath;
    private int movIndex;

    void Start () {
        joystickBlocker = GameObject.Find("JoystickInputBlocker");
        // The blocker is found by name and hidden first, so input is open until something
        // reactivates it.
        joystickBlocker.SetActive(false);
        screenOverlay = GameObject.Find("ScreenOverlay");
        levelManager = FindObjectOfType<LevelManager>();
        StartCoroutine("ScenePlayThroughCo");
    }

    IEnumerator ScenePlayThroughCo()
    {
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
        while (!proceed)
        {
            yield return null;
        }
        proceed = false;
        // Waits for the fader's transition to end before starting the next movie.
        screenFader.FadeIn();
        while (screenFader.isInTransition)
            yield return null;
        movIndex++;
        StartCoroutine(PlayStreamingVideo(movPath[movIndex]));
        InGameMusic.Instance.StopMusic();
        // Hides the character sprite that BossBattleTrigger shows, ahead of the fight.
        FindObjectOfType<BossBattleTrigger>().characterSprite.SetActive(false);
        while (!proceed)
        {
            yield return null;
        }
        proceed = false;

        InGameMusic.Instance.PlayBossMusic();
        // The prefab field is overwritten by the spawned instance, so later lines address the live
        // boss.
        boss = Instantiate(boss, bossSpawn.position, transform.rotation);
        boss.transform.position = bossSpawn.position;
        FindObjectOfType<PlayerController>().StopMovement();
        screenFader.FadeOut();

        while (screenFader.isInTransition)
            yield return null;

        FindObjectOfType<PlayerController>().EnableMovement();

        joystickBlocker.SetActive(false);
        // A one-second pause after the fade lets the player move before the boss's animator,
        // movement and projectile components are switched on.
        yield return new WaitForSeconds(1);
        boss.GetComponent<Animator>().enabled = true;
        boss.GetComponent<BossMovement>().enabled = true;
        boss.GetComponent<EnemyProjectile>().enabled = true;
        while (!proceed)
        {
            yield return null;
        }
        proceed = false;
        FindObjectOfType<PlayerController>().StopMovement();
        joystickBlocker.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        // While the game-over state holds, the final fade and movie wait; the loop passes once
        // isGameOver is false.
        while (levelManager.isGameOver)
        {
            yield return null;
        }

        screenFader.FadeIn();
        while (screenFader.isInTransition)
            yield return null;
        movIndex++;
        StartCoroutine(PlayStreamingVideo(movPath[movIndex]));
        InGameMusic.Instance.StopMusic();
        screenOverlay.SetActive(true);
        while (!proceed)
            yield return null;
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
    /// Reachable by name through Unity messaging, it releases the boss-fight wait.
    /// </summary>
    private void BossDefeat()
    {
        Proceed();
    }
}
