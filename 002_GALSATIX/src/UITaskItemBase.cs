/*
 * Serves as a base list row that binds one task table entry and the player's live task record to
 * an icon, a scrolling name and description, reward text, a progress slider, and go, claim or done
 * controls chosen by the task's status. Show stores the entry and claim callback, resolves the
 * live record, builds the text and calls RefreshTask, so it must run before RefreshTask,
 * PlayEffect or the click handlers. Show, RefreshTask, the click handlers and the effect methods
 * are virtual, and Hide destroys the effect objects that LoadEffect creates.
 */
using UnityEngine;
using System;
using System.Text;

/************************************************************************************/
/*  描述：
/*  任务对象
/************************************************************************************/
public class UITaskItemBase : ComponentBase
{
    protected UISprite _icon_task;
    protected UIScrollText _text_name;
    protected UIScrollText _text_des;
    protected UIRichText _label_reward;

    protected UISlider _slider_progress;
    protected UILabel _label_progress;
    protected UILabel _label_btn_go;
    protected UILabel _label_btn_reward;
    protected UILabel _label_finish;

    /// <summary>
    /// This is the GameObject of the same child as _slider_progress and is toggled to show or hide
    /// the bar.
    /// </summary>
    protected GameObject _obj_slider;
    protected GameObject _obj_GO;
    protected GameObject _obj_Reward;
    protected GameObject _obj_finish;
    /// <summary>
    /// This button component sits on Obj_Go itself; for Daily tasks RefreshTask toggles it
    /// separately from _obj_GO.
    /// </summary>
    protected UIButton _btn_Go;

    protected UIWidget _widget_reward;

    /// <summary>
    /// 任务全部做完的时候的状态的标志
    /// </summary>
    protected GameObject _obj_new;

    /// <summary>
    /// 当前对象数据
    /// </summary>
    public GameTask _gameTask;
    /// <summary>
    /// This holds the static table entry for the task, while _gameTask holds the player's progress
    /// for it.
    /// </summary>
    public Table_TaskData _taskData;

    /// <summary>
    /// This is the claim callback from Show; OnReward_Click calls it once and then clears it.
    /// </summary>
    protected Action<Table_TaskData> _action;

    public TaskManagerModel _taskModel;

    public PlayerAttriModel _playerModel;

    protected GameObject _obj_rw_ef;//拖尾
    protected GameObject _obj_rw_bg;//背景
    /// <summary>
    /// The third effect is loaded from fx_renwu2_eff and is shown and hidden together with the
    /// other two.
    /// </summary>
    protected GameObject _obj_rw_lz;

    public UITaskItemBase(Transform tranf)
        : base(tranf)
    { }
    protected override void OnInit()
    {
        _taskModel = ModelManager.GetModel<TaskManagerModel>();
        _playerModel = ModelManager.GetModel<PlayerAttriModel>();

        _icon_task = UIUtils.FindComponentByChild<UISprite>(this.transform, "left_bg/icon");
        _text_name = UIUtils.FindComponentByChild<UIScrollText>(this.transform, "describe/text_name");
        _text_des = UIUtils.FindComponentByChild<UIScrollText>(this.transform, "describe/text_des");

        _label_reward = UIUtils.FindComponentByChild<UIRichText>(this.transform, "reward/label_reward");

        _obj_slider = UIUtils.FindGameObectByChild(this.transform, "reward/slider");
        _slider_progress =UIUtils.FindComponentByChild<UISlider>(this.transform, "reward/slider");
        _label_progress = UIUtils.FindComponentByChild<UILabel>(this.transform, "reward/slider/label");
        _obj_GO = UIUtils.FindGameObectByChild(this.transform, "Obj_Go");
        _label_btn_go = UIUtils.FindComponentByChild<UILabel>(this.transform, "Obj_Go/label_num");
        _btn_Go = UIUtils.FindComponentByChild<UIButton>(this.transform, "Obj_Go");
        _obj_Reward = UIUtils.FindGameObectByChild(this.transform, "Obj_reward");
        _label_btn_reward = UIUtils.FindComponentByChild<UILabel>(this.transform, "Obj_reward/label_num");
        _obj_finish = UIUtils.FindGameObectByChild(this.transform,"Obj_Finish");
        _label_finish = UIUtils.FindComponentByChild<UILabel>(this.transform, "Obj_Finish/icon/Label");


        _obj_new = UIUtils.FindGameObectByChild(this.transform, "obj_new");

        UIEventListener.Get(_obj_GO).onClick = OnGo_Click;
        UIEventListener.Get(_obj_Reward).onClick = OnReward_Click;

        // Button captions are localized once here, not on every Show.
        UIUtils.SetData(_label_btn_go, Language.ValueForKey("Task_btn_go"));
        UIUtils.SetData(_label_btn_reward, Language.ValueForKey("Task_btn_reward"));

        _widget_reward = UIUtils.FindComponentByChild<UIWidget>(transform,"Obj_reward");
        if (_widget_reward != null)
        {
            // The claim button plays the task-finish sound on click; this is set only when the
            // widget exists.
            _widget_reward._clickSoundName = SoundManager.sfx_task_finish;
        }
    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        _icon_task = null;
        _text_name = null;
        _text_des = null;
        _label_reward = null;

        _slider_progress = null;
        _label_progress = null;
        _label_btn_go = null;
        _label_btn_reward = null;
        _label_finish = null;

        _obj_slider = null;
        _obj_GO = null;
        _obj_Reward = null;
        _obj_finish = null;
        _btn_Go = null;

        _widget_reward = null;

        _obj_new = null;

        // Clearing _action as well means a click after cleanup has no callback to call.
        _action = null;
        _gameTask = null;
        _taskData = null;
        _taskModel = null;
        _playerModel = null;
    }

