/*
 * Plays sound effects through one AudioSource per name. All sources sit on a single root
 * GameObject that survives scene loads. GetAudioSource creates the root and each source the first
 * time it is needed, so StopAudio only reaches names that have already been played. The volume is
 * read from GameSet.GameMusicVolume on every play, so a changed setting applies to the next
 * effect.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sound effects by name (hall lottery wheel, bank panels), at the game-sound volume.
/// </summary>
public static class AudioManager
{
    static GameObject audioRoot;
    /// <summary>
    /// Replaying a name restarts its source; different names can overlap.
    /// </summary>
    static Dictionary<string, AudioSource> dicAudioSource = new Dictionary<string, AudioSource>();

    /// <summary>
    /// Plays clip under audioName; without a clip, Resources "Audio/<audioName>" is played.
    /// </summary>
    public static void PlayEffectAudio(string audioName, AudioClip clip = null)
    {
        // A volume of zero or less returns before the clip is loaded.
        if (GameSet.GameMusicVolume <= 0)
        {
            return;
        }
        if (clip == null)
        {
            clip = Resources.Load("Audio/" + audioName) as AudioClip;
        }
        if (clip == null)
        {
            Debug.LogWarning("AudioManager: 没有找到音效 " + audioName);
            return;
        }
        AudioSource source = GetAudioSource(audioName);
        source.clip = clip;
        source.volume = GameSet.GameMusicVolume;
        source.Play();
    }

    public static void StopAudio(string audioName)
    {
        AudioSource source;
        // Without a root there can be no live sources, so there is nothing to stop.
        if (audioRoot != null && dicAudioSource.TryGetValue(audioName, out source) && source != null)
        {
            source.Stop();
        }
    }

    static AudioSource GetAudioSource(string audioName)
    {
        // This is also true after the root was destroyed. Its sources went with it, so the stale
        // table entries are cleared.
        if (audioRoot == null)
        {
            audioRoot = new GameObject();
            audioRoot.name = "AudioManager";
            Object.DontDestroyOnLoad(audioRoot);
            dicAudioSource.Clear();
        }
        AudioSource source;
        // The source == null test also catches a component that was destroyed on its own.
        if (!dicAudioSource.TryGetValue(audioName, out source) || source == null)
        {
            source = audioRoot.AddComponent<AudioSource>();
            source.playOnAwake = false;
            dicAudioSource[audioName] = source;
        }
        return source;
    }
}
