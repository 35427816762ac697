/// <summary>
/// A task record kept in the Task database module, with TaskId, TaskGoal and TaskStatus fields
/// mirrored by _tableData, _iCurrent and _eStatus. It is filled either from stored data, where
/// InitDBData reads the fields, or from a server message through CreateDB. Both paths look up the
/// template in TableInit.TaskData and run the template's logic Init. Progress changes arrive
/// locally through UpdateTask and UpdataTrueNumTask or from the server through OnUpdateTask, and
/// each path writes back with InjectDBData and SaveData. Events are passed to the template's logic
/// together with this task.
/// </summary>
public class GameTask : DBObject, EventManager.EventProcessInterface
{
    private TaskManagerModel _taskModel;
    private TaskManagerControl _taskControl;

    public GameTask()
    {
        _taskModel = ModelManager.GetModel<TaskManagerModel>();
        _taskControl = ControlManager.GetControl<TaskManagerControl>();
    }
    public override EModuleDB_Type GetDBType()
    {
        return EModuleDB_Type.Task;
    }
    public override bool InitDBData()
    {
        // The template is found from the stored TaskId. Without one the load fails and the logic
        // object is never initialised.
        int iTaskId = GetDataI("TaskId");
        _iCurrent = GetDataI("TaskGoal");
        _eStatus = (ENUM_TaskStatus)GetDataI("TaskStatus");
        _tableData = TableInit.TaskData[iTaskId];
        if (_tableData == null)
        {
            CAppLogPrint.InfoFormat("当前任务模板数据不存在 {0}：", iTaskId);
            return false;
        }
        if (_tableData._Ilogic != null)
        {
            _tableData._Ilogic.Init(this);
        }
        return true;
    }

    public override bool InjectDBData()
    {
        if (_tableData == null)
            return false;
        UpdateData("TaskId", _tableData._iTaskId);
        UpdateData("TaskGoal", _iCurrent);
        UpdateData("TaskStatus", (int)_eStatus);
        return true;
    }
    public bool LoadFromDB(int iTaskId)
    {
        if (!LoaderDBData((ulong)iTaskId))
        {
            return false;
        }
        // A task already in Received state reports failure here, even though its fields were
        // loaded.
        if (_eStatus == ENUM_TaskStatus.Received)
        {
            return false;
        }

        // Only Finish and Process tasks are reported through DCTask_Info. Daily tasks go as
        // DC_Daily and every other type as DC_MainLine.
        if (_eStatus == ENUM_TaskStatus.Finish || _eStatus == ENUM_TaskStatus.Process)
        {
            DCTaskType taskType =  _tableData._ETaskType == ETaskType.Daily ? DCTaskType.DC_Daily : DCTaskType.DC_MainLine;
            _taskControl.DCTask_Info(this, taskType);
        }

        return true;
    }
    public bool CreateDB(RecvMessage message)
    {
        int nTaskId = message.GetDataI("Id");
        var tableData = TableInit.TaskData[nTaskId];
        if (tableData == null)
        {
            CAppLogPrint.ErrorFormat("当前任务id在表中找不到相应任务");
            return false;
        }

        _tableData = tableData;
        
        // A missing TaskGoal keeps _iCurrent as it is, which is 0 on a fresh object. A missing
        // TaskStatus defaults to Process.
        if (message.ContainsKey("TaskGoal"))
        {
            _iCurrent = message.GetDataI("TaskGoal");
        }
        if (message.ContainsKey("TaskStatus"))
        {
            _eStatus =(ENUM_TaskStatus)message.GetDataI("TaskStatus");
        }
        else
        {
            _eStatus = ENUM_TaskStatus.Process;
        }

        // The database record is created only after the fields are set, and the template logic
        // runs Init after that, so a failed create leaves the logic uninitialised.
        if (!CreateDBData((ulong)tableData._iTaskId))
        {
            return false;
        }
        if (_tableData._Ilogic != null)
        {
            _tableData._Ilogic.Init(this);
        }

        DCTaskType taskType = _tableData._ETaskType == ETaskType.Daily ? DCTaskType.DC_Daily : DCTaskType.DC_MainLine;
        _taskControl.DCTask_Info(this, taskType);

        return true;
    }

    public Table_TaskData _tableData { get; private set; }
    public int _iCurrent { get; private set; }
    public ENUM_TaskStatus _eStatus { get; private set; }
    public bool _bIsRegisterEvent { get; set; }

