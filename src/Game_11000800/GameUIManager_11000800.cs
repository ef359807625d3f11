/*
 * Plays one-shot game sounds. PlayGameMusic creates one AudioSource on first use, then a coroutine
 * loads the asset bundle at the given path inside the current room's game and plays its main asset
 * as a non-looping clip at the game volume. Instance finds the scene object on first read and
 * caches it.
 */
using UnityEngine;
using System.Collections;

namespace Game_11000800
{
    /// <summary>
    /// 游戏界面 (only what the game's widgets use: Instance, strIcon, PlayGameMusic)
    /// </summary>
    public class GameUIManager_11000800 : MonoBehaviour
    {
        /// <summary>
        /// 开奖图标，按开奖结果索引 (UIRecordIterm)
        /// </summary>
        public Texture[] strIcon;

        private AudioSource Audio_Game;

        /// <summary>
        /// 播放游戏音效，audioPath 为本游戏资源内的路径，如 "/Audio/Game/countdown.u3d"
        /// </summary>
        public void PlayGameMusic(string audioPath)
        {
            if (null == Audio_Game)
            {
                Audio_Game = gameObject.AddComponent<AudioSource>();
            }
            // The volume is read when the call is made; overlapping calls share one source, so the
            // download that finishes last replaces the clip.
            StartCoroutine(PlayMusic(Audio_Game, audioPath, GameSet.GameMusicVolume));
        }

        /* 异步加载音乐 */
        private IEnumerator PlayMusic(AudioSource Audio, string audioPath, float Volume)
        {
            // The room's uNameID picks which game's resources the path is resolved in.
            WWW assets = new WWW(CommonManager.GetAssetBundleFilePath(NetWServer.Instance.CurrentRoomInfo.uNameID, true, audioPath));
            yield return assets;
            if (null != assets.assetBundle && null != assets.assetBundle.mainAsset)
            {
                Audio.clip = assets.assetBundle.mainAsset as AudioClip;
                Audio.volume = Volume;
                Audio.loop = false;
                Audio.Play();
                assets.assetBundle.Unload(false);
            }
            else
            {
                // Logged when the bundle or its main asset is missing; nothing plays.
                Debug.LogError("音乐错误：" + audioPath);
            }
        }

        static GameUIManager_11000800 myInstance;

        public static GameUIManager_11000800 Instance
        {
            get
            {
                // A destroyed object compares equal to null in Unity, so the search runs again
                // after a scene change.
                if (myInstance == null)
                {
                    myInstance = FindObjectOfType(typeof(GameUIManager_11000800)) as GameUIManager_11000800;
                }
                return myInstance;
            }
        }
    }
}
