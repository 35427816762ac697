/// <summary>
/// Accumulates main PVP participation. A task in Process status subscribes to
/// EventType_MainPVPJoinTimes, and each TaskItemParam's iAddParam goes to UpdateTask. Unlike
/// TaskLogic_MainPVPGetFirst, Init does not seed from stored player data, so only events after Init
/// count.
/// </summary>
public class TaskLogic_MainPVPJionTimes : BaseLogic_Task
{
    public TaskLogic_MainPVPJionTimes(string name) : base(name)
    {

    }

    public override bool Init(GameTask task)
    {
        if (task._eStatus != ENUM_TaskStatus.Process)
        {
            task._bIsRegisterEvent = false;
            return true;
        }
        // The flag is set before registering, mirroring OnFinish, which clears it first.
        task._bIsRegisterEvent = true;
        EventManager.RegisterEvent(eEventDefine.EventType_MainPVPJoinTimes, task);
        return true;
    }

    public override bool OnFinish(GameTask task)
    {
        if (task._bIsRegisterEvent)
        {
            task._bIsRegisterEvent = false;
            EventManager.UnRegisterEvent(eEventDefine.EventType_MainPVPJoinTimes, task);
        }
        return true;
    }

    public override bool Receive(GameTask task)
    {
        return true;
    }

    public override void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param, GameTask task)
    {
        if (evt != eEventDefine.EventType_MainPVPJoinTimes)
        {
            return;
        }
        TaskItemParam item = param as TaskItemParam;
        // A null or differently typed parameter is skipped.
        if (item != null)
        {
            task.UpdateTask(item.iAddParam);
        }
    }
}
