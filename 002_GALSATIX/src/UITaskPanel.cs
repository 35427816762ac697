/*
 * Runs the main task window: four left tabs and a right frame that hosts one sub-view at a time.
 * OnShow and OnMultiShow pick a tab from the args, from a pending static ChangeState request, or
 * else default to Day. They then hide every sub-view and check that tab, whose OnToggleClick opens
 * the matching sub-view and records panelState. The main-task and reward sub-views are created
 * from prefabs the first time they are needed, while the day and level views are built in
 * CreateComponent. Refresh, OnReShow, OnUpdate and attribute changes all use panelState to redraw
 * the active view, and CheckLock keeps the lock icons and red dots aligned with arrFunc by index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//任务界面
public class UITaskPanel : UIPanelBase
{
    /// <summary>
    /// Pending tab request set through ChangeState before the panel is shown; Max means none. The
    /// next OnShow or OnMultiShow applies it over the args and resets it to Max.
    /// </summary>
    private static ETaskPanelState changeState = ETaskPanelState.Max;

    private GameObject obj_frame;
    public GameObject obj_adapter;
    public GameObject obj_tabIcon;

    /// <summary>
    /// Max means no tab has been chosen yet. Its integer value is used directly as an index into
    /// arrToggle, so the code relies on the enum values following the tab order that OnToggleClick
    /// maps (Tab_0 reward, Tab_1 main, Tab_2 day, Tab_3 level).
    /// </summary>
    public ETaskPanelState panelState;
    UICheckBoxObject[] arrToggle;
    GameObject[] arrDot;
    GameObject[] arrLock; //开启限制的锁
    Transform tranf_tab;
    UITaskDayPop dayTask;
    UITaskPanelPop mainTask;
    UITaskRewardPanel reward;
    UITaskLevelPop levelTask;
    /// <summary>
    /// Tab last acted on. Clicking it again redraws the current view instead of switching. It is
    /// set to null when changeState forces a tab, so the forced tab goes through the full switch
    /// path.
    /// </summary>
    UICheckBoxObject preToggle;

    /// <summary>
    /// Reset to false on every OnShow and read in OnOpenAnimFinish to decide whether the guide
    /// check runs.
    /// </summary>
    private bool bWeb = false;
    private bool isInit = false;

    /// <summary>
    /// Static hook invoked with true after the open animation ends; UITaskPanel2 invokes it as
    /// well.
    /// </summary>
    public static Action<bool> OnOpenAnimFinishAction;

    private TaskManagerModel taskModel;
    private ContainerModel containerModel;
    /// <summary>
    /// Unlock keys indexed like the tabs: entry i drives Tab_i's lock icon, red dot and
    /// locked-click message.
    /// </summary>
    EFuncOpen[] arrFunc = new EFuncOpen[] { EFuncOpen.ContainerReward, EFuncOpen.Task, EFuncOpen.DailyTask, EFuncOpen.TaskLevelMain };
    
    /// <summary>
    /// One-shot callback fired by the next DrawOpenContainer event and then cleared; OnDisable also
    /// clears it.
    /// </summary>
    private Action<ChouJiangProto> ShowContainerPop;

    public UITaskPanel() : base()
    {

    }

    public override ModelBase[] GetModelData()
    {
        return new ModelBase[] { taskModel, containerModel };
    }

    public override void ClearUIData()
    {
        base.ClearUIData();

        for (int i = 0; i < arrToggle.Length; i++)
        {
            arrToggle[i] = null;
        }
        arrToggle = null;
        // dayTask always exists after CreateComponent, while mainTask and reward exist only if
        // their prefabs were loaded, hence the null checks.
        dayTask.ClearDataComponent();
        dayTask = null;
        if (mainTask != null)
            mainTask.ClearDataComponent();
        mainTask = null;
        preToggle = null;
        obj_frame = null;
        if (reward != null)
            reward.ClearDataComponent();
        reward = null;
        obj_adapter = null;
        obj_tabIcon = null;
    }

    protected override void CreateComponent()
    {
        base.CreateComponent();

        _topPack.SetModeName("Task_tip_title");
        taskModel = ModelManager.GetModel<TaskManagerModel>();
        containerModel = ModelManager.GetModel<ContainerModel>();

        obj_frame = UIUtils.FindGameObectByChild(this.transform, "adapter/right/frame");
        obj_adapter = UIUtils.FindGameObectByChild(this.transform, "adapter");
        obj_tabIcon = UIUtils.FindGameObectByChild(this.transform, "adapter/left/frame/Tab/icon_bg");

        arrToggle = new UICheckBoxObject[4];
        arrDot = new GameObject[4];
        arrLock = new GameObject[4];
        // Every tab starts unchecked with its red dot and lock hidden; CheckLock sets the real
        // state during OnShow.
        for (int i = 0; i < 4; i++)
        {
            arrToggle[i] = UIUtils.FindComponentByChild<UICheckBoxObject>(this.transform, "adapter/left/frame/Tab/Tab_{0}", i);
            arrToggle[i].onStateChange = OnToggleClick;
            arrToggle[i].isChecked = false;
            arrDot[i] = UIUtils.FindGameObectByChild(this.transform, "adapter/left/frame/Tab/Tab_{0}/sprite_new", i);
            arrLock[i] = UIUtils.FindGameObectByChild(this.transform, "adapter/left/frame/Tab/Tab_{0}/icon_lock", i);
            UIUtils.SetActive(arrDot[i], false);
            UIUtils.SetActive(arrLock[i], false);
        }
        tranf_tab = UIUtils.FindComponentByChild<Transform>(this.transform, "adapter/left/frame/Tab");
        tranf_tab.localPosition = new Vector3(0f, 0f, 0f);

        Transform tranf = null;
        tranf = UIUtils.FindComponentByChild<Transform>(this.transform, "adapter/right/frame/day");
        dayTask = new UITaskDayPop(tranf);

        levelTask = new UITaskLevelPop(UIUtils.FindComponentByChild<Transform>(this.transform, "adapter/right/frame/level"));

        // Max here makes a first OnShow without args fall back to the Day tab.
        panelState = ETaskPanelState.Max;
    }

    protected override void OnShow(params object[] args)
    {
        base.OnShow(args);

        // 加下面这段判断代码是为了避免本类第一次调用面板时打开之前的标签页
        if (isInit && args != null && args.Length > 0)
        {
            // The caller's array is changed in place. After the first show, the current panelState
            // replaces the requested tab, so reopening the panel returns to the last tab until
            // OnBack resets isInit.
            args[0] = panelState;
        }

        bWeb = false;
        if (args != null && args.Length > 0)
        {
            panelState = (ETaskPanelState)args[0];
        }

        // A pending ChangeState request overrides both the args and the remembered state.
        if (changeState != ETaskPanelState.Max)
        {
            panelState = changeState;
            changeState = ETaskPanelState.Max;

            preToggle = null;
        }

        // For example, with no args and no pending request, panelState stays Max and the Day tab
        // is used.
        int stateIndex = (int)ETaskPanelState.Day;
        if (panelState != ETaskPanelState.Max)
            stateIndex = (int)panelState;

        // When TaskLevelMain is closed, the level tab is hidden entirely rather than just locked.
        if (!GlobalUI.CheckIsFuncOpen(EFuncOpen.TaskLevelMain, false))
            UIUtils.SetActive(arrToggle[3].transform, false);

        if (dayTask != null) dayTask.Hide();
        if (mainTask != null) mainTask.Hide();
        if (reward != null) reward.Hide();
        if (levelTask != null) levelTask.Hide();

        // When the target tab is already checked, OnToggleClick is called directly with
        // UICheckBoxObject.current set to that tab, because the handler reads current rather than
        // its argument. Otherwise, checking the tab reaches OnToggleClick through onStateChange.
        if (arrToggle[stateIndex].isChecked)
        {
            UICheckBoxObject.current = arrToggle[stateIndex];
            OnToggleClick(true);
        }
        else
        {
            arrToggle[stateIndex].isChecked = true;
        }

        // Red-dot state is recalculated in the model first, and CheckLock then copies it into the
        // dots and refreshes the locks.
        taskModel.CheckFuncNews();
        CheckLock();

        isInit = true;
    }
    protected override void OnEnable()
    {
        base.OnEnable();

        // Both events are received only while the panel is enabled; they are unregistered in
        // OnDisable.
        EventManager.RegisterEvent(eEventDefine.EventType_FuncTip, this);
        EventManager.RegisterEvent(eEventDefine.EventType_DrawOpenContainer, this);
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        EventManager.UnRegisterEvent(eEventDefine.EventType_FuncTip, this);
        EventManager.UnRegisterEvent(eEventDefine.EventType_DrawOpenContainer, this);
        ShowContainerPop = null;
    }

    protected override void OnHide()
    {
        base.OnHide();
        // Timers are stopped on hide only for sub-views that exist.
        if (reward != null) reward.ClearTimer();
        if (dayTask != null) dayTask.ClearTimer();
        if (mainTask != null) mainTask.ClearTimer();
        if (levelTask != null) levelTask.ClearTimer();
    }

    protected override void OnBack()
    {
        base.OnBack();

        isInit = false;
    }

    /// <summary>
    /// Redisplays the view for the current panelState; the Level state has no case here.
    /// </summary>
    protected override void OnReShow(params object[] args)
    {
        base.OnReShow(args);
        if (panelState == ETaskPanelState.Max) return;

        switch (panelState)
        {
            case ETaskPanelState.Reward:

                OpenReward();

                UIUtils.SetActive(reward.gameObject, true);
                reward.Show(true);
                panelState = ETaskPanelState.Reward;
                break;
            case ETaskPanelState.Main:

                OpenMainTask();

                mainTask.Show();
                break;
            case ETaskPanelState.Day:

                UIUtils.SetActive(dayTask.gameObject, true);
                dayTask.Show();
                panelState = ETaskPanelState.Day;
                break;
        }
    }
    /// <summary>
    /// Chooses the tab the same way as OnShow, but it does not overwrite args, does not hide the
    /// level tab and does not set isInit.
    /// </summary>
    public override void OnMultiShow(params object[] args)
    {
        base.OnMultiShow(args);

        if (args != null && args.Length > 0)
            panelState = (ETaskPanelState)args[0];

        if (changeState != ETaskPanelState.Max)
        {
            panelState = changeState;
            changeState = ETaskPanelState.Max;

            preToggle = null;
        }

        int stateIndex = (int)ETaskPanelState.Day;
        if (panelState != ETaskPanelState.Max)
            stateIndex = (int)panelState;

        if (dayTask != null) dayTask.Hide();
        if (mainTask != null) mainTask.Hide();
        if (reward != null) reward.Hide();
        if (levelTask != null) levelTask.Hide();

        if (arrToggle[stateIndex].isChecked)
        {
            UICheckBoxObject.current = arrToggle[stateIndex];
            OnToggleClick(true);
        }
        else
        {
            arrToggle[stateIndex].isChecked = true;
        }

        taskModel.CheckFuncNews();
        CheckLock();
    }

    protected override void OnOpenAnimFinish()
    {
        base.OnOpenAnimFinish();

        // The guide check is skipped when bWeb is true.
        if (!bWeb)
            GuideStatic.checkOpenGuide();

        if (OnOpenAnimFinishAction != null)
            OnOpenAnimFinishAction(true);
    }

    public ETaskPanelState GetTaskPanelState()
    {
        return panelState;
    }

    public void SetTaskPanelState(ETaskPanelState state)
    {
        panelState = state;
        // If the tab is already checked, Refresh redraws the view; otherwise checking the tab
        // switches views through OnToggleClick.
        if (arrToggle[(int)state].isChecked)
            Refresh();
        else
            arrToggle[(int)state].isChecked = true;
    }

    /* Fun */
    public static void ChangeState(ETaskPanelState state)
    {
        changeState = state;
    }
    /// <summary>
    /// Redraws the active view without changing tabs. The reward view is redrawn without its
    /// opening tween, and the level view is redrawn only when the model has at least one level.
    /// </summary>
    public void Refresh()
    {
        if (panelState == ETaskPanelState.Max) return;

        switch (panelState)
        {
            case ETaskPanelState.Reward:

                OnSyncResponse(false);

                break;
            case ETaskPanelState.Main:

                OpenMainTask();

                mainTask.Show();

                break;
            case ETaskPanelState.Day:

                OnSyncActiveResponse();

                break;
            case ETaskPanelState.Level:

                if (levelTask != null && taskModel.levelMainModel.levels.Count > 0)
                {
                    levelTask.Refresh();
                }
                
                break;
        }
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        // The reward view needs a per-frame Update while its tab is active.
        if (panelState == ETaskPanelState.Reward)
            reward.Update();
    }

    /* Event */
    private void OnToggleClick(bool state)
    {
        // The bool argument is ignored; the handler reads UICheckBoxObject.current and returns
        // early on uncheck events.
        if (UICheckBoxObject.current.isChecked == false) return;

        // Clicking the same tab again redraws whatever panelState holds.
        if (preToggle != null && preToggle == UICheckBoxObject.current)
        {
            switch (panelState)
            {
                case ETaskPanelState.Reward:

                    OpenReward();

                    UIUtils.SetActive(reward.gameObject, true);
                    reward.Show(true);
                    panelState = ETaskPanelState.Reward;
                    break;

                case ETaskPanelState.Main:
                    OpenMainTask();

                    mainTask.Show();
                    break;

                case ETaskPanelState.Day:

                    UIUtils.SetActive(dayTask.gameObject, true);
                    dayTask.Show();
                    panelState = ETaskPanelState.Day;
                    break;

                case ETaskPanelState.Level:

                    if (taskModel.levelMainModel.levels.Count > 0)
                    {
                        UIUtils.SetActive(levelTask.gameObject, true);
                        levelTask.Show();
                        panelState = ETaskPanelState.Level;
                    }
                    break;
            }
            return;
        }
        // For a new tab: remember it, hide every sub-view, then open the view that matches the
        // tab's object name.
        preToggle = UICheckBoxObject.current;

        if (dayTask != null) dayTask.Hide();
        if (mainTask != null) mainTask.Hide();
        if (reward != null) reward.Hide();
        if (levelTask != null) levelTask.Hide();

        switch (preToggle.name)
        {
            case "Tab_0":
                // Passing true makes the check respond to the player when the function is closed.
                // In that case every sub-view stays hidden and panelState keeps its old value.
                if (GlobalUI.CheckIsFuncOpen(EFuncOpen.TotalTask, true))
                {
                    OnSyncResponse();
                }
                break;
            case "Tab_1":
                if (GlobalUI.CheckIsFuncOpen(EFuncOpen.Task, true))
                {
                    OpenMainTask();

                    UIUtils.SetActive(mainTask.gameObject, true);
                    mainTask.Show();
                    panelState = ETaskPanelState.Main;
                }
                break;
            case "Tab_2":
                if (GlobalUI.CheckIsFuncOpen(EFuncOpen.DailyTask, true))
                {
                    OnSyncActiveResponse();
                    // Each switch to the daily tab logs a custom analytics event with a fixed
                    // event id under the dayTask module.
                    Dictionary<string, string> param = new Dictionary<string, string>();
                    param.Add(EDoSDKParam.event_id.ToString(), "4");
                    DoSDKLog.Instance.Log_Custom(param, EDoModule.dayTask.ToString());
                }
                break;
            case "Tab_3":
                if (GlobalUI.CheckIsFuncOpen(EFuncOpen.TaskLevelMain, true))
                {
                    UIUtils.SetActive(levelTask.gameObject, true);
                    levelTask.Show();
                    panelState = ETaskPanelState.Level;
                }
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Loads the reward prefab on first use; the tween flag lets Refresh redraw without the opening
    /// animation.
    /// </summary>
    private void OnSyncResponse(bool bPlayOpenTween=true)
    {
        OpenReward();

        UIUtils.SetActive(reward.gameObject, true);
        reward.Show(bPlayOpenTween);
        panelState = ETaskPanelState.Reward;

        GuideStatic.checkOpenGuide();
    }
    private void OnSyncActiveResponse()
    {
        UIUtils.SetActive(dayTask.gameObject, true);
        dayTask.Show();
        panelState = ETaskPanelState.Day;
        GuideStatic.checkOpenGuide();
    }
    /// <summary>
    /// 红点提示
    /// </summary>
    public void SetRedDot()
    {
        taskModel.CheckFuncNews();
    }

    private void OnResetRedDot()
    {
        for (int i = 0; i < arrFunc.Length;i++)
        {
            // Each arrFunc entry decides whether the red dot of the tab with the same index is
            // shown.
            GlobalUI.CheckFuncNewsState(arrFunc[i], arrDot[i]);
        }
    }

    /// <summary>
    /// 检查功能开启
    /// </summary>
    public void CheckLock()
    {
        OnResetRedDot();

        // Both arrays hold four entries, so every tab is checked.
        int loopCount = Mathf.Min(arrLock.Length, arrFunc.Length);
        for (int i = 0; i < loopCount; i++)
        {
            if (GlobalUI.CheckIsFuncOpen(arrFunc[i], false))
            {
                UIUtils.SetActive(arrLock[i], false);
                arrToggle[i].enabled = true;
                // For unlocked tabs the extra click handler is removed, so clicks go only to the
                // toggle.
                UIEventListener.Get(arrToggle[i].gameObject).onClick = null;
            }
            else
            {
                UIUtils.SetActive(arrLock[i], true);
                // Locked tabs are unchecked and disabled, and their clicks are routed to
                // CheckLock(GameObject).
                arrToggle[i].isChecked = false;
                arrToggle[i].enabled = false;
                UIEventListener.Get(arrToggle[i].gameObject).onClick = CheckLock;
            }
        }
    }
    public void CheckLock(GameObject go)
    {
        // Maps the clicked tab's name to its index; any other name falls back to index 0.
        int index = 0;
        switch (go.name)
        {
            case "Tab_0":
                index = 0;
                break;
            case "Tab_1":
                index = 1;
                break;
            case "Tab_2":
                index = 2;
                break;
            case "Tab_3":
                index = 3;
                break;
        }

        if (index >= arrFunc.Length)
        {
            return;
        }

        // Passing true makes the check respond to the player for the locked tab's function.
        GlobalUI.CheckIsFuncOpen(arrFunc[index], true);
    }

    public override void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param)
    {
        base.ProcessEvent(evt, param);

        if (evt == eEventDefine.EventType_FuncTip)
        {
            FuncTipParam tipParam = param as FuncTipParam;
            if (tipParam != null)
            {
                OnResetRedDot();
            }

        }
        if (evt == eEventDefine.EventType_DrawOpenContainer)
	    {
            SetRedDot();
            EventManager.EventParamWithItem itemParam = param as EventManager.EventParamWithItem;

            // A ChouJiangProto is built from the event's items only when a callback is registered
            // and the parameter has the expected type; the callback is then dropped so it fires
            // once.
            if (ShowContainerPop != null && itemParam != null)
            {
                ChouJiangProto chouJiangProto = new ChouJiangProto();
                chouJiangProto.listItem.AddRange(itemParam.itemInfo);
                ShowContainerPop(chouJiangProto);
                ShowContainerPop = null;
            }
	    }

        if (evt == eEventDefine.EventType_PlayerAttributeChange)
        {
            ChangeAttributeParam changeParam = param as ChangeAttributeParam;
            if (changeParam != null)
            {
                CheckLock();
            }
        }
    }

    public void RegisterShowContainerPop(Action<ChouJiangProto> action)
    {
        ShowContainerPop = action;
    }

    private void OpenMainTask()
    {
        if (mainTask != null) return;

        // Loads the "UITaskMain" prefab, parents it under the right frame and wraps it. Because of
        // the early return above, this happens at most once until ClearUIData.
        GameObject go = Resource.ResourceManager.LoadResource<GameObject>("UITaskMain", LoadedAssetType.AssetType_SceneUI);
        go = NGUITools.AddChild(obj_frame, go);
        mainTask = new UITaskPanelPop(go.transform);

        GlobalUI.RegesiterClickEvent(go.transform, Click);
        Singleton<GUIManager>.Instance.SetCurViewCollider(true);
    }

    private void OpenReward()
    {
        if (reward != null) return;
        GameObject go = Resource.ResourceManager.LoadResource<GameObject>("UITaskReward", LoadedAssetType.AssetType_SceneUI);
        go = NGUITools.AddChild(obj_frame, go);
        reward = new UITaskRewardPanel(go.transform);
        // After instantiation, Awake is sent by message to the reward prefab's UIAdapterScreen.
        go.GetComponent<UIAdapterScreen>().SendMessage("Awake");

        GlobalUI.RegesiterClickEvent(go.transform, Click);

        Singleton<GUIManager>.Instance.SetCurViewCollider(true);
    }

    protected override void OnPlayerAttrChange(ChangeAttributeParam mParam)
    {
        base.OnPlayerAttrChange(mParam);

        taskModel.CheckFuncNews();

        // While the level tab is active, the level model is recalculated before the view is
        // redrawn.
        if (panelState == ETaskPanelState.Level && levelTask!=null)
        {
            var taskManagerModel = ModelManager.GetModel<TaskManagerModel>();
            taskManagerModel.levelMainModel.Update();
            levelTask.Refresh();
        }
    }
}
