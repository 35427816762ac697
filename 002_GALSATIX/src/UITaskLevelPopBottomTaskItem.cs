/*
 * Renders one row of the level challenge task list. Update takes a task table row, looks up the
 * player's live progress in TaskManagerModel, and uses the task status and the player's level to
 * choose the description text, the reward icons and which one of four buttons is shown. OnInit
 * must run before Update, because it finds the child widgets, builds the reward icons and fetches
 * the model. The go button redirects by the task's go type. The reward button submits the task to
 * the server, and a successful reply refreshes this row, the level popup and the task panel.
 */
using System.Collections.Generic;
using UnityEngine;

//等级挑战列表——任务item
internal class UITaskLevelPopBottomTaskItem : UIActivityRight_List_Item
{
    UILabel label_title;
    UILabel label_des;
    GameObject goBtn;
    GameObject rewardBtn;
    GameObject finishBtn;
    GameObject notOpenBtn;
    UIGrid items;
    /// <summary>
    /// One icon wrapper per "items/itemN" child found in OnInit, so at most three; Update shows
    /// only as many as the task has rewards.
    /// </summary>
    List<UIEquipIconBase> itemList;

    TaskManagerModel model;
    /// <summary>
    /// Row last passed to Update; the click handlers read its task id, level requirement and go
    /// type, so they act on whatever row was drawn most recently.
    /// </summary>
    Table_TaskData data;

    public UITaskLevelPopBottomTaskItem(Transform tranf) : base(tranf)
    {

    }

    public void Update(Table_TaskData data)
    {
        this.data = data;
        // A null result means the player has no live record for this task, and the player's level
        // alone then decides the state.
        var gameTask = model.GetGameTask(data._iTaskId);
        UIUtils.SetText(label_title, data._sTaskName);
        // Every "&" in the localized text becomes a line break; the result is then used as a
        // format key that receives the current and target values.
        string desLanguageKey = Language.ValueForKey(data._sTaskContent).Replace("&", "\n");

        //任务是否已完成
        int iCurValue = 0;
        int iTargeValue = data._iTaskGoal;
        bool bTaskDown = false;
        bool bTaskReceived = false;
        // 任务锁定等级
        bool bTaskLock = true;
        // Status mapping: Finish means the reward can be claimed, so progress snaps to the goal
        // (goal 10 with _iCurrent 7 still shows 10/10). Received and Reset both count as already
        // claimed.
        if (gameTask != null)
        {
            iCurValue = gameTask._iCurrent;
            if (gameTask._eStatus == ENUM_TaskStatus.Finish)//已完成
            {
                bTaskDown = true;
                iCurValue = iTargeValue;
            }
            else if (gameTask._eStatus == ENUM_TaskStatus.Received)//已领取
            {
                bTaskReceived = true;
            }
            else if (gameTask._eStatus == ENUM_TaskStatus.Reset)
            {
                bTaskReceived = true;
            }
        }
        else if (data._iPlayerLevel <= model.levelMainModel.myLevel)
        {
            bTaskReceived = true;
            iCurValue = iTargeValue;
        }

        // The level gate wins over status: it clears bTaskDown, so an unreached level never shows
        // the reward button, and it swaps the description for the padlock text.
        if (data._iPlayerLevel > model.levelMainModel.myLevel)
        {
            bTaskLock = true;
            bTaskDown = false;
            desLanguageKey = Language.ValueForKey(data.PadlockText).Replace("&", "\n");
            // 第一个任务锁定等级时指向完成按钮
            if (id == 0)
            {
                bTaskLock = false;
            }
        }
        else
            bTaskLock = false;

        label_des.text = Language.ValueForKey(desLanguageKey, iCurValue, iTargeValue);

        //奖励
        int count = itemList.Count;
        List<stItemInfo> iteminfo = data.GetItems();
        int iconCount = iteminfo.Count;
        // Icons beyond the reward count are hidden; rewards beyond the number of icons are not
        // drawn.
        for (int i = 0; i < count; i++)
        {
            UIEquipIconBase item = itemList[i];
            if (i < iconCount)
            {
                UIUtils.SetActive(item.gameObject, true);
                stItemInfo info = iteminfo[i];
                item.ShowSmallIcon(info._iItemId, info._iItemNum);
                item.SetShowDetails(true);
            }
            else
            {
                UIUtils.SetActive(item.gameObject, false);
            }
        }

        // Shifts the grid left by 40 units for each extra icon, plus 4. One icon gives x = -4 and
        // three give x = -84. The y value is kept and z becomes 0.
        items.transform.localPosition = new Vector3(-(iconCount - 1) * 40f - 4f, items.transform.localPosition.y);
        items.Reposition();

        //按钮
        UIUtils.SetActive(goBtn, false);
        UIUtils.SetActive(rewardBtn, false);
        UIUtils.SetActive(finishBtn, false);
        UIUtils.SetActive(notOpenBtn, false);
        if (bTaskDown)//已完成
        {
            UIUtils.SetActive(rewardBtn, true);
        }
        else if (bTaskReceived)//已领取
        {
            UIUtils.SetActive(finishBtn, true);
        }
        else if (bTaskLock)//等级达不到
        {
            UIUtils.SetActive(notOpenBtn, true);
        }
        else//未完成则显示前往
        {
            UIUtils.SetActive(goBtn, true);
        }
    }


