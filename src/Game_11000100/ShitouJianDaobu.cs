/*
 * Shared pieces of the rock-paper-scissors room: sound indices, image names for results and hands,
 * a lazily created DataMgr holding the current desk and the record list, and UIFunction helpers.
 * UIFunction.mono must be set before LoadGameSet is called, because the settings prefab is loaded
 * in a coroutine run on that behaviour and is then parented under its transform.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace ShitouJianDaobu
{
    /// <summary>
    /// 音效，值为 UISoundMgr11000100.sounds1 中的加载位置
    /// </summary>
    public enum AudioSound
    {
        HandLose = 3,
        HandWin = 4,
    }

    /// <summary>
    /// 常量: 结果与出拳的图片名
    /// </summary>
    public static class ConstDefine
    {
        public const string desChallengeSuc = "UI_Game_TZCG";       //挑战成功
        public const string desChallengePin = "UI_Game_PJ";         //平局
        public const string desChallengeFailed = "UI_Game_TZSB";    //挑战失败

        public const string handStringJDWin = "UI_Game_JD_Win";
        public const string handStringJDLose = "UI_Game_JD_Lose";
        public const string handStringSTWin = "UI_Game_ST_Win";
        public const string handStringSTLose = "UI_Game_ST_Lose";
        public const string handStringBUWin = "UI_Game_BU_Win";
        public const string handStringBULose = "UI_Game_BU_Lose";
    }

    /// <summary>
    /// 石头剪刀布房间数据
    /// </summary>
    public class DataMgr
    {
        private static DataMgr instance;

        public static DataMgr Inistance
        {
            get
            {
                // Created on first read and then kept, so every caller shares the same desk number
                // and record list.
                if (instance == null)
                {
                    instance = new DataMgr();
                }
                return instance;
            }
        }

        /// <summary>
        /// 当前挑战的桌子号 (NetWServer.DeskStationList 的键)
        /// </summary>
        public byte CurDeskNumber;

        /// <summary>
        /// 战绩列表
        /// </summary>
        public List<MSG_GET_JianDao_Record> HistoryList = new List<MSG_GET_JianDao_Record>();

        /// <summary>
        /// 战绩按时间排序，最新的在前
        /// </summary>
        public void SortFunc()
        {
            HistoryList.Sort(delegate (MSG_GET_JianDao_Record a, MSG_GET_JianDao_Record b)
            {
                // Negating CompareTo turns ascending into descending order: for nTime 200 against
                // 100 the compare is positive, the negation is negative, so the 200 record sorts
                // first.
                return -a.nTime.CompareTo(b.nTime);
            });
        }
    }

    /// <summary>
    /// 界面辅助函数
    /// </summary>
    public static class UIFunction
    {
        /// <summary>
        /// 当前界面，用于开协程和挂设置界面 (UIRoom_ShiTou / GameUIManager_11000100 的 OnEnable 设置)
        /// </summary>
        public static MonoBehaviour mono;

        /// <summary>
        /// Unix 秒 -> UTC 时间
        /// </summary>
        public static DateTime CToDateTime(double time)
        {
            // Starts at the Unix epoch in UTC and adds the seconds, fractions included: 90.5 adds
            // one minute and 30.5 seconds.
            return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(time);
        }

        /// <summary>
        /// 载入游戏设置
        /// </summary>
        public static void LoadGameSet()
        {
            // The coroutine lives on mono, so it stops if that behaviour's object is destroyed
            // before the download ends.
            mono.StartCoroutine(CreateGameSet());
        }

        static IEnumerator CreateGameSet()
        {
            WWW www = new WWW(CommonManager.GetAssetBundleFilePath(11000100u, true, "/Prefab/Game/Game_Set.u3d"));
            yield return www;
            // Turned back on once the download has finished, whether it succeeded or failed.
            UICamera.ignoreRaycast = false;
            if (www.error == null)
            {
                GameObject tGoPrefab = UnityEngine.Object.Instantiate(www.assetBundle.mainAsset) as GameObject;
                // The copy goes under mono with zero local position and unit scale, so it sits at
                // the parent's origin at the parent's scale.
                tGoPrefab.transform.parent = mono.transform;
                tGoPrefab.transform.localPosition = Vector3.zero;
                tGoPrefab.transform.localScale = Vector3.one;
                // Unloading with false frees the bundle but keeps the instantiated copy and the
                // assets it uses.
                www.assetBundle.Unload(false);
            }
        }

        /// <summary>
        /// 复制一个对象，并把它交给回调
        /// </summary>
        public static void InstantiateGo(GameObject prefab, Action<UnityEngine.Object> callBack)
        {
            UnityEngine.Object go = UnityEngine.Object.Instantiate(prefab);
            // A null callback is allowed; the copy is still made but nobody receives it.
            if (callBack != null)
            {
                callBack(go);
            }
        }
    }
}
