/// <summary>
/// Tracks how many cars the player owns. Init syncs progress to
/// GameBagManagerModel.GetPlayerCarCount() through UpdataTrueNumTask, then subscribes to
/// EventType_OwnCarNum. Each event's iAddParam is also passed to UpdataTrueNumTask rather than
/// UpdateTask.
/// </summary>
public class TaskLogic_OwnCarNum : BaseLogic_Task
{
    public TaskLogic_OwnCarNum(string name) : base(name)
    {
       
    }


    public override bool Init(GameTask task)
    {
        if (task._eStatus != ENUM_TaskStatus.Process)
        {
            task._bIsRegisterEvent = false;
            return true;
        }
        InitTask(task);
        EventManager.RegisterEvent(eEventDefine.EventType_OwnCarNum, task);
        task._bIsRegisterEvent = true;
        return true;
    }

    /// <summary>
    /// Unsubscribes only if Init registered the task.
    /// </summary>
    public override bool OnFinish(GameTask task)
    {
        if (task._bIsRegisterEvent)
        {
            EventManager.UnRegisterEvent(eEventDefine.EventType_OwnCarNum, task);
            task._bIsRegisterEvent = false;
        }
        return true;
    }

    public override bool Receive(GameTask task)
    {
        return true;
    }

	/// <summary>
	/// The starting value is 1 rather than the base 0.
	/// </summary>
	public override int GetTaskInitValue(GameTask task)
	{
		return 1;
	}

    public override void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param, GameTask task)
    {
        if (evt != eEventDefine.EventType_OwnCarNum)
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
		int count = ModelManager.GetModel<GameBagManagerModel>().GetPlayerCarCount();

		// Example: with 4 cars owned and _iCurrent 4 nothing is sent; with _iCurrent 3, 4 is
		// passed to UpdataTrueNumTask.
		if(count != task._iCurrent)
		{
			task.UpdataTrueNumTask(count);
		}
	}
}
