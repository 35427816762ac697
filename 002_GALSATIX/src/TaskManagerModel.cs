/*
 * Keeps the player's task state: it parses the task table, loads saved tasks or takes tasks pushed
 * by the server, indexes them into main, daily and container lists, and turns them into badge
 * counts. The collections are created only in ClearModelData, so it must have run before
 * InitModelData, which parses the table first and then loads saved tasks. Every task enters
 * through _AddGameTask, which keys it by id in _dicTask and keeps its type's list sorted.
 * CheckFuncNews reads those lists to set badge counts, and UpdateZeroTime resets daily and
 * container tasks at midnight.
 */
using System.Collections.Generic;
using System;
using System.Linq;

public class TaskManagerModel : ModelBase
{
    //开启游戏时创建任务, key 任务唯一id
    Dictionary<int, GameTask> _dicTask;
    //表相关,main主线任务 dictionary key前置任务id
    Dictionary<int, List<Table_TaskData>> _dicTableMain;
    //项链任务
    List<Table_TaskData> _listTableDaily;
    //新增任务
    List<int> _listNewTaskId;
    //主线任务索引
    List<GameTask> _listMainIndex;
    
    //日常任务索引
    List<GameTask> _listDailyIndex;
    //集装箱任务
    List<GameTask> listContainerTask;
    //完成任务集合
    List<Table_TaskData> _listFinish;
    //关卡相关任务
    public LevelMainTaskModel levelMainModel;
    
    /// <summary>
    /// These models are fetched in ClearModelData, and GetMainTaskCurNumByCondition reads the
    /// player grade, best level and bag counts from them.
    /// </summary>
    PlayerAttriModel _playerModel;
    LevelManagerModel _levelModel;
    GameBagManagerModel _gameBagModel;
    ContainerModel containerModel;

    public TaskManagerModel()
        : base()
    {

    }

    public override EModuleDB_Type[] GetLocalNet()
    {
        // LoadModelDBData reads the same two modules: Task for GameTask rows and TaskActive for
        // the activity state.
        EModuleDB_Type[] TypeList = { EModuleDB_Type.Task , EModuleDB_Type.TaskActive };
        return TypeList;
    }

    public override void InitModelData(bool bIsFresh)
    {
        // A table row with an unknown task type makes parsing fail, and then neither first-time
        // init nor the DB load runs, so no tasks are loaded.
        if (!OnInitTableData())
        {
            return;
        }

        if (bIsFresh)
        {
            // FirstInitDB is empty, so a fresh start begins with no tasks until the server sends
            // them.
            FirstInitDB();                
        }
        else
        {
            LoadModelDBData();
        }
    }

    public override void ClearModelData()
    {
        taskActive = new TaskActive();
        _dicTask = new Dictionary<int, GameTask>();
        _dicTableMain = new Dictionary<int, List<Table_TaskData>>();
        _listTableDaily = new List<Table_TaskData>();        
        _listNewTaskId = new List<int>();
        _listMainIndex = new List<GameTask>();
        _listDailyIndex = new List<GameTask>();
        listContainerTask = new List<GameTask>();
        _listFinish = new List<Table_TaskData>();
        _playerModel = ModelManager.GetModel<PlayerAttriModel>();
        _levelModel = ModelManager.GetModel<LevelManagerModel>();
        _gameBagModel = ModelManager.GetModel<GameBagManagerModel>();
        containerModel = ModelManager.GetModel<ContainerModel>();
        // levelMainModel is replaced here, so table parsing, which adds level tasks to it, has to
        // come after this call.
        levelMainModel = new LevelMainTaskModel();
    }

