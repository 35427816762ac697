/// <summary>
/// Counts successful item-making results for one recipe. Init subscribes to
/// EventType_ItemMakeGameItem, and ProcessEvent passes 1 to UpdateTask only for a MarkItemParam
/// that passes every filter.
/// </summary>
public class TaskLogic_EquipAdvanced : BaseLogic_Task
{
    public TaskLogic_EquipAdvanced(string name) : base(name)
    {

    }

    public override bool Init(GameTask task)
    {
        if (task._eStatus != ENUM_TaskStatus.Process)
        {
            task._bIsRegisterEvent = false;
            return true;
        }
        EventManager.RegisterEvent(eEventDefine.EventType_ItemMakeGameItem, task);
        task._bIsRegisterEvent = true;
        return true;
    }

    public override bool OnFinish(GameTask task)
    {
        if (task._bIsRegisterEvent)
        {
            EventManager.UnRegisterEvent(eEventDefine.EventType_ItemMakeGameItem, task);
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
        if (evt != eEventDefine.EventType_ItemMakeGameItem)
        {
            return;
        }
        MarkItemParam item = param as MarkItemParam;
        if (item == null)
        {
            return;
        }
        // Failed results, an iType other than 1 and any recipe other than 700005 are all ignored;
        // each event that passes these checks adds exactly 1.
        if (item.iRetCode != EErrorCode.ErrorCode_Success)
        {
            return;
        }
        if (item.iType != 1)
        {
            return;
        }
        // TaskLogic_EquipStrengthen listens to the same event and differs only in this recipe id.
        if (item.iRecipeTableid != 700005)
        {
            return;
        }
        task.UpdateTask(1);
    }
}
