/// <summary>
/// Tracks how often the player has taken first place in main PVP. Init syncs progress to
/// PlayerAttriModel.GetPVPGetFirstTimes() through UpdataTrueNumTask, then subscribes to
/// EventType_MainPVPGetFirst. Each event's iAddParam goes to UpdateTask.
/// </summary>
public class TaskLogic_MainPVPGetFirst : BaseLogic_Task
{
    public TaskLogic_MainPVPGetFirst(string name) : base(name)
    {

    }
    public override bool Init(GameTask task)
    {
        if (task._eStatus !=ENUM_TaskStatus.Process)
        {
            task._bIsRegisterEvent = false;
            return true;
        }
        InitTask(task);
        // Here the flag is set before registering, and OnFinish likewise clears it before
        // unregistering.
        task._bIsRegisterEvent = true;
        EventManager.RegisterEvent(eEventDefine.EventType_MainPVPGetFirst, task);
        return true;
    }


    public override bool OnFinish(GameTask task)
    {
        if (task._bIsRegisterEvent)
        {
            task._bIsRegisterEvent = false;
            EventManager.UnRegisterEvent(eEventDefine.EventType_MainPVPGetFirst, task);
        }
        return true;
    }


    public override bool Receive(GameTask task)
    {
        return true;
    }


    public override void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param, GameTask task)
    {
        if (evt != eEventDefine.EventType_MainPVPGetFirst)
        {
            return;
        }
        TaskItemParam item = param as TaskItemParam;
        if (item != null)
        {
            task.UpdateTask(item.iAddParam);
        }
    }
    private void InitTask(GameTask task)
    {
        // Seeding from the player's stored total means wins before Init are counted; the call is
        // skipped when _iCurrent already matches.
        int currentNum = ModelManager.GetModel<PlayerAttriModel>().GetPVPGetFirstTimes();
        if(task._iCurrent != currentNum)
        {
            task.UpdataTrueNumTask(currentNum);
        }
    }
}
