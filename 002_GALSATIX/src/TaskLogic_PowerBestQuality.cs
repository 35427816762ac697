/*
 * Tracks the highest drivetrain quality over all cars for a task. For a task in progress, Init
 * reads that quality from GameBagManagerModel, writes it through UpdataTrueNumTask, and then
 * registers for PowerBestQuality events. Each event's iAddParam is applied through
 * UpdataTrueNumTask in the same way, and OnFinish unregisters when _bIsRegisterEvent is set.
 */
using UnityEngine;

/// <summary>
/// 拥有一辆几品的动力系统
/// </summary>
public class TaskLogic_PowerBestQuality : BaseLogic_Task
{
    public TaskLogic_PowerBestQuality(string name) : base(name) { }

    public override bool Init(GameTask task)
    {
        if (task._eStatus != ENUM_TaskStatus.Process)
        {
            task._bIsRegisterEvent = false;
            return true;
        }
        InitTask(task);
        EventManager.RegisterEvent(eEventDefine.EventType_PowerBestQuality, task);
        task._bIsRegisterEvent = true;
        return true;
    }

    public override bool OnFinish(GameTask task)
    {
        if (task._bIsRegisterEvent)
        {
            EventManager.UnRegisterEvent(eEventDefine.EventType_PowerBestQuality, task);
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
        if (evt != eEventDefine.EventType_PowerBestQuality)
            return;
        TaskItemParam item = param as TaskItemParam;
        if (item == null)
            return;
        task.UpdataTrueNumTask(item.iAddParam);
    }

    private void InitTask(GameTask task)
    {
        // The enum quality is cast to int and raised by one, so a returned 0 becomes 1 and a
        // returned 3 becomes 4.
        int level = (int) ModelManager.GetModel<GameBagManagerModel>().GetAllCarsSlotMaxQuality(EEquip_Slot.Eslot_Drivetrain) + 1;
        // The update is skipped when _iCurrent already holds this value.
        if (task._iCurrent != level)
        {
            task.UpdataTrueNumTask(level);
        }
    }
}