    public int GetTaskId()
    {
        return _tableData != null ? _tableData._iTaskId : 0;
    }
    /// <summary>
    /// Resets the task locally only; nothing is written to the database here.
    /// </summary>
    public void ResetZero()
    {
        _iCurrent = 0;
        _eStatus = ENUM_TaskStatus.Process;
    }
    public ETaskType GetTaskType()
    {
        // ETaskType.Max is returned when no template is bound.
        return _tableData != null ? (ETaskType)_tableData._ETaskType : ETaskType.Max;
    }

    public EErrorCode SubmitTaskFromWeb()
    {
        // Status starts as Received. Daily and Container tasks go to Reset instead, while
        // LevelMain and all other types stay Received. Only TaskStatus is updated, and this method
        // makes no SaveData call.
        _eStatus = ENUM_TaskStatus.Received;
        if (_tableData._ETaskType == ETaskType.Daily || _tableData._ETaskType == ETaskType.Container)   // 日常任务,领取后重置
        {
            _eStatus = ENUM_TaskStatus.Reset;
        }
        else if (_tableData._ETaskType == ETaskType.LevelMain)  // 等级任务领取过置为已领取状态
        {
            _eStatus = ENUM_TaskStatus.Received;
        }
        UpdateData("TaskStatus", (int)_eStatus);
        return EErrorCode.ErrorCode_Success;
    }
    private EFuncOpen GetFuncTypeByTaskType(ETaskType taskType)
    {
        switch (taskType)
        {
            case ETaskType.Main:
                return EFuncOpen.Task;
            case ETaskType.Daily:
                return EFuncOpen.DailyTask;
            case ETaskType.Container:
                return EFuncOpen.ContainerReward;
            case ETaskType.LevelMain:
                return EFuncOpen.TaskLevelMain;
            case ETaskType.Max:
                return EFuncOpen.TotalTask;
            // Unmapped task types fall back to the overall task function.
            default:
                return EFuncOpen.TotalTask;
        }
    }

