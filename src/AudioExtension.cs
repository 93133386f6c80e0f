/*
 * Extension methods on AudioSource that play clips and flip two shared static mute flags. PlaySFX
 * checks the sound-effect flag before playing. MuteStatus toggles the music flag and applies it as
 * a volume of 0 or 1.
 */
using System.Collections.Generic;
using UnityEngine;

public static class AudioExtension
{
    public static bool sfxMuted;
    public static bool musicMuted;
    public static List<AudioSource> music;
    public static List<AudioSource> sfx;

    public static void PlayMusic(this AudioSource audio)
    {
        audio.Play();
    }

    public static void PlaySFX(this AudioSource audio)
    {
        if(!sfxMuted)
        {
            audio.Play();
        }
    }

    public static void MuteStatus(this AudioSource audio)
    {
        musicMuted = !musicMuted;

        if (musicMuted)
        {
            audio.volume = 0.0f;
        }
        else
        {
            audio.volume = 1.0f;
        }
    }

    public static void MuteSFX(this AudioSource audio)
    {
        sfxMuted = !sfxMuted;
    }
}
