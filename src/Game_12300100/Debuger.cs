/*
 * Log helper of game 12300100. It sits in this game's namespace, not in ZQCommon: the global namespace
 * `Debuger` (named by `using Debuger;` lines of the fish games) would hide a class imported by a using.
 */
using UnityEngine;

namespace Game_12300100
{
    public static class Debuger
    {
        public static void Log(object message)
        {
            Debug.Log(message);
        }

        public static void LogError(object message)
        {
            Debug.LogError(message);
        }

        /// <summary>
        /// Trace of the message flow (IDs, states, money).
        /// </summary>
        public static void LogTip(object message)
        {
            Debug.Log(message);
        }
    }
}