    public virtual void Show(Table_TaskData data, Action<Table_TaskData> action,UIPanel panel)
    {
        _taskData = data;
        _action = action;
        _icon_task.spriteName = _taskData._sTaskIcon;
        _text_name.text = Language.ValueForKey(_taskData._sTaskName);
        // The record is looked up before SetTaskDes and RefreshTask, which both read its progress
        // and status.
        _gameTask = _taskModel.GetGameTask(_taskData._iTaskId);

        // Reward text follows the same rules as the task list row: ids below 100 become a #sprite#
        // token plus a coloured " xN" (id 99 uses the experience sprite), other items give their
        // localized name and count, and entries with no item data are skipped.
        StringBuilder sb = new StringBuilder();

        //设置奖励文本
        for (int i = 0, length = data._iRewardItem.Count; i < length; i++)
        {
            ItemBaseData item = TableInit.ItemsInfo[data._iRewardItem[i]._iItemId];
            if (item != null)
            {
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
                sb.Append(Language.ValueForKey(item._NameKey));
                sb.Append(" x" + data._iRewardItem[i]._iItemNum);
                sb.Append(" ");
            }
        }

        
        
        UIUtils.SetData(_label_finish, Language.ValueForKey("Task_tip_finish"));
        // The assembled rewards fill the Task_tip_reward format as its single argument.
        UIUtils.SetData(_label_reward, Language.ValueForKey("Task_tip_reward",sb));

        SetTaskDes(data);

        RefreshTask();
        LoadEffect(this.gameObject);
        // This places the name and description scroll texts above the given panel.
        SetScrollText(panel);

        // Each Show resets the all-done marker to hidden; the public SetNewIconState is what turns
        // it on.
        SetNewIconState(false);
    }

    public void SetNewIconState(bool state)
    {
        UIUtils.SetActive(_obj_new, state);
    }

   

    /// <summary>
    /// 刷新显示
    /// </summary>
    public virtual void RefreshTask()
    {
        // Buttons and the done mark are cleared first but the slider is not, so a Received task
        // keeps the slider in whatever state it already had.
        _obj_GO.SetActive(false);
        _obj_Reward.SetActive(false);
        _obj_finish.SetActive(false);

        switch (_gameTask._eStatus)
        {
            // An in-progress task shows the slider and the go area.
            case ENUM_TaskStatus.Process:
                _obj_slider.SetActive(true);
                _obj_GO.SetActive(true);
                // For Daily quests the go button is hidden while the player's grade is below the
                // quest's required level. For other quest types it is shown.
                if (_taskData._ETaskType == ETaskType.Daily)
                {
                    if (_taskData._iPlayerLevel > _playerModel.GetPlayerGrade())
                    {
                        UIUtils.SetActive(_btn_Go, false);
                    }
                    else
                    {
                        UIUtils.SetActive(_btn_Go, true);
                    }
                }
                // The fill is current over goal, e.g. 4 of 5 gives 0.8, and the label takes both
                // numbers.
                _slider_progress.value = _gameTask._iCurrent * 1.0f / _taskData._iTaskGoal;
                UIUtils.SetData(_label_progress, Language.ValueForKey("Task_tip_percent", _gameTask._iCurrent, _taskData._iTaskGoal));
                break;
            case ENUM_TaskStatus.Finish:
                _obj_slider.SetActive(true);
                // A finished task that has not been received shows the claim button.
                _obj_Reward.SetActive(true);
                _slider_progress.value = _gameTask._iCurrent * 1.0f / _taskData._iTaskGoal;
                UIUtils.SetData(_label_progress, Language.ValueForKey("Task_tip_percent", _gameTask._iCurrent, _taskData._iTaskGoal));
                break;
            case ENUM_TaskStatus.Received:
                break;
            case ENUM_TaskStatus.Reset:
                _obj_slider.SetActive(true);
                // Reset shows the done mark with the slider and no button.
                _obj_finish.SetActive(true);
                _slider_progress.value = _gameTask._iCurrent * 1.0f / _taskData._iTaskGoal;
                UIUtils.SetData(_label_progress, Language.ValueForKey("Task_tip_percent", _gameTask._iCurrent, _taskData._iTaskGoal));
                break;
        }
    }

    #region 按钮处理
    protected virtual void OnReward_Click(GameObject go)
    {
        if (_action != null)
        {
            // Clearing the callback after one call stops a second claim from the same row until
            // Show supplies a new one.
            _action(_taskData);
            _action = null;
        }
    }

