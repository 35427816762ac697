/// <summary>
/// Tracks the highest N2O quality across all cars. Init derives the value from GameBagManagerModel
/// for ESlot_N2O and syncs it through UpdataTrueNumTask, then subscribes to
/// EventTyep_N2O2BestQuality. Each event's iAddParam also goes to UpdataTrueNumTask.
/// </summary>
public class TaskLogic_N2O2BestQuality : BaseLogic_Task
{
    public TaskLogic_N2O2BestQuality(string name)
        : base(name)
    {

    }
    public override bool Init(GameTask task)
    {
        if (task._eStatus != ENUM_TaskStatus.Process)
        {
            task._bIsRegisterEvent = false;
            return true;
        }
        // Seeding comes before subscribing, so gear owned before Init is reflected.
        InitTask(task);
        EventManager.RegisterEvent(eEventDefine.EventTyep_N2O2BestQuality, task);
        task._bIsRegisterEvent = true;
        return true;
    }

    public override bool OnFinish(GameTask task)
    {
        if (task._bIsRegisterEvent)
        {
            EventManager.UnRegisterEvent(eEventDefine.EventTyep_N2O2BestQuality, task);
            task._bIsRegisterEvent = false;
        }
        return true;
    }
    /// <summary>
    /// The starting value is 1 rather than the base 0.
    /// </summary>
    public override int GetTaskInitValue(GameTask task)
    {
        return 1;
    }
    public override bool Receive(GameTask task)
    {
        return true;
    }

    public override void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param, GameTask task)
    {
        if (evt != eEventDefine.EventTyep_N2O2BestQuality)
        {
            return;
        }
        TaskItemParam item = param as TaskItemParam;
        if (item == null)
        {
            return;
        }
        task.UpdataTrueNumTask(item.iAddParam);
    }

    private void InitTask(GameTask task)
    {
        EItem_Quality quality = ModelManager.GetModel<GameBagManagerModel>().GetAllCarsSlotMaxQuality(EEquip_Slot.ESlot_N2O);
        // Example: a maximum of enum value 2 gives 3.
        int allCount = (int)quality + 1;
        // No update is sent when _iCurrent already equals that number.
        if (task._iCurrent != allCount)
        {
            task.UpdataTrueNumTask(allCount);
        }
    }
}
