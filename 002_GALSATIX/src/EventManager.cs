using System.Collections.Generic;

/// <summary>
/// 事件管理: dispatches game events by id to every processor registered for that id.
/// SendEvent delivers at once, in registration order; PostEvent keeps the event for Update, which
/// GameInit calls on the next frame. A processor registered during a delivery gets the next event;
/// one unregistered during it gets no more.
/// </summary>
public static class EventManager
{
    /// <summary>
    /// 事件参数
    /// </summary>
    public interface EventParamInterface
    {
    }

    /// <summary>
    /// 事件处理者
    /// </summary>
    public interface EventProcessInterface
    {
        void ProcessEvent(eEventDefine evt, EventParamInterface param);
    }

    /// <summary>
    /// Event payload carrying the items a container or a draw gave.
    /// </summary>
    public class EventParamWithItem : EventParamInterface
    {
        public List<AddItemInfo> itemInfo;

        public EventParamWithItem(List<AddItemInfo> items)
        {
            itemInfo = items;
        }
    }

    /// <summary>
    /// Event payload with a table of named values.
    /// </summary>
    public class HashtableParams : EventParamInterface
    {
    }

    private static Dictionary<eEventDefine, List<EventProcessInterface>> _processors = new Dictionary<eEventDefine, List<EventProcessInterface>>();

    /// <summary>
    /// A processor registered twice for one id is kept once.
    /// </summary>
    public static void RegisterEvent(eEventDefine evt, EventProcessInterface processor)
    {
        if (processor == null)
        {
            return;
        }
        List<EventProcessInterface> list;
        if (!_processors.TryGetValue(evt, out list))
        {
            list = new List<EventProcessInterface>();
            _processors.Add(evt, list);
        }
        if (!list.Contains(processor))
        {
            list.Add(processor);
        }
    }

    public static void UnRegisterEvent(eEventDefine evt, EventProcessInterface processor)
    {
        List<EventProcessInterface> list;
        if (_processors.TryGetValue(evt, out list))
        {
            list.Remove(processor);
        }
    }

    private struct PostedEvent
    {
        public eEventDefine evt;
        public EventParamInterface param;
    }

    private static List<PostedEvent> _posted = new List<PostedEvent>();

    /// <summary>
    /// Keeps the event for the next Update, which delivers it to the processors registered then.
    /// </summary>
    public static void PostEvent(eEventDefine evt, EventParamInterface param = null)
    {
        _posted.Add(new PostedEvent { evt = evt, param = param });
    }

    /// <summary>
    /// Delivers the events posted before this call, in their order; those posted during it wait
    /// for the next.
    /// </summary>
    public static void Update()
    {
        if (_posted.Count == 0)
        {
            return;
        }
        List<PostedEvent> posted = _posted;
        _posted = new List<PostedEvent>();
        for (int i = 0; i < posted.Count; i++)
        {
            SendEvent(posted[i].evt, posted[i].param);
        }
    }

    /// <summary>
    /// Delivers the event to each processor registered for it, before returning.
    /// </summary>
    public static void SendEvent(eEventDefine evt, EventParamInterface param = null)
    {
        List<EventProcessInterface> list;
        if (!_processors.TryGetValue(evt, out list) || list.Count == 0)
        {
            return;
        }
        EventProcessInterface[] snapshot = list.ToArray();
        for (int i = 0; i < snapshot.Length; i++)
        {
            // Skips a processor that an earlier one unregistered during this delivery.
            if (!list.Contains(snapshot[i]))
            {
                continue;
            }
            snapshot[i].ProcessEvent(evt, param);
        }
    }
}
