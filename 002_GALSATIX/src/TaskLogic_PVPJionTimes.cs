/*
 * Feeds PVPJoinTimes events into a task. Init registers the task with EventManager only when its
 * status is Process and sets _bIsRegisterEvent to match. ProcessEvent forwards each
 * TaskItemParam's iAddParam to UpdateTask, and OnFinish unregisters only when the flag shows a
 * registration was made.
 */
using UnityEngine;

/// <summary>
/// PVP挑战次数
/// </summary>
public class TaskLogic_PVPJionTimes : BaseLogic_Task
{
    public TaskLogic_PVPJionTimes(string name) : base(name) { }

    public override bool Init(GameTask task)
    {
        if (task._eStatus != ENUM_TaskStatus.Process)
        {
            task._bIsRegisterEvent = false;
            return true;
        }
        EventManager.RegisterEvent(eEventDefine.EventType_PVPJoinTimes, task);
        task._bIsRegisterEvent = true;
        return true;
    }

    public override bool OnFinish(GameTask task)
    {
        // The flag check means a task that was never registered, or a second OnFinish, does not
        // call UnRegisterEvent.
        if (task._bIsRegisterEvent)
        {
            EventManager.UnRegisterEvent(eEventDefine.EventType_PVPJoinTimes, task);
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
        if (evt != eEventDefine.EventType_PVPJoinTimes)
            return;
        // A null payload, or a payload that is not a TaskItemParam, is ignored.
        TaskItemParam item = param as TaskItemParam;
        if (item != null)
        {
            task.UpdateTask(item.iAddParam);
        }
    }
}
