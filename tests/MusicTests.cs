/*
 * Exercises the music singleton InGameMusic and the in-game music player UI through the GameTest
 * host, which boots the game, taps named UI objects and advances simulated time. Source and Player
 * look their objects up afresh on every access, so each assertion sees the clip and player state
 * left by the latest call. BootWithTracks writes per-track unlock flags before Boot and then opens
 * the menu and the player, so the track buttons are built from those flags. The tests drive
 * playback by taps and direct calls, then check clip names, loop and play state, sample position,
 * volume and icon sprite names.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MusicTests : GameTest
{
    static AudioSource Source { get { return InGameMusic.Instance.audioSource; } }

    [Fact]
    public void J9_LevelMusic()
    {
        Boot();
        InGameMusic music = InGameMusic.Instance;
        // Index 2 selects "Track 03", so SetMusic indexes the numbered tracks from zero.
        music.SetMusic(2);
        Assert.Equal("Track 03", Source.clip.name);
        Assert.True(Source.loop && Source.isPlaying);
        Host.Run(1f);
        int position = Source.timeSamples;
        // Asking again for the track already playing must leave timeSamples where it was, so a
        // repeat request does not restart the song.
        music.SetMusic(2);
        Assert.Equal(position, Source.timeSamples);

        music.PlayIntro();
        Assert.Equal("Intro", Source.clip.name);
        // The intro plays once, unlike the level and menu themes, which are checked to loop.
        Assert.False(Source.loop);
        music.PlayBossMusic();
        Assert.Equal("Boss Theme", Source.clip.name);
        music.MainMenu();
        Assert.Equal("Menu Theme", Source.clip.name);
        Assert.True(Source.loop && Source.isPlaying);

        music.StopMusic();
        Assert.False(Source.isPlaying);
        music.MainMenu();
        Host.Run(1f);
        music.iPlayerInUse = true;
        // With iPlayerInUse set, stop followed by UnPauseMusic resumes the menu theme from a
        // nonzero sample after the second of play above, not from the start.
        music.StopMusic();
        music.UnPauseMusic();
        Assert.True(Source.isPlaying);
        Assert.True(Source.timeSamples > 0);

        // MuteStatus is a toggle: the first call drops volume to 0 and sets isMuted, the second
        // restores volume 1 and clears it.
        music.MuteStatus();
        Assert.Equal(0f, Source.volume);
        Assert.True(music.isMuted);
        music.MuteStatus();
        Assert.Equal(1f, Source.volume);
        Assert.False(music.isMuted);

        AudioSource sfx = Obj("Sfx").AddComponent<AudioSource>();
        sfx.clip = Host.Clip("Click", 0.2f);
        // MuteSFX and PlaySFX are called as extensions on AudioSource; while the SFX mute is
        // toggled on, PlaySFX does not start the clip, and toggling it off again lets the same
        // call play.
        sfx.MuteSFX();
        sfx.PlaySFX();
        Assert.False(sfx.isPlaying);
        sfx.MuteSFX();
        sfx.PlaySFX();
        Assert.True(sfx.isPlaying);
    }

    static MusicPlayer Player { get { return Find("IPlayerOriginal").GetComponent<MusicPlayer>(); } }

    static void BootWithTracks(params int[] unlocked)
    {
        // Keys are "Track " plus a two-digit number, e.g. 3 gives "Track 03", the same text as the
        // clip names asserted elsewhere.
        foreach (int i in unlocked) PlayerPrefsBool.SetBool("Track " + i.ToString("00"), true);
        Boot();
        Tap("OpenMenu");
        Tap("MusicPlayer");
    }

    [Fact]
    public void J10_MusicPlayer()
    {
        BootWithTracks(1, 3);
        // The first opening shows the tutorial panel and has already saved the completed flag.
        Assert.True(Find("MusicPlayerTutorialPanel").activeSelf);
        Assert.True(PlayerPrefsBool.GetBool("MusicPlayerTutorialCompleted"));
        Assert.True(Find("IPlayer").activeSelf);
        MusicTrackButton first = Find("TrackButton01").GetComponent<MusicTrackButton>();
        Assert.Equal("Track 01", first.title);
        // Track lengths are shown as minutes:seconds, so a 45-second clip reads "0:45".
        Assert.Equal("0:45", first.trackLength);
        Assert.False(first.padlock.activeSelf);
        // Track 2 was not unlocked, so its button keeps the padlock child visible.
        Assert.True(Find("TrackButton02").transform.Find("Padlock").gameObject.activeSelf);

        Tap("TrackButton03");
        Assert.Equal("Track 03", Source.clip.name);
        Assert.True(Source.isPlaying);
        Assert.True(InGameMusic.Instance.iPlayerInUse);
        Assert.Equal("Track 03", Find("TrackName").GetComponent<Text>().text);

        Tap("UpDown");
        Assert.True(Find("ControlView").activeSelf);
        // Unity objects convert to false when missing or destroyed, so this checks that the track
        // view is gone after UnPdown switches views.
        Assert.False(Find("TrackView"));
        // PlayAudio toggles pause and swaps the icon between the PlayOff and PlayOn sprites.
        Tap("PlayAudio");
        Assert.False(Source.isPlaying);
        Assert.Equal("PlayOff", Find("PlayPauseIcon").GetComponent<Image>().sprite.name);
        Tap("PlayAudio");
        Assert.True(Source.isPlaying);
        Assert.Equal("PlayOn", Find("PlayPauseIcon").GetComponent<Image>().sprite.name);

        Tap("NextTrack");
        // Only tracks 1 and 3 are unlocked, so next from Track 03 wraps to Track 01 and previous
        // comes back, skipping locked Track 02 both ways.
        Assert.Equal("Track 01", Source.clip.name);
        Tap("PreviousTrack");
        Assert.Equal("Track 03", Source.clip.name);

        // At a track's end, LoopAll moves on to the next one.
        Host.Run(66f);
        Assert.Equal("Track 01", Source.clip.name);
        Assert.True(Source.isPlaying);

        Player.PlayHeadGrabbed();
        Find("AudioTimeScrubber").GetComponent<Slider>().value = 30f;
        // Releasing the play head seeks to the scrubber value in seconds: 30 s at 44100 Hz is
        // 1,323,000 samples, and the 2000-sample margin allows the one frame of play that follows.
        Player.PlayHeadUnGrabbed();
        Host.Frame();
        Assert.InRange(Source.timeSamples, 30 * 44100, 30 * 44100 + 2000);
        Tap("NextTrack");
        // Switching tracks starts the new clip at sample 0 instead of carrying over the seek
        // position.
        Assert.Equal(0, Source.timeSamples);
        Player.VolumeHeadGrabbed();
        Find("VolumeScrubber").GetComponent<Slider>().value = 0.4f;
        Host.Frame();
        // The volume scrubber's value is copied to the source while the head is held, so 0.4 is in
        // place by release.
        Player.VolumeHeadUnGrabbed();
        Assert.Equal(0.4f, Source.volume);

        Tap("LockScreenStatus");
        Assert.True(Find("LockScreen").activeSelf);

        Source.Stop();
        // Leaving the player closes the IPlayer object, returns to the menu theme and clears
        // iPlayerInUse.
        Tap("ReturnToMenu");
        Assert.False(Find("IPlayer"));
        Assert.Equal("Menu Theme", Source.clip.name);
        Assert.False(InGameMusic.Instance.iPlayerInUse);
    }

    [Fact]
    public void MusicPlayer_ShuffleVisitsEachTrackOnceInAFixedOrder()
    {
        BootWithTracks(1, 2, 3, 4);
        Tap("TrackButton01");
        // Turns shuffle on, lets a second play, records the clip after each of four NextTrack
        // calls and turns shuffle off again, so each call leaves shuffle off.
        string[] Order()
        {
            Player.ShuffleTracks();
            Host.Run(1f);
            string[] order = Enumerable.Range(0, 4).Select(i => { Player.NextTrack(); return Source.clip.name; }).ToArray();
            Player.ShuffleTracks();
            return order;
        }
        string[] first = Order();
        // Four distinct names over four unlocked tracks means every track is visited exactly once.
        Assert.Equal(4, first.Distinct().Count());
        // A second run gives the same sequence, so enabling shuffle yields the same order each
        // time.
        Assert.Equal(first, Order());
        Assert.Equal("ShuffleOff", Find("ShuffleIcon").GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void MusicPlayer_RepeatLoopsOneTrackThenBackToAll()
    {
        BootWithTracks(1, 2);
        Tap("TrackButton01");
        // The first RepeatSettings call sets loop on the source and shows RepeatOn; 50 s later the
        // same track is still playing.
        Player.RepeatSettings();
        Assert.True(Source.loop);
        Assert.Equal("RepeatOn", Find("RepeatIcon").GetComponent<Image>().sprite.name);
        Host.Run(50f);
        Assert.Equal("Track 01", Source.clip.name);
        Assert.True(Source.isPlaying);
        Player.RepeatSettings();
        Assert.False(Source.loop);
        Player.PlaySelectedTrack("Track 02");
        // After repeat is toggled off, picking another track keeps loop off rather than restoring
        // it.
        Assert.False(Source.loop);
    }
}
