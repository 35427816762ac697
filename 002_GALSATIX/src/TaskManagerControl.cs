/*
 * Sends task reward, one-key reward and activity requests, and applies the server's task messages
 * to TaskManagerModel. Each request stores its callback in _NetClientCall, replacing any earlier
 * one. In single-game mode the task submissions answer at once with a default response instead of
 * sending. Reply handlers update the tasks, refresh the level task model and, in most handlers,
 * the news markers, then pass the result to the stored callback through OnNetActionCall.
 */
using UnityEngine;
using System.Collections.Generic;

public class TaskManagerControl : ControlBase 
{

    private TaskManagerModel _model;
    private Dictionary<int, int> taskCurDic;

    /// <summary>
    /// Once set, OnRequsetActiveInfo answers from module data without sending; InitDataInfo resets
    /// it to false.
    /// </summary>
    public bool bRequsetActive = false;

    public TaskManagerControl()
        : base()
    { 
    
    }

    public override void PostInit()
    {
        base.PostInit();
        _model = ModelManager.GetModel<TaskManagerModel>();
    }

    public override void InitDataInfo()
    {
        base.InitDataInfo();
        taskCurDic = new Dictionary<int, int>();

        bRequsetActive = false;
    }

    #region dataCollestions(数据统计)
    /// <summary>
    /// Reports only daily and main-line tasks, and nothing for a null task. In-progress and
    /// claimable tasks are reported as begun, received or reset ones as completed, and any other
    /// status is not reported.
    /// </summary>
    public void DCTask_Info(GameTask task, DCTaskType type)
	{
        if(type != DCTaskType.DC_Daily && type != DCTaskType.DC_MainLine)
        {
            CAppLogPrint.DebugFormat("任务类型出错--{0}", type);
            return;
        }

        string taskInfo = "";
        string logInfo = "";

        if (null != task)
        {
            taskInfo = task._tableData._iTaskId.ToString() + Language.ValueForKey(task._tableData._sTaskName) + task._tableData._iTaskGoal;

            logInfo = "任务ID:" + task._tableData._iTaskId.ToString() + " 任务类型:" + type.ToString() + " 任务状态：" + task._eStatus.ToString();

            if(task._eStatus == ENUM_TaskStatus.Process)
            {
                StatisticsAnalysisManager.getInstance().TaskBegin(taskInfo, type);

                CAppLogPrint.DCInfoFormat("DCTasks.begin--{0}", logInfo);
            }
            else if(task._eStatus == ENUM_TaskStatus.Finish)
            {
                StatisticsAnalysisManager.getInstance().TaskBegin(taskInfo, type);
                CAppLogPrint.DCInfoFormat("DCTasks.begin--{0}", logInfo);
            }
            else if(task._eStatus == ENUM_TaskStatus.Received || task._eStatus == ENUM_TaskStatus.Reset)
            {
                StatisticsAnalysisManager.getInstance().TaskComplete(taskInfo);
                CAppLogPrint.DCInfoFormat("DCTasks.complete--{0}", logInfo);
            }
        }
	}
    #endregion

    #region 网络请求
    //子系统请求 

    public void OnSubmintTask(int taskId, System.Action<ResponseBase> response)
    {
        // In single-game mode no packet is sent and no loading dialog opens; the stored callback
        // runs immediately.
        _NetClientCall = response;
        if (ConfigData.NetStatus == ENetStatus.SingleGame)
        {
            OnNetActionCall(new ResponseBase());
        }
        else
        {
            UIPublicManager.OpenDialogLoading("NetConnect_10", 0);
            SendSubmitTask(taskId);
        }
    }

    public void OnOneKeySubmitTask(List<int> idList, System.Action<ResponseBase> response)
    {
        _NetClientCall = response;
        if (ConfigData.NetStatus == ENetStatus.SingleGame)
        {
            OnNetActionCall(new ResponseBase());
        }
        else
        {
            UIPublicManager.OpenDialogLoading("NetConnect_10", 0);
            SendOneKeySubmitTask(idList);
        }
    }

