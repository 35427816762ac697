/*
 * Drives the in-race HUD. CreateComponent finds the child widgets and wraps sections of the panel
 * in sub-pack objects, OnShow binds the scene's game camera, and OnUpdate polls those packs.
 * Race-specific work waits until an EventType_MatchBegin event sets _bIsMatchBegin, which reveals
 * the top pack, the PVP rank and the operation mode once. Car-control and skill events arrive
 * through EventManager only while the panel is enabled, and they toggle the nitro mask, the stunt
 * display and the skill button. ClearUIData nulls every sub-pack, so the methods that use them
 * would find them null afterwards.
 */
using UnityEngine;

public class UIFightPanel : UIBase
{
    private InGamingControl inControl;
    private UIFightStuntPack stuntPack;

    public UIFightPvpRank pvpRank;

    /// <summary>
    /// Set only by the first EventType_MatchBegin after CreateComponent; it gates the per-frame
    /// updates and makes later MatchBegin events skip the one-time reveal.
    /// </summary>
    private bool _bIsMatchBegin = false;


    private GALSATIX.GALSATIXCamera _camera;

    private GameObject _obj_head;//第1名的头像
    private GameObject _obj_head2;//第2名的头像
    private GameObject obj_miniMap;//小地图
    public AnimationCurve curve;

    protected override void CreateComponent()
    {
        inControl = ControlManager.GetControl<InGamingControl>();
        _topPack = new UIFightTopPack(UIUtils.FindComponentByChild<Transform>(mTransform, "top/view"));
        stuntPack = new UIFightStuntPack(UIUtils.FindComponentByChild<Transform>(mTransform, "frame/stunt"));
        ResetAndWrong = new UIResetAndWrong(UIUtils.FindComponentByChild<Transform>(mTransform, "frame/car_state"));
        pvpRank = new UIFightPvpRank(UIUtils.FindComponentByChild<Transform>(mTransform, "frame/pvp"));
        OperationMode = new UIOperateMode(UIUtils.FindComponentByChild<Transform>(mTransform, "bottom/mode"));
        EndGameTimer = new UIEndGameTimer(UIUtils.FindComponentByChild<Transform>(mTransform, "top/warn"));
        _obj_head = UIUtils.FindGameObectByChild(mTransform, "frame/rank/car_rank");
        _obj_head2 = UIUtils.FindGameObectByChild(mTransform, "bottom/rank2/car_rank");
        label_skip = UIUtils.FindComponentByChild<UILabel>(mTransform, "top/left/Btn_Skip");
        obj_rightButton = UIUtils.FindGameObectByChild(mTransform, "frame/rightButtom");
        btn_skill = UIUtils.FindComponentByChild<UIButton>(mTransform, "frame/Btn_Skill");
        obj_miniMap = UIUtils.FindGameObectByChild(mTransform, "MiniMap");
        // Read once from the constants table; it later decides whether the right-side buttons
        // appear when the match begins.
        isSetUI = Utils.ToBoolean(TableInit.ConstantData.GetStringConstantById(EConstant_ID.Constant_ID_SetUI));
        _bIsMatchBegin = false;
        // The rank heads stay hidden because InstanceRankHead and InstanceRankHead2 clone them as
        // templates.
        UIUtils.SetActive(_obj_head, false);
        UIUtils.SetActive(_obj_head2, false);
        UIUtils.SetActive(btn_skill, false);
        UIUtils.SetActive(obj_miniMap, true);

        SetSkip(false);
        // OnEnable and OnDisable call Start and Stop on this object, so they rely on it having
        // been created here.
        _fightSound = new FightSoundBehaviour();
        _fightSound.Init();
    }

    //页面提供接口
    public UIFightTopPack _topPack { get; private set; }
    public UIEndGameTimer EndGameTimer { get; private set; }
    public UIResetAndWrong ResetAndWrong { get; private set; }
    public UIOperateMode OperationMode { get; private set; }
    
    protected override void OnShow(params object[] args)
    {
        UIUtils.SetData(label_skip, "Anim_Skip", true);
        // The camera is found by its scene path; if it is not found, InGameMainCam stays null and
        // OnUpdate retries the lookup.
        InGameMainCam = GameObject.Find("SceneRoot/RGK_Racer_Managr/_GameCamera");
        InitMainCamera();
        // Resetting the counter restarts the ten-call polling cycle on each show.
        timerUpdate = 0;
        UIUtils.SetActive(obj_rightButton, false);
    }
    
