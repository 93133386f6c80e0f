/*
 * Handles the main-menu buttons: opening and closing sub-menus, starting the story, opening the
 * music player and launching the mini-game scenes. PlayGame shows a prompt instead of starting
 * when Level02World is already unlocked. StartNewGame wipes saved progress before GameFlow loads
 * the first level.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    private GameObject menu;
    public GameObject[] menus;
    public GameObject miniGamesMenu;
    public GameObject levelSelectMenu;
    public GameObject tapButton;
    public GameObject promptScreen;
    public GameObject restoreScreen;
    public GameObject leaderBoard;

    private GameObject iPlayer;

    // Use this for initialization
    void Start()
    {
        iPlayer = GameObject.Find("IPlayerOriginal");
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// menus[1] is used when ads are removed and menus[0] otherwise, so the array needs at least
    /// two entries.
    /// </summary>
    public void OpenMenu()
    {
        if (AdMobManager.Instance.removeAds)
        {
            menu = menus[1];
        }
        else
        {
            menu = menus[0];
        }

        menu.SetActive(true);
        tapButton.SetActive(false);
    }

    public void PlayGame()
    {
        foreach (var level in GameFlow.Instance.GetAllLevel())
        {
            // Progress is judged by Level02World alone, because ReadFile unlocks the first entry
            // on every launch.
            if (level.levelName == "Level02World" && level.isUnlocked == true)
            {
                promptScreen.SetActive(true);
                return;
            }
        }

        StartNewGame();
    }

    public void MusicPlayer()
    {
        // The tutorial starts only while the MusicPlayerTutorialCompleted flag is unset; the music
        // player opens either way.
        if (!PlayerPrefsBool.GetBool("MusicPlayerTutorialCompleted"))
        {
            FindObjectOfType<Tutorial>().StartTutorial();
        }
        iPlayer.GetComponent<MusicPlayer>().IPlayerStatus();
        iPlayer.GetComponent<MusicPlayer>().SetUpTracks();
    }

    public void OpenLeaderBoard()
    {
        GooglePlayGame.ShowLeaderboardUI();
    }

    public void CloseLeaderBoard()
    {
        leaderBoard.SetActive(false);
    }

    public void OpenMiniGamesMenu()
    {
        miniGamesMenu.SetActive(true);
        AdMobManager.Instance.MiniGameAds();
    }

    public void CloseMiniGamesMenu()
    {
        miniGamesMenu.SetActive(false);
    }

    public void OpenLevelSelectMenu()
    {
        levelSelectMenu.SetActive(true);
        AdMobManager.Instance.StoryAds();
    }
    public void CloseLevelSelectMenu()
    {
        levelSelectMenu.SetActive(false);
    }

    /// <summary>
    /// Order matters. ResetAllData deletes all PlayerPrefs, so the RemoveAds flag is written back
    /// afterwards. NewGameStart runs last, so the first level is unlocked again after the reset.
    /// </summary>
    public void StartNewGame()
    {
        GameFlow.Instance.ResetAllData();
        FindObjectOfType<MusicPlayer>().ResetTrackData();
        GameObject.Find("IPlayerOriginal").SendMessage("GameStartOverride");
        AdMobManager.Instance.StoryAds();
        if (AdMobManager.Instance.removeAds)
        {
            PlayerPrefsBool.SetBool("RemoveAds", true);
        }
        GameFlow.Instance.NewGameStart();
    }

    public void ClosePromptScreen()
    {
        promptScreen.SetActive(false);
    }

    public void OpenRestoreStatus()
    {
        restoreScreen.SetActive(true);
        bool restore = AdMobManager.Instance.RestoreSuccessful();
        if (restore)
        {
            restoreScreen.transform.GetChild(0).GetComponent<Text>().text = "RESTORE SUCCESSFUL";
        }
        else
        {
            restoreScreen.transform.GetChild(0).GetComponent<Text>().text = "RESTORE UNSUCCESSFUL";
        }
        // The result stays on screen for one second before Invoke calls CloseRestoreStatus.
        Invoke("CloseRestoreStatus", 1);
    }

    void CloseRestoreStatus()
    {
        restoreScreen.SetActive(false);
    }

    /// <summary>
    /// Unlocks and saves every level that is still locked, in one pass, not only the next.
    /// </summary>
    public void UnlockNextLevel()
    {
        foreach (var level in GameFlow.Instance.GetAllLevel())
        {
            if (level.isUnlocked == false)
            {
                level.isUnlocked = true;
                PlayerPrefsBool.SetBool(level.levelName + " IsUnlocked", true);
            }
        }
    }

    public void EndlessRunner()
    {
        LoadingScreenManager.LoadScene("Endless");
    }

    public void Survival()
    {
        LoadingScreenManager.LoadScene("Survival");
    }
}
