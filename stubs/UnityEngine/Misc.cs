// Stand-in for the Unity engine: Time, Input, KeyCode, Debug, Application, Screen, SystemInfo, LayerMask, GUILayout.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        internal static readonly Stopwatch s_Clock = Stopwatch.StartNew();
        internal static float s_Time, s_DeltaTime = 1f / 60f;
        internal static int s_Frame;
        public static float time { get { return s_Time; } }
        public static float deltaTime { get { return s_DeltaTime; } }
        public static float realtimeSinceStartup { get { return (float)s_Clock.Elapsed.TotalSeconds; } }
        public static int frameCount { get { return s_Frame; } }
    }

    // Input state is set by the host's commands (key, mouse, press/release); nothing is pressed otherwise.
    public static class Input
    {
        internal static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>(), s_Down = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>();
        internal static readonly List<KeyCode> s_ReleaseNext = new List<KeyCode>();
        internal static Vector3 s_MousePosition;

        public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }
        /// <summary>
        /// An unknown name gives KeyCode.None and so false here, while Unity throws an
        /// ArgumentException.
        /// </summary>
        public static bool GetKeyDown(string name) { return GetKeyDown(Parse(name)); }
        /// <summary>
        /// Only button 0 is tracked, so any other button gives false here, unlike Unity.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && GetKeyDown(KeyCode.Mouse0); }
        public static bool GetMouseButtonUp(int button) { return button == 0 && GetKeyUp(KeyCode.Mouse0); }
        /// <summary>
        /// Always 0 in this stub, while Unity returns the current value of the named input axis.
        /// </summary>
        public static float GetAxis(string axisName) { return 0f; }
        public static Vector3 mousePosition { get { return s_MousePosition; } }

        internal static KeyCode Parse(string name)
        {
            if (string.IsNullOrEmpty(name)) return KeyCode.None;
            string n = name.Replace(" ", "");
            KeyCode k;
            return Enum.TryParse(n, true, out k) ? k : KeyCode.None;
        }
        internal static void Press(KeyCode k) { s_Down.Add(k); s_Held.Add(k); }
        internal static void Release(KeyCode k) { if (s_Held.Remove(k)) s_Up.Add(k); }
        // Called at the start of each frame: last frame's down/up end, keys pressed by `key` are released.
        internal static void NextFrame()
        {
            s_Down.Clear(); s_Up.Clear();
            foreach (KeyCode k in s_ReleaseNext) Release(k);
            s_ReleaseNext.Clear();
        }
    }

    public enum KeyCode
    {
        None = 0, Return = 13, Escape = 27, Space = 32, Comma = 44, Minus = 45, Period = 46, Equals = 61,
        D = 100, S = 115, W = 119,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Home = 278, End = 279, PageUp = 280, PageDown = 281,
        Mouse0 = 323,
    }

    // Prints to standard output; safe to call from any thread.
    public static class Debug
    {
        static readonly object s_Lock = new object();
        static void Write(string prefix, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            lock (s_Lock) Console.Out.WriteLine(prefix + text);
        }
        public static void Log(object message) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }
        // An exception thrown again from the same place with the same message (e.g. every frame) is printed once;
        // the reflection frames of the stand-in's own calls are left out of the stack trace.
        static readonly HashSet<string> s_Seen = new HashSet<string>();
        public static void LogException(Exception exception)
        {
            if (exception == null) return;
            string trace = exception.StackTrace ?? "";
            int nl = trace.IndexOf('\n');
            string key = exception.GetType().FullName + "|" + exception.Message + "|" + (nl < 0 ? trace : trace.Substring(0, nl));
            lock (s_Seen) if (!s_Seen.Add(key)) return;
            System.Text.StringBuilder b = new System.Text.StringBuilder(exception.GetType().FullName + ": " + exception.Message);
            foreach (string line in trace.Split('\n'))
                if (line.Trim().Length > 0 && line.IndexOf("System.Reflection.", StringComparison.Ordinal) < 0 && line.IndexOf("InvokeStub_", StringComparison.Ordinal) < 0)
                    b.Append('\n').Append(line.TrimEnd('\r'));
            if (exception.InnerException != null) b.Append("\n ---> ").Append(exception.InnerException.GetType().FullName + ": " + exception.InnerException.Message);
            Write("Exception: ", b.ToString());
        }
    }

    public static class Application
    {
        static string s_DataFolder;
        internal static volatile bool s_Quitting;

        // The data folder (PlayerPrefs, downloads, bundles): set by the host (--data DIR), else PROGRAM_DATA, else ./data.
        public static string DataFolder
        {
            get
            {
                if (s_DataFolder == null)
                {
                    string env = Environment.GetEnvironmentVariable("PROGRAM_DATA");
                    DataFolder = string.IsNullOrEmpty(env) ? "data" : env;
                }
                return s_DataFolder;
            }
            set
            {
                s_DataFolder = Path.GetFullPath(value).TrimEnd('/', '\\');
                Directory.CreateDirectory(s_DataFolder);
            }
        }
        public static string persistentDataPath { get { return DataFolder; } }
        /// <summary>
        /// Both paths are the same data folder here, while in Unity dataPath is the game's data
        /// folder and differs from persistentDataPath.
        /// </summary>
        public static string dataPath { get { return DataFolder; } }

        // Ends the player loop after this frame; OnApplicationQuit goes to the live behaviours first.
        public static void Quit() { if (!s_Quitting) Debug.Log("Application.Quit"); s_Quitting = true; }
        /// <summary>
        /// Only logs the address here, while Unity opens it in the browser.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }
        public static void LoadLevel(string name) { SceneLoader.Load(name, false); }
        public static AsyncOperation LoadLevelAdditiveAsync(string name) { return SceneLoader.Load(name, true); }
    }

    public static class Screen
    {
        /// <summary>
        /// Settable here with fixed defaults, while Unity's Screen.width and height are read-only
        /// and report the actual window size.
        /// </summary>
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class SystemInfo
    {
        static string s_Id;
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
        // A stable id per data folder (kept in a file beside PlayerPrefs).
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (s_Id != null) return s_Id;
                string file = Path.Combine(Application.DataFolder, "device-id.txt");
                if (File.Exists(file)) s_Id = File.ReadAllText(file).Trim();
                if (string.IsNullOrEmpty(s_Id)) { s_Id = Guid.NewGuid().ToString("N"); File.WriteAllText(file, s_Id); }
                return s_Id;
            }
        }
    }

    public struct LayerMask
    {
        static readonly List<string> s_Names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        // A stable name → number table: Unity's built-in layers, other names numbered from 8 as first asked for.
        public static int NameToLayer(string layerName)
        {
            // An unknown name gets a new layer number here, while Unity's NameToLayer returns -1.
            lock (s_Names)
            {
                int i = s_Names.IndexOf(layerName);
                if (i >= 0) return i;
                while (s_Names.Count < 8) s_Names.Add("");
                if (s_Names.Count >= 32) return -1;
                s_Names.Add(layerName);
                return s_Names.Count - 1;
            }
        }
    }

    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public sealed class GUILayoutOption { }
    public static class GUILayout
    {
        /// <summary>
        /// The empty body draws nothing, unlike Unity, which lays out a label during OnGUI.
        /// </summary>
        public static void Label(string text, params GUILayoutOption[] options) { }
    }
}