    /// <summary>
    /// 主动请求获取会话消息
    /// </summary>
    public void OnRequsetActiveInfo(System.Action<ResponseBase> response)
    {
        // The callback is stored before the cached check, so a cached answer also reaches it.
        _NetClientCall = response;

        //如果已经请求过了就直接使用模块数据 不需要再次请求
        if (bRequsetActive)
        {
            OnNetActionCall(new ResponseBase());
            return;
        }

        UIPublicManager.OpenDialogLoading(string.Empty, 0);

        m_packet.SendPacket("RequestActive", false);

        LogInfo("请求活跃度数据");
    }

    /// <summary>
    /// 请求领取活跃度数据
    /// </summary>
    /// <param name="iTableid"></param>
    /// <param name="response"></param>
    public void OnRewardActivePoint(int iTableid, System.Action<ResponseBase> response)
    {
        _NetClientCall = response;
        UIPublicManager.OpenDialogLoading(string.Empty, 0);

        SendRewardActivePoint(iTableid);
    }

    void SendSubmitTask(int taskId)
    {
        m_packet.AddPacket("taskId", taskId);
        m_packet.SendPacket("SubmitTask", false);

        LogInfo("GameTaskControl 领取单个任务奖励 ID：{0}", taskId);
    }
    /// <summary>
    /// Ids follow their count as numbered keys: [7, 9] becomes count 2, taskId0 7 and taskId1 9.
    /// </summary>
    void SendOneKeySubmitTask(List<int> idList)
    {
        m_packet.AddPacket("count", idList.Count);
        for (int i = 0; i < idList.Count; i++)
        {
            m_packet.AddPacket("taskId" + i.ToString(), idList[i]);
            LogInfo("GameTaskControl 一键领取任务奖励 ID：{0}，Count:{1}", idList[i], idList.Count);
        }
        m_packet.SendPacket("OnKeySubmitTask", false);
    }

    /// <summary>
    /// 发送请求领取活跃度的网络请求
    /// </summary>
    void SendRewardActivePoint(int  iTableId)
    {
        m_packet.AddPacket("iActiveId", iTableId);
        m_packet.SendPacket("ActiveReward", false);

        LogInfo("领取活跃度奖励 ID：{0}", iTableId);
    }
    #endregion

    #region 网络响应

    /// <summary>
    /// Each sub-message carries one new task; the level model and news are refreshed once after all
    /// are added.
    /// </summary>
    public void AcceptTaskFromWeb(RecvMessage mes)
    {

        LogInfo("GameTaskControl 接受服务器新任务:{0}", mes.LogInfo());
        foreach (RecvMessage taskMsg in mes.GetDataO())
        {
            _model.GetNewTaskFromWeb(taskMsg);
        }
        _model.levelMainModel.Update();
        _model.CheckFuncNews();
    }


    public void SubmitTaskFromWeb(RecvMessage mes)
    {
        LogInfo("GameTaskControl 删除任务:{0}", mes.LogInfo());

        int taskId = mes.GetDataI("taskId");

        EErrorCode ret = (EErrorCode)mes.GetDataI("ret");

        // A server success is still checked locally: a task the model does not hold gives
        // TaskNotExsit, and the task's own submit result replaces the code.
        if (ret == EErrorCode.ErrorCode_Success)
        {
            /***********DC数据统计************/
            GameTask task = _model.GetGameTask(taskId);
            if (task == null)
            {
                ret = EErrorCode.TaskNotExsit;
            }
            else
            {
                ret = task.SubmitTaskFromWeb();
                if (ret == EErrorCode.ErrorCode_Success)
                {
                    // Main tasks are closed, reported and re-sorted with TaskSort(true); daily
                    // tasks stay open, take the activity value when the reply has one and are
                    // re-sorted with TaskSort(false); container tasks are left alone; other types
                    // are closed.
                    switch (task.GetTaskType())
                    {
                        case ETaskType.Main:
                            _model.CloseGameTask(task);
                            DCTask_Info(task, DCTaskType.DC_MainLine);
                            _model.TaskSort(true);
                            break;
                        case ETaskType.Daily:
                            DCTask_Info(task, DCTaskType.DC_Daily);
                            if (mes.ContainsKey("ActiveValue"))
                            {
                                int activeValue = mes.GetDataI("ActiveValue");
                                _model.taskActive.UpdateActiveValue(activeValue);
                            }
                            _model.TaskSort(false);
                            break;

                        case ETaskType.Container:
                            break;
                        default:
                            _model.CloseGameTask(task);
                            break;
                    }
                    ret = EErrorCode.ErrorCode_Success;
                }
            }
        }
        // The refresh and the callback run on every path, so the caller always receives the final
        // code.
        _model.levelMainModel.Update();
        _model.CheckFuncNews();
        OnNetActionCall(new ResponseBase(ret));
    }

