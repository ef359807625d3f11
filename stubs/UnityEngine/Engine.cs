// Stand-in for the Unity engine: the runtime core (object registry, lifecycle calls by name, activation, destroy,
// coroutine and Invoke scheduling). Internal; the player loop in Host.cs drives it frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> AllObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        internal static readonly List<MonoBehaviour> PendingStart = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static readonly List<InvokeEntry> Invokes = new List<InvokeEntry>();
        internal static readonly List<KeyValuePair<Object, float>> Destroys = new List<KeyValuePair<Object, float>>();

        internal sealed class InvokeEntry
        {
            public MonoBehaviour Owner; public string Method; public float Time; public float Rate;
        }

        // ---- reflection -------------------------------------------------------------------------------------
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();

        // Most derived instance method of that name (any access); paramCount -1 = any count.
        internal static MethodInfo FindMethod(Type type, string name, int paramCount)
        {
            var key = (type, name, paramCount);
            if (s_Methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Declared))
                    if (m.Name == name && !m.IsGenericMethodDefinition && (paramCount < 0 || m.GetParameters().Length == paramCount)) { found = m; break; }
                if (found != null) break;
            }
            s_Methods[key] = found;
            return found;
        }

        internal static object InvokeMethod(object target, MethodInfo m, object value)
        {
            ParameterInfo[] ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
                args[i] = i == 0 && value != null ? value : ps[i].ParameterType.IsValueType ? Activator.CreateInstance(ps[i].ParameterType) : null;
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (ArgumentException e) { Debug.LogException(e); }
            return null;
        }

        // Calls a parameterless message (Awake, Start, Update...) if the behaviour's class declares it.
        internal static object Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, 0);
            return m == null ? null : InvokeMethod(mb, m, null);
        }
        internal static void Call(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, 1);
            if (m != null) InvokeMethod(mb, m, arg);
        }

        internal static bool SendMessageTo(GameObject go, string name, object value)
        {
            bool any = false;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || c.m_Destroyed) continue;
                MethodInfo m = FindMethod(mb.GetType(), name, value != null ? 1 : 0) ?? FindMethod(mb.GetType(), name, value != null ? 0 : 1);
                if (m == null) continue;
                any = true;
                InvokeMethod(mb, m, value);
            }
            return any;
        }

        // List.Remove would use Object.Equals, under which all destroyed objects are equal (Unity's null rule).
        internal static void RemoveRef<T>(List<T> list, T item) where T : class
        {
            int i = list.FindIndex(x => ReferenceEquals(x, item));
            if (i >= 0) list.RemoveAt(i);
        }

        // ---- hierarchy --------------------------------------------------------------------------------------
        internal static List<GameObject> Subtree(GameObject go)
        {
            List<GameObject> r = new List<GameObject>();
            Stack<Transform> s = new Stack<Transform>();
            s.Push(go.transform);
            while (s.Count > 0)
            {
                Transform t = s.Pop();
                if (t.m_Destroyed) continue;
                r.Add(t.gameObject);
                for (int i = t.m_Children.Count - 1; i >= 0; i--) s.Push(t.m_Children[i]);
            }
            return r;
        }

        internal static List<GameObject> Roots()
        {
            List<GameObject> r = new List<GameObject>();
            foreach (GameObject g in AllObjects)
                if (!g.m_Destroyed && g.transform.m_Parent == null && !g.m_Asset) r.Add(g);
            return r;
        }

        // First active object of that name, breadth-first over the roots. A path ('/') is followed (direct children,
        // active ones) from the first active object named like its first part; a leading '/' starts at a root.
        internal static GameObject FindActive(string nameOrPath)
        {
            if (string.IsNullOrEmpty(nameOrPath)) return null;
            bool rooted = nameOrPath.StartsWith("/");
            string[] parts = nameOrPath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return null;
            Queue<Transform> q = new Queue<Transform>();
            foreach (GameObject r in Roots()) q.Enqueue(r.transform);
            while (q.Count > 0)
            {
                Transform t = q.Dequeue();
                if (!t.gameObject.activeInHierarchy) continue;
                if (t.gameObject.name == parts[0] && (!rooted || t.m_Parent == null))
                {
                    Transform e = t;
                    for (int i = 1; i < parts.Length && e != null; i++)
                    {
                        Transform next = null;
                        foreach (Transform c in e.m_Children)
                            if (c.gameObject.name == parts[i] && !c.m_Destroyed && c.gameObject.activeInHierarchy) { next = c; break; }
                        e = next;
                    }
                    if (e != null) return e.gameObject;
                }
                if (!rooted) foreach (Transform c in t.m_Children) q.Enqueue(c);
            }
            return null;
        }

        internal static Object FindObjectOfType(Type type)
        {
            foreach (GameObject g in AllObjects)
            {
                if (g.m_Destroyed || !g.activeInHierarchy) continue;
                if (type.IsInstanceOfType(g)) return g;
                foreach (Component c in g.m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }
        // ---- activation -------------------------------------------------------------------------------------
        internal static void Activate(MonoBehaviour mb)
        {
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Call(mb, "Awake");
            }
            if (mb.m_Enabled && !mb.m_Destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
        }

        // Runs a change that may alter activeInHierarchy below go, then sends Awake/OnEnable/OnDisable as Unity does.
        internal static void ChangeActivation(GameObject go, Action change)
        {
            List<GameObject> sub = Subtree(go);
            bool[] before = new bool[sub.Count];
            for (int i = 0; i < sub.Count; i++) before[i] = sub[i].activeInHierarchy;
            change();
            for (int i = 0; i < sub.Count; i++)
            {
                GameObject g = sub[i];
                if (g.m_Destroyed) continue;
                bool now = g.activeInHierarchy;
                if (now == before[i]) continue;
                foreach (Component c in g.m_Components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || c.m_Destroyed) continue;
                    if (now) Activate(mb);
                    else
                    {
                        if (mb.m_Awoken && mb.m_Enabled) Call(mb, "OnDisable");
                        StopCoroutines(co => co.m_Owner == mb);
                    }
                }
            }
        }

        // ---- destroy ----------------------------------------------------------------------------------------
        internal static void ScheduleDestroy(Object obj, float delay)
        {
            Destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + Math.Max(0f, delay)));
        }

        internal static void RunDestroys()
        {
            if (Destroys.Count == 0) return;
            List<Object> due = new List<Object>();
            for (int i = 0; i < Destroys.Count; i++)
                if (Destroys[i].Value <= Time.time) { due.Add(Destroys[i].Key); Destroys.RemoveAt(i); i--; }
            foreach (Object o in due) DestroyNow(o);
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed) return;
            if (obj is GameObject go)
            {
                List<GameObject> sub = Subtree(go);
                foreach (GameObject g in sub)
                    if (g.activeInHierarchy)
                        foreach (Component c in g.m_Components.ToArray())
                            if (c is MonoBehaviour mb && mb.m_Awoken && mb.m_Enabled && !mb.m_Destroyed) Call(mb, "OnDisable");
                foreach (GameObject g in sub)
                    foreach (Component c in g.m_Components.ToArray())
                        if (c is MonoBehaviour mb && mb.m_Awoken && !mb.m_Destroyed) Call(mb, "OnDestroy");
                Transform t = go.transform;
                if (t.m_Parent != null) { RemoveRef(t.m_Parent.m_Children, t); t.m_Parent = null; }
                foreach (GameObject g in sub)
                {
                    foreach (Component c in g.m_Components) Retire(c);
                    g.m_Destroyed = true;
                }
                s_Dirty = true;
            }
            else if (obj is Transform tr) DestroyNow(tr.gameObject);
            else if (obj is Component comp)
            {
                if (comp is MonoBehaviour mb)
                {
                    if (mb.m_Awoken && mb.m_Enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable");
                    if (mb.m_Awoken) Call(mb, "OnDestroy");
                }
                if (comp.gameObject != null) RemoveRef(comp.gameObject.m_Components, comp);
                Retire(comp);
                s_Dirty = true;
            }
            else obj.m_Destroyed = true;
        }

        static bool s_Dirty;
        static void Retire(Component c)
        {
            c.m_Destroyed = true;
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(co => co.m_Owner == mb);
                Invokes.RemoveAll(i => i.Owner == mb);
            }
        }

        internal static void Cleanup()
        {
            if (!s_Dirty) return;
            s_Dirty = false;
            AllObjects.RemoveAll(g => g.m_Destroyed);
            Behaviours.RemoveAll(b => b.m_Destroyed);
            PendingStart.RemoveAll(b => b.m_Destroyed);
        }

        // ---- coroutines -------------------------------------------------------------------------------------
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                // Unity reports this case as an error; here it is a warning.
                Debug.LogWarning("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { m_Owner = owner, m_MethodName = name, m_Root = routine };
            c.m_Stack.Push(routine);
            Coroutines.Add(c);
            Step(c, false);
            return c;
        }

        internal static void StopCoroutines(Predicate<Coroutine> which)
        {
            foreach (Coroutine c in Coroutines) if (!c.m_Done && which(c)) c.m_Done = true;
        }

        // Runs the coroutine until it yields something to wait for or ends.
        static void Step(Coroutine c, bool endPhase)
        {
            while (!c.m_Done)
            {
                if (c.m_Stack.Count == 0) { c.m_Done = true; return; }
                IEnumerator e = c.m_Stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); c.m_Done = true; return; }
                if (c.m_Done) return;
                if (!more) { c.m_Stack.Pop(); continue; }
                object y = e.Current;
                if (y is IEnumerator nested && !(y is YieldInstruction)) { c.m_Stack.Push(nested); continue; }
                c.m_Wait = y;
                c.m_YieldFrame = Time.frameCount;
                c.m_YieldAtEnd = endPhase;
                if (y is WaitForSeconds w) c.m_WaitUntil = Time.time + w.m_Seconds;
                return;
            }
        }

        static bool Ready(Coroutine c, bool endPhase)
        {
            object w = c.m_Wait;
            if (w is WaitForEndOfFrame) return endPhase && !(c.m_YieldFrame == Time.frameCount && c.m_YieldAtEnd);
            if (endPhase) return false;
            if (c.m_YieldFrame >= Time.frameCount) return false;
            if (w is WaitForSeconds) return Time.time >= c.m_WaitUntil;
            if (w is Coroutine other) return other.m_Done;
            if (w is WWW www) return www.isDone;
            if (w is AsyncOperation op) return op.isDone;
            // WaitForFixedUpdate also ends up here, so it resumes in the next frame's coroutine
            // pass after Update, where Unity resumes it after the physics step.
            return true;
        }

        internal static void RunCoroutines(bool endPhase)
        {
            int n = Coroutines.Count;
            for (int i = 0; i < n; i++)
            {
                Coroutine c = Coroutines[i];
                if (c.m_Done) continue;
                if (c.m_Owner.m_Destroyed) { c.m_Done = true; continue; }
                if (Ready(c, endPhase)) Step(c, endPhase);
            }
            Coroutines.RemoveAll(c => c.m_Done);
        }

        // ---- Invoke -----------------------------------------------------------------------------------------
        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float rate)
        {
            if (FindMethod(owner.GetType(), method, 0) == null)
            {
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + method + " couldn't be called.");
                return;
            }
            Invokes.Add(new InvokeEntry { Owner = owner, Method = method, Time = Time.time + delay, Rate = rate });
        }

        internal static void RunInvokes()
        {
            foreach (InvokeEntry e in Invokes.ToArray())
            {
                if (e.Time > Time.time || !Invokes.Contains(e)) continue;
                if (e.Owner.m_Destroyed) { Invokes.Remove(e); continue; }
                if (e.Rate > 0f) e.Time += e.Rate; else Invokes.Remove(e);
                Call(e.Owner, e.Method);
            }
        }

        // ---- per-frame messages -----------------------------------------------------------------------------
        internal static void RunStarts()
        {
            if (PendingStart.Count == 0) return;
            foreach (MonoBehaviour mb in PendingStart.ToArray())
            {
                if (mb.m_Destroyed) { RemoveRef(PendingStart, mb); continue; }
                if (!mb.m_Awoken || !mb.m_Enabled || !mb.gameObject.activeInHierarchy) continue;
                RemoveRef(PendingStart, mb);
                mb.m_Started = true;
                object r = Call(mb, "Start");
                if (r is IEnumerator e) StartCoroutine(mb, e, "Start");
            }
        }

        /// <summary>
        /// The player loop sends FixedUpdate through here exactly once a frame, where Unity runs it
        /// on a fixed timestep zero or more times a frame.
        /// </summary>
        internal static void Broadcast(string message, object arg = null)
        {
            foreach (MonoBehaviour mb in Behaviours.ToArray())
            {
                if (mb.m_Destroyed || !mb.m_Started || !mb.m_Enabled || !mb.gameObject.activeInHierarchy) continue;
                if (arg != null) Call(mb, message, arg);
                else if (FindMethod(mb.GetType(), message, 0) != null) Call(mb, message);
            }
        }
    }
}
