/*
 * Advances a task from PVPGetFirst events. Init registers the task with EventManager only while
 * its status is Process and records that in _bIsRegisterEvent. ProcessEvent passes each
 * TaskItemParam's iAddParam to UpdateTask, and OnFinish unregisters only if the flag is set.
 */
using UnityEngine;

/// <summary>
/// 获得第一名任务
/// </summary>
public class TaskLogic_PVPGetFirst : BaseLogic_Task
{
    public TaskLogic_PVPGetFirst(string name) : base(name) { }

    public override bool Init(GameTask task)
    {
        // A task that is not in progress gets no registration, so the flag stays false and
        // OnFinish skips the unregister.
        if (task._eStatus != ENUM_TaskStatus.Process)
        {
            task._bIsRegisterEvent = false;
            return true;
        }
        task._bIsRegisterEvent = true;
        EventManager.RegisterEvent(eEventDefine.EventType_PVPGetFirst, task);
        return true;
    }

    public override bool OnFinish(GameTask task)
    {
        if (task._bIsRegisterEvent)
        {
            task._bIsRegisterEvent = false;
            EventManager.UnRegisterEvent(eEventDefine.EventType_PVPGetFirst, task);
        }
        return true;
    }

    public override bool Receive(GameTask task)
    {
        return true;
    }

    public override void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param, GameTask task)
    {
        if (evt != eEventDefine.EventType_PVPGetFirst) return;
        // A null param, or a param of another type, changes nothing.
        TaskItemParam item = param as TaskItemParam;
        if (item != null)
        {
            task.UpdateTask(item.iAddParam);
        }
    }
}