    public void OnKeySubmitTaskFromWeb(RecvMessage mes)
    {
        LogInfo("GameTaskControl 一键领取任务服务器返回:{0} ", mes.LogInfo());

        // A failed reply passes its code to the callback and returns without applying any task.
        EErrorCode ret = (EErrorCode)mes.GetDataI("ret");

        if (ret != EErrorCode.ErrorCode_Success)
        {
            OnNetActionCall(new ResponseBase(ret));
            return;
        }

        foreach (RecvMessage taskMsg in mes.GetDataO())
        {
            if (ret != EErrorCode.ErrorCode_Success)
                break;
            // Each entry's key is a task id in text form. Processing stops at the first missing
            // task or failed submit, and tasks applied before that point stay applied.
            foreach (KeyValuePair<string, string> taskEntry in taskMsg.GetDataA())
            {
                int taskId = System.Convert.ToInt32(taskEntry.Key.ToString());
                GameTask task = _model.GetGameTask(taskId);
                if (task == null)
                {
                    ret = EErrorCode.TaskNotExsit;
                    break;
                }

                ret = task.SubmitTaskFromWeb();
                if (ret != EErrorCode.ErrorCode_Success)
                    break;

                if (task.GetTaskType() == ETaskType.Main)
                {
                    _model.CloseGameTask(task);
                    DCTask_Info(task, DCTaskType.DC_MainLine);
                    _model.TaskSort(true);
                }
                if (task.GetTaskType() == ETaskType.Daily)
                {
                    DCTask_Info(task, DCTaskType.DC_Daily);
                }

                ret = EErrorCode.ErrorCode_Success;
            }
        }

        _model.levelMainModel.Update();

        // The callback gets a default response here, after which guide state is saved and the
        // guide check runs.
        OnNetActionCall(new ResponseBase());
        GuideStatic.CallBackAfterSave();
        GuideStatic.checkOpenGuide(); 
    }

    /// <summary>
    /// Each sub-message updates one task; the refresh runs once at the end.
    /// </summary>
    public void UpdateTaskFromWeb(RecvMessage mes)
    {
        LogInfo("GameTaskControl 接收任务更新:" + mes.LogInfo());
        foreach (RecvMessage taskMsg in mes.GetDataO())
        {
            _model.UpdateTask(taskMsg);
        }

        _model.levelMainModel.Update();
        _model.CheckFuncNews();
    }

    /// <summary>
    /// 跟新活跃度的相关数据
    /// 首次请求数据
    /// </summary>
    public void UpdateActivePointValue(RecvMessage mes)
    {
        LogInfo("TaskMangagerControl 首次请求活跃度:{0}", mes.LogInfo());  

        EErrorCode ret = (EErrorCode)mes.GetDataI("ret");

        if (ret != EErrorCode.ErrorCode_Success)
            return;
    }
    
    /// <summary>
    /// 服务器返回领取活跃度奖励数据
    /// </summary>
    /// <param name="mes"></param>
    public void OnSendRewardFromWeb(RecvMessage mes)
    {
        LogInfo("TaskManagerControl 领取活跃度奖励 更新id:{0}", mes.LogInfo());
    
        EErrorCode ret = (EErrorCode)mes.GetDataI("ret");

        // A failed reply passes its code to the callback and skips the update.
        if (ret != EErrorCode.ErrorCode_Success)
        {
            OnNetActionCall(new ResponseBase(ret));
            return;
        }

        // The activity point text goes to the active model as received, and the callback runs
        // before the news refresh.
        if (mes.ContainsKey("ActivePoint"))
        {
            string value = mes.GetDataS("ActivePoint");
            _model.taskActive.UpdateActiveList(value);
        }

        OnNetActionCall(new ResponseBase(ret));

        _model.CheckFuncNews();
    }

    #endregion
}