    protected virtual void OnGo_Click(GameObject go)
    {
        // Each destination first checks that its feature is open and does nothing otherwise; a go
        // type without a case also does nothing.
        if (_taskData._eGoType == ETaskGoType.None)
        {
            return;
        }
        switch (_taskData._eGoType)
        {
            // Both level cases enter a level through the level model, while the other cases open a
            // panel.
            case ETaskGoType.LastLevel:
                if (GlobalUI.CheckIsFuncOpen(EFuncOpen.TotalLevel, true))
                {
                    ModelManager.GetModel<LevelManagerModel>().EnterBestLevel(true);
                }
                break;
            case ETaskGoType.BestBossLevel:
                if (GlobalUI.CheckIsFuncOpen(EFuncOpen.TotalLevel, true))
                {
                    ModelManager.GetModel<LevelManagerModel>().EnterBestBossLevel(true);
                }
                break;
            case ETaskGoType.WharfView:
                if (GlobalUI.CheckIsFuncOpen(EFuncOpen.Drow, true))
                {
                    Singleton<GUIManager>.Instance.ShowPanel<UIWharfPanel>();
                }
                break;
            case ETaskGoType.NormalShop:
                if (GlobalUI.CheckIsFuncOpen(EFuncOpen.TotalShop, true))
                {
                    Singleton<GUIManager>.Instance.ShowPanel<UIWharfPanel>();
                }
                break;
            case ETaskGoType.GoldHand:
                if (GlobalUI.CheckIsFuncOpen(EFuncOpen.BuyGold, true))
                {
                    Singleton<GUIManager>.Instance.ShowPanel<UIAddGoldView>();
                }
                break;
            case ETaskGoType.JoinPVP:
                if (GlobalUI.CheckIsFuncOpen(EFuncOpen.TotalChallenge, true))
                {
                    Singleton<GUIManager>.Instance.ShowPanel<UIMainView>();
                }
                break;

        }
    }
    #endregion

    protected virtual void LoadEffect(GameObject go)
    {
        // Effects are created once under the given object and start hidden; since the method is
        // virtual, a subclass can place them elsewhere.
        if (_obj_rw_ef == null)
        {
            _obj_rw_ef = GlobalUI.LoadUIFX(go, "fx_renwu1_eff");
            _obj_rw_ef.SetActive(false);
        }

        if (_obj_rw_bg == null)
        {
            _obj_rw_bg = GlobalUI.LoadUIFX(go, "fx_renwu_eff");
            _obj_rw_bg.SetActive(false);
        }
        if (_obj_rw_lz == null)
        {
            _obj_rw_lz = GlobalUI.LoadUIFX(go, "fx_renwu2_eff");

            _obj_rw_lz.SetActive(false);
        }
    }

    public virtual void PlayEffect()
    {
        // Colliders of the current view are off for the 2-second effect and back on in the timer
        // callback, so the view takes no clicks while it plays.
        Singleton<GUIManager>.Instance.SetCurViewCollider(false);

        // These objects are used directly, so LoadEffect must have run first, as it does in Show.
        _obj_rw_ef.SetActive(true);
        _obj_rw_bg.SetActive(true);
        _obj_rw_lz.SetActive(true);
        RefreshTask();
        GlobalUI.OpenTimer(2f, () =>
        {
            Singleton<GUIManager>.Instance.SetCurViewCollider(true);
            _obj_rw_ef.SetActive(false);
            _obj_rw_bg.SetActive(false);
            _obj_rw_lz.SetActive(false);
        });
    }
    public override void Hide()
    {
        base.Hide();
        // After destruction Unity treats these fields as null, so the next Show's LoadEffect
        // creates fresh effects.
        UnityEngine.GameObject.Destroy(_obj_rw_ef);
        UnityEngine.GameObject.Destroy(_obj_rw_bg);
        UnityEngine.GameObject.Destroy(_obj_rw_lz);
    }

    #region Help

    private void SetTaskDes(Table_TaskData data)
    {
        // City guide tasks with a level table id show the plain text, and those without one get
        // the goal; other types get current progress and goal, e.g. 2 and 5.
        if (data._ETaskType == ETaskType.InCity)//主城引导任务
        {
            if(_taskData._iLevelTableId != 0)
                _text_des.text = Language.ValueForKey(_taskData._sTaskContent);
            else
                _text_des.text = Language.ValueForKey(_taskData._sTaskContent, _taskData._iTaskGoal);
        }
        else
        {
            _text_des.text = Language.ValueForKey(_taskData._sTaskContent, _gameTask._iCurrent, _taskData._iTaskGoal);
        }
    }

    private void SetScrollText(UIPanel panel)
    {
        // Both scroll texts are set six above the panel's depth, e.g. depth 10 gives 16; with no
        // panel they keep their depth.
        if (panel!=null)
        {
            _text_des.SetDepth(panel.depth+6);
            _text_name.SetDepth(panel.depth + 6);
        }
    }

    #endregion

}