    protected override void OnInit()
    {
        base.OnInit();
        label_title = UIUtils.FindComponentByChild<UILabel>(this.transform, "label_title");
        label_des = UIUtils.FindComponentByChild<UILabel>(this.transform, "label_des");
        goBtn = UIUtils.FindGameObectByChild(this.transform, "goBtn");
        rewardBtn = UIUtils.FindGameObectByChild(this.transform, "rewardBtn");
        // The finish and notOpen objects are only shown or hidden; no click handler is attached to
        // them here.
        finishBtn = UIUtils.FindGameObectByChild(this.transform, "finish");
        notOpenBtn = UIUtils.FindGameObectByChild(this.transform, "notOpen");
        items = UIUtils.FindComponentByChild<UIGrid>(this.transform, "items");
        items.Reposition();
        itemList = new List<UIEquipIconBase>();
        for (int i = 0; i < 3; i++)
        {
            Transform item = UIUtils.FindComponentByChild<Transform>(this.transform, "items/item{0}", i.ToString());
            // Missing item children are skipped, so itemList may hold fewer than three entries.
            if (item == null)
                continue;

            UIEquipIconBase equipItem = new UIEquipIconBase(item);
            itemList.Add(equipItem);
        }

        model = ModelManager.GetModel<TaskManagerModel>();
        UIEventListener.Get(goBtn).onClick = goHandler;
        UIEventListener.Get(rewardBtn).onClick = rewardHandler;
    }


    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        model = null;
        // Update reads both of these fields, so it cannot run again until OnInit rebuilds them.
        itemList = null;
    }



    private void goHandler(GameObject target)
    {
        // Blocks the redirect while the level is too low, except when id is 0, which matches the
        // id == 0 case in Update that shows the go button instead of notOpen.
        if (model.levelMainModel.myLevel < data._iPlayerLevel && id > 0)
        {
            return;
        }

        ETaskGoType goType = data._eGoType;
        object[] param = data.goTypeParams;
        UIRedirect.OnRedirectByETaskGoType(goType, param);
    }

    private void rewardHandler(GameObject target)
    {
        ControlManager.GetControl<TaskManagerControl>().OnSubmintTask(data._iTaskId, new System.Action<ResponseBase>(OnRewardFromWeb));
    }

    private void OnRewardFromWeb(ResponseBase response)
    {
        // On failure, only a dialog with the error code name is shown and nothing is refreshed.
        if (response.errorCode != EErrorCode.ErrorCode_Success)
        {
            UIPublicManager.OpenDialogOK(response.errorCode.ToString());
            return;
        }

        // 播放音效
        EventManager.PostEvent(eEventDefine.EventType_TriggerSoundEffect, new SoundTriggerParam("领取任务奖励", 47, true));
        GuideStatic.CallBackAfterSave();

        // Redraws this row first, then the level popup and the task panel if they exist, so counts
        // and red dots agree with the new server state.
        Refresh();

        if (UITaskLevelPop.instance != null)
        {
            UITaskLevelPop.instance.Refresh();
        }

        UITaskPanel panel = Singleton<GUIManager>.Instance.GetPanel<UITaskPanel>();
        if (panel)
        {
            panel.Refresh();
        }
    }

    /// <summary>
    /// Converts each _iRewardItem entry into an AddItemInfo with the same id and count; an empty
    /// reward list yields an empty list.
    /// </summary>
    private List<AddItemInfo> GetOneTaskRewardInfo(Table_TaskData task)
    {
        List<AddItemInfo> infoArray = new List<AddItemInfo>();

        for (int j = 0; j < task._iRewardItem.Count; j++)
        {
            //奖励信息
            stItemInfo itemInfo = task._iRewardItem[j];
            AddItemInfo info = new AddItemInfo();
            info._iItemTableId = itemInfo._iItemId;
            info._iNum = itemInfo._iItemNum;
            infoArray.Add(info);
        }

        return infoArray;
    }

    private void ShowRewardInfo(Table_TaskData taskData)
    {
        List<AddItemInfo> infoArray = GetOneTaskRewardInfo(taskData);

        // The bag's new-item display opens only when there is at least one reward.
        if (infoArray.Count > 0)
            ControlManager.GetControl<GameBagManagerControl>().ShownewItemsFromList(infoArray);
    }
}
