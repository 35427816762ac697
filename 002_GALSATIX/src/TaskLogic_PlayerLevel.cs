/*
 * Keeps a task in step with the player's grade. For a task in progress, Init first writes the
 * grade from PlayerAttriModel through UpdataTrueNumTask and then registers for AccountLevel
 * events. The iAddParam of those events goes to UpdataTrueNumTask, not UpdateTask, and OnFinish
 * unregisters when the flag is set.
 */
using UnityEngine;

/// <summary>
/// 玩家到达一定级别
/// </summary>
public class TaskLogic_PlayerLevel : BaseLogic_Task
{
    public TaskLogic_PlayerLevel(string name) : base(name) { }

    public override bool Init(GameTask task)
    {
        if (task._eStatus != ENUM_TaskStatus.Process)
        {
            task._bIsRegisterEvent = false;
            return true;
        }
        // Syncing before registering starts the task from the current grade instead of waiting for
        // the next event.
        InitTask(task);
        EventManager.RegisterEvent(eEventDefine.EventType_AccountLevel, task);
        task._bIsRegisterEvent = true;
        return true;
    }

    public override bool OnFinish(GameTask task)
    {
        if (task._bIsRegisterEvent)
        {
            EventManager.UnRegisterEvent(eEventDefine.EventType_AccountLevel, task);
            task._bIsRegisterEvent = false;
        }
        return true;
    }

    public override bool Receive(GameTask task)
    {
        return true;
    }

    /// <summary>
    /// Overrides the base initial value with 1.
    /// </summary>
    public override int GetTaskInitValue(GameTask task)
    {
        return 1;
    }

    public override void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param, GameTask task)
    {
        if (evt != eEventDefine.EventType_AccountLevel)
            return;
        TaskItemParam item = param as TaskItemParam;
        if (item == null)
            return;
        task.UpdataTrueNumTask(item.iAddParam);
    }

    private void InitTask(GameTask task)
    {
        var level = ModelManager.GetModel<PlayerAttriModel>().GetPlayerGrade();
        // The update is skipped when _iCurrent already equals the grade, for example 12 and 12.
        if (task._iCurrent != level)
        {
            task.UpdataTrueNumTask(level);
        }
    }
}
