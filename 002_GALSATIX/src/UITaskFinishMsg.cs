/*
 * Tip panel that shows finished-task notices one at a time. OnShow starts at index 0 of the task
 * model's finished list. Each notice is cloned from a hidden template, queued, filled in,
 * animated, and given a lifetime from TaskNoticeTime. OnUpdate counts that down, destroys the
 * clone and then shows the next task, or clears the list and removes the panel. Clicking a notice
 * clears the list, removes the panel and opens UITaskPanel on the tab for the task's type, by a
 * different route depending on whether the task panel is already open, a race scene is running, or
 * the hall is shown.
 */
using System.Collections.Generic;
using UnityEngine;

public class UITaskFinishMsg : UITipBase
{
    private UILabel _label_Content;
    private UISprite _icon_backGround;
    private UIRichText _rich_content;
    private UIPanel _uiPanel;
    private GameObject _obj_taskFinish;
    private GameObject _obj_parent;
    private TaskManagerModel _taskModel;
    private InGamingControl _inControl;
    /// <summary>
    /// Holds the clones on screen so each expiry or hide can destroy them all.
    /// </summary>
    private Queue<GameObject> _queueList;
    /// <summary>
    /// Tab chosen by the last shown task, later cast to ETaskPanelState.
    /// </summary>
    private int iTaskGoIndex;
    private int iTaskIndex;
    //上次显示持续的时间
    private float fLastTime;
    protected override void CreateComponent()
	{
        base.eViewType = EUIViewType.TipUI;
        base.eColliderMode = UIWindowColliderMode.None;
        _taskModel = ModelManager.GetModel<TaskManagerModel>();
        _inControl = ControlManager.GetControl<InGamingControl>();
        _obj_taskFinish = UIUtils.FindGameObectByChild(mTransform, "frame/item_taskFinish");
        _obj_parent = UIUtils.FindGameObectByChild(mTransform, "frame");
        _uiPanel = mTransform.GetComponent<UIPanel>();
        _queueList = new Queue<GameObject>();
        UIUtils.SetActive(_obj_taskFinish, false);
    }
    public override void ClearUIData()
    {
        base.ClearUIData();
        if (_obj_taskFinish != null)
            _obj_taskFinish = null;
        if (_taskModel != null)
            _taskModel = null;
        if (_inControl != null)
            _inControl = null;
    }
    protected override void OnShow(params object[] args)
    {
        iTaskIndex = 0;
        _uiPanel.depth = 395;
		// A null task, meaning nothing has finished, shows no notice.
		Table_TaskData task = _taskModel.GetFinishTaskByIndex(iTaskIndex);
        if (task != null)
        {
            ShowTaskFinish(task);
        }
    }
    protected override void OnUpdate()
    {
        base.OnUpdate();
        if (fLastTime > 0)
        {
            fLastTime -= Time.deltaTime;
            if (fLastTime <= 0)
            {
                fLastTime = 0;
                // Every queued clone is destroyed before the next notice is built, so only one is
                // visible at a time.
                while (_queueList.Count > 0)
                {
                    GameObject rObj = _queueList.Dequeue();
                    Destroy(rObj);
                }

                // With three finished tasks, indexes 0, 1 and 2 show in turn; index 3 returns
                // null, so the list is cleared and the panel removed.
                iTaskIndex++;
                Table_TaskData task = _taskModel.GetFinishTaskByIndex(iTaskIndex);
                if (task != null)
                {
                    ShowTaskFinish(task);
                }
                else
                {
                    _taskModel.ClearFinish();
                    iTaskIndex = 0;
                    Singleton<GUIManager>.Instance.RemovePanel<UITaskFinishMsg>();
                }
            }
        }

    }
    protected override void OnHide()
    {
        base.OnHide();
        //清理预制体,防止其他地方加载一个会顶到屏幕外面
        while (_queueList.Count > 0)
        {
            GameObject rObj = _queueList.Dequeue();
            Destroy(rObj);
        }
        // Clearing the finished list means the next showing does not repeat these tasks.
        _taskModel.ClearFinish();
        iTaskIndex = 0;
    }

