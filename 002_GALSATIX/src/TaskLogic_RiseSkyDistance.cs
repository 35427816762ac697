/*
 * Accumulates RiseSkyDistance events into a task. While the task's status is Process it is
 * registered with EventManager, and each event's TaskItemParam amount goes to UpdateTask. OnFinish
 * unregisters the task only when _bIsRegisterEvent shows that Init registered it.
 */
using UnityEngine;

/// <summary>
/// 升天累计距离
/// </summary>
public class TaskLogic_RiseSkyDistance : BaseLogic_Task
{
    public TaskLogic_RiseSkyDistance(string name) : base(name) { }

    public override bool Init(GameTask task)
    {
        // Only tasks in progress are registered. Other tasks return true with the flag cleared.
        if (task._eStatus != ENUM_TaskStatus.Process)
        {
            task._bIsRegisterEvent = false;
            return true;
        }
        EventManager.RegisterEvent(eEventDefine.EventType_RiseSkyDistance, task);
        task._bIsRegisterEvent = true;
        return true;
    }

    public override bool OnFinish(GameTask task)
    {
        if (task._bIsRegisterEvent)
        {
            EventManager.UnRegisterEvent(eEventDefine.EventType_RiseSkyDistance, task);
            task._bIsRegisterEvent = false;
        }
        return true;
    }

    public override bool Receive(GameTask task)
    {
        return true;
    }

    public override void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param, GameTask task)
    {
        if (evt != eEventDefine.EventType_RiseSkyDistance)
            return;
        // A payload that is not a TaskItemParam, or is null, is ignored.
        TaskItemParam item = param as TaskItemParam;
        if (item == null)
            return;
        task.UpdateTask(item.iAddParam);
    }
}