    protected override void LoadModelDBData()
    {
        List<ulong> conIDListData = Singleton<DBManger>.Instance.GetModuleList(EModuleDB_Type.TaskActive);
        if (conIDListData != null)
        {
            for (int i = 0; i < conIDListData.Count; i++)
            {
                // Every stored id is loaded into the single taskActive object rather than into
                // separate objects.
                taskActive.LoadFromDB(conIDListData[i]);
            }
        }

        List<ulong> taskIdList = Singleton<DBManger>.Instance.GetModuleList(EModuleDB_Type.Task);
        if (taskIdList != null)
        {
            for (int i = 0; i < taskIdList.Count; i++)
            {
                GameTask task = new GameTask();
                if (task.LoadFromDB((int)taskIdList[i]))
                {
                    //如果不展示
                    if (!task._tableData.bIsShow)
                    {
                        // Hidden tasks are dropped here, so they never reach _dicTask, are ignored
                        // by UpdateTask and are not saved by TimingSave.
                        continue;
                    }
                    _AddGameTask(task);
                }
            }
            // Level tasks are refreshed only when the Task module returned a list.
            levelMainModel.Update();
        }
    }

    public override void Reset_Time(int iType)
    {
        
    }

    public override void TimingSave()
    {
        // Only tasks held in _dicTask are saved here; taskActive is not saved by this method.
        foreach (var p in _dicTask)
        {
            if (p.Value != null)
            {
                p.Value.SaveData();
            }
            
        }
    }
    protected override void FirstInitDB()
    {
    }

    public TaskActive taskActive
    {
        get;
        private set;
    }

    //物品上锁更新任务状态
    public override void CheckFuncNews()
    {
        base.CheckFuncNews();
        // Outside the hall scene the method returns before any badge is touched, so the old counts
        // stay.
        if (!Singleton<SceneManager>.Instance.InHallScene)
        {
            return;
        }

        // iTotalCount totals every badge below and becomes the TotalTask badge. Example: 2 main, 3 daily
        // and 1 level reward gives 6.
        int iTotalCount = 0;//汇总红点，主界面保存
        // The check holds for an empty list as well, so the Task badge is still reset to 0 when
        // nothing can be claimed.
        if (_listMainIndex.Count >= 0)
        {
            int iMainCount = 0;
            // When the Task feature is closed, iMainCount stays 0 and the badge is cleared.
            if (GlobalUI.CheckIsFuncOpen(EFuncOpen.Task, false))
            {
                for (int i = 0; i < _listMainIndex.Count; ++i)
                {
                    if (_listMainIndex[i]._eStatus == ENUM_TaskStatus.Finish)
                    {
                        iMainCount++;
                        CAppLogPrint.InfoFormat("主线任务{0}可领取奖励", _listMainIndex[i].GetTaskId());
                    }
                }
            }
            iTotalCount += iMainCount;
            GlobalUI.ResetFuncNews(EFuncOpen.Task, iMainCount, true);
        }

        if (_listDailyIndex.Count >= 0)
        {
            int iDailyCount = 0;
            if (GlobalUI.CheckIsFuncOpen(EFuncOpen.DailyTask, false))
            {
                //检查是否可以领取
                for (int i = 0; i < _listDailyIndex.Count; ++i)
                {
                    if (_listDailyIndex[i]._eStatus == ENUM_TaskStatus.Finish)
                    {
                        CAppLogPrint.InfoFormat("每日任务{0}可领取奖励", _listDailyIndex[i].GetTaskId());
                        iDailyCount++;
                    }
                }
                //检验活跃
                List<int> allId = TableInit.activeGift.GetAllGiftId();
                if (allId == null || allId.Count <= 0)
                {
                    //错误提示
                    CAppLogPrint.DebugFormat("活跃度礼包表错误");
                    // Returning here skips the container, level-task and total badges for this
                    // call, not only the daily one.
                    return;
                }
                //取活跃度满足领取条件并且未领取的道具数量
                for (int i = 0; i < allId.Count; i++)
                {
                    Table_ActivityGift gift = TableInit.activeGift[allId[i]];
                    if (gift == null)
                    {
                        //错误提示
                        CAppLogPrint.DebugFormat("活跃度礼包表错误");
                        continue;
                    }
                    // A gift counts when the active value has reached its threshold and its id is
                    // not in listActive. Example: with value 60, gifts at 30, 60 and 90, and 30
                    // already claimed, one gift is added.
                    if (taskActive.activeValue >= gift.iActivePoint)
                    {
                        if (!CheckActiveGift(gift.iTableId))
                        {
                            CAppLogPrint.InfoFormat("活跃度{0}可领取", gift.iTableId);
                            iDailyCount++;
                        }
                    }
                }
            }
            iTotalCount += iDailyCount;
            GlobalUI.ResetFuncNews(EFuncOpen.DailyTask, iDailyCount, true);
        }

        if (listContainerTask.Count >= 0)
        {
            int iContainerCount = 0;
            for (int i = 0; i < listContainerTask.Count; ++i)
            {
                if (listContainerTask[i]._eStatus == ENUM_TaskStatus.Finish)
                {
                    CAppLogPrint.InfoFormat("集装箱{0}可领取奖励", listContainerTask[i].GetTaskId());
                    iContainerCount++;
                }
            }
            // containerModel.CheckFuncNews is called once for the total and again for the badge.
            // Example: 1 finished container task plus 2 from the container model puts 3 on both.
            iTotalCount = iTotalCount + iContainerCount + containerModel.CheckFuncNews();
            GlobalUI.ResetFuncNews(EFuncOpen.ContainerReward, iContainerCount + containerModel.CheckFuncNews(), true);
        }
        //关卡任务
        GlobalUI.ResetFuncNews(EFuncOpen.TaskLevelMain, levelMainModel.rewardCount, true);
        iTotalCount += levelMainModel.rewardCount;

        // TotalTask is set only after every other badge, so it sums the counts computed in this
        // same call.
        GlobalUI.ResetFuncNews(EFuncOpen.TotalTask, iTotalCount, true);

    }

