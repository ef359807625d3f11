using System;
using System.Collections.Generic;

/// <summary>
/// One global event table: Set(id, handler) registers the handler of an event id (a later Set
/// replaces it), Excute(id, sender, args) calls it. NetZServer passes the new wallet as the sender
/// (a string) with NoticeChangeTreasure.
/// </summary>
public class EventManager
{
    static EventManager myInstance;
    public static EventManager Instance
    {
        get
        {
            if (myInstance == null)
            {
                myInstance = new EventManager();
            }
            return myInstance;
        }
    }

    Dictionary<uint, EventHandler> dicEvents = new Dictionary<uint, EventHandler>();

    public void Set(uint eventID, EventHandler handler)
    {
        dicEvents[eventID] = handler;
    }

    public void Excute(uint eventID, object sender = null, EventArgs e = null)
    {
        EventHandler handler;
        if (!dicEvents.TryGetValue(eventID, out handler) || handler == null)
        {
            return;
        }
        // The handler of a destroyed game object is dropped.
        UnityEngine.Object target = handler.Target as UnityEngine.Object;
        if (handler.Target is UnityEngine.Object && target == null)
        {
            dicEvents.Remove(eventID);
            return;
        }
        handler(sender, e);
    }
}
