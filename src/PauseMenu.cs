/*
 * Runs the pause menu's buttons: opening the menu freezes time with timeScale 0, and resuming,
 * restarting and exiting each set it back to 1. Start sets the music and sound toggle icons from
 * the shared mute state in InGameMusic and AudioExtension. It shows one child only when the music
 * player is unlocked. The toggles keep local flags that mirror that shared state, so each flag,
 * its icon and the shared state must change together.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PauseMenu : MonoBehaviour {

    public GameObject menu;
    /// <summary>
    /// Index 0 is the playing icon and 1 the muted icon, as Start and the toggles use them;
    /// speakerSprites follows the same order.
    /// </summary>
    public Sprite[] musicSprites;
    public Sprite[] speakerSprites;
    public GameObject musicToggle;
    public GameObject sfxToggle;
    public GameObject iPlayer;
    public AudioSource audioS;
    private bool musicIsPlaying;
    private bool sfxIsPlaying;
    public event System.Action BackToMenu;

     void Start() { 
           // Looked up by name on every Start, replacing any value set in the inspector.
           iPlayer = GameObject.Find ("IPlayerOriginal");
            if (InGameMusic.Instance.isMuted) {
                musicToggle.GetComponent<Image>().sprite = musicSprites[1];
                musicIsPlaying = false;
            }
            else {
                musicToggle.GetComponent<Image>().sprite = musicSprites[0];
                musicIsPlaying = true;
            }
            sfxIsPlaying = !AudioExtension.sfxMuted;
            sfxToggle.GetComponent<Image>().sprite = speakerSprites[sfxIsPlaying ? 0 : 1];
            if (!PlayerPrefsBool.GetBool("MusicPlayerUnlocked")) {
                // The child at index 6 is shown only when MusicPlayerUnlocked is stored as 1;
                // reordering the menu's children changes which object this toggles.
                transform.GetChild(6).gameObject.SetActive(false);
            }
            else {
                transform.GetChild(6).gameObject.SetActive(true);
            }
     }

    #region Button Functions

    public void OpenMenu() {
        menu.SetActive(true);
        Time.timeScale = 0f;
    }

    private void CloseMenu () {
        AudioExtension.PlaySFX (audioS);
        menu.SetActive(false);
        // Level music resumes only if the track changed while paused and nothing is playing now;
        // the flag is then cleared so a later close doesn't restart it.
        if (InGameMusic.Instance.levelTrackChanged && InGameMusic.Instance.audioSource.isPlaying == false) {
            InGameMusic.Instance.LevelMusicPlay();
        }
        InGameMusic.Instance.levelTrackChanged = false;
        Time.timeScale = 1f;
    }

    public void OpenIpod() {
        iPlayer.GetComponent<MusicPlayer>().IPlayerStatus();
    }

    public void MusicState() {
        if (musicIsPlaying == true) {
            musicIsPlaying = false;
            musicToggle.GetComponent<Image>().sprite = musicSprites[1];
            
        }
        else {
            musicIsPlaying = true;
            musicToggle.GetComponent<Image>().sprite = musicSprites[0];
            
        }
        // MuteStatus is called in both branches, so here only the flag and icon differ, and the
        // shared state change is left to InGameMusic.
        InGameMusic.Instance.MuteStatus();
        AudioExtension.PlaySFX (audioS);
    }

    public void SFXState() {
        if (sfxIsPlaying == true) {
            sfxIsPlaying = false;
            // MuteSFX is called in both branches as well; the branch only decides which icon and
            // flag value to set.
            AudioExtension.MuteSFX (audioS);
            sfxToggle.GetComponent<Image>().sprite = speakerSprites[1];
        }
        else {
            sfxIsPlaying = true;
            AudioExtension.MuteSFX (audioS);
            sfxToggle.GetComponent<Image>().sprite = speakerSprites[0];
        }
        AudioExtension.PlaySFX (audioS);
    }

    public void ReturnToGame () {
        AudioExtension.PlaySFX (audioS);
        CloseMenu();
    }

    //Restarts to level after death, or completion
    public void RestartLevel() {
        AudioExtension.PlaySFX (audioS);
        // timeScale persists across scene loads, so it is restored before restarting or the
        // reloaded level would start frozen.
        Time.timeScale = 1f;
        // Endless is checked first, then survival, then the story LevelManager, so a scene holding
        // both an EndlessManager and a SurvivalManager restarts through Endless.
        if (FindObjectOfType<EndlessManager>()) {
            FindObjectOfType<EndlessManager>().RestartLevel();
        }
        else if (FindObjectOfType<SurvivalManager>()) {
            FindObjectOfType<SurvivalManager>().RestartLevel();
        }
        else {
            FindObjectOfType<LevelManager>().RestartLevel();
        }
    }
    

    public void ExitToMenu () {
        AudioExtension.PlaySFX (audioS);
        // Subscribers are notified before time is restored and the MainMenu scene loads.
        if(BackToMenu != null) {
            BackToMenu();
        }
        Time.timeScale = 1f;
        InGameMusic.Instance.MainMenu();
        // Unsubscribing from ads happens only when ads aren't removed and internet is available:
        // the mini-game call for endless or survival scenes, the story call for any other scene
        // except MainMenu.
        if((FindObjectOfType<EndlessManager>()) || FindObjectOfType<SurvivalManager>()) {
            if(!AdMobManager.Instance.removeAds && InternetChecker.Instance.hasInternet) {
                AdMobManager.Instance.MiniGameUnsubscribe();
            }
        }
        else if (SceneManager.GetActiveScene().name != "MainMenu") {
            if(!AdMobManager.Instance.removeAds && InternetChecker.Instance.hasInternet) {
                AdMobManager.Instance.StoryAdUnsubscribe();
            }
        }
        SceneManager.LoadScene("MainMenu");
    }

    public void PlayerInc() {
        FindObjectOfType<PlayerHealthManager>().isInvicible = !FindObjectOfType<PlayerHealthManager>().isInvicible;
    }
    #endregion
}