    public void OnUpdateTask(RecvMessage mes)
    {
        if (mes.ContainsKey("TaskGoal"))
        {
            _iCurrent = mes.GetDataI("TaskGoal");
        }

        if (mes.ContainsKey("TaskStatus"))
        {
            _eStatus = (ENUM_TaskStatus)mes.GetDataI("TaskStatus");
        }
        // Only fields present in the message change. The record is then written back and saved
        // before any UI work.
        InjectDBData();
        SaveData();

        if (mes.ContainsKey("TaskStatus"))
        {
            // Container tasks sort with true and all other types with false.
            if (_tableData._ETaskType == ETaskType.Container)
            {
                _taskModel.TaskSort(true);
            }
            else
            {
                _taskModel.TaskSort(false);
            }

            // The popup is suppressed, with one log line per reason, when the overall task
            // function or this type's function is not open, or when a guide is running.
            if (_eStatus == ENUM_TaskStatus.Finish)
            {
             

                //当领取完任务推出后，收到此协议会弹出完成某个任务的提示
                //这个提示框不能在引导状态弹出，如果当前处于引导状态，不弹出提示框，
                //然后再恢复引导状态，又因为数据是保存在任务数据类内部的
                //任务进度正常，但完成任务的提示框没有弹出，需判断状态，如果引导结束后直接弹出一次提示框
                if (!GlobalUI.CheckIsFuncOpen(EFuncOpen.TotalTask, false)
                    || !GlobalUI.CheckIsFuncOpen(GetFuncTypeByTaskType(GetTaskType()), false) || GuideStatic.IsGuiding())
                {


                    if (!GlobalUI.CheckIsFuncOpen(EFuncOpen.TotalTask, false))
                        CAppLogPrint.InfoFormat("<color=yellow>{0} NotOpen : Don't open FinishMsg!</color>", EFuncOpen.TotalTask);

                    if (!GlobalUI.CheckIsFuncOpen(GetFuncTypeByTaskType(GetTaskType()), false))
                        CAppLogPrint.InfoFormat("<color=yellow>{0} NotOpen : Don't open FinishMsg!</color>", GetFuncTypeByTaskType(GetTaskType()));

                    if (GuideStatic.IsGuiding())
                        CAppLogPrint.InfoFormat("<color=yellow>{0} : Don't open FinishMsg!</color>", "IsGuiding");
                    return;
                }
                // Only templates with a positive promptCondition queue a finish notice. Nothing is
                // queued while UITaskPanel is the current panel.
                if (_tableData.promptCondition > 0)
                {
                    // With the task panel open, the task is not queued.
                    if (Singleton<GUIManager>.Instance.GetCurPanel() is UITaskPanel )
                    { 
                        return;
                    }
                    _taskModel.AddFinish(_tableData);

                    // Outside the hall scene the task is queued but no popup is shown here.
                    if (Singleton<SceneManager>.Instance.InHallScene)
                    {
                        //主界面特殊处理
                        //在轮盘界面玩家台面上车的引导只有一个轮盘任务，
                        //因为开启轮盘要完成向导任务就可以，所以向导任务比台面车任务先完成，
                        //因为正确的流程应该是台面上车后才出现轮盘及台面世界，所以如果先显示这个任务完成的提示信息框，就不正确了。
                        if (Singleton<GUIManager>.Instance.GetCurPanel() is UIWharfDetails)
                        {
                            return;
                        }

                        if (Singleton<GUIManager>.Instance.GetCurPanel() is UICarComPoundPanelPop)
                        {
                            return;
                        }

                        if (Singleton<GUIManager>.Instance.GetCurPanel() is UIEquipStrengthenPanel)
                        {
                            UIEquipStrengthenPanel p = Singleton<GUIManager>.Instance.GetCurPanel() as UIEquipStrengthenPanel;

                            if (p.eViewStatus == EViewStatus.Advanced)
                                return;
                        }
                        //大厅界面不要弹出任务完成3D特效框，因为在进入界面的时候会主动刷新，这是会弹一次
                        // (当前时序)恢复状态->开新界面(1.赛道界面关闭，正常门口 2.大厅界面进入)，
                        // 推出任务HTTP协议，领取完成任务-任务完成-这时3D框会出现(当前时序)
                        // 如果不加界面判断，此处会弹出完成界面并且不会主动关闭
                        // 等开新界面(除BattleReady，GarageScene外会出现空白界面)会再刷新一次任务信息(恢复状态)，
                        // 完成任务的3D框此时也会弹一次

                        UITaskPanel m_pUITaskPanel = Singleton<GUIManager>.Instance.GetPanel<UITaskPanel>();
                        // A loaded task panel is refreshed first. If it then shows its Reward
                        // state, the popup is skipped.
                        if (m_pUITaskPanel != null && m_pUITaskPanel.IsInitDont)     //当前车库界面绑定的任务界面未加载时判断
                        {
                            m_pUITaskPanel.Refresh();
                            if (m_pUITaskPanel.panelState == ETaskPanelState.Reward)
                            {
                                return;
                            }
                        }
                        // The check uses the first queued finished task, which can differ from
                        // this one. A queued entry whose promptCondition is Task_Finish_Condition
                        // gets no popup here.
                        Table_TaskData tableData = _taskModel.GetFinishTaskByIndex(0);
                        if (tableData == null) return;

                        if(tableData.promptCondition == (int)E_TaskFinishPromptCondition.Task_Finish_Condition)
                        {
                            return;
                        }

                        UITaskFinishMsg pMsg = Singleton<GUIManager>.Instance.GetPanel<UITaskFinishMsg>();
                        // The popup opens only when it is not already visible, so repeated
                        // finishes do not open it twice.
                        if (pMsg == null || pMsg.gameObject.activeSelf == false)
                        {
                            Singleton<GUIManager>.Instance.ShowPanel<UITaskFinishMsg>();
                        }
                    }
                }
            }
        }
    }
    public void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param)
    {
        // Events are dropped when no template or logic object is bound.
        if (_tableData != null && _tableData._Ilogic != null)
        {
            _tableData._Ilogic.ProcessEvent(evt, param, this);
        }
    }

    /// <summary>
    /// Adds to the progress of a task in progress; reaching the goal finishes it.
    /// </summary>
    public bool UpdateTask(int val)
    {
        // Adds to the current count. At 8 with goal 10, UpdateTask(5) passes 13, which is then
        // clamped to 10 and finishes the task.
        return UpdataTrueNumTask(_iCurrent + val);
    }

    /// <summary>
    /// 更新任务的真正完成度
    /// </summary>
    /// <param name="val"></param>
    /// <returns></returns>
    public bool UpdataTrueNumTask(int val)
    {
        // Only tasks in Process accept progress; any other status returns false with no change.
        if (_tableData == null || _eStatus != ENUM_TaskStatus.Process)
        {
            return false;
        }
        // val is an absolute count. Below the goal it is stored and saved with the status
        // unchanged.
        _iCurrent = val;
        if (_iCurrent >= _tableData._iTaskGoal)
        {
            // The count is clamped to the goal and the status set to Finish before OnFinish runs,
            // so the logic sees the finished state.
            _iCurrent = _tableData._iTaskGoal;
            _eStatus = ENUM_TaskStatus.Finish;
            if (_tableData._Ilogic != null)
            {
                _tableData._Ilogic.OnFinish(this);
            }
        }
        InjectDBData();
        SaveData();
        return true;
    }
}
