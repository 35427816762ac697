/// <summary>
/// 通关BOSS 挑战数
/// </summary>
public class TaskLogic_PassImportantLevel : BaseLogic_Task
{
    public TaskLogic_PassImportantLevel(string name) : base(name) { }

    /// <summary>
    /// Registers for PassImportantLevel events only for tasks in Process status. Any other status
    /// leaves the flag false and adds no registration.
    /// </summary>
    public override bool Init(GameTask task)
    {
        if (task._eStatus != ENUM_TaskStatus.Process)
        {
            task._bIsRegisterEvent = false;
            return true;
        }
        EventManager.RegisterEvent(eEventDefine.EventType_PassImportantLevel, task);
        task._bIsRegisterEvent = true;
        return true;
    }

    /// <summary>
    /// Removes the registration only if Init added one, which keeps EventManager and the flag in
    /// step.
    /// </summary>
    public override bool OnFinish(GameTask task)
    {
        if (task._bIsRegisterEvent)
        {
            EventManager.UnRegisterEvent(eEventDefine.EventType_PassImportantLevel, task);
            task._bIsRegisterEvent = false;
        }
        return true;
    }

    public override bool Receive(GameTask task)
    {
        return true;
    }

    /// <summary>
    /// Each matching event advances the task by exactly 1. The param is never read, so a null or
    /// unexpected payload still counts.
    /// </summary>
    public override void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param, GameTask task)
    {
        if (evt != eEventDefine.EventType_PassImportantLevel)
            return;
        task.UpdateTask(1);
    }
}
