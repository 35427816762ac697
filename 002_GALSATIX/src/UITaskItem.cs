/*
 * Fills one row of the task list from a task table entry and the player's live task record. The
 * row shows name, icon, activity points, reward text, description and a progress bar, with go,
 * claim or done controls chosen by the task's status. OnInit looks up the child widgets,
 * subscribes to the task panel's open-animation event and anchors the row to the panel, and
 * ClearDataComponent drops that subscription. Show must run before RefreshTask, PlayEffect or the
 * button handlers, since it sets the task record and callback they use.
 */
using UnityEngine;
using System;
using System.Text;

/************************************************************************************/
/*  描述：
/*  任务对象
/************************************************************************************/

public class UITaskItem : ComponentBase
{
    private UISprite icon_mark;
    private UILabel label_name;
    private UILabel label_des;
    private UIScrollText text_des;
    private UILabel label_active;
    private UIRichText rich_reward;
    private UIProgressBar uiBar;
    private UILabel label_percent;

    private GameObject obj_go;
    private GameObject obj_reward;
    private GameObject obj_finish;
    private GameObject obj_unDone;
 
    private TaskManagerModel taskModel;
    private PlayerAttriModel playerModel;

    private GameTask curTask;
    public Table_TaskData curTaskData;
    private Action<Table_TaskData> rewardAction;

    private UITaskPanel taskPanel;

    private ChouJiangControl choujiangCtrl;     //抽奖控制器
    private ChouJiangModel choujiangModel;      //抽奖数据

    private Collider collider;

    private LevelManagerModel levelMgrModel;

    private GameObject _obj_rw_ef;
    private GameObject _obj_rw_bg;
    private GameObject _obj_rw_lz;
 

    private UIWidget itemWidget;
 
    public UITaskItem(Transform tranf) : base(tranf)
    { 
    }
    protected override void OnInit()
    { 
        taskModel = ModelManager.GetModel<TaskManagerModel>();
        playerModel = ModelManager.GetModel<PlayerAttriModel>();
        choujiangCtrl = ControlManager.GetControl<ChouJiangControl>();
        choujiangModel = ModelManager.GetModel<ChouJiangModel>();

        icon_mark = UIUtils.FindComponentByChild<UISprite>(transform, "item/left/icon_mark");
        label_name = UIUtils.FindComponentByChild<UILabel>(transform, "item/left/label_name");
        label_des = UIUtils.FindComponentByChild<UILabel>(transform, "item/left/label_des");
        text_des = UIUtils.FindComponentByChild<UIScrollText>(transform, "item/left/text_des");
        label_active = UIUtils.FindComponentByChild<UILabel>(transform, "item/center/label_active");
        rich_reward = UIUtils.FindComponentByChild<UIRichText>(transform, "item/center/rich_reward");
        uiBar = UIUtils.FindComponentByChild<UIProgressBar>(transform, "item/center/bar");
        label_percent = UIUtils.FindComponentByChild<UILabel>(transform, "item/center/bar/label_progress");
 
        obj_go = UIUtils.FindGameObectByChild(transform, "item/right/btn_go");
        obj_reward = UIUtils.FindGameObectByChild(transform, "item/right/btn_reward");
        obj_finish = UIUtils.FindGameObectByChild(transform, "item/finish");
        obj_unDone = UIUtils.FindGameObectByChild(transform, "item/right/label_reward");

        UIEventListener.Get(obj_go).onClick = OnGoClick;
        UIEventListener.Get(obj_reward).onClick = OnRewardClick;

        taskPanel = Singleton<GUIManager>.Instance.GetPanel<UITaskPanel>();

        

        collider = UIUtils.FindComponentByChild<Collider>(transform, "item");

        levelMgrModel = ModelManager.GetModel<LevelManagerModel>();
 
        itemWidget = UIUtils.FindComponentByChild<UIWidget>(transform, "item");
        var v = label_percent.transform.localPosition;  //为了进度条跟旧界面保持一致
        v.y = -1;
        label_percent.transform.localPosition = v;

        
        // Anchoring runs after taskPanel and itemWidget are set, because SetAnchors returns early
        // if either is missing.
        SetAnchors();
        // This pairs with the removal in ClearDataComponent; without that removal the static event
        // would keep calling into a cleared row.
        UITaskPanel.OnOpenAnimFinishAction += animFinishAction;
    }
 

    /// <summary>
    /// The panel's open-animation event calls this with b, which turns the row's collider on or
    /// off; a row whose GameObject is inactive keeps its collider state unchanged.
    /// </summary>
    private void animFinishAction(bool b)
    {
        if (!gameObject.activeSelf)
        {
            return;
        }
        collider.enabled = b;
    }
    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        UITaskPanel.OnOpenAnimFinishAction -= animFinishAction;
        icon_mark = null;
        label_name = null;
        label_des = null;
        text_des = null;
        rich_reward = null;
        uiBar = null;
        label_percent = null;

        obj_go = null;
        obj_reward = null;
        obj_finish = null;

        levelMgrModel = null;
 
