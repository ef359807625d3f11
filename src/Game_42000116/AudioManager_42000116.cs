/*
 * Plays the table's sounds through AudioSources that Awake adds to this GameObject: one looping
 * source for background music, one shared source for one-shot effects, and a pool of looping
 * sources for the number-roll sound. Awake must run before any Play method, because the sources
 * are created there. Clip arrays are read through GetClip, which clamps the index, so callers can
 * pass a scene index, gun status or combo count without checking bounds. Music uses
 * GameSet.BGMusicVolume. Effects and the roll loop use GameSet.GameMusicVolume and are skipped
 * when it is zero or below. PlayNumDynamicChange returns a pool index that the caller passes back
 * to PlayNumChangeUp to stop that loop.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game_42000116
{
    /// <summary>
    /// Sounds of the table (the AudioManager prefab that HW2Loading loads): background music per scene
    /// (BGMusics[index]; the last index is the scene-change music) at the music volume, the effects at
    /// the game sound volume, and the looping number-roll sound of LabelNumDynamicChange.
    /// </summary>
    public class AudioManager_42000116 : MonoBehaviour
    {
        public AudioClip[] BGMusics;
        public AudioClip ChangeGunRateClip;
        public AudioClip SwitchGunSpeedClip;
        public AudioClip[] ShotGunClips;        //下标为炮的状态
        public AudioClip CountDownClip;
        public AudioClip CompetitionRewardClip;
        public AudioClip[] DoubleHitClips;      //连击数对应的音效，超出时取最后一个
        public AudioClip NumDynamicChangeClip;  //数字滚动（循环）
        public AudioClip NumChangeUpClip;       //数字滚动结束
        public AudioClip BombClip;
        public AudioClip BombEndWinClip;

        /// <summary>
        /// A source is reused once it stops playing, so the list grows only when rolls overlap.
        /// Nothing here removes entries, so a returned index stays valid.
        /// </summary>
        private List<AudioSource> _numChangeSources = new List<AudioSource>();
        private AudioSource _bgSource;
        private AudioSource _effectSource;

        /// <summary>
        /// Set by the Instance getter on first use and cleared in OnDestroy, so a later lookup
        /// searches again instead of returning a destroyed manager.
        /// </summary>
        private static AudioManager_42000116 _instance;

        public static AudioManager_42000116 Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType(typeof(AudioManager_42000116)) as AudioManager_42000116;
                }
                return _instance;
            }
        }

        void Awake()
        {
            _bgSource = gameObject.AddComponent<AudioSource>();
            _bgSource.loop = true;
            _bgSource.playOnAwake = false;
            // The effect source does not loop, because every effect goes through PlayOneShot.
            _effectSource = gameObject.AddComponent<AudioSource>();
            _effectSource.playOnAwake = false;
        }

        void OnDestroy()
        {
            _instance = null;
        }

        /// <summary>
        /// 播放第 index 个背景音乐（场景序号；5 为切换场景的音乐），超出时取最后一个
        /// </summary>
        public void PlayBGMusic(int index)
        {
            // With 6 music clips, index 9 plays BGMusics[5] and -1 plays BGMusics[0]. An unset or
            // empty array gives null, and then nothing plays.
            AudioClip clip = GetClip(BGMusics, index);
            if (clip == null)
            {
                return;
            }
            _bgSource.clip = clip;
            _bgSource.volume = GameSet.BGMusicVolume;
            _bgSource.Play();
        }

        /// <summary>
        /// 音乐音量改变后调用
        /// </summary>
        public void ResetBGVolume()
        {
            // Only the music source needs this, because effects read GameMusicVolume each time
            // they play.
            _bgSource.volume = GameSet.BGMusicVolume;
        }

        public void PlayChangeGunRate()
        {
            PlayEffect(ChangeGunRateClip);
        }

        public void PlayShotGun(int gunStatus)
        {
            PlayEffect(GetClip(ShotGunClips, gunStatus));
        }

        public void PlaySwitchGunSpeed()
        {
            PlayEffect(SwitchGunSpeedClip);
        }

        public void PlayBomb()
        {
            PlayEffect(BombClip);
        }

        public void PlayBombEndWin()
        {
            PlayEffect(BombEndWinClip);
        }

        /// <summary>
        /// 开始循环播放数字滚动音效，返回其序号（PlayNumChangeUp 用它停止）；不播放时返回 -1
        /// </summary>
        public int PlayNumDynamicChange()
        {
            // Returns -1 without taking a source. PlayNumChangeUp accepts -1 and then only plays
            // the end sound.
            if (NumDynamicChangeClip == null || GameSet.GameMusicVolume <= 0)
            {
                return -1;
            }
            // Takes the first idle source and skips null entries.
            int index = _numChangeSources.FindIndex(source => source != null && !source.isPlaying);
            if (index < 0)
            {
                AudioSource source = gameObject.AddComponent<AudioSource>();
                source.playOnAwake = false;
                source.loop = true;
                _numChangeSources.Add(source);
                // The new source is last in the list. For example, with two busy sources this call
                // returns 2.
                index = _numChangeSources.Count - 1;
            }
            _numChangeSources[index].clip = NumDynamicChangeClip;
            _numChangeSources[index].volume = GameSet.GameMusicVolume;
            _numChangeSources[index].Play();
            return index;
        }

        /// <summary>
        /// 停止第 index 个数字滚动音效，播放滚动结束音效
        /// </summary>
        public void PlayNumChangeUp(int index)
        {
            // Stale and -1 indices are ignored. The end sound plays even when nothing was stopped.
            if (index >= 0 && index < _numChangeSources.Count && _numChangeSources[index] != null)
            {
                _numChangeSources[index].Stop();
            }
            PlayEffect(NumChangeUpClip);
        }

        public void PlayCountDown()
        {
            PlayEffect(CountDownClip);
        }

        public void PlayCompetitionReward()
        {
            PlayEffect(CompetitionRewardClip);
        }

        public void PlayDoubleHit(int count)
        {
            // The count is 1-based: a count of 2 plays DoubleHitClips[1], and counts beyond the
            // array reuse the last clip.
            PlayEffect(GetClip(DoubleHitClips, count - 1));
        }

        private static AudioClip GetClip(AudioClip[] clips, int index)
        {
            if (clips == null || clips.Length == 0)
            {
                return null;
            }
            return clips[Mathf.Clamp(index, 0, clips.Length - 1)];
        }

        private void PlayEffect(AudioClip clip)
        {
            if (clip == null || GameSet.GameMusicVolume <= 0)
            {
                return;
            }
            // PlayOneShot lets overlapping effects share one source without cutting each other
            // off, each at the current effect volume.
            _effectSource.PlayOneShot(clip, GameSet.GameMusicVolume);
        }
    }
}
