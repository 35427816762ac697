/*
 * Tracks the highest vent-system-slot quality over all cars for a task. For a task in progress,
 * Init reads that quality from GameBagManagerModel, writes it through UpdataTrueNumTask, and then
 * registers for VentSystemBestQuality events. Later events pass their iAddParam to the same call,
 * and OnFinish unregisters when _bIsRegisterEvent is set.
 */
using UnityEngine;

/// <summary>
/// 拥有一辆几品的
/// </summary>
public class TaskLogic_VentSystemBestQuality : BaseLogic_Task
{
    public TaskLogic_VentSystemBestQuality(string name) : base(name) { }

    public override bool Init(GameTask task)
    {
        if (task._eStatus != ENUM_TaskStatus.Process)
        {
            task._bIsRegisterEvent = false;
            return true;
        }
        InitTask(task);
        EventManager.RegisterEvent(eEventDefine.EventType_VentSystemBestQuality, task);
        task._bIsRegisterEvent = true;
        return true;
    }

    public override bool OnFinish(GameTask task)
    {
        if (task._bIsRegisterEvent)
        {
            EventManager.UnRegisterEvent(eEventDefine.EventType_VentSystemBestQuality, task);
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
        if (evt != eEventDefine.EventType_VentSystemBestQuality)
            return;
        TaskItemParam item = param as TaskItemParam;
        if (item == null)
            return;
        task.UpdataTrueNumTask(item.iAddParam);
    }

    private void InitTask(GameTask task)
    {
        // The quality enum is cast to int and raised by one, so a returned 0 gives 1 and a
        // returned 1 gives 2.
        int level = (int)ModelManager.GetModel<GameBagManagerModel>().GetAllCarsSlotMaxQuality(EEquip_Slot.Eslot_VentSystem) + 1;
        // The update is skipped when _iCurrent already equals the computed value.
        if (task._iCurrent != level)
        {
            task.UpdataTrueNumTask(level);
        }
    }
}