    public void UpdateTask(RecvMessage mes)
    {
        // Messages without an id are logged and dropped.
        if (!mes.ContainsKey("Id"))
        {
            CAppLogPrint.ErrorFormat("当前任务消息中无任务id");
            return;
        }
        if (_dicTask == null)
        {
            return;
        }
        int task_id = mes.GetDataI("Id");
        // Ids not in _dicTask are ignored, including hidden tasks that were skipped at load.
        if (_dicTask.ContainsKey(task_id))
        {
            _dicTask[task_id].OnUpdateTask(mes);
        }
    }

    //接收任务后更新
    
    public void GetNewTaskFromWeb(RecvMessage message)
    {
        if (!message.ContainsKey("Id"))
        {
            CAppLogPrint.ErrorFormat("服务器传来的任务无id");
            return;
        }

        int id = message.GetDataI("Id");
        // A task that is already known is neither recreated nor updated, and levelMainModel.Update
        // is skipped in that case.
        if (_dicTask.ContainsKey(id))
        {
            GameTask task = _dicTask[id];
            CAppLogPrint.DebugFormat("当前任务已添加");
            return;
        }

        CreatTaskFromWeb(message);
        levelMainModel.Update();
    }

    void CreatTaskFromWeb(RecvMessage message)
    {
        GameTask task = new GameTask();
        // CreateDB builds the task from the message. Only when it succeeds is the task indexed,
        // marked as new and then given the same message through UpdateTask, which applies its
        // progress now that the id is in _dicTask.
        bool bisCreat = task.CreateDB(message);
        if (bisCreat)
        {
            _AddGameTask(task);
            AddNewTaskId(task._tableData._iTaskId);
            UpdateTask(message);
        }
    }

    public int GetTaskCountByType(bool bMain)
    {
        if (bMain)
        {
            // Container tasks are not counted by either branch.
            return _listMainIndex.Count;
        }
        else
        {
            return _listDailyIndex.Count;
        }
    }

