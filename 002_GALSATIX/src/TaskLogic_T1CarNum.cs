/*
 * Keeps a task's value equal to the count that GameBagManagerModel reports for quality T1. For a
 * task in progress, Init writes that count through UpdataTrueNumTask before registering for
 * T1CarNum events. Each event's iAddParam is applied the same way, and OnFinish unregisters when
 * the flag is set.
 */
using UnityEngine;

/// <summary>
/// 拥有T1品质的推荐赛车的数量
/// </summary>
public class TaskLogic_T1CarNum : BaseLogic_Task
{
    public TaskLogic_T1CarNum(string name) : base(name) { }

    public override bool Init(GameTask task)
    {
        if (task._eStatus != ENUM_TaskStatus.Process)
        {
            task._bIsRegisterEvent = false;
            return true;
        }
        InitTask(task);
        EventManager.RegisterEvent(eEventDefine.EventType_T1CarNum, task);
        task._bIsRegisterEvent = true;
        return true;
    }

    public override bool OnFinish(GameTask task)
    {
        if (task._bIsRegisterEvent)
        {
            EventManager.UnRegisterEvent(eEventDefine.EventType_T1CarNum, task);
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
        // Other event types, and payloads that are not a TaskItemParam, are ignored.
        if (evt != eEventDefine.EventType_T1CarNum)
            return;
        TaskItemParam item = param as TaskItemParam;
        if (item == null)
            return;
        task.UpdataTrueNumTask(item.iAddParam);
    }

    private void InitTask(GameTask task)
    {
        var level = ModelManager.GetModel<GameBagManagerModel>().GetNumByQuality(EItem_Quality.EItem_Quality_T1);
        // A count equal to _iCurrent, for example 3 and 3, skips the update. Any difference, up or
        // down, is written.
        if (task._iCurrent != level)
        {
            task.UpdataTrueNumTask(level);
        }
    }
}
