/*
 * Plays one looping background track and short overlapping effects through two AudioSources that
 * Awake adds to this object, so the play methods work only after Awake has run. Every play call
 * reads its volume from GameSet at that moment, and effects are skipped while the game sound
 * volume is zero or below. Clips chosen by a number come from an array, with out-of-range numbers
 * clamped to the first or last entry. The instance is found in the scene on first access and
 * forgotten when this object is destroyed.
 */
using UnityEngine;

namespace Game_40000118
{
    /// <summary>
    /// Sounds of the table (the AudioManager prefab that HJLPLoading loads): background music (the
    /// normal one, or the wave music while the scene changes) at the music volume, and the effects
    /// (cannon change, shots per cannon status, countdown, competition reward, combo) at the game
    /// sound volume.
    /// </summary>
    public class AudioManager_40000118 : MonoBehaviour
    {
        public AudioClip BGMusic;
        public AudioClip ChangeSceneMusic;
        public AudioClip ChangeGunRateClip;
        public AudioClip[] ShotGunClips;        //下标为炮的状态
        public AudioClip CountDownClip;
        public AudioClip CompetitionRewardClip;
        public AudioClip[] DoubleHitClips;      //连击数对应的音效，超出时取最后一个

        /// <summary>
        /// _bgSource holds one looping clip that a new PlayBGMusic call replaces, while
        /// _effectSource uses PlayOneShot so several effects can sound at once.
        /// </summary>
        private AudioSource _bgSource;
        private AudioSource _effectSource;

        private static AudioManager_40000118 _instance;

        public static AudioManager_40000118 Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType(typeof(AudioManager_40000118)) as AudioManager_40000118;
                }
                return _instance;
            }
        }

        void Awake()
        {
            _bgSource = gameObject.AddComponent<AudioSource>();
            _bgSource.loop = true;
            _bgSource.playOnAwake = false;
            _effectSource = gameObject.AddComponent<AudioSource>();
            _effectSource.playOnAwake = false;
        }

        void OnDestroy()
        {
            // Clearing the cache makes the next Instance access search the scene again instead of
            // returning the destroyed manager.
            _instance = null;
        }

        /// <summary>
        /// isChangeScene 为 true 时播放切换场景的音乐，否则播放普通背景音乐
        /// </summary>
        public void PlayBGMusic(bool isChangeScene)
        {
            AudioClip clip = isChangeScene ? ChangeSceneMusic : BGMusic;
            if (clip == null)
            {
                // With no clip assigned, whatever music is already playing goes on unchanged.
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
            // count starts at 1, so count 1 plays entry 0; with 4 clips, count 10 plays entry 3
            // and count 0 also plays entry 0.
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
            // The volume is given per shot, so a changed sound volume applies to the next effect
            // without any reset call.
            _effectSource.PlayOneShot(clip, GameSet.GameMusicVolume);
        }
    }
}