    public Table_TaskData GetTaskDataByIndex(int index, bool bMian)
    {
        if (bMian)
        {
            // An index outside the list gives null instead of throwing.
            if (index >= _listMainIndex.Count || index < 0)
            {
                return null;
            }
            return _listMainIndex[index]._tableData;
        }
        else
        {
            if (index >= _listDailyIndex.Count || index < 0)
            {
                return null;
            }
            return _listDailyIndex[index]._tableData;
        }
    }
    
    //通过表Id获取任务
    public GameTask GetGameTask(int tplId)
    {
        if (_dicTask.ContainsKey(tplId))
        {
            return _dicTask[tplId];
        }
        return null;
    }

    public bool IsMainTaskCanShow(int iTaskId)
    {
        // An unknown id gives false, and any status other than Received gives true.
        GameTask task = GetGameTask(iTaskId);
        if (null == task)
        {
            return false;
        }

        if (task._eStatus == ENUM_TaskStatus.Received)
        {
            return false;
        }
        return true;
    }
    

    public bool CloseGameTask(GameTask task)
    {
        if (task == null)
        {
            return false;
        }
        //删除数据
        task.RemoveDBData();
        
        //删除
        if (!_dicTask.ContainsKey(task.GetTaskId()))
        {
            return false;
        }
        _dicTask.Remove(task.GetTaskId());
        //删除主线任务索引
        if (task.GetTaskType() == ETaskType.Main)
        {
            _listMainIndex.Remove(task);
        }

        return true;
    }

    //添加新任务
    public void AddNewTaskId(int taskId)
    {
        // Ids are kept without duplicates and stay marked as new until ClearNewTaskId runs.
        if (!_listNewTaskId.Contains(taskId))
        {
            _listNewTaskId.Add(taskId);
        }
    }
    //清除新任务id
    public void ClearNewTaskId()
    {
        _listNewTaskId.Clear();
    }

    //检查任务是否是新增任务
    public bool CheckTaskIsNew(int taskId)
    {
        if (_listNewTaskId.Contains(taskId))
        {
            return true;
        }
        return false;
    }

