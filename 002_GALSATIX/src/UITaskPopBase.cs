/*
 * Base for task list pops. OnInit caches the task model and control, the scroll view and wrap, and
 * routes wrap row setup to the virtual OnInitializeItem. Show plays the open tween with scrolling
 * disabled. It reports false to UITaskPanel.OnOpenAnimFinishAction at the start and true when the
 * tween finishes. OnReward_Click submits a task; on success OnRewardFromWeb refreshes the red dot
 * and re-sorts the list after a short timer. Daily tasks also refresh the day pop, check the guide
 * and send an analytics event.
 */
using UnityEngine;
using System.Collections.Generic;

public class UITaskPopBase : ComponentBase
{
    protected UIScrollView scroll_view;

    protected UIWrapContent uiWrap;

    protected List<UITaskItem> listItem;

    public UIPlayTween playTween { get; private set; }

    protected TaskManagerModel taskModel;
    protected TaskManagerControl taskControl;

    /// <summary>
    /// Set by OnReward_Click and read by OnRewardFromWeb once the server answers.
    /// </summary>
    public Table_TaskData curTaskData = null;

    UITaskPanel taskPanel;

    Vector3 vStartPoint = Vector3.zero;
    public UITaskPopBase(Transform tranf)
        :base(tranf)
    {
    }

    protected override void OnInit()
    {
        taskModel = ModelManager.GetModel<TaskManagerModel>();
        taskControl = ControlManager.GetControl<TaskManagerControl>();

        scroll_view = UIUtils.FindComponentByChild<UIScrollView>(transform, "bottom/scroll_view");
        uiWrap = UIUtils.FindComponentByChild<UIWrapContent>(transform, "bottom/scroll_view/uiwrap");
        // The wrap calls this for each row it lays out, and subclasses override it to fill rows.
        uiWrap.onInitializeItem = OnInitializeItem;

        taskPanel = Singleton<GUIManager>.Instance.GetPanel<UITaskPanel>();

        playTween = UIUtils.GetCustomComponent<UIPlayTween>(gameObject);
    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();

        scroll_view = null;
        uiWrap = null;
    }

    public virtual void Show()
    {
        // When the tween ends, items re-anchor, listeners are told the animation finished, and
        // scrolling is turned back on.
        playTween.AddFinish(()=>{

            foreach(UITaskItem item in listItem)
            {
                item.SetAnchors();
            }

            if (UITaskPanel.OnOpenAnimFinishAction != null)
            {
                UITaskPanel.OnOpenAnimFinishAction(true);
            }

            Utils.SetComponentEnable(scroll_view, true);
            resetWidget();
        });
        playTween.resetOnPlay = true;
      
        // Scrolling stays off while the tween plays and is re-enabled in the finish callback.
        Utils.SetComponentEnable(scroll_view, false);
        playTween.Play(3, true);

        if (UITaskPanel.OnOpenAnimFinishAction != null)
        {
            UITaskPanel.OnOpenAnimFinishAction(false);
        }
    }

    public override void Hide()
    {
        base.Hide();

        ClearTimer();
    }

    public virtual void OnInitializeItem(GameObject go, int wrapIndex, int realIndex)
    {
    }

    public virtual void OnReward_Click(Table_TaskData data)
    {
        curTaskData = data;
        // The server result arrives in OnRewardFromWeb.
        taskControl.OnSubmintTask(data._iTaskId, OnRewardFromWeb);
    }

    void OnRewardFromWeb(ResponseBase response)
    {
        if (response.errorCode != EErrorCode.ErrorCode_Success)
        {
            // On failure, the error code text is shown and nothing else is refreshed.
            UIPublicManager.OpenDialogOK(response.errorCode.ToString());
            return;
        }

        EventManager.PostEvent(eEventDefine.EventType_TriggerSoundEffect, new SoundTriggerParam("领取任务奖励"
            , 47, true));

        GuideStatic.CallBackAfterSave();
        if (taskPanel != null)
            taskPanel.SetRedDot();
    
        // The refresh is delayed by 0.1 seconds. The null checks matter because ClearDataComponent
        // may null uiWrap and scroll_view before the timer fires.
        AddTimer(0.1f, ()=>
        {
            if (uiWrap != null)
            {
                uiWrap.SortAlphabetically();
                uiWrap.WrapContent();    
            }

            if (scroll_view != null)
            {
                scroll_view.ResetPosition();
            }

            if(taskPanel != null)
            {
                taskPanel.SetRedDot();
            }
        });

        // The remaining steps apply only to daily tasks.
        if (curTaskData._ETaskType != ETaskType.Daily)
            return;

        // The day pop refresh runs only when this instance is a UITaskDayPop.
        UITaskDayPop dayPop = this as UITaskDayPop;
        if (dayPop != null)
        {
            dayPop.ShowActive();
        }

        if (GuideStatic.IsTaskGroup())
        {
            CAppLogPrint.InfoFormat("UITaskPopBase 执行任务引导组，39000");
            GuideStatic.checkOpenGuide();
        }

        // The analytics event carries type id "6", the task id, the player's grade and the reward
        // JSON, logged under the dayTask module.
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add(EDoSDKParam.type_id.ToString(), "6");
        param.Add(EDoSDKParam.event_id.ToString(), curTaskData._iTaskId.ToString());
        param.Add("reward_level", ModelManager.GetModel<PlayerAttriModel>().GetPlayerGrade().ToString());
        param.Add("reward_info", curTaskData.GetRewardJson());
        DoSDKLog.Instance.Log_Custom(param, EDoModule.dayTask.ToString());
    }

    void ShowRewardInfo(Table_TaskData taskData)
    {
        // The reward notice opens only when the task has at least one reward item.
        List<string> listDes = GetOneTaskRewardInfo(taskData);

        if (listDes.Count > 0)
        {
            Singleton<GUIManager>.Instance.ShowPanel<UINoticeMsg>(NoticeMsgType.TaskReward, listDes);
        }
    }

    List<string> GetOneTaskRewardInfo(Table_TaskData task)
    {
        List<string> listDes = new List<string>();
        string strReward = string.Empty;
        for (int j = 0; j < task._iRewardItem.Count; ++j)
        {
            stItemInfo item = task._iRewardItem[j];
            // Each line is the item's localized name plus " x" and the amount, for example "name
            // x5".
            strReward = Language.ValueForKey(TableInit.ItemsInfo[item._iItemId]._NameKey) + " x" + item._iItemNum;

            listDes.Add(strReward);
        }

        return listDes;
    }

    void PlayChildEffect(int iTaskId)
    {
        for (int i = 0; i < listItem.Count; ++i)
        {
            // Only the first row showing the given task id plays its effect.
            int taskId = listItem[i].curTaskData._iTaskId;

            if (taskId == iTaskId)
            {
                listItem[i].PlayEffect();
                break;
            }
        }
    }

    void OnScrollViewDragFinish()
    {
        int iCurTaskNum = taskModel.GetTaskCountByType(true);

        // The list snaps back when the tasks fill fewer rows than fit in the panel. For example, a
        // 600 high panel with 120 high items fits 5 rows, so 3 tasks trigger a reset under spring
        // dragging.
        if (iCurTaskNum < scroll_view.panel.height / uiWrap.itemSize)
        {
            if (scroll_view.dragEffect == UIScrollView.DragEffect.MomentumAndSpring)
            {
                scroll_view.ResetPosition();
            }
        }
    }

    void OnScrollViewDragBegin()
    {
        vStartPoint = scroll_view.transform.localPosition;
    }
}
