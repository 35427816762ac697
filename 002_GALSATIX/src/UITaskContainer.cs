/*
 * Shows the single container task in the task reward header. OnInit caches the task model and
 * controls, finds the widgets, and binds the info, reward and box clicks. Show reads the current
 * container task and sets labels by its state. With no task, the box is faded and a rewarded note
 * appears. A task in progress shows its progress and remaining amount. A finished task shows the
 * reward button. Claiming registers ShowContainerPop with the task panel before submitting the
 * task, and a successful response runs Show again.
 */
using UnityEngine;

public class UITaskContainer : ComponentBase
{
    UILabel label_titleDes;
    UILabel label_progress;
    UILabel label_progressDes;
    UILabel label_rewarded;

    GameObject obj_info;
    GameObject obj_reward;

    UISprite icon_box;

    GameTask curTask = null;
    GameTask preTask = null;

    TaskManagerModel taskModel;
    TaskManagerControl taskControl;
    ContainerControl containerControl;

    UITaskPanel uiTaskPanel;

    public UITaskContainer(Transform tranf)
        :base(tranf)
    {
    }

    protected override void OnInit()
    {
        taskModel = ModelManager.GetModel<TaskManagerModel>();
        taskControl = ControlManager.GetControl<TaskManagerControl>();
        containerControl = ControlManager.GetControl<ContainerControl>();

        label_titleDes = UIUtils.FindComponentByChild<UILabel>(transform, "left/label_des");

        label_progress = UIUtils.FindComponentByChild<UILabel>(transform, "right/label_progress");
        label_progressDes = UIUtils.FindComponentByChild<UILabel>(transform, "right/label_progressDes");


        icon_box = UIUtils.FindComponentByChild<UISprite>(transform, "right/icon_container");
        label_rewarded = UIUtils.FindComponentByChild<UILabel>(transform, "right/label_rewarded");

        obj_info = UIUtils.FindGameObectByChild(transform, "right/btn_info");
        obj_reward = UIUtils.FindGameObectByChild(transform, "right/btn_reward");

        // The task panel is cached here and released in ClearDataComponent.
        uiTaskPanel = Singleton<GUIManager>.Instance.GetPanel<UITaskPanel>();

        UIEventListener.Get(obj_info).onClick = OnInfoClick;
        UIEventListener.Get(obj_reward).onClick = OnRewardClick;
        UIEventListener.Get(icon_box.gameObject).onClick = OnJumpClick;
    }

    /// <summary>
    /// Opens the info panel for the first reward item whose id has a container table entry. Nothing
    /// happens when there is no task, no reward list, or no matching entry.
    /// </summary>
    void OnInfoClick(GameObject go)
    {
        if (curTask == null)
            return;

        var listItem = curTask._tableData.GetItems();
        if (listItem == null)
            return;

        Table_Container container = null;
        foreach (var item in listItem)
        {
            var item_id = item._iItemId;
            // The loop stops at the first match; without one, container holds the last failed
            // lookup.
            container = TableInit.container[item_id];
            if (container != null)
                break;
        }

        if (container == null)
            return;

        Singleton<GUIManager>.Instance.ShowPanel<UIWharfInfo>(container);
    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();

        uiTaskPanel = null;
    }

    public void Show()
    {
        curTask = taskModel.GetContainerTask();

        UIUtils.SetActive(obj_reward, false);

        string strTitleDes = Language.ValueForKey("Task_tip_taskContainerDes");
        // '&' in the localized text marks a line break.
        strTitleDes = strTitleDes.Replace('&', '\n');
        UIUtils.SetText(label_titleDes, strTitleDes);

        UIUtils.SetText(label_progress, string.Empty);
        UIUtils.SetText(label_progressDes, "Task_tip_taskContainerCompleted");

        UIUtils.SetText(label_rewarded, string.Empty);

        // Full alpha is restored first, so a fade applied when no task was shown does not carry
        // over.
        if (icon_box)
            icon_box.alpha = 1.0f;

        if (curTask == null)
        {
            // With no container task, the box is drawn at half alpha and the info button is
            // hidden.
            if (icon_box)
                icon_box.alpha = 0.5f;

            UIUtils.SetActive(obj_info, false);
            UIUtils.SetText(label_rewarded, "Task_tip_taskContainerRewarded");

            return;
        }

        UIUtils.SetActive(obj_info, true);

        if (curTask._eStatus == ENUM_TaskStatus.Process)
        {
            UIUtils.SetText(label_progress, "Task_tip_taskContainerProgress", curTask._iCurrent, curTask._tableData._iTaskGoal);
            // The remaining amount is the goal minus current progress, so 3 of 10 shows 7.
            UIUtils.SetText(label_progressDes, "Task_tip_taskContainerProgressDes", curTask._tableData._iTaskGoal - curTask._iCurrent);
        }
        else if (curTask._eStatus == ENUM_TaskStatus.Finish)
        {
            UIUtils.SetText(label_progress, string.Empty);
            UIUtils.SetText(label_progressDes, string.Empty);

            // The reward button appears only for a finished task.
            UIUtils.SetActive(obj_reward, true);
        }
    }

    void OnRewardClick(GameObject go)
    {
        if (curTask == null)
            return;

        if (curTask._eStatus == ENUM_TaskStatus.Finish)
        {
            uiTaskPanel.RegisterShowContainerPop(ShowContainerPop);

            taskControl.OnSubmintTask(curTask._tableData._iTaskId, OnResponse);
        }
        else
        {
            // Clicking before the task is finished opens the quick panel, but only when that
            // function is open.
            if(GlobalUI.CheckIsFuncOpen(EFuncOpen.KuaiSuPVP, true))
            {
                Singleton<GUIManager>.Instance.ShowPanel<UIQuickPanel>();
            }
        }
    }

    void OnJumpClick(GameObject go)
    {
        if(GlobalUI.CheckIsFuncOpen(EFuncOpen.KuaiSuPVP, true))
        {
            Singleton<GUIManager>.Instance.ShowPanel<UIQuickPanel>();
        }
    }

    /// <summary>
    /// The popup title comes from the first reward item that maps to a container, and is empty
    /// otherwise. A null proto shows nothing.
    /// </summary>
    void ShowContainerPop(ChouJiangProto proto)
    {
        if (proto != null)
        {
            string strTitle = string.Empty;

            //从任务奖励里面拿到类型
            var listItem = curTask._tableData.GetItems();
            if (listItem != null)
            {
                Table_Container containerData = null;
                foreach (var item in listItem)
                {
                    var item_id = item._iItemId;
                    containerData = TableInit.container[item_id];
                    if (containerData != null)
                        break;
                }
                if (containerData != null)
                    strTitle = containerData.sName;
            }

            Singleton<GUIManager>.Instance.ShowPanel<UIContainerPop>(strTitle, proto.listItem, UIContainerPop.ContainerType.Yellow);
        }
    }

    void OnResponse(ResponseBase response)
    {
        if (response.errorCode != EErrorCode.ErrorCode_Success)
        {
            // On failure, the error is shown and the view is left as it was.
            UIPublicManager.OpenDialogOK(response.errorCode);
            return;
        }
        else
        {
            // The claimed task is kept in preTask before Show replaces curTask.
            preTask = curTask;
            Show();
        }
    }
}