    //主线任务排序
    public void TaskSort(bool bMain)
    {
        if (bMain)
        {
            // _AddGameTask sorts only when a task is inserted, so callers re-sort with this after
            // statuses change.
            _listMainIndex.Sort(TaskSort);
        }
        else
        {
            _listDailyIndex.Sort(TaskSort);
        }
    }
    public int GetMainTaskCurNumByCondition(ETaskConditionType condition)
    {
        switch (condition)
        {
            case ETaskConditionType.AccountLevel:
                {
                    // Each condition is mapped to the player's current value for comparison with a
                    // task goal, and conditions not listed give 0.
                    return _playerModel.GetPlayerGrade();
                }
            case ETaskConditionType.PassTheLevel:
                {
                    return _levelModel.GetBestLevelId(true);
                }
            case ETaskConditionType.OwnCarNum:
                {
                    return _gameBagModel.GetPlayerCarCount();
                }
            case ETaskConditionType.T1CarNum:
                {
                    return _gameBagModel.GetNumByQuality(EItem_Quality.EItem_Quality_T1);
                }
            case ETaskConditionType.T2CarNum:
                {
                    return _gameBagModel.GetNumByQuality(EItem_Quality.EItem_Quality_T2); ;
                }
            case ETaskConditionType.T3CarNum:
                {
                    return _gameBagModel.GetNumByQuality(EItem_Quality.EItem_Quality_T3); ;
                }
            case ETaskConditionType.T4CarNum:
                {
                    return _gameBagModel.GetNumByQuality(EItem_Quality.EItem_Quality_T4); ;
                }
            case ETaskConditionType.T5CarNum:
                {
                    return _gameBagModel.GetNumByQuality(EItem_Quality.EItem_Quality_T5); ;
                }
            case ETaskConditionType.T6CarNum:
                {
                    return _gameBagModel.GetNumByQuality(EItem_Quality.EItem_Quality_T6); ;
                }
            case ETaskConditionType.T7CarNum:
                {
                    return _gameBagModel.GetNumByQuality(EItem_Quality.EItem_Quality_T7); ;
                }
            case ETaskConditionType.EngineBestQulity:
                {
                    // The slot quality enum is cast to int and raised by one. Example: an enum
                    // value of 2 gives 3.
                    return (int)_gameBagModel.GetAllCarsSlotMaxQuality(EEquip_Slot.ESlot_Engine) + 1;
                }
            case ETaskConditionType.ChassissBestQulity:
                {
                    return (int)_gameBagModel.GetAllCarsSlotMaxQuality(EEquip_Slot.ESlot_Chassis) + 1;
                }
            case ETaskConditionType.TransmissionBestQulity:
                {
                    return (int)_gameBagModel.GetAllCarsSlotMaxQuality(EEquip_Slot.ESlot_Transmission) + 1;
                }
            case ETaskConditionType.N2O2BestQulity:
                {
                    return (int)_gameBagModel.GetAllCarsSlotMaxQuality(EEquip_Slot.ESlot_N2O) + 1;
                }
            case ETaskConditionType.TyreBestQulity:
                {
                    return (int)_gameBagModel.GetAllCarsSlotMaxQuality(EEquip_Slot.ESlot_Tyre) + 1;
                }
            case ETaskConditionType.FiringSystemBestQulity:
                {
                    return (int)_gameBagModel.GetAllCarsSlotMaxQuality(EEquip_Slot.Eslot_FiringSystem) + 1;
                }
            case ETaskConditionType.PowerBestQulity:
                {
                    return (int)_gameBagModel.GetAllCarsSlotMaxQuality(EEquip_Slot.Eslot_Drivetrain) + 1;
                }
            case ETaskConditionType.VentSystemBestQulity:
                {
                    return (int)_gameBagModel.GetAllCarsSlotMaxQuality(EEquip_Slot.Eslot_VentSystem) + 1;
                }
            case ETaskConditionType.VGTBestQulity:
                {
                    return (int)_gameBagModel.GetAllCarsSlotMaxQuality(EEquip_Slot.ESlot_VGT) + 1;
                }
            case ETaskConditionType.ElectronicDevicesBestQulity:
                {
                    return (int)_gameBagModel.GetAllCarsSlotMaxQuality(EEquip_Slot.ESlot_ElectronicDevices) + 1;
                }
            case ETaskConditionType.PassTheAlamLevel:
                {
                    return _levelModel.GetBestLevelId(false);
                }
            default:
                {
                    return 0;                    
                }
        }
    }

    public void AddFinish(Table_TaskData task)
    {
        // Rows already in the list are not added again.
        if (!_listFinish.Contains(task))
        {
            _listFinish.Add(task);
        }
    }
    //从完成集合中取任务
    public Table_TaskData GetFinishTaskByIndex(int iIndex)
    {
        // An index past the end gives null.
        if (iIndex >= _listFinish.Count)
        {
            return null;
        }
        return _listFinish[iIndex];
    }
    //清除已完成任务
    public void ClearFinish()
    {
        _listFinish.Clear();
    }

    //当前活跃度
    public int GetCurActivePoint()
    {
        return taskActive.activeValue;
    }

    //获得某一具体活跃度礼包是否领取过
    public bool CheckActiveGift(int iTableId)
    {
        return taskActive.listActive.Contains(iTableId);
    }

    public GameTask GetContainerTask()
    {
        if (listContainerTask.Count <= 0)
        {
            return null;
        }
        // The container list is sorted by ascending id, so this gives the lowest-id task that is
        // neither Reset nor Received, or null when there is none.
        return listContainerTask.Find(a => { return a._eStatus != ENUM_TaskStatus.Reset && a._eStatus != ENUM_TaskStatus.Received; });
    }

