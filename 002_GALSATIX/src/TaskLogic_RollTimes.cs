/// <summary>
/// 转蛋次数
/// </summary>
public class TaskLogic_RollTimes : BaseLogic_Task
{
    public TaskLogic_RollTimes(string name) : base(name) { }

    /// <summary>
    /// Registers for RollTimes events only while the task's status is Process, and records the
    /// registration in _bIsRegisterEvent.
    /// </summary>
    public override bool Init(GameTask task)
    {
        if (task._eStatus != ENUM_TaskStatus.Process)
        {
            task._bIsRegisterEvent = false;
            return true;
        }
        EventManager.RegisterEvent(eEventDefine.EventType_RollTimes, task);
        task._bIsRegisterEvent = true;
        return true;
    }

    /// <summary>
    /// Unregisters only if Init registered, then clears the flag so a repeated call does nothing.
    /// </summary>
    public override bool OnFinish(GameTask task)
    {
        if (task._bIsRegisterEvent)
        {
            EventManager.UnRegisterEvent(eEventDefine.EventType_RollTimes, task);
            task._bIsRegisterEvent = false;
        }
        return true;
    }

    /// <summary>
    /// Returns true and has no side effects.
    /// </summary>
    public override bool Receive(GameTask task)
    {
        return true;
    }

    /// <summary>
    /// Forwards iAddParam from a TaskItemParam to UpdateTask. Other event types and other payload
    /// types change nothing.
    /// </summary>
    public override void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param, GameTask task)
    {
        if (evt != eEventDefine.EventType_RollTimes)
            return;

        TaskItemParam item = param as TaskItemParam;
        if (item == null)
            return;
        task.UpdateTask(item.iAddParam);
    }
}