        itemWidget = null;
    }

    int index;
    /// <summary>
    /// 显示任务
    /// </summary>
    /// <param name="data">任务数据</param>
    /// <param name="action">领取处理回调</param>
    public void Show(Table_TaskData data, Action<Table_TaskData> action)
    {
        curTaskData = data;
        rewardAction = action;
        // The live record supplies current progress and status, and RefreshTask and GetTaskDes
        // both read it, so it is looked up before either runs.
        curTask = taskModel.GetGameTask(data._iTaskId);

        icon_mark.spriteName = data._sTaskIcon;
        // Activity text appears only for positive points; with 0 the label is set to an empty
        // string.
        string strActive = data.iActivePoint > 0 ? Language.ValueForKey("Task_tip_activeValue", data.iActivePoint) : string.Empty;
        UIUtils.SetText(label_active, strActive);
        UIUtils.SetText(label_name, Language.ValueForKey(data._sTaskName));

        UIUtils.SetText(rich_reward, GetTaskReward(data));
        UIUtils.SetText(label_des, GetTaskDes(data));
        // The aspect ratio picks the scroll region: 1920x1080 gives 1.78, above 1.7, so the wide
        // region is used, while 1024x768 gives 1.33 and takes the narrow one.
        if (UnityEngine.Screen.width / (float)UnityEngine.Screen.height > 1.7f)
            text_des.SetUIPanelRegion(new Vector4(72.5f, 0, 273.4f, 22));              //16:9
        else
            text_des.SetUIPanelRegion(new Vector4(1.5f, 0, 131.4f, 23));               //小于16:9
        // The same description goes to both the static label and the scroll text.
        UIUtils.SetText(text_des, GetTaskDes(data));

        RefreshTask();
        LoadEffect(gameObject);

         
        // SetAnchors leaves the widget updating its anchors every frame, so anchors track the
        // panel for the first 0.3 s and afterwards refresh only when the row is enabled.
        if (itemWidget != null && itemWidget.updateAnchors != UIRect.AnchorUpdate.OnEnable)
        {
            vp_Timer.In(0.3f, () =>
            {
                // The row may have been cleared in the meantime, which nulls itemWidget.
                if (itemWidget != null)
                {
                    itemWidget.updateAnchors = UIRect.AnchorUpdate.OnEnable;
                }
            });
        }
    }

    /// <summary>
    /// 刷新显示
    /// </summary>
    public void RefreshTask()
    {
        // Every control is hidden first so that each status only switches on its own set;
        // obj_unDone stays hidden in every case.
        UIUtils.SetActive(obj_go, false);
        UIUtils.SetActive(obj_reward, false);
        UIUtils.SetActive(obj_finish, false);
        UIUtils.SetActive(uiBar, false);
        UIUtils.SetActive(obj_unDone, false);
        switch (curTask._eStatus)
        {
            case ENUM_TaskStatus.Process:
                UIUtils.SetActive(uiBar, true);
                UIUtils.SetActive(obj_go, true);
                // The fill is current over goal as a float, e.g. 3 of 10 gives 0.3, and the label
                // shows the same two numbers.
                uiBar.value = curTask._iCurrent * 1.0f / curTaskData._iTaskGoal;
                UIUtils.SetData(label_percent, Language.ValueForKey("Task_tip_barPercent", curTask._iCurrent, curTaskData._iTaskGoal));
                break;
            case ENUM_TaskStatus.Finish:
                UIUtils.SetActive(uiBar, true);
                UIUtils.SetActive(obj_reward, true);
                uiBar.value = curTask._iCurrent * 1.0f / curTaskData._iTaskGoal;
                UIUtils.SetData(label_percent, Language.ValueForKey("Task_tip_barPercent", curTask._iCurrent, curTaskData._iTaskGoal));
                break;
            // A received task shows none of the controls, the bar included.
            case ENUM_TaskStatus.Received:
                break;
            case ENUM_TaskStatus.Reset:
                // Reset shows the done mark with the bar but no button.
                UIUtils.SetActive(obj_finish, true);
                UIUtils.SetActive(uiBar, true);
                uiBar.value = curTask._iCurrent * 1.0f / curTaskData._iTaskGoal;
                UIUtils.SetData(label_percent, Language.ValueForKey("Task_tip_barPercent", curTask._iCurrent, curTaskData._iTaskGoal));
                break;
        }
    }

    private void OnGoClick(GameObject go)
    {
        UIRedirect.OnRedirect(curTaskData);
    }
    private void OnRewardClick(GameObject go)
    { 
        // The callback is cleared after one call, so further clicks do nothing until Show passes a
        // new one.
        if (rewardAction != null)
        {
            rewardAction(curTaskData);
            rewardAction = null;
 
        }
    }

    /// <summary>
    /// Builds rich text by appending one space-separated entry per reward, in list order; a reward
    /// whose item lookup yields null adds nothing.
    /// </summary>
    private StringBuilder GetTaskReward(Table_TaskData data)
    {
        StringBuilder sb = new StringBuilder();
        //设置奖励文本
        for (int i = 0, length = data._iRewardItem.Count; i < length; i++)
        {
            ItemBaseData item = TableInit.ItemsInfo[data._iRewardItem[i]._iItemId];
            if (item != null)
            {
                // Item ids below 100 are drawn as a sprite token #name# followed by a coloured
                // count, with id 99 using the experience sprite; e.g. 500 of a currency adds its
                // token, then " x500" in its colour, then a space.
                if (item._ItemId < 100)//钱
                {
                    if (item._ItemId == 99)//经验值
                    { 
                        sb.Append(string.Format("#{0}#", GlobalArtResName.GetUseExtraTypeSpriteName(EUseExtraType.UseExtraType_Exp)));
                        sb.Append(GlobalUI.UserExtraColorControl(EUseExtraType.UseExtraType_Exp, " x" + data._iRewardItem[i]._iItemNum));
                        sb.Append(" ");
                        continue;
                    } 
                    sb.Append(string.Format("#{0}#", GlobalArtResName.GetMoneySpriteName((EEconomic_Type)data._iRewardItem[i]._iItemId, true)));
                    sb.Append(GlobalUI.MoneyColorControl((EEconomic_Type)data._iRewardItem[i]._iItemId, " x" + data._iRewardItem[i]._iItemNum));
                    sb.Append(" ");
                    continue;
                } 
                // Other items show their localized name and count, e.g. the name followed by " x2
                // ".
                sb.Append(Language.ValueForKey(item._NameKey));
                sb.Append(" x" + data._iRewardItem[i]._iItemNum);
                sb.Append(" ");
            } 
        }
        return sb;
    }

    private string GetTaskDes(Table_TaskData data)
    {
        string strDes = string.Empty;
        // City guide tasks with a level table id use the plain text, and those without one get the
        // goal as an argument; every other type gets current progress and goal, e.g. 3 and 10.
        if (data._ETaskType == ETaskType.InCity)//主城引导任务
        {
            if (data._iLevelTableId != 0)
                strDes = Language.ValueForKey(data._sTaskContent);
            else
                strDes = Language.ValueForKey(data._sTaskContent, data._iTaskGoal);
        }
        else
            strDes = Language.ValueForKey(data._sTaskContent, curTask._iCurrent, data._iTaskGoal); 
        return strDes;
    }

    private void LoadEffect(GameObject go)
    {
        // Each effect is created once and starts hidden; Hide destroys them, and because Unity
        // compares destroyed objects equal to null, a later Show loads them again.
        if (_obj_rw_ef == null)
        {
            _obj_rw_ef = GlobalUI.LoadUIFX(go, "fx_renwu1_eff"); 
            UIUtils.SetActive(_obj_rw_ef, false);
        }
        if (_obj_rw_bg == null)
        {
            _obj_rw_bg = GlobalUI.LoadUIFX(go, "fx_renwu_eff");
            UIUtils.SetActive(_obj_rw_bg, false);
        }
        if (_obj_rw_lz == null)
        {
            // This effect is parented to the go button's parent, not to the row itself.
            _obj_rw_lz = GlobalUI.LoadUIFX(obj_go.transform.parent.gameObject, "fx_renwu2_eff"); 
            UIUtils.SetActive(_obj_rw_lz, false);
        }
    }

    /// <summary>
    /// Shows all three effects, refreshes the status controls, and hides the effects again after 2
    /// seconds.
    /// </summary>
    public void PlayEffect()
    {
        UIUtils.SetActive(_obj_rw_bg, true);
        UIUtils.SetActive(_obj_rw_ef, true);
        UIUtils.SetActive(_obj_rw_lz, true);
        RefreshTask();
        GlobalUI.OpenTimer(2f, () =>
        {
            UIUtils.SetActive(_obj_rw_bg, false);
            UIUtils.SetActive(_obj_rw_ef, false);
            UIUtils.SetActive(_obj_rw_lz, false);
        });
    }
    public override void Hide()
    {
        base.Hide();
        NGUITools.Destroy(_obj_rw_ef);
        NGUITools.Destroy(_obj_rw_bg);
        NGUITools.Destroy(_obj_rw_lz);
        Debug.LogError("--hide");
    }

    //主界面与任务界面需求一致
    public void SetAnchors()
    {
        // Anchors the row's left and right edges to the panel's adapter with offsets 150 and -10,
        // updated every frame; a widget that is already anchored keeps its existing anchors.
        if (taskPanel == null)
        {
            return;
        }
        if (itemWidget == null)
        {
            return;
        }
        // This is looked up again from the same child path as itemWidget.
        UIWidget item = UIUtils.FindComponentByChild<UIWidget>(transform, "item");
        if (item == null)
        {
            return;
        }
        if (!item.isAnchored)
        {
            item.leftAnchor.target = taskPanel.obj_adapter.transform;
            item.leftAnchor.absolute = 150;
            item.rightAnchor.target = taskPanel.obj_adapter.transform;
            item.rightAnchor.absolute = -10;
            item.updateAnchors = UIRect.AnchorUpdate.OnUpdate;
        }
    }


}