    //获取当前已完成任务id
    public List<int> GetDailyFinishTask()
    {
        List<int> ids = new List<int>();
        for (int i = 0; i < _listDailyIndex.Count; ++i)
        {
            if (_listDailyIndex[i]._eStatus == ENUM_TaskStatus.Finish)
            {
                ids.Add(_listDailyIndex[i].GetTaskId());
            }
        }
        return ids;
    }
    //日常任务是否已领取全部
    public bool GetDailyTaskHasFinishAll(ENUM_TaskStatus status)
    {
        for(int i = _listDailyIndex.Count-1; i >= 0; i-- )
        {
            // This depends on the numeric order of ENUM_TaskStatus: it gives true only when every
            // daily task is at or past status, and an empty list gives true.
            if (_listDailyIndex[i]._eStatus < status)
            {
                return false;
            }
        }
        return true;
    }
    //获取当前已完成的主线任务ID（关卡，1-1 / 1-2 / 1-4那种）
    public List<int> GetMainFinishTask()
    {
        List<int> result = new List<int>();
        List<int> taskList = new List<int>();
        // The search starts from main tasks already in Finish status.
        for (int i = 0; i < _listMainIndex.Count; ++i)
        {
            if (_listMainIndex[i]._eStatus == ENUM_TaskStatus.Finish)
            {
                result.Add(_listMainIndex[i].GetTaskId());
                taskList.Add(_listMainIndex[i].GetTaskId());
            }
        }
        // This is a breadth-first walk through _dicTableMain, which is keyed by prerequisite id.
        // Each round looks up the rows that follow the current ids and keeps those whose condition
        // is already met, and the kept rows are the next round's input. Example: task 1 is
        // finished, rows 2 (level goal 10) and 3 (goal 20) follow it, and the grade is 15, so 2 is
        // added and rows following 2 are checked next.
        while (taskList.Count > 0)
        {
            List<int> tempTasks = new List<int>();
            for (int i = 0; i < taskList.Count; ++i)
            {
                List<Table_TaskData> tempTable = null;
                if (!_dicTableMain.TryGetValue(taskList[i], out tempTable))
                {
                    continue;
                }
                for (int j = 0; j < tempTable.Count; ++j)
                {
                    int curNum = GetMainTaskCurNumByCondition(tempTable[j]._eTaskCondition);
                    if (tempTable[j]._eTaskCondition == ETaskConditionType.PassTheLevel
                        || tempTable[j]._eTaskCondition == ETaskConditionType.PassTheAlamLevel)
                    {
                        // Pass-level conditions compare the best level id with the row's level
                        // table id instead of _iTaskGoal.
                        if (curNum >= tempTable[j]._iLevelTableId)
                        {
                            tempTasks.Add(tempTable[j]._iTaskId);
                            result.Add(tempTable[j]._iTaskId);
                        }
                    }
                    else
                    {
                        if (curNum >= tempTable[j]._iTaskGoal)
                        {
                            tempTasks.Add(tempTable[j]._iTaskId);
                            result.Add(tempTable[j]._iTaskId);
                        }
                    }
                }
            }
            taskList.Clear();
            taskList.AddRange(tempTasks);
        }
        return result;
    }

