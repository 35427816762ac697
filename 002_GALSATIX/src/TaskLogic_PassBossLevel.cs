/// <summary>
/// 通关BOSS关卡数
/// </summary>
public class TaskLogic_PassBossLevel : BaseLogic_Task
{
    public TaskLogic_PassBossLevel(string name) : base(name) { }

    /// <summary>
    /// Registers for PassBossLevel events only while the status is Process, and sets
    /// _bIsRegisterEvent to match so OnFinish knows whether to unregister.
    /// </summary>
    public override bool Init(GameTask task)
    {
        if (task._eStatus != ENUM_TaskStatus.Process)
        {
            task._bIsRegisterEvent = false;
            return true;
        }
        EventManager.RegisterEvent(eEventDefine.EventType_PassBossLevel, task);
        task._bIsRegisterEvent = true;
        return true;
    }

    /// <summary>
    /// Unregisters only when Init registered, then clears the flag so a repeated call does nothing.
    /// </summary>
    public override bool OnFinish(GameTask task)
    {
        if (task._bIsRegisterEvent)
        {
            EventManager.UnRegisterEvent(eEventDefine.EventType_PassBossLevel, task);
            task._bIsRegisterEvent = false;
        }
        return true;
    }

    public override bool Receive(GameTask task)
    {
        return true;
    }

    /// <summary>
    /// Adds the event's iAddParam through UpdateTask. Other event types, and payloads that are not
    /// a TaskItemParam, are dropped.
    /// </summary>
    public override void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param, GameTask task)
    {
        if (evt != eEventDefine.EventType_PassBossLevel)
            return;
        TaskItemParam item = param as TaskItemParam;
        if (item == null)
            return;
        task.UpdateTask(item.iAddParam);
    }
}
