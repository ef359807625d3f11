// Stand-in for the Unity engine: the player loop (the host) with its command input, and scene loading through
// builders that the start registers (there are no scene files).
//
// The start: Host.RegisterScene(name, build) for each scene, then Host.Run(args, firstSceneName) (or Host.Configure(args)
// before making objects by hand, then Host.Run(args)). Options: --data DIR (data folder: persistentDataPath/dataPath,
// PlayerPrefs; else env PROGRAM_DATA, else ./data), --commands FILE (commands from FILE instead of standard input).
// About 60 frames a second. Frame: Start of new behaviours, one command, trigger step, FixedUpdate, Update, Invoke,
// coroutines, LateUpdate, end-of-frame coroutines, scene loads, destroys.
// Commands, one a line (executed one a frame, each echoed as "> line"):
//   click NAME|PATH   OnPress(true), OnPress(false), OnClick to every MonoBehaviour on the object (as NGUI's UICamera;
//                     not when its colliders are all disabled)
//   key KEYCODE       GetKeyDown/GetKey this frame, GetKeyUp the next
//   mouse X Y         Input.mousePosition = (X, Y, 0)
//   press / release   mouse button 0 down / up, with OnPress(true/false) to the object under the pointer that takes presses
//   wait SECONDS      the next command waits that long
//   dump              the active hierarchy, one object a line, indented, with what Host.Describers say (a collider's
//                     object: its place on the screen, at=X,Y)
//   quit              Application.Quit()
// NGUI adds more (type, toggle) through Host.Commands. A NAME is the first active object of that name (breadth-first
// over the roots); a PATH contains '/' and is followed from any active object named like its first part.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    public static class Host
    {
        public static readonly Dictionary<string, Action<string>> Commands = new Dictionary<string, Action<string>>(StringComparer.OrdinalIgnoreCase)
        {
            { "click", rest => { GameObject g = Target(rest); if (g != null) Click(g); } },
            { "key", rest =>
                {
                    KeyCode k = Input.Parse(rest.Trim());
                    if (k == KeyCode.None) { Print("! unknown key " + rest); return; }
                    Input.Press(k); Input.s_ReleaseNext.Add(k);
                } },
            { "mouse", rest =>
                {
                    string[] p = rest.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    if (p.Length < 2 || !float.TryParse(p[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
                        || !float.TryParse(p[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y)) { Print("! usage: mouse X Y"); return; }
                    Input.s_MousePosition = new Vector3(x, y, 0f);
                } },
            { "press", rest => { Input.Press(KeyCode.Mouse0); s_Pressed = UnderPointer(); if (s_Pressed != null) Engine.SendMessageTo(s_Pressed, "OnPress", true); } },
            { "release", rest =>
                {
                    Input.Release(KeyCode.Mouse0);
                    if (s_Pressed != null && !s_Pressed.m_Destroyed) Engine.SendMessageTo(s_Pressed, "OnPress", false);
                    s_Pressed = null;
                } },
            { "wait", rest =>
                {
                    if (!float.TryParse(rest.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out float s)) { Print("! usage: wait SECONDS"); return; }
                    s_WaitUntil = Time.realtimeSinceStartup + s;
                } },
            { "dump", rest => Dump() },
            { "quit", rest => Application.Quit() },
        };

        // Each is asked for a component's extra text in `dump`; null = nothing.
        public static readonly List<Func<Component, string>> Describers = new List<Func<Component, string>>
        {
            c => c is Collider col && col.enabled && ToScreen(c.transform.position) is Vector3 p ? "at=" + Math.Round(p.x) + "," + Math.Round(p.y) : null,
        };

        static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
        static readonly ConcurrentQueue<string> s_Input = new ConcurrentQueue<string>();
        static float s_WaitUntil;
        static readonly object s_OutLock = new object();

        // Registers what a scene holds: Application.LoadLevel(name) / LoadLevelAdditiveAsync(name) call build.
        public static void RegisterScene(string name, Action build) { s_Scenes[name] = build; }
        internal static Action SceneBuilder(string name) { return s_Scenes.TryGetValue(name, out Action a) ? a : null; }

        internal static void Print(string line) { lock (s_OutLock) Console.Out.WriteLine(line); }

        // The first active object of that name (breadth-first over the roots), or the end of a '/'-path;
        // prints "! not found NAME" when there is none.
        public static GameObject FindTarget(string nameOrPath)
        {
            GameObject g = Engine.FindActive(nameOrPath?.Trim());
            if (g == null) Print("! not found " + nameOrPath?.Trim());
            return g;
        }
        static GameObject Target(string nameOrPath) { return FindTarget(nameOrPath); }

        // NGUI's click: OnPress(true), OnPress(false), OnClick to every MonoBehaviour on the object; an object whose
        // colliders are all disabled is not hit.
        static void Click(GameObject go)
        {
            Collider[] cols = go.GetComponents<Collider>();
            if (cols.Length > 0 && Array.TrueForAll(cols, c => !c.enabled)) { Print("! collider disabled " + go.name); return; }
            Engine.SendMessageTo(go, "OnPress", true);
            Engine.SendMessageTo(go, "OnPress", false);
            Engine.SendMessageTo(go, "OnClick", null);
        }

        // The camera's view (one world unit is half the screen height, the origin at the screen's middle) between the
        // world and the screen.
        static Vector3 ToScreen(Vector3 world) { return new Vector3(Screen.width / 2f + world.x * Screen.height / 2f, Screen.height / 2f + world.y * Screen.height / 2f, 0f); }

        // NGUI's press goes to the nearest object under the pointer that takes presses (a live collider on an object with OnPress).
        static GameObject s_Pressed;
        static GameObject UnderPointer()
        {
            Vector3 m = Input.s_MousePosition;
            Ray ray = new Ray(new Vector3((m.x - Screen.width / 2f) * 2f / Screen.height, (m.y - Screen.height / 2f) * 2f / Screen.height, -1e5f), Vector3.forward);
            Collider c = Physics.Nearest(ray, o => o.m_Components.Exists(x => x is MonoBehaviour mb && Engine.FindMethod(mb.GetType(), "OnPress", 1) != null), out float _);
            return c != null ? c.gameObject : null;
        }

        // The player leaves for another app (an Android intent) and comes back after that many seconds: every behaviour
        // gets OnApplicationFocus(false) now and OnApplicationFocus(true) on the return, as Unity sends them.
        public static void LeaveAndReturn(float seconds)
        {
            Engine.Broadcast("OnApplicationFocus", false);
            s_ReturnAt = Time.realtimeSinceStartup + seconds;
        }
        static float s_ReturnAt = -1f;

        static void Dump()
        {
            StringBuilder b = new StringBuilder();
            foreach (GameObject root in Engine.Roots()) DumpObject(root, 0, b);
            b.Append("= end dump");
            Print(b.ToString());
        }
        static void DumpObject(GameObject g, int depth, StringBuilder b)
        {
            if (!g.activeInHierarchy || (g.hideFlags & HideFlags.HideInHierarchy) != 0) return;
            b.Append(' ', depth * 2).Append(g.name);
            foreach (Component c in g.m_Components)
            {
                if (c.m_Destroyed) continue;
                foreach (Func<Component, string> d in Describers)
                {
                    string s = null;
                    try { s = d(c); } catch (Exception e) { s = "(" + e.Message + ")"; }
                    if (!string.IsNullOrEmpty(s)) b.Append(" | ").Append(s);
                }
            }
            b.Append('\n');
            foreach (Transform t in g.transform.m_Children.ToArray()) if (!t.m_Destroyed) DumpObject(t.gameObject, depth + 1, b);
        }

        static void Execute(string line)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) return;
            Print("> " + line);
            int sp = line.IndexOfAny(new[] { ' ', '\t' });
            string word = sp < 0 ? line : line.Substring(0, sp), rest = sp < 0 ? "" : line.Substring(sp + 1).Trim();
            if (!Commands.TryGetValue(word, out Action<string> handler)) { Print("! unknown command " + word); return; }
            try { handler(rest); }
            catch (Exception e) { Print("! " + word + " failed: " + e); }
        }

        static void LoadModules()
        {
            foreach (string n in new[] { "NGUI", "Plugins" })
            {
                try
                {
                    Assembly a = Assembly.Load(new AssemblyName(n));
                    RuntimeHelpers.RunModuleConstructor(a.ManifestModule.ModuleHandle);
                }
                catch (Exception) { }
            }
        }

        static string s_CommandFile;
        static bool s_Configured;

        // Reads the options (--data DIR, --commands FILE) and loads the NGUI/Plugins modules. Run does it too;
        // call it first when objects are made before Run (their Awake may already read PlayerPrefs).
        public static void Configure(string[] args)
        {
            for (int i = 0; args != null && i < args.Length; i++)
            {
                if (args[i] == "--data" && i + 1 < args.Length) Application.DataFolder = args[++i];
                else if (args[i] == "--commands" && i + 1 < args.Length) s_CommandFile = args[++i];
            }
            if (!s_Configured) LoadModules();
            s_Configured = true;
        }

        public static void Run(string[] args) { Run(args, null); }

        // Configures, builds the scene registered under firstScene (if given) and runs frames until Application.Quit.
        public static void Run(string[] args, string firstScene)
        {
            Configure(args);
            string commandFile = s_CommandFile;
            if (firstScene != null) { SceneLoader.Load(firstScene, false); SceneLoader.RunPending(); }

            Thread reader = new Thread(() =>
            {
                try
                {
                    TextReader r = commandFile != null ? new StreamReader(commandFile, Encoding.UTF8) : Console.In;
                    string l;
                    while ((l = r.ReadLine()) != null) s_Input.Enqueue(l);
                }
                catch (Exception e) { Print("! commands: " + e.Message); }
            });
            reader.IsBackground = true;
            reader.Start();

            float frameTime = 1f / 60f;
            double last = Time.realtimeSinceStartup;
            while (!Application.s_Quitting)
            {
                double start = Time.realtimeSinceStartup;
                float dt = (float)(start - last);
                last = start;
                Time.s_DeltaTime = Math.Min(Math.Max(dt, 0f), 0.3333333f);
                Time.s_Time += Time.s_DeltaTime;
                Time.s_Frame++;
                Frame();
                double spent = Time.realtimeSinceStartup - start;
                if (spent < frameTime) Thread.Sleep(TimeSpan.FromSeconds(frameTime - spent));
            }
            foreach (MonoBehaviour mb in Engine.Behaviours.ToArray())
                if (!mb.m_Destroyed && mb.m_Awoken) Engine.Call(mb, "OnApplicationQuit");
            foreach (GameObject root in Engine.Roots()) Engine.DestroyNow(root);
            Console.Out.Flush();
        }

        static void Frame()
        {
            Input.NextFrame();
            if (s_ReturnAt >= 0f && Time.realtimeSinceStartup >= s_ReturnAt) { s_ReturnAt = -1f; Engine.Broadcast("OnApplicationFocus", true); }
            Engine.RunStarts();
            if (Time.realtimeSinceStartup >= s_WaitUntil && s_Input.TryDequeue(out string line)) Execute(line);
            Physics.Step();
            Engine.Broadcast("FixedUpdate");
            Engine.Broadcast("Update");
            Engine.RunInvokes();
            Engine.RunCoroutines(false);
            Engine.Broadcast("LateUpdate");
            Engine.RunCoroutines(true);
            SceneLoader.RunPending();
            Engine.RunDestroys();
            Engine.Cleanup();
        }
    }

    // Application.LoadLevel* : done at the end of the frame; a non-additive load first destroys the roots not kept by
    // DontDestroyOnLoad; then the builder registered with Host.RegisterScene makes the scene's objects.
    internal static class SceneLoader
    {
        internal static string s_Loaded = "";
        static readonly List<KeyValuePair<string, KeyValuePair<bool, AsyncOperation>>> s_Pending = new List<KeyValuePair<string, KeyValuePair<bool, AsyncOperation>>>();

        internal static AsyncOperation Load(string name, bool additive)
        {
            AsyncOperation op = new AsyncOperation();
            s_Pending.Add(new KeyValuePair<string, KeyValuePair<bool, AsyncOperation>>(name, new KeyValuePair<bool, AsyncOperation>(additive, op)));
            return op;
        }

        internal static void RunPending()
        {
            while (s_Pending.Count > 0)
            {
                var p = s_Pending[0];
                s_Pending.RemoveAt(0);
                string name = p.Key;
                Action build = Host.SceneBuilder(name);
                if (build == null)
                    Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                else
                {
                    if (!p.Value.Key)
                        foreach (GameObject root in Engine.Roots()) if (!root.m_DontDestroy) Engine.DestroyNow(root);
                    try { build(); } catch (Exception e) { Debug.LogException(e); }
                    s_Loaded = name;
                }
                p.Value.Value.m_Done = true;
                p.Value.Value.m_Progress = 1f;
            }
        }
    }
}
