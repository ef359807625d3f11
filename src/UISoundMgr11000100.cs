/*
 * Plain singleton that loads, plays and releases this game's audio bundles. LoadAudioSource runs a
 * coroutine on the host behaviour in mono. It loads five effect bundles and then the music bundle,
 * one at a time, into a list: effects at indexes 0-4 and music last. It then runs the caller's
 * callback and starts looping music. Clips are played by adding AudioSource components to the
 * object of the camera property, so mono and camera must be set first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class UISoundMgr11000100
{
    private static UISoundMgr11000100 instance;

    [NonSerialized]
    public MonoBehaviour mono;
    System.Action call;
    AudioSource bgmSource;
    public UICamera camera { get; set; }
    /// <summary>
    /// Filled in sounds1 order, with the music bundle added last at index 5.
    /// </summary>
    List<WWW> audioSrc = new List<WWW>();
    string[] sounds1 = new string[] {  "/Audio/putong/man/bu.u3d",
                                        "/Audio/putong/man/jd.u3d",
                                        "/Audio/putong/man/shitou.u3d",
                                        "/Audio/putong/man/lose.u3d",
                                        "/Audio/putong/man/win.u3d",
    };

    string bgm = "/Audio/backaudio/cheerful.u3d";

     /// <summary>
     /// Volumes are seeded from GameSet the first time Instance is read.
     /// </summary>
     public UISoundMgr11000100()
    {
        MusicVolume = GameSet.BGMusicVolume;
        SoundVolume = GameSet.GameMusicVolume;
    }
    /// <summary>
    /// 音乐开关
    /// </summary>
    public  float MusicVolume { get; set; }

    /// <summary>
    /// 音效开关
    /// </summary>
    public  float SoundVolume { get; set; }

    /// <summary>
    /// Created on first use. Release does not reset mono, camera or the volumes; the next game's UI
    /// manager reassigns mono and camera.
    /// </summary>
    public static UISoundMgr11000100 Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UISoundMgr11000100();
                return instance;
            }
            else
            {
                return instance;
            }
        }
    }
    /// <summary>
    /// An index outside the loaded list throws.
    /// </summary>
    public WWW AudioSrc(int index)
    {
        WWW audios = audioSrc[index];
        return audios;
    }

    /// <summary>
    /// The callback is kept in a field so the coroutine can call it once loading finishes.
    /// </summary>
    public void LoadAudioSource(System.Action call)
    {
        this.call = call;
        mono.StartCoroutine(Load());
    }

    IEnumerator Load()
    {
        string path = null;
        // Loads run one after another. The first error stops the whole load, so neither the
        // callback nor the music runs, and bundles already added stay in the list.
        for (int i = 0; i < sounds1.Length; i++)
        {
            path = CommonManager.GetAssetBundleFilePath(11000100, true, sounds1[i]);
            WWW www = new WWW(path);
            yield return www;
            if (www.error != null)
            {
                Debug.LogError("url is error:" + path);
                yield break;
            }
            else
            {
                audioSrc.Add(www);

            }
        }

        path = CommonManager.GetAssetBundleFilePath(11000100, true, bgm);
        WWW www1 = new WWW(path);
        yield return www1;
        if (www1.error != null)
        {
            Debug.LogError("url is error:" + path);
            yield break;
        }
        else
        {
            audioSrc.Add(www1);

        }

        // The callback runs before the music starts.
        if (call != null)
        {
            call();
        }
        PlayBgm();
        yield return null;
    }

    /// <summary>
    /// Unloads every bundle still held, then empties the list so a later load starts at index 0.
    /// </summary>
    public void Release()
    {
        foreach (var item in audioSrc)
        {
            // Unload(true) also destroys the clips loaded from each bundle, which stops any source
            // still playing them. PlayBgm has already unloaded the music's bundle.
            if (item.assetBundle != null)
                item.assetBundle.Unload(true);
        }
        audioSrc.Clear();
    }

    /// <summary>
    /// Music is the last list entry. Unload(false) frees the bundle but keeps the clip looping, and
    /// bgmSource is kept for SetBgmVolume.
    /// </summary>
    private void PlayBgm()
    {
        var source = audioSrc[audioSrc.Count - 1];
        AudioClip clip = source.assetBundle.mainAsset as AudioClip;
        AudioSource clipSource = camera.gameObject.AddComponent<AudioSource>();
        clipSource.clip = clip;
        clipSource.volume = MusicVolume;
        clipSource.loop = true;
        clipSource.Play();
        bgmSource = clipSource;
        source.assetBundle.Unload(false);
    }

    /// <summary>
    /// Each call adds a new AudioSource to the camera's object, so overlapping effects play on
    /// separate sources. The index follows the load order of sounds1.
    /// </summary>
    public void PlaySound(int index)
    {
        var source = audioSrc[index];
        AudioClip clip = source.assetBundle.mainAsset as AudioClip;
        AudioSource clipSource = camera.gameObject.AddComponent<AudioSource>();
        clipSource.clip = clip;
        clipSource.volume = SoundVolume;
        clipSource.loop = false;
        clipSource.Play();
    }

    /// <summary>
    /// Ignored until PlayBgm has created the music source.
    /// </summary>
    public void SetBgmVolume(float val)
    {
        if (bgmSource != null)
        {
            bgmSource.volume = val;
        }
    }
}
