/// <summary>
/// Marks progress when the level named by _iLevelTableId is reached. Init seeds from the current
/// level state and then subscribes to EventType_ChapterLevel. Each matching event passes 1 to
/// UpdateTask.
/// </summary>
public class TaskLogic_ChapterLevel : BaseLogic_Task
{
    public TaskLogic_ChapterLevel(string name) : base(name)
    {
        
    }
    public override bool Init(GameTask task)
    {
        if (task._eStatus != ENUM_TaskStatus.Process)
        {
            task._bIsRegisterEvent = false;
            return true;
        }
        // Seeding runs before subscribing, so a level that is already open counts even if no event
        // ever arrives.
        InitTask(task);
        EventManager.RegisterEvent(eEventDefine.EventType_ChapterLevel, task);
        task._bIsRegisterEvent = true;
        return true;
    }

    public override bool OnFinish(GameTask task)
    {
        if (task._bIsRegisterEvent)
        {
            EventManager.UnRegisterEvent(eEventDefine.EventType_ChapterLevel, task);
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
        if (evt != eEventDefine.EventType_ChapterLevel)
        {
            return;
        }
        TaskItemParam item = param as TaskItemParam;
        if (item == null)
        {
            return;
        }
        // Only the task's own level counts; for example, id 2003 against _iLevelTableId 2004 does
        // nothing.
        if (item.iAddParam == task._tableData._iLevelTableId)
        {
            task.UpdateTask(1);
        }
    }
	/// <summary>
	/// Passes 1 to UpdateTask when the level exists and is not UnOpen; a missing model or level
	/// leaves progress as is.
	/// </summary>
	private void InitTask(GameTask task)
	{
		LevelManagerModel lvmodel = ModelManager.GetModel<LevelManagerModel>();
		if(lvmodel != null)
		{
			GameLevel level = lvmodel.GetGameLevelByTableId(task._tableData._iLevelTableId);
			if(level != null && level._eLevelStatus != ENUM_LevelStatus.UnOpen)
			{
				task.UpdateTask(1);
			}
		}
	}
}