    private void FindComponent(Transform tf)
    {
        _label_Content = UIUtils.FindComponentByChild<UILabel>(tf, "Label_Content");
        _rich_content = UIUtils.FindComponentByChild<UIRichText>(tf, "rich_Content");
        _icon_backGround = UIUtils.FindComponentByChild<UISprite>(tf, "Background");
    }
    private void ShowTaskFinish(Table_TaskData task)
    {
        // The template stays hidden; each notice is a fresh active copy under frame.
        GameObject obj = NGUITools.AddChild(_obj_parent, _obj_taskFinish);
        UIUtils.SetActive(obj, true);
        _queueList.Enqueue(obj);
        // Points the label fields at the newest clone before filling them.
        FindComponent(obj.transform);
        UIUtils.SetData(_rich_content, Language.ValueForKey("MissionComplete"));
        UIUtils.SetData(_label_Content, Language.ValueForKey(task._sTaskName));
        // Daily maps to tab 2, LevelMain to 3, NormalMain to 1 and Container to 0; any other type
        // keeps the previous value.
        if (task._ETaskType == ETaskType.Daily)
        {
            iTaskGoIndex = 2;
        }
        else if (task._ETaskType == ETaskType.LevelMain)
        {
            iTaskGoIndex = 3;
            // The level-main task id is also stored for UITaskLevelPop.
            UITaskLevelPop.targetTaskId = task._iTaskId;
        }
        else if (task._ETaskType == ETaskType.NormalMain)
        {
            iTaskGoIndex = 1;
        }
        else if (task._ETaskType == ETaskType.Container)
        {
            iTaskGoIndex = 0;
        }


        UIEventListener.Get(obj).onClick = OnGoTaskPanel;
        //显示时间
        fLastTime = TableInit.ConstantData.GetFloatConstantById(EConstant_ID.TaskNoticeTime);


        //显示动画效果
        UIPlayTween play = UIUtils.GetCustomComponent<UIPlayTween>(obj);
        play.Play(5, true);
    }
    private void OnGoTaskPanel(GameObject go)
    {
        // Clicking abandons the rest of the list, so the remaining notices are not shown.
        _taskModel.ClearFinish();
        iTaskIndex = 0;
        Destroy(go);
        Singleton<GUIManager>.Instance.RemovePanel<UITaskFinishMsg>();
        UITaskPanel panel = Singleton<GUIManager>.Instance.GetPanel<UITaskPanel>();
        // With the task panel already open, the gold, activity and level-up panels above it are
        // closed and only the tab is switched.
        if (panel != null && panel.IsInitDont)
        {
            UIAddGoldView view = Singleton<GUIManager>.Instance.GetPanel<UIAddGoldView>();
            if (view != null && view.IsInitDont)
            {
                Singleton<GUIManager>.Instance.RemovePanel<UIAddGoldView>();
            }
            UIActivityPanel panel_huodong = Singleton<GUIManager>.Instance.GetPanel<UIActivityPanel>();
            if (panel_huodong != null)
            {
                Singleton<GUIManager>.Instance.RemovePanel<UIActivityPanel>();
            }
            UIBalanceLevelUp panel_balan = Singleton<GUIManager>.Instance.GetPanel<UIBalanceLevelUp>();
            if (panel_balan != null)
            {
                Singleton<GUIManager>.Instance.RemovePanel<UIBalanceLevelUp>();
            }

            panel.SetTaskPanelState((ETaskPanelState)iTaskGoIndex);
        }
        else
        {
            if (!Singleton<SceneManager>.Instance.InHallScene)
            {
                InGamingControl control = ControlManager.GetControl<InGamingControl>();
                if (control != null)
                {
                    // In a custom PVP match the room is exited first, then the state is set and
                    // GlobalUI.OnBackChapter returns to the task panel.
                    if (control._eGameMatchType == EGameMatchType.CustomPVP)
                    {
                        RoomManagerControl roomControl = ControlManager.GetControl<RoomManagerControl>();
                        if (roomControl != null)
                            roomControl.SendExitScene(null, 1);
                    }
                }
                // The tab is set before the panel exists so it opens on the right page.
                UITaskPanel.ChangeState((ETaskPanelState)iTaskGoIndex);
                GlobalUI.OnBackChapter(_inControl, typeof(UITaskPanel).Name, true);
            }
            else
            {
                UIPanelBase curBase = Singleton<GUIManager>.Instance.GetCurView();
                // In the hall, a wharf result view on top is closed before the task panel opens.
                if (curBase is UIWharfResultSingle)
                {
                    Singleton<GUIManager>.Instance.RemovePanel<UIWharfResultSingle>();
                }
                else if (curBase is UIWharfResultTen)
                {
                    Singleton<GUIManager>.Instance.RemovePanel<UIWharfResultTen>();
                }
                UITaskPanel.ChangeState((ETaskPanelState)iTaskGoIndex);
                // Already on the main view: close the popups and open the task panel at once.
                if (Singleton<GUIManager>.Instance.GetCurView() is UIMainView)
                {
                    Singleton<GUIManager>.Instance.CloseCurAllPop();
                    Singleton<GUIManager>.Instance.ShowPanel<UITaskPanel>();
                    
                    return;
                }
                // Set before ShowPanel below, so that when UIMainView finishes loading the task
                // panel opens 0.2 s later.
                Singleton<GUIManager>.Instance.LoadUIFinish = (ui) =>
                {
                    if (ui is UIMainView)
                    {
                        vp_Timer.Handle handle = new vp_Timer.Handle();
                        vp_Timer.In(0.2f, () =>
                        {
                            Singleton<GUIManager>.Instance.ShowPanel<UITaskPanel>();
                        }, handle);
                    }

                };
                // Switches the garage car state to Modify2Main, then shows the main view, which
                // fires the callback above.
                CarManager.Instance.SwitchingCarSubStateInGarage(eCarSubStateInGarage.Modify2Main);
                Singleton<GUIManager>.Instance.ShowPanel<UIMainView>();
            }
        }
    }
}
