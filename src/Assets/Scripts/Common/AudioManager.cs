/*
 * Plays sound effects, one voice line at a time, a looping engine sound and level music through
 * four AudioSources that Awake adds to this GameObject, all reached through static methods on the
 * most recently awoken AudioManager. Every static method does nothing when no instance has woken.
 * Effect, voice and engine calls also stop when AudioOptions.IsSoundOn is false, and
 * PlayLevelBackgroundMusic stops when IsMusicOn is false. The toggle methods flip these
 * PlayerPrefs options and then start, stop or silence the sources to match.
 */
using UnityEngine;
using Common.Audio;

public class AudioManager : MonoBehaviour
{
    public AudioClip[] clips;
    public AudioClip levelMusic;
    public bool musicOnAwake; // the menu's music plays as it opens; a level's waits for the first press (Player)

    /// <summary>
    /// Set in Awake and never cleared, so with two managers the later one to wake gets every static
    /// call.
    /// </summary>
    private static AudioManager instance = null;

    AudioSource soundSource;  // effects, overlapping
    AudioSource voiceSource;  // one voice line at a time
    AudioSource musicSource;
    AudioSource engineSource; // looped jet engine

    void Awake()
    {
        instance = this;

        soundSource = gameObject.AddComponent<AudioSource>();
        voiceSource = gameObject.AddComponent<AudioSource>();

        musicSource = gameObject.AddComponent<AudioSource>();
        musicSource.clip = levelMusic;
        musicSource.loop = true;
        // Comes after the music source gets its clip and loop, since it plays that source straight
        // away.
        if (musicOnAwake) PlayLevelBackgroundMusic();

        engineSource = gameObject.AddComponent<AudioSource>();
        engineSource.loop = true;
    }

    /// <summary>
    /// Linear search: the first clip whose name matches wins, and an unknown name gives null.
    /// </summary>
    AudioClip GetClip(string clipName)
    {
        for (int i = 0; i < clips.Length; i++)
        {
            if (clips[i].name == clipName)
            {
                return clips[i];
            }
        }

        return null;
    }

    public static void PlaySound(string clipName)
    {
        if (null == instance || !AudioOptions.IsSoundOn)
        {
            return;
        }

        instance.soundSource.PlayOneShot(instance.GetClip(clipName));
    }

    // replaces the voice line that is playing
    public static void PlaySoundSingle(string clipName)
    {
        if (null == instance || !AudioOptions.IsSoundOn)
        {
            return;
        }

        instance.voiceSource.Stop();
        instance.voiceSource.clip = instance.GetClip(clipName);
        instance.voiceSource.Play();
    }

    public static void PlayJetEngine()
    {
        if (null == instance || !AudioOptions.IsSoundOn)
        {
            return;
        }

        instance.engineSource.clip = instance.GetClip("JetEngine");
        instance.engineSource.Play();
    }

    public static void PlayLevelBackgroundMusic()
    {
        if (null == instance || !AudioOptions.IsMusicOn)
        {
            return;
        }

        instance.musicSource.Play();
    }

    // plays or pauses the music
    public static void BackgroundMusicStatus(bool isOn)
    {
        if (null == instance)
        {
            return;
        }

        if (isOn)
        {
            PlayLevelBackgroundMusic();
        }
        else
        {
            // Pausing skips the music option check, while turning music back on goes through
            // PlayLevelBackgroundMusic, which does check it.
            instance.musicSource.Pause();
        }
    }

    public static void ToggleMusicOption()
    {
        if (null == instance)
        {
            return;
        }

        // Flipped before the check below, so the branch reads the new value; Stop, unlike Pause,
        // rewinds the music.
        AudioOptions.ToggleMusic();

        if (AudioOptions.IsMusicOn)
        {
            instance.musicSource.Play();
        }
        else
        {
            instance.musicSource.Stop();
        }
    }

    public static void ToggleAudioOption()
    {
        if (null == instance)
        {
            return;
        }

        // Music is left alone here, as it has its own option; switching sound back on restarts
        // nothing, so the engine loop waits for the next PlayJetEngine call.
        AudioOptions.ToggleSound();

        // muted: silence what is still playing
        if (!AudioOptions.IsSoundOn)
        {
            instance.soundSource.Stop();
            instance.voiceSource.Stop();
            instance.engineSource.Stop();
        }
    }
}

namespace Common.Audio
{
    // music and sound options, kept in PlayerPrefs
    public static class AudioOptions
    {
        /// <summary>
        /// Both options default to 1 when the key is absent, so a new player starts with music and
        /// sound on; any stored value other than 1 reads as off.
        /// </summary>
        const string musicKey = "MusicOn";
        const string soundKey = "SoundOn";

        public static bool IsMusicOn
        {
            get { return PlayerPrefs.GetInt(musicKey, 1) == 1; }
        }

        public static bool IsSoundOn
        {
            get { return PlayerPrefs.GetInt(soundKey, 1) == 1; }
        }

        public static void ToggleMusic()
        {
            PlayerPrefs.SetInt(musicKey, IsMusicOn ? 0 : 1);
            PlayerPrefs.Save();
        }

        public static void ToggleSound()
        {
            PlayerPrefs.SetInt(soundKey, IsSoundOn ? 0 : 1);
            PlayerPrefs.Save();
        }
    }
}
