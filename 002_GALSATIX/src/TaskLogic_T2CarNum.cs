/*
 * Mirrors the count that GameBagManagerModel reports for quality T2 into a task. For a task in
 * Process status, Init writes that count through UpdataTrueNumTask and then registers for T2CarNum
 * events. Each event's iAddParam is applied through the same call, and OnFinish unregisters if
 * _bIsRegisterEvent is set.
 */
using UnityEngine;

/// <summary>
/// 拥有T2品质的推荐赛车的数量
/// </summary>
public class TaskLogic_T2CarNum : BaseLogic_Task
{
    public TaskLogic_T2CarNum(string name) : base(name) { }

    public override bool Init(GameTask task)
    {
        if (task._eStatus != ENUM_TaskStatus.Process)
        {
            task._bIsRegisterEvent = false;
            return true;
        }
        // Syncing first gives a task in progress the current count before any event arrives.
        InitTask(task);
        EventManager.RegisterEvent(eEventDefine.EventType_T2CarNum, task);
        task._bIsRegisterEvent = true;
        return true;
    }

    public override bool OnFinish(GameTask task)
    {
        if (task._bIsRegisterEvent)
        {
            EventManager.UnRegisterEvent(eEventDefine.EventType_T2CarNum, task);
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
        if (evt != eEventDefine.EventType_T2CarNum)
            return;
        TaskItemParam item = param as TaskItemParam;
        if (item == null)
            return;
        task.UpdataTrueNumTask(item.iAddParam);
    }

    private void InitTask(GameTask task)
    {
        var level = ModelManager.GetModel<GameBagManagerModel>().GetNumByQuality(EItem_Quality.EItem_Quality_T2);
        // Nothing is written when _iCurrent already matches, for example 2 and 2. A lower or
        // higher count is written.
        if (task._iCurrent != level)
        {
            task.UpdataTrueNumTask(level);
        }
    }
}
