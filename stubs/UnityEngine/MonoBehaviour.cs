// Stand-in for the Unity engine: MonoBehaviour (coroutines, Invoke family by method name) and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_Started;

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Engine.FindMethod(GetType(), methodName, value == null ? 0 : 1) ?? Engine.FindMethod(GetType(), methodName, -1);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            object r = Engine.InvokeMethod(this, m, value);
            return r is IEnumerator e ? Engine.StartCoroutine(this, e, methodName) : null;
        }
        public void StopCoroutine(string methodName) { Engine.StopCoroutines(c => c.m_Owner == this && c.m_MethodName == methodName); }
        public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(c => c.m_Owner == this && c.m_Root == routine); }
        public void StopCoroutine(Coroutine routine) { if (routine != null) Engine.StopCoroutines(c => c == routine); }
        public void StopAllCoroutines() { Engine.StopCoroutines(c => c.m_Owner == this); }

        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
        /// <summary>
        /// Unlike Unity, there is no CancelInvoke() or IsInvoking() without a method name, so an
        /// owner's pending invokes can only be cancelled one name at a time.
        /// </summary>
        public void CancelInvoke(string methodName) { Engine.Invokes.RemoveAll(i => i.Owner == this && i.Method == methodName); }
        public bool IsInvoking(string methodName) { return Engine.Invokes.Exists(i => i.Owner == this && i.Method == methodName); }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal string m_MethodName;
        internal IEnumerator m_Root;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal float m_WaitUntil;
        internal int m_YieldFrame;
        internal bool m_YieldAtEnd;
        internal bool m_Done;
        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    /// <summary>
    /// Unity's AsyncOperation also has allowSceneActivation, priority and a completed event. This
    /// stub offers only isDone and progress.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        internal float m_Progress;
        internal bool m_Done;
        public bool isDone { get { return m_Done; } }
        public float progress { get { return m_Done ? 1f : m_Progress; } }
    }
}
