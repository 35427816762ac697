/// <summary>
/// Accumulates PVP participation. Init subscribes a Process-status task to EventType_JoinPVP,
/// ProcessEvent forwards iAddParam to UpdateTask, and OnFinish unsubscribes.
/// </summary>
public class TaskLogic_JoinPVP : BaseLogic_Task
{
    public TaskLogic_JoinPVP(string name) : base(name)
    {
        
    }
    public override bool Init(GameTask task)
    {
        // Other statuses get no subscription, and the flag is cleared for OnFinish.
        if (task._eStatus != ENUM_TaskStatus.Process)
        {
            task._bIsRegisterEvent = false;
            return true;
        }
        EventManager.RegisterEvent(eEventDefine.EventType_JoinPVP, task);
        task._bIsRegisterEvent = true;
        return true;
    }

    public override bool OnFinish(GameTask task)
    {
        if (task._bIsRegisterEvent)
        {
            EventManager.UnRegisterEvent(eEventDefine.EventType_JoinPVP, task);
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
        if (evt != eEventDefine.EventType_JoinPVP)
        {
            return;
        }
        // A null or differently typed parameter is ignored.
        TaskItemParam item = param as TaskItemParam;
        if (item == null)
        {
            return;
        }
        task.UpdateTask(item.iAddParam);
    }
}