    //表数据解析
    bool OnInitTableData()
    {
        // The rows are copied into a new list before being read.
        List<Table_TaskData> all = new List<Table_TaskData>(TableInit.TaskData.GetTaskData());
        for (int i = 0; i < all.Count; ++i)
        {
            Table_TaskData taskData = all[i];
            if (taskData._ETaskType == ETaskType.Main)
            {
                //主线任务数据存到前置任务id的map里
                int frontId = taskData._iFrontTask;
                // Rows sharing a prerequisite id are grouped in one list, so one finished task can
                // unlock several rows.
                if (_dicTableMain.ContainsKey(frontId))
                {
                    _dicTableMain[frontId].Add(taskData);
                }
                else
                {
                    List<Table_TaskData> list = new List<Table_TaskData>();
                    list.Add(taskData);

                    _dicTableMain.Add(frontId, list);
                }
            }
            else if (taskData._ETaskType == ETaskType.Daily)
            {
                //每日任务存到集合里
                _listTableDaily.Add(taskData);
            }
            else if (taskData._ETaskType == ETaskType.LevelMain)
            {
                levelMainModel.AddTask(taskData);
            }
            else if (taskData._ETaskType == ETaskType.Container)
            {
                
            }
            else
            {
                CAppLogPrint.ErrorFormat("任务表数据出错！--id：{0}" ,taskData._iTaskId);
                // Rows parsed before the bad one stay in the collections, and levelMainModel.Init
                // is not called.
                return false;
            }
        }
        levelMainModel.Init();
        return true;
    }
    //添加任务
    bool _AddGameTask(GameTask task)
    {
        // A duplicate id is rejected before any list is touched, so each task sits in at most one
        // index list once.
        if (_dicTask.ContainsKey(task.GetTaskId()))
        {
            return false;
        }

        _dicTask.Add(task.GetTaskId(), task);
        switch (task.GetTaskType())
        {
            case ETaskType.Main:
                _listMainIndex.Add(task);                
                _listMainIndex.Sort(TaskSort);
                break;
            case ETaskType.Daily:
                _listDailyIndex.Add(task);
               _listDailyIndex.Sort(TaskSort);
                break;
            case ETaskType.Container:
                {
                    listContainerTask.Add(task);
                    // Container tasks are ordered by ascending id rather than by status, which
                    // GetContainerTask relies on.
                    listContainerTask.Sort((a, b) =>
                    {
                        if (a.GetTaskId() == b.GetTaskId())
                        {
                            return 0;
                        }
                        return a.GetTaskId() > b.GetTaskId() ? 1 : -1;
                    });
                }
                break;
            // Task types other than these are kept only in the dictionary.
            default:
                break;
        }
        return true;
    }

    //索引排序
    int TaskSort(GameTask t1, GameTask t2)
    {
        // Equal statuses are ordered by the table's _iOrder, ascending.
        if (t1._eStatus == t2._eStatus)
        {
            return t1._tableData._iOrder.CompareTo(t2._tableData._iOrder);
        }
        else if(t1._eStatus > t2._eStatus)
        {
            // When the statuses differ, a Finish task sorts first and a Received or Reset task
            // sorts last; any other pair compares as 0. Example: Finish against a lower status
            // gives -1, so the Finish task comes first.
            if (t1._eStatus == ENUM_TaskStatus.Finish)
            {
                return -1;
            }
            else if (t1._eStatus == ENUM_TaskStatus.Received)
            {
                return 1;
            }
            else if (t1._eStatus == ENUM_TaskStatus.Reset)
            {
                return 1;
            }
        }
        else
        {
            if (t2._eStatus == ENUM_TaskStatus.Finish)
            {
                return 1;
            }
            else if (t2._eStatus == ENUM_TaskStatus.Received)
            {
                return -1;
            }
            else if (t2._eStatus == ENUM_TaskStatus.Reset)
            {
                return -1;
            }
        }
        return 0;

    }
    //零点重置
    public override void UpdateZeroTime()
    {
        base.UpdateZeroTime();
        //每日任务
        for(int i = 0; i < _listDailyIndex.Count; i++)
        {
            GameTask task = _listDailyIndex[i]; 
            task.ResetZero();
        }

        for(int i = 0; i < listContainerTask.Count;i++)
        {
            var task = listContainerTask[i] as GameTask;
            task.ResetZero();
        }

        if (taskActive != null)
        {
            taskActive.ZeroReset();
        }


        UITaskPanel panel = Singleton<GUIManager>.Instance.GetPanel<UITaskPanel>();
        // The panel is refreshed only when it exists and has finished initialising.
        if (panel != null && panel.IsInitDont)
        {
            panel.Refresh();
        }

    }
}
