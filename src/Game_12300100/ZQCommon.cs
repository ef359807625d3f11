/*
 * The small UI framework game 12300100 builds on: the UI event IDs raised through EventManager, a
 * scene singleton base, enum lookup by value and the GameObject.SetActiveStatus extension.
 */
using System;
using UnityEngine;

namespace ZQCommon
{
    /// <summary>
    /// UI events of game 12300100, raised and listened to through EventManager (one bus with the hall,
    /// so the IDs start clear of the hall's). MoneyRefresh is the hall's bank notice: after a
    /// withdrawal NetZServer raises InterfaceType.NoticeChangeTreasure with the new wallet as sender.
    /// </summary>
    public enum EGameUIEvent
    {
        QuitGame = 12300100,
        Help,
        Setting,
        Bank,
        BetLineMinus,
        BetLineAdd,
        BetScoreMinus,
        BetScoreAdd,
        Rate0_5,
        Rate1_0,
        Rate2_0,
        Start,
        Score,
        AllStop,
        Auto,
        BetRate,            //TorriZa.EEvent.Event_BetRate is the same event
        SoundDing,
        SoundBtn,
        AutoButtonClose,
        MoneyRefresh = (int)InterfaceType.NoticeChangeTreasure,
    }

    /// <summary>
    /// Scene singleton: the first live T (or subclass of T) found in the scene.
    /// </summary>
    public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType(typeof(T)) as T;
                }
                return _instance;
            }
        }
    }

    /// <summary>
    /// Base of a game's UI manager, found as MonoSingleton&lt;BaseGameUIManager&gt;.Instance.
    /// </summary>
    public class BaseGameUIManager : MonoSingleton<BaseGameUIManager>
    {
    }

    public static class CommonHelp
    {
        /// <summary>
        /// The enum member with this value (not the index-th member), e.g. 3 → ASS_GAME_TYPE.CMD_S_PLAYGAME_RESULT.
        /// </summary>
        public static T GetEnumTypeByIndex<T>(int index) where T : struct
        {
            return (T)Enum.ToObject(typeof(T), index);
        }

        public static T GetEnumTypeByIndex<T>(this byte index) where T : struct
        {
            return (T)Enum.ToObject(typeof(T), index);
        }
    }

    public static class GameObjectExtension
    {
        /// <summary>
        /// Sets the active state only when it differs; a null object is skipped.
        /// </summary>
        public static void SetActiveStatus(this GameObject go, bool isActive)
        {
            if (go != null && go.activeSelf != isActive)
            {
                go.SetActive(isActive);
            }
        }
    }
}
