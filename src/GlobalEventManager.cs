/*
 * Dispatches events through a fixed array of multicast delegates indexed by event ID.
 * SubscribeEvent and UnSubscribeEvent add or remove a handler in that slot, SetEvent invokes every
 * handler in it, and OnDestroy clears all slots.
 */
using UnityEngine;

/// <summary>
/// EventElement is a struct, so the manager changes it through array element access, which edits
/// the stored element. Copying it to a local first would change only the copy.
/// </summary>
public struct EventElement
{
    public event EventNotify mEvent;

    public void SetEvent(int iEventID, object args) {
        if (mEvent != null)
        {
            mEvent(iEventID, args);
        }
    }

    public void Release() {
        if (mEvent != null)
        {
            mEvent = null;
        }
    }
}

public class GlobalEventManager : LMMonoSignleton<GlobalEventManager>
{
    /// <summary>
    /// One slot per id below EVENT_GLOBAL_END, so event IDs must be 0 to 11. Any other ID throws
    /// IndexOutOfRangeException.
    /// </summary>
    private EventElement[] mEventServerArray = new EventElement[(int)GlobalEventDef.EVENT_GLOBAL_END];
    
    public GlobalEventManager()
    { }

    public GlobalEventManager SubscribeEvent(int iEventID, EventNotify fun)
    {
        mEventServerArray[iEventID].mEvent += fun;
        return this;
    }

    public GlobalEventManager UnSubscribeEvent(int iEventID, EventNotify fun)
    {
        mEventServerArray[iEventID].mEvent -= fun;
        return this;
    }

    public void SetEvent(int iEventID, object args)
    {
        mEventServerArray[iEventID].SetEvent(iEventID, args);
    }

    public void OnDestroy()
    {
        for(int i = 0; i < mEventServerArray.Length; ++i)
        {
            mEventServerArray[i].Release();
        }
    }
}
