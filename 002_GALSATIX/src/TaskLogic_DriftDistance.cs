/// <summary>
/// Accumulates drift distance. A Process-status task subscribes to EventType_DriftDistance, each
/// TaskItemParam's iAddParam goes to UpdateTask, and OnFinish unsubscribes.
/// </summary>
public class TaskLogic_DriftDistance : BaseLogic_Task
{
    public TaskLogic_DriftDistance(string name) : base(name)
    {
        
    }
    public override bool Init(GameTask task)
    {
        // Tasks not in progress get no subscription, and their flag is cleared so OnFinish stays a
        // no-op.
        if (task._eStatus != ENUM_TaskStatus.Process)
        {
            task._bIsRegisterEvent = false;
            return true;
        }
        EventManager.RegisterEvent(eEventDefine.EventType_DriftDistance, task);
        task._bIsRegisterEvent = true;
        return true;
    }

    public override bool OnFinish(GameTask task)
    {
        if (task._bIsRegisterEvent)
        {
            EventManager.UnRegisterEvent(eEventDefine.EventType_DriftDistance, task);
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
        if (evt != eEventDefine.EventType_DriftDistance)
        {
            return;
        }
        // A null or differently typed parameter is skipped; an event with iAddParam 120 passes 120
        // unchanged.
        TaskItemParam item = param as TaskItemParam;
        if (item == null)
        {
            return;
        }
        task.UpdateTask(item.iAddParam);
    }
}
