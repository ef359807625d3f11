// Stand-in for NGUI's EventDelegate: a list entry that runs a callback; Set/Add/Execute on a List<EventDelegate>.
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();

    Callback mCallback;

    // Runs this delegate once it has finished (Add(list, cb, true)).
    public bool oneShot;

    public EventDelegate() { }

    public EventDelegate(Callback call) { Set(call); }

    public bool isValid { get { return mCallback != null; } }

    public void Set(Callback call) { mCallback = call; }

    public bool Execute()
    {
        if (mCallback == null) return false;
        mCallback();
        return true;
    }

    public override bool Equals(object obj)
    {
        if (obj is Callback cb) return Equals(mCallback, cb);
        if (obj is EventDelegate d) return Equals(mCallback, d.mCallback);
        return false;
    }

    public override int GetHashCode() { return mCallback != null ? mCallback.GetHashCode() : 0; }

    // Runs every delegate of the list (a copy, so a callback may change the list); one-shot ones are removed.
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null || list.Count == 0) return;
        foreach (EventDelegate del in list.ToArray())
        {
            if (del == null) continue;
            if (del.oneShot) list.Remove(del);
            del.Execute();
        }
    }

    public static bool IsValid(List<EventDelegate> list)
    {
        if (list == null) return false;
        foreach (EventDelegate del in list) if (del != null && del.isValid) return true;
        return false;
    }

    // Replaces the list's content with the one callback.
    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return null;
        EventDelegate del = new EventDelegate(callback);
        list.Clear();
        list.Add(del);
        return del;
    }

    public static void Set(List<EventDelegate> list, EventDelegate del)
    {
        if (list == null) return;
        list.Clear();
        list.Add(del);
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }

    // Adds the callback unless the list already holds it.
    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        if (list == null) return null;
        foreach (EventDelegate d in list)
            if (d != null && d.Equals(callback)) return d;
        EventDelegate del = new EventDelegate(callback);
        del.oneShot = oneShot;
        list.Add(del);
        return del;
    }

    public static void Add(List<EventDelegate> list, EventDelegate ev)
    {
        if (list == null || ev == null) return;
        foreach (EventDelegate d in list)
            if (d != null && d.Equals(ev)) return;
        list.Add(ev);
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return false;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != null && list[i].Equals(callback))
            {
                list.RemoveAt(i);
                return true;
            }
        }
        return false;
    }
}
