/*
 * Runs a tab-less popup version of the task window. The view comes only from the show args,
 * defaulting to Day. OnShow forwards to OnMultiShow, which hides every sub-view and calls Refresh
 * to open the view that matches panelState. As in UITaskPanel, the main-task and reward views are
 * loaded from prefabs on first use, while the day and level views are found in CreateComponent.
 * The open-animation hook is the static one owned by UITaskPanel.
 */
using UnityEngine;


public class UITaskPanel2:UIPopBase
{
    private static ETaskPanelState changeState = ETaskPanelState.Max;

    private GameObject obj_frame;
    public GameObject obj_adapter;

    /// <summary>
    /// Selects the visible view; Max makes Refresh do nothing.
    /// </summary>
    public ETaskPanelState panelState;

    Transform tranf_tab;
    UITaskDayPop dayTask;
    UITaskPanelPop mainTask;
    UITaskRewardPanel reward;
    UITaskLevelPop levelTask;

    private bool bWeb = false;
    private bool isInit = false;

    private TaskManagerModel taskModel;
    private ContainerModel containerModel;
    EFuncOpen[] arrFunc = new EFuncOpen[] { EFuncOpen.ContainerReward, EFuncOpen.Task, EFuncOpen.DailyTask, EFuncOpen.TaskLevelMain };

    public UITaskPanel2()
        : base()
    {
            
    }

    public override ModelBase[] GetModelData()
    {
        return new ModelBase[] { taskModel, containerModel };
    }

    public override void ClearUIData()
    {
        base.ClearUIData();

        // dayTask exists from CreateComponent on, while mainTask and reward are cleared only if
        // they were loaded.
        dayTask.ClearDataComponent();
        dayTask = null;
        if (mainTask != null)
            mainTask.ClearDataComponent();
        mainTask = null;
        obj_frame = null;
        if (reward != null)
            reward.ClearDataComponent();
        reward = null;
        obj_adapter = null;
    }

    protected override void CreateComponent()
    {
        base.CreateComponent();

        GarageShowType = EGarageShowType.EGarageShowType_EnterShow;
        taskModel = ModelManager.GetModel<TaskManagerModel>();
        containerModel = ModelManager.GetModel<ContainerModel>();

        obj_frame = UIUtils.FindGameObectByChild(this.transform, "adapter/right/frame");
        obj_adapter = UIUtils.FindGameObectByChild(this.transform, "adapter");
        Transform tranf = null;
        tranf = UIUtils.FindComponentByChild<Transform>(this.transform, "adapter/right/frame/day");
        dayTask = new UITaskDayPop(tranf);
        levelTask = new UITaskLevelPop(UIUtils.FindComponentByChild<Transform>(this.transform, "adapter/right/frame/level"));

        panelState = ETaskPanelState.Max;
    }

    protected override void OnShow(params object[] args)
    {
        base.OnShow(args);
        // When isInit is true, the caller's first arg is replaced by the current panelState, so
        // reopening keeps the current view instead of the requested one.
        if (isInit && args != null && args.Length > 0)
        {
            args[0] = panelState;
        }

        bWeb = false;
        // Both show paths share the selection and redraw logic in OnMultiShow.
        OnMultiShow(args);
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // Only FuncTip is registered here, and it is unregistered again in OnDisable.
        EventManager.RegisterEvent(eEventDefine.EventType_FuncTip, this);
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        EventManager.UnRegisterEvent(eEventDefine.EventType_FuncTip, this);
    }

    protected override void OnHide()
    {
        base.OnHide();
        // Timers are stopped only for sub-views that exist.
        if (reward != null) reward.ClearTimer();
        if (dayTask != null) dayTask.ClearTimer();
        if (mainTask != null) mainTask.ClearTimer();
        if (levelTask != null) levelTask.ClearTimer();
    }

    protected override void OnReShow(params object[] args)
    {
        base.OnReShow(args);
        // Redisplays the current view after another window closes; the Level state has no case
        // here.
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

    public override void OnMultiShow(params object[] args)
    {
        base.OnMultiShow(args);

        if (dayTask != null) dayTask.Hide();
        if (mainTask != null) mainTask.Hide();
        if (reward != null) reward.Hide();
        if (levelTask != null) levelTask.Hide();

        // A missing or empty args array selects Day. Unlike UITaskPanel, the static changeState is
        // not consulted.
        if (args != null && args.Length > 0)
            panelState = (ETaskPanelState)args[0];
        else
            panelState = ETaskPanelState.Day;

        // Refresh does the actual opening of the chosen view.
        Refresh();
    }

    protected override void OnOpenAnimFinish()
    {
        base.OnOpenAnimFinish();

        if (!bWeb)
            GuideStatic.checkOpenGuide();

        if (UITaskPanel.OnOpenAnimFinishAction != null)
            UITaskPanel.OnOpenAnimFinishAction(true);
    }

    public ETaskPanelState GetTaskPanelState()
    {
        return panelState;
    }

    public void SetTaskPanelState(ETaskPanelState state)
    {
        // Only stores the state; it takes effect on the next Refresh or show.
        panelState = state;
    }

    /* Fun */
    public static void ChangeState(ETaskPanelState state)
    {
        changeState = state;
    }
    /// <summary>
    /// Opens the view for panelState. The reward view always plays its tween, and the level view is
    /// shown without checking the level count.
    /// </summary>
    public void Refresh()
    {
        if (panelState == ETaskPanelState.Max) return;

        switch (panelState)
        {
            case ETaskPanelState.Reward:

                OnSyncResponse();

                break;
            case ETaskPanelState.Main:

                OpenMainTask();

                mainTask.Show();

                break;
            case ETaskPanelState.Day:

                OnSyncActiveResponse();

                break;
            case ETaskPanelState.Level:
                UIUtils.SetActive(levelTask.gameObject, true);
                levelTask.Show();
                break;
        }
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        // The reward view needs a per-frame Update while it is the active view.
        if (panelState == ETaskPanelState.Reward)
            reward.Update();
    }

    /* Event */
    private void OnSyncResponse()
    {
        OpenReward();

        UIUtils.SetActive(reward.gameObject, true);
        reward.Show(true);
        panelState = ETaskPanelState.Reward;

        GuideStatic.checkOpenGuide();
    }
    /// <summary>
    /// Unlike the reward path, showing the day view does not run the guide check.
    /// </summary>
    private void OnSyncActiveResponse()
    {
        UIUtils.SetActive(dayTask.gameObject, true);
        dayTask.Show();
        panelState = ETaskPanelState.Day;
    }
    private void OpenMainTask()
    {
        // Loads the main-task prefab at most once; later calls reuse the existing view.
        if (mainTask != null) return;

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
        taskModel.CheckFuncNews();

        // While the level view is active, the level model is recalculated before the view is
        // redrawn.
        if (panelState == ETaskPanelState.Level && levelTask != null)
        {
            var taskManagerModel = ModelManager.GetModel<TaskManagerModel>();
            taskManagerModel.levelMainModel.Update();
            levelTask.Refresh();
        }
    }
}
