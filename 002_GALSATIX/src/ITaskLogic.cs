/// <summary>
/// Logic of a task condition, registered by name in GameLogicManager (see BaseLogic_Task).
/// </summary>
public interface ITaskLogic
{
    bool Init(GameTask task);

    bool OnFinish(GameTask task);

    bool Receive(GameTask task);

    void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param, GameTask task);

    int GetTaskInitValue(GameTask task);
}
