/*
 * Plays background music from one AudioSource that survives scene loads. The first instance to
 * wake takes the static slot, and later copies destroy themselves. Scenes choose a track through
 * SetMusic, MainMenu, PlayIntro or PlayBossMusic, and playback goes through AudioExtension. When
 * iPlayerInUse is set, most of these calls keep whatever clip is loaded and only resume it, and
 * StopMusic pauses instead of stopping.
 */
using UnityEngine;
using System.Collections.Generic;

public class InGameMusic : MonoBehaviour
{

    public static InGameMusic _instance;
    public AudioSource audioSource;
    public AudioClip menuMusic;
    public AudioClip introAudio;
    public AudioClip bossMusic;
    public List<AudioClip> levelMusic = new List<AudioClip>();
    public int levelMusicIndex;
    public bool mainMenu = true;
    public bool levelTrackChanged;
    public bool iPlayerInUse;
    public static GameObject musicPlayer;
    public bool isMuted;

    public static InGameMusic Instance
    {
        get { return _instance; }
    }


    //keeping them in all scenes
    void Awake()
    {

        // The static musicPlayer, not _instance, decides which copy survives, so a duplicate
        // brought in by a newly loaded scene is destroyed.
        if (musicPlayer == null)
        {
            musicPlayer = gameObject;
            DontDestroyOnLoad(gameObject);
            _instance = this;
            Application.targetFrameRate = 60;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {

        // This replaces any AudioSource set in the Inspector with the one on this object, so the
        // play methods need Start to have run first.
        audioSource = gameObject.GetComponent<AudioSource>();
        audioSource.loop = true; //makes the music loop until stopped

    }
    public void Create()
    {

    }

    public void PauseMusic()
    {
        audioSource.Pause();
    }
    public void LevelMusicPlay()
    {
        audioSource.loop = true;
        AudioExtension.PlayMusic(audioSource);
        // Starting level music clears levelTrackChanged, marking the pending track change as
        // handled.
        levelTrackChanged = false; 
    }

    public void UnPauseMusic()
    {
        audioSource.UnPause();
    }

    public void MuteStatus()
    {
        AudioExtension.MuteStatus(audioSource);
        isMuted = AudioExtension.musicMuted;
    }

    public void UnMuteMusic()
    {
        audioSource.volume = 1;
    }

    // choosing which music track to play in a scene based on an integer and an audio clip list. 
    public void SetMusic(int i)
    {
        mainMenu = false;
        if (!iPlayerInUse)
        {
            audioSource.loop = true;
            // A track restarts only when the clip differs. For example, SetMusic(2) while
            // levelMusic[2] is already playing does nothing, and if that clip is loaded but
            // stopped it is resumed. i must be a valid index into levelMusic.
            if (audioSource.clip != levelMusic[i])
            {
                audioSource.clip = levelMusic[i];
                AudioExtension.PlayMusic(audioSource);

            }
            else if (!audioSource.isPlaying)
            {
                AudioExtension.PlayMusic(audioSource);
            }
        }else if(!audioSource.isPlaying) 
        {
           AudioExtension.PlayMusic(audioSource);
        }

    }

   

    public void MainMenu()
    {
        if (!iPlayerInUse)
        {

            mainMenu = true;
            audioSource.clip = menuMusic;
            AudioExtension.PlayMusic(audioSource);
            audioSource.loop = true;
        }
    }

    public void PlayIntro()
    {
        mainMenu = false;
        // The intro plays once without looping and ignores iPlayerInUse, unlike the other track
        // choices.
        audioSource.loop = false;
        audioSource.clip = introAudio;
        AudioExtension.PlayMusic(audioSource);


    }

    public void PlayBossMusic()
    {
        if (!iPlayerInUse)
        {
            audioSource.clip = bossMusic;
            AudioExtension.PlayMusic(audioSource);
        }else
        {
           AudioExtension.PlayMusic(audioSource);
        }
    }

    
    public void StopMusic()
    {
        if (!iPlayerInUse)
        {
            // With iPlayerInUse set, the track is paused so its position is kept, rather than
            // stopped.
            audioSource.Stop();
        }else
        {
            PauseMusic();
        }


    }
}
