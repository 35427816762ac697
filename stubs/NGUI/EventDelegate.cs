// Stand-in for NGUI's EventDelegate: a callback kept in a list (a button's onClick, a toggle's
// onChange...) and called when the list is executed; a one-shot callback is dropped once it ran.
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();

    Callback m_callback;
    public bool oneShot;

    public EventDelegate(Callback call)
    {
        m_callback = call;
    }

    public void Execute()
    {
        if (m_callback != null)
        {
            m_callback();
        }
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        // A copy: a callback may change the list.
        foreach (EventDelegate del in list.ToArray())
        {
            if (del != null)
            {
                // As NGUI does in a player build: a callback's error is logged and the rest run.
                try
                {
                    del.Execute();
                }
                catch (System.Exception e)
                {
                    UnityEngine.Debug.LogError(e.ToString());
                }
                if (del.oneShot)
                {
                    list.Remove(del);
                }
            }
        }
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot = false)
    {
        EventDelegate del = new EventDelegate(callback);
        del.oneShot = oneShot;
        list.Add(del);
        return del;
    }
}