    int timerUpdate = 0;
    protected override void OnUpdate()
    {
        base.OnUpdate();


        // On every tenth call the counter returns to 0, so the slower checks run at counts 10, 10,
        // 10 and so on: a retry of the camera lookup while it is null and, after the match begins,
        // updates of the ResetAndWrong pack, the stunt pack and the sound.
        timerUpdate++;
        if (timerUpdate % 10 == 0)
        {
            timerUpdate = 0;
            if (InGameMainCam == null)
            {
                InGameMainCam = GameObject.Find("SceneRoot/RGK_Racer_Managr/_GameCamera");
                InitMainCamera();
            }
            if (_bIsMatchBegin)
            {
                ResetAndWrong.Update();
                stuntPack.Update();
                _fightSound.Update();
            }
        }

        // Below this point the work runs on every call, but only after the match has begun.
        if (!_bIsMatchBegin) return;
        _topPack.Update();

        if (inControl.pvpControl.IsPVPMode)
        {
            // The PVP wifi display refreshes once NetTime.uNetTime has moved at least 5 past
            // lateTime, which the MatchBegin handler seeds.
            if ((NetTime.uNetTime - lateTime) >= 5)
            {
                lateTime = NetTime.uNetTime;
                pvpRank.UpdateWifi();
            }
        }
    }
    bool isSetUI;
    uint lateTime;
    private FightSoundBehaviour _fightSound;
    protected override void OnClicked(GameObject go)
    {
        base.OnClicked(go);
        
        switch (go.name)
        {
            case "Btn_Pause":
                OnPause_Click();
                break;

            case "Btn_Camera":
                OnCamera_Click();
                break;

            case "Btn_Set":
                OnSet_Click();
                break;

            case "Btn_Skip":
                OnSkip_Click();
                break;
            case "Btn_Finish":
                inControl.ForeFinishGame();
                break;
            case "Btn_Skill":
                {
                    // The button is disabled when used and is enabled again only by a Skill event
                    // whose source is Add, so a click before that is ignored.
                    if (!btn_skill.isEnabled)
                    {
                        return;
                    }
                    btn_skill.isEnabled = false;
                    // The current skill id is fired first; then the manager's skill is cleared.
                    int id = inControl.sceneModel._MySelf.SkillManager.GetSkillCurID();
                    inControl.sceneModel._MySelf.SkillManager.InitiativeSkill(id);
                    inControl.sceneModel._MySelf.SkillManager.ClearSkill();
                }break;

            default: break;
        }

    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Because of this registration, ProcessEvent receives these five event types only while
        // the panel is enabled.
        EventManager.RegisterEvent(eEventDefine.EventType_ShowFightUI,this);
        EventManager.RegisterEvent(eEventDefine.EventType_CarRacing, this);
        EventManager.RegisterEvent(eEventDefine.EventType_Skill, this);
        EventManager.RegisterEvent(eEventDefine.EventType_UIAmin, this);
        EventManager.RegisterEvent(eEventDefine.EventType_MatchBegin, this);
        _fightSound.Start();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        EventManager.UnRegisterEvent(eEventDefine.EventType_ShowFightUI, this);
        EventManager.UnRegisterEvent(eEventDefine.EventType_CarRacing, this);
        EventManager.UnRegisterEvent(eEventDefine.EventType_Skill, this);
        EventManager.UnRegisterEvent(eEventDefine.EventType_UIAmin, this);
        EventManager.UnRegisterEvent(eEventDefine.EventType_MatchBegin, this);
        _fightSound.Stop();
    }


    protected override void OnHide()
    {
        base.OnHide();
        stuntPack.Hide();
        ResetAndWrong.Hide();
    }
    public override void ClearUIData()
    {
        base.ClearUIData();
        // Each sub-pack is cleared and dropped in turn; an exception part-way is logged with its
        // stack trace and leaves the remaining fields as they were.
        try
        {
            inControl = null;
            stuntPack.ClearDataComponent();
            stuntPack = null;

            pvpRank.ClearDataComponent();
            pvpRank = null;

            _camera = null;

            _topPack.ClearDataComponent();
            _topPack = null;
            EndGameTimer.ClearDataComponent();
            EndGameTimer = null;
            ResetAndWrong.ClearDataComponent();
            ResetAndWrong = null;
            OperationMode.ClearDataComponent();
            OperationMode = null;
            _fightSound = null;
        }
        catch(System.Exception ex)
        {
            CAppLogPrint.ErrorFormat(ex.StackTrace.ToString());
        }
    }

