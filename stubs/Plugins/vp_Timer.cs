// Stand-in for the vp_Timer plug-in: callbacks run after a delay on the frame loop; a Handle can cancel one.
using System.Collections.Generic;
using UnityEngine;

public class vp_Timer : MonoBehaviour
{
    public delegate void Callback();
    public delegate void ArgCallback(object args);

    // Points at one scheduled call; reusing it for another In cancels the previous call.
    public class Handle
    {
        internal Event mEvent;

        public bool Active { get { return mEvent != null && !mEvent.cancelled && !mEvent.done; } }

        public void Cancel()
        {
            if (mEvent != null) mEvent.cancelled = true;
            mEvent = null;
        }
    }

    internal class Event
    {
        public float dueTime;
        public Callback callback;
        public ArgCallback argCallback;
        public object args;
        public bool cancelled;
        public bool done;
    }

    static readonly List<Event> s_Events = new List<Event>();
    static vp_Timer s_Runner;

    public static void In(float delay, Callback callback, Handle timerHandle = null)
    {
        Schedule(delay, new Event { callback = callback }, timerHandle);
    }

    public static void In(float delay, ArgCallback callback, object arguments, Handle timerHandle = null)
    {
        Schedule(delay, new Event { argCallback = callback, args = arguments }, timerHandle);
    }

    static void Schedule(float delay, Event ev, Handle handle)
    {
        // The timers run in the Update of a hidden object made on first use.
        if (s_Runner == null)
        {
            GameObject go = new GameObject("vp_Timer");
            go.hideFlags = HideFlags.HideInHierarchy;
            DontDestroyOnLoad(go);
            s_Runner = go.AddComponent<vp_Timer>();
        }
        ev.dueTime = Time.time + Mathf.Max(0f, delay);
        if (handle != null)
        {
            handle.Cancel();
            handle.mEvent = ev;
        }
        s_Events.Add(ev);
    }

    void Update()
    {
        float now = Time.time;
        foreach (Event ev in s_Events.ToArray())
        {
            if (ev.cancelled)
            {
                s_Events.Remove(ev);
                continue;
            }
            if (ev.dueTime > now) continue;
            s_Events.Remove(ev);
            ev.done = true;
            if (ev.callback != null) ev.callback();
            else if (ev.argCallback != null) ev.argCallback(ev.args);
        }
    }
}
