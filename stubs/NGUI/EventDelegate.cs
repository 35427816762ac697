// Stand-in for NGUI's EventDelegate: a callback kept in a list (a button's onClick, a toggle's
// onChange...) and called when the list is executed.
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();

    Callback m_callback;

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
                del.Execute();
            }
        }
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        EventDelegate del = new EventDelegate(callback);
        list.Add(del);
        return del;
    }
}