    public override void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param)
    {
        base.ProcessEvent(evt, param);
        if (evt == eEventDefine.EventType_MatchBegin)
        {
            // For non-observers the saved operation mode (0 when no preference exists) is
            // reapplied on every MatchBegin, repeats included, with its view hidden first.
            if (!inControl.sceneModel._MySelf.InitRoleData.isObserver)
            {
                EOperationMode mode = (EOperationMode)Singleton<PlayerPrefsData>.Instance.GetPlayerIntPrefs(ePlayerPrefs.OperationMode, 0);
                OperationMode.ChangeOperation(mode);
                OperationMode.SetViewState(false);
            }
            // Later MatchBegin events return here, so the code below runs only once.
            if (_bIsMatchBegin)
            {
                return;
            }
            
            
            if (inControl.pvpControl.IsPVPMode)
            {
                pvpRank.Show();
            }
            // Observers get no top pack and no operation mode; for players this shows again the
            // view hidden above.
            if (!inControl.sceneModel._MySelf.InitRoleData.isObserver)
            {
                _topPack.Show();
                OperationMode.SetViewState(true);
            }
            
            

            _bIsMatchBegin = true;

            PlayOpenTween();
            UIUtils.SetActive(obj_rightButton, isSetUI);
            // Seeding lateTime starts the wifi refresh interval at the match start.
            lateTime = NetTime.uNetTime;

            return;
        }

        if (evt == eEventDefine.EventType_CarRacing)
        {
            // Parameters of any other type are ignored.
            CarControlParam p = param as CarControlParam;
            if (p != null)
            {
                OnCarControl(p);
            }

            return;
        }
        if (evt == eEventDefine.EventType_Skill)
        {
            SkillEventParam sp = param as SkillEventParam;
            // Only skill additions are handled here; they re-enable the button that OnClicked
            // disabled.
            if (sp.eSKillFrom == SkillEventParam.eSkillEventFrom.eSKillFrom_Add)
            {
                btn_skill.isEnabled = true;
            }
        }


    }

    public void SetCameraInfo(GALSATIX.eGALSATIXCameraViewStyle es)
    {
        // Logs and returns while no GALSATIXCamera has been found, for example before
        // InitMainCamera has seen the scene camera.
        if (_camera == null)
        {
            CAppLogPrint.ErrorFormat("SetCameraInfo GALSATIXCamera is error  _camera is null !!!! ");
            return;
        }

        _camera.CameraViewStyle = es;

        _topPack.SetCamText(_camera);
    }

    public GameObject InstanceRankHead()
    {
        // The hidden template is cloned under its own parent and the clone is activated; the
        // template itself stays inactive, so each call adds one more visible head.
        GameObject obj = NGUITools.AddChild(_obj_head.transform.parent.gameObject, _obj_head);

        obj.SetActive(true);

        return obj;
    }

    public GameObject InstanceRankHead2()
    {
        GameObject obj = NGUITools.AddChild(_obj_head2.transform.parent.gameObject, _obj_head2);

        obj.SetActive(true);

        return obj;

    }

    public void SetSkip(bool state)
    {
        UIUtils.SetActive(label_skip, state);
    }

    private void InitMainCamera()
    {
        if (InGameMainCam != null)
        {
            // The Camera component is published through SingletonManagers, and the GALSATIXCamera
            // on the same object is kept for view switching and the camera label.
            SingletonManagers.InGameMainCamera = InGameMainCam.GetComponent<Camera>();
            if (null != SingletonManagers.InGameMainCamera)
            {
                _camera = SingletonManagers.InGameMainCamera.GetComponent<GALSATIX.GALSATIXCamera>();
            }

            _topPack.SetCamText(_camera);
        }
    }

    private void OnCarControl(CarControlParam param)
    {
        // Nitro start and nitro finish turn the red mask on and off; every other control type goes
        // to the stunt pack.
        switch (param._eType)
        {
            case ECarControlType.eCarControl_UseN2O:

                _topPack.StartRedMask();

                break;

            case ECarControlType.eCarControl_UseN2OFinish:

                _topPack.CloseRedMask();

                break;
            default:

                stuntPack.OnNetEvent(param);
                break;
        }
    }

    private void OnPause_Click()
    {
        // In PVP the game is not paused and only the PVP pause panel opens; in other modes the
        // game is paused before UIFightPause is shown.
        if (ControlManager.GetControl<InGamingControl>().pvpControl.IsPVPMode)
        {
            Singleton<GUIManager>.Instance.ShowPanel<UIFightPVPPause>();
            return;
        }
        inControl.GamePause(true);
        Singleton<GUIManager>.Instance.ShowPanel<UIFightPause>();
    }

    private void OnCamera_Click()
    {
        if (_camera == null)
        {
            CAppLogPrint.ErrorFormat("OnCamera_Click GALSATIXCamera is error  _camera is null !!!! ");
            return;
        }

        // Moves to the next view style, then refreshes the top pack's camera label.
        _camera.SwitchToNextCameraViewStyle();

        _topPack.SetCamText(_camera);
    }

    private void OnSet_Click()
    {
        Singleton<GUIManager>.Instance.ShowPanel<UISetting>();
    }

    private void OnSkip_Click()
    {
        CutScenesManager.Instance.FinishAll();
    }

    GameObject InGameMainCam;
    UILabel label_skip;


    GameObject obj_rightButton;
    UIButton btn_skill;

    /// <summary>
    /// Hides the six sub-packs; the rank heads, the skill button and the right-side buttons keep
    /// their state.
    /// </summary>
    public void HideAll()
    {
        stuntPack.Hide();
        pvpRank.Hide();
        _topPack.Hide();
        EndGameTimer.Hide();
        ResetAndWrong.Hide();
        OperationMode.Hide();
    }
}
