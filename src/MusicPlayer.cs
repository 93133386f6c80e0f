/*
 * An in-game music player built on one AudioSource. At start it reads the level clips from the
 * parent's InGameMusic, builds a Track for each with a formatted length and a saved unlock flag,
 * and fills the track buttons. Only unlocked clips enter audioClipTracks, which next, previous and
 * shuffle index into. Update moves on to the next clip near the end of the current one while the
 * repeat setting is LoopAll. Slider grabs pause or change audio in coroutines that run until the
 * matching release call. Choosing a track sets InGameMusic flags that mark this player as owning
 * the music.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

/// <summary>
/// Display data for one level clip: its name, its formatted length and whether it is unlocked.
/// </summary>
public class Track
{
    public string trackName{ get; set; }

    public string trackLength { get; set; }

    public bool isUnlocked { get; set; }
}

public class MusicPlayer : MonoBehaviour
{
    public Slider audioTimeScrubber;
    public Slider volumeScrubber;
    public AudioSource audioSource;
    public Button[] trackButtons;
    public Text audioTime;
    public GameObject iPlayer;
    /// <summary>
    /// Holds only the clips of unlocked tracks, in level order; currentTrack and the shuffleOrder
    /// entries index into this list.
    /// </summary>
    public List<AudioClip> audioClipTracks = new List<AudioClip>();
    public List<AudioClip> unlockedTracks = new List<AudioClip>();
    public Text trackName;
    public GameObject lockScreen;

    private bool iPlayerStatus = false;
    private CreateTrackListing createTracks;
    private List<string> repeatSettings = new List<string>();
    private int repeatSettingsIndex = 0;
    private List<Track> musicTracks = new List<Track>();
    private int tempTimeSamples = 0;
    private bool playheadGrabbed = false;
    private bool volumeHeadGrabbed = false;
    private bool shuffleMode = false;
    /// <summary>
    /// Raised when a new shuffle order is ready, so the next Next or Previous starts from its first
    /// or last position instead of stepping.
    /// </summary>
    private bool shuffleJustActivated = false;
    /// <summary>
    /// A permutation of audioClipTracks indices. In shuffle mode currentTrack is a position in this
    /// list, not a clip index.
    /// </summary>
    private List<int> shuffleOrder = new List<int>();
    /// <summary>
    /// Whether this player's audio is playing rather than paused; PlayAudio flips it.
    /// </summary>
    private bool iPlayerAudioPlaying = false;
    private int currentTrack = 0;
    private float minutes = 0;
    private float seconds = 0;
    private float audioTimeCurrent;
    private float audioTimeMax;
    private Image ipod = null;
    public Image upDown;
    public Image shuffle;
    public Image repeat;
    public Image playPause;
    public GameObject[] ipodView;

    public Sprite[] playPauses;
    public Sprite[] shuffles;
    public Sprite[] repeats;
    public Sprite[] upDowns;

    #region UpDown

    private int trackIndex = 0;
    private bool isDown = false;
    #endregion

    private InGameMusic tracks;

    // Use this for initialization
    void Start()
    {
        lockScreen.SetActive(false);
        // Needs an InGameMusic on the parent object; its levelMusic list supplies every track.
        tracks = transform.parent.gameObject.GetComponent<InGameMusic>();

        repeatSettings.Add("LoopAll");
        repeatSettings.Add("LoopTrack");
        SetUpTracks();

        // Needs a clip already assigned; audioTimeMax is the end that Update's auto-advance check
        // compares against.
        audioTimeMax = audioSource.clip.length;

        volumeScrubber.minValue = 0;
        volumeScrubber.maxValue = 1;

        volumeScrubber.value = audioSource.volume;
    }

    #region IPlayer

    /// <summary>
    /// Toggles the player view. Opening it refreshes the buttons. Closing it while nothing plays
    /// hands the music back: in a level the clip at the current level index is loaded and
    /// levelTrackChanged is set, while on the main menu InGameMusic.MainMenu is called.
    /// </summary>
    public void IPlayerStatus()
    {
        iPlayerStatus = !iPlayerStatus;

        if (iPlayerStatus)
        {
            SetupTrackButtons();
        }
        else if(!audioSource.isPlaying)
        {
            //if there isnt any music playing and the ipod is off and were not on the main menu, change back to the level music!
           if(SceneManager.GetActiveScene().name !="MainMenu")
            {
                audioSource.clip = tracks.levelMusic[GameFlow.Instance.GetLevelIndex()];
                tracks.levelTrackChanged = true;
                tracks.iPlayerInUse = false;
            }
            //if main menu, go back to the main menu loop
            else
            {
                tracks.iPlayerInUse = false;
                InGameMusic.Instance.MainMenu();
            }
        }

        iPlayer.SetActive(iPlayerStatus);
    }

    /// <summary>
    /// Rebuilds both lists from levelMusic: musicTracks keeps every level clip, while
    /// audioClipTracks gets only the unlocked ones. currentTrack is left as it is.
    /// </summary>
    public void SetUpTracks()
    {
        musicTracks.Clear();

        audioClipTracks.Clear();

        foreach (AudioClip i in tracks.levelMusic)
        {
            Track newTrack = new Track();

            newTrack.trackName = i.name;

            // Length splits into whole minutes and leftover seconds, e.g. 125.4 s gives 2 and 5.4,
            // shown as "2:5.4". Under a minute, 42.6 s is shown as "0:43" through F0 rounding.
            float minsCalc = Mathf.Floor(i.length / 60);
            float secsCalc = i.length - (minsCalc * 60);

            if (minsCalc > 0)
            {
                newTrack.trackLength = minsCalc + ":" + secsCalc.ToString("F1");
            }
            else
            {
                newTrack.trackLength = minsCalc + ":" + secsCalc.ToString("F0");
            }


            // Unlock state is looked up by the track's name.
            newTrack.isUnlocked = PlayerPrefsBool.GetBool(newTrack.trackName);

            musicTracks.Add(newTrack);

            if (newTrack.isUnlocked)
            {
                audioClipTracks.Add(i);
            }
        }

        SetupTrackButtons();
    }

    public List<Track> GetTracks()
    {
        return musicTracks;
    }

    /// <summary>
    /// Button i shows musicTracks[i], so trackButtons needs at least as many entries as levelMusic.
    /// Locked tracks show a padlock and lose their click listeners.
    /// </summary>
    public void SetupTrackButtons()
    {
        trackIndex = 0;

        foreach (Track track in GetTracks())
        {
            if (track.isUnlocked)
            {
                trackButtons[trackIndex].GetComponent<MusicTrackButton>().title = track.trackName;
                trackButtons[trackIndex].GetComponent<MusicTrackButton>().trackLength = track.trackLength;
                trackButtons[trackIndex].GetComponent<MusicTrackButton>().padlock.SetActive(false);

                // Listeners of an earlier setup are removed first, so one press plays the track once.
                trackButtons[trackIndex].GetComponent<MusicTrackButton>().button.onClick.RemoveAllListeners();
                // The lambda captures this iteration's track, so each button plays its own track
                // by name.
                trackButtons[trackIndex].GetComponent<MusicTrackButton>().button.onClick.AddListener(delegate { PlayTrackListener(track.trackName); });
            }
            else
            {
                trackButtons[trackIndex].GetComponent<MusicTrackButton>().padlock.SetActive(true);
                trackButtons[trackIndex].GetComponent<MusicTrackButton>().button.onClick.RemoveAllListeners();
            }

            trackIndex++;
        }
    }

    public void LockScreenStatus()
    {
        if (lockScreen.activeInHierarchy)
        {
            lockScreen.SetActive(false);
        }
        else
        {
            lockScreen.SetActive(true);
        }
    }

    private void PlayTrackListener(string name)
    {
        PlaySelectedTrack(name);
    }

    #endregion

    // Update is called once per frame
    void Update()
    {
        if (audioSource.isPlaying)
        {
            // Playback time in seconds comes from samples, e.g. 441,000 samples at 44,100 Hz is 10
            // s. It is refreshed only while playing, so a paused clip keeps its time.
            audioTimeCurrent = (float)audioSource.timeSamples / (float)audioSource.clip.frequency;
        }

        // Within 0.1 s of the clip end, with LoopAll chosen and looping off, the next clip starts.
        // NextTrack sets the time back to 0 through ResetAudioData, so this fires once per clip.
        if (audioTimeCurrent >= audioTimeMax - 0.1f && repeatSettings[repeatSettingsIndex] == "LoopAll" && !audioSource.loop)
        {
            NextTrack();
        }
    }

    #region Audio

    /// <summary>
    /// Looks the name up among unlocked clips only; a name that is not found changes nothing. A
    /// match marks this player as owning the music and, outside the main menu, flags the level
    /// track as changed.
    /// </summary>
    public void PlaySelectedTrack(string name)
    {
        // Looping is turned off unless LoopTrack is chosen, so auto-advance can work under
        // LoopAll.
        if(repeatSettings[repeatSettingsIndex] !="LoopTrack" && audioSource.loop)
        {
            audioSource.loop = false;
        }

        for (int i = 0; i < audioClipTracks.Count; i++)
        {
            if (audioClipTracks[i].name == name)
            {
                audioSource.clip = audioClipTracks[i];

                currentTrack = i;

                if (SceneManager.GetActiveScene().name != "MainMenu")
                {
                    tracks.levelTrackChanged = true;
                }
                tracks.iPlayerInUse = true;
                // Cleared so that PlayAudio starts the new clip rather than pausing it, whether or
                // not audio is already playing.
                iPlayerAudioPlaying = false;

                ResetAudioData();
                PlayAudio();
                break;
            }
        }
    }

    /// <summary>
    /// Acts only while this player owns the music. If the source is playing, the flag decides:
    /// false starts it and true pauses it, then the flag flips. If the source is not playing, it is
    /// played and marked as playing. Sprite index 1 means playing and 0 means paused.
    /// </summary>
    public void PlayAudio()
    {
        if (tracks.iPlayerInUse)
        {
            trackName.text = audioSource.clip.name;

            if (audioSource.isPlaying)
            {
                if (iPlayerAudioPlaying == false)
                {
                    audioSource.PlayMusic();
                    playPause.sprite = playPauses[1];
                }
                else
                {
                    audioSource.Pause();
                    playPause.sprite = playPauses[0];
                }

                iPlayerAudioPlaying = !iPlayerAudioPlaying;
            }
            else
            {
                iPlayerAudioPlaying = true;
                audioSource.PlayMusic();
                playPause.sprite = playPauses[1];
            }
        }
    }

    public void StopAudio()
    {
        audioSource.Stop();
    }
    #endregion

    #region Trackers
    public void PlayHeadGrabbed()
    {
        playheadGrabbed = true;
        StartCoroutine("PlayHeadGrabbedCo");
    }

    public void PlayHeadUnGrabbed()
    {
        playheadGrabbed = false;
    }

    /// <summary>
    /// Pauses while the slider is held. After release, the source jumps to the slider's
    /// whole-second position, e.g. a value of 30.7 on a 44,100 Hz clip gives 30 × 44,100 =
    /// 1,323,000 samples.
    /// </summary>
    IEnumerator PlayHeadGrabbedCo()
    {
        audioSource.Pause();

        while (playheadGrabbed)
        {
            yield return null;
        }

        audioSource.timeSamples = (int)audioTimeScrubber.value * audioSource.clip.frequency;

        PlayAudio();
        // PlayAudio leaves music not chosen in this player alone; it resumes at the new position.
        if (!tracks.iPlayerInUse)
        {
            audioSource.UnPause();
        }
    }

    public void VolumeHeadGrabbed()
    {
        volumeHeadGrabbed = true;
        StartCoroutine("VolumeHeadGrabbedCo");
    }

    public void VolumeHeadUnGrabbed()
    {
        volumeHeadGrabbed = false;
    }

    /// <summary>
    /// Copies the volume slider to the source every frame until VolumeHeadUnGrabbed clears the
    /// flag.
    /// </summary>
    IEnumerator VolumeHeadGrabbedCo()
    {
        while (volumeHeadGrabbed)
        {
            Debug.Log("GRABBED");
            UpdateAudioVolume(); // modify volume
            yield return null;
        }
    }
    #endregion

    #region Scrubbers

    public void UpdateAudioTime()
    {
        // Shown as minutes.seconds: below 58 the value is divided by 100, from 58 up the whole
        // minutes are added to the leftover seconds over 100, e.g. 30 shows "0.30" and 90 "1.30".
        if(audioTimeScrubber.value < 58)
        {
            audioTime.text = (audioTimeScrubber.value/100).ToString("F2");
        }
        else if(audioTimeScrubber.value >= 58)
        {
            audioTime.text = (Mathf.Floor(audioTimeScrubber.value / 60) + audioTimeScrubber.value % 60 / 100).ToString("F2");
        }
    }

    public void UpdateAudioVolume()
    {
        audioSource.volume = volumeScrubber.value;
    }

    /// <summary>
    /// In normal mode currentTrack steps through audioClipTracks and wraps from the last index to
    /// 0, e.g. with 3 clips, 2 goes to 0. In shuffle mode it is a position in shuffleOrder, and a
    /// freshly built order starts at position 0 instead of stepping. Either way the clip starts
    /// from 0 and PlayAudio runs.
    /// </summary>
    public void NextTrack()
    {
        if (!shuffleMode)
        {
            //Standard Behaviour:

            Debug.Log(currentTrack + " | " + (audioClipTracks.Count-1));

            if (currentTrack < audioClipTracks.Count-1)
            {
                currentTrack += 1;
            }
            else
            {
                currentTrack = 0;
            }

            audioSource.clip = audioClipTracks[currentTrack];
        }
        else
        {
            if(currentTrack < shuffleOrder.Count-1 && !shuffleJustActivated)
            {
                currentTrack += 1;
            }
            else
            {
                currentTrack = 0;
            }

            Debug.Log("TrackNum" + shuffleOrder[currentTrack]);
            audioSource.clip = audioClipTracks[shuffleOrder[currentTrack]];
            Debug.Log("TrackName" +audioSource.clip.name);
            shuffleJustActivated = false;
        }

        ResetAudioData();
        PlayAudio();
    }

    /// <summary>
    /// Mirror of NextTrack: it steps back and wraps from 0 to the last index, e.g. with 3 clips, 0
    /// goes to 2. A freshly built shuffle order starts from its last position.
    /// </summary>
    public void PreviousTrack()
    {
        if (!shuffleMode)
        {
            if (currentTrack > 0)
            {
                currentTrack -= 1;
            }
            else
            {
                currentTrack = audioClipTracks.Count - 1;
            }

            audioSource.clip = audioClipTracks[currentTrack];
        }
        else
        {
            if (currentTrack > 0 && !shuffleJustActivated)
            {
                currentTrack -= 1;
            }
            else
            {
                currentTrack = shuffleOrder.Count - 1;
            }

            audioSource.clip = audioClipTracks[shuffleOrder[currentTrack]];
            shuffleJustActivated = false;
        }

        ResetAudioData();
        PlayAudio();
    }

    /// <summary>
    /// Unlocks the track at the current level index and saves it. This relies on musicTracks being
    /// in levelMusic order, which SetUpTracks keeps.
    /// </summary>
    public void UnlockTrack()
    {
        musicTracks[GameFlow.Instance.GetLevelIndex()].isUnlocked = true;
        PlayerPrefsBool.SetBool(musicTracks[GameFlow.Instance.GetLevelIndex()].trackName, true);
        // Rebuilt from the saved unlocks, so the new track's clip can be played at once.
        SetUpTracks();
    }
    #endregion

    #region Modifiers

    /// <summary>
    /// Call after assigning a new clip; audioTimeMax is taken from it for the end-of-clip check in
    /// Update.
    /// </summary>
    private void ResetAudioData()
    {
        audioTimeMax = audioSource.clip.length;
        audioTimeCurrent = 0;
        // The new clip starts at its beginning, with the scrub slider back at 0.
        audioTimeScrubber.value = 0;
        audioSource.timeSamples = (int)audioTimeScrubber.value * audioSource.clip.frequency;
    }

    /// <summary>
    /// Cycles the index through repeatSettings and wraps after the last, so with two entries it
    /// goes 0 → 1 → 0. LoopTrack sets the source to loop, which also stops Update's auto-advance;
    /// LoopAll turns looping off.
    /// </summary>
    public void RepeatSettings()
    {
        Debug.Log("Index: " + repeatSettingsIndex);
        Debug.Log("Before: " + repeatSettings[repeatSettingsIndex]);

        if (repeatSettingsIndex < repeatSettings.Count-1)
        {
            repeatSettingsIndex += 1;
        }
        else if (repeatSettingsIndex >= repeatSettings.Count - 1)
        {
            repeatSettingsIndex = 0;
        }

        if (repeatSettings[repeatSettingsIndex] == "LoopTrack")
        {
            Debug.Log("Looop");
            repeat.sprite = repeats[1];
            audioSource.loop = true;
        }
        else
        {
            Debug.Log("NOLooop");
            repeat.sprite = repeats[0];
            audioSource.loop = false;
        }

        Debug.Log("After: " + repeatSettings[repeatSettingsIndex]);
    }

    /// <summary>
    /// Clears the unlock flags in memory only. Saved flags and audioClipTracks are left as they
    /// are, and SetUpTracks would reload them.
    /// </summary>
    public void ResetTrackData()
    {
        foreach (Track track in musicTracks)
        {
            track.isUnlocked = false;
        }
    }

    /// <summary>
    /// Turning shuffle on restarts the order build; turning it off stops any build in progress
    /// before currentTrack is converted back to a clip index.
    /// </summary>
    public void ShuffleTracks()
    {
        shuffleMode = !shuffleMode;

        if(shuffleMode)
        {
            shuffle.sprite = shuffles[1];
            Debug.Log("ShuffleOn");
            // Stopping by name first keeps two builds from filling shuffleOrder at once.
            StopCoroutine("ShuffleSetUp");
            StartCoroutine("ShuffleSetUp");
        }
        else
        {
            shuffle.sprite = shuffles[0];
            Debug.Log("ShuffleOff");
            StopCoroutine("ShuffleSetUp");
            // Maps the shuffle position back to a list index so normal next and previous carry on
            // from the current song. Before the order is built there is nothing to map.
            if (currentTrack >= shuffleOrder.Count)
            {
                return;
            }
            currentTrack = shuffleOrder[currentTrack];
            Debug.Log("New Current Track: " + audioSource.clip.name + " / ShuffleCurrentTrack" + shuffleOrder[currentTrack]);
        }
    }

    public void ReturnToMenu()
    {
        IPlayerStatus();
    }

    /// <summary>
    /// Builds a permutation by drawing indices and redrawing duplicates, yielding a frame per
    /// redraw, so a longer list can take several frames. Seeding with 1 gives the same order every
    /// time and also resets the shared UnityEngine.Random state. When done, it sets currentTrack to
    /// position 0 and raises shuffleJustActivated.
    /// </summary>
    IEnumerator ShuffleSetUp()
    {
        shuffleOrder.Clear();

        UnityEngine.Random.InitState(1);

        for (int i = 0; i < audioClipTracks.Count; i++)
        {
            // Integer Range excludes the upper bound, so draws fall between 0 and Count − 1.
            int shuffleTrack = UnityEngine.Random.Range(0, audioClipTracks.Count);

            while (shuffleOrder.Contains(shuffleTrack))
            {
                shuffleTrack = UnityEngine.Random.Range(0, audioClipTracks.Count);
                yield return null;
            }

            shuffleOrder.Add(shuffleTrack);
        }

        foreach(int i in shuffleOrder)
        {
            Debug.Log("Track: " + i);
        }

        currentTrack = 0;
        shuffleJustActivated = true;
    }

    /// <summary>
    /// Flips between the two ipodView objects, keeping one active and the other hidden.
    /// </summary>
    public void UpDown()
    {
        isDown = !isDown;

        if (isDown)
        {
            ipodView[0].SetActive(false);
            ipodView[1].SetActive(true);
        }
        else
        {
            ipodView[0].SetActive(true);
            ipodView[1].SetActive(false);
        }
    }

    public void BackUp()
    {

    }
    #endregion

    /// <summary>
    /// Releases the music from this player. Ownership and the playing flag are cleared, so
    /// PlayAudio does nothing until a track is chosen again; then InGameMusic is asked to stop.
    /// </summary>
    private void GameStartOverride()
    {
        tracks.iPlayerInUse = false;
        iPlayerAudioPlaying = false;

        InGameMusic.Instance.StopMusic();
    }

}
