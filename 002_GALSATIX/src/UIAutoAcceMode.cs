/*
 * Drives a touch control panel that reports itself as EOperationMode.AutoAcce, with two mirrored
 * sets of steering keys, brake and nitro buttons. CheckLeftMode decides which set is shown. OnInit
 * finds the widgets and wires their presses to shared handlers, which pass input on through
 * SetHorizontal, SetBrake and SetNitrogen. OnShow and IsShowUI swap the visible set. OnShow,
 * OnUpdate and ProcessEvent hide or reveal brake and nitro as tutorial steps on the first and
 * second levels progress. OnUpdate also lights a nitro highlight once the N2O tank is three
 * quarters full, and stops after the first nitro press.
 */
using UnityEngine;

public class UIAutoAcceMode : UIOperationBase,EventManager.EventProcessInterface
{
    /// <summary>
    /// Press highlights drawn over each nitro button; OnInit loads the same UI effect onto both,
    /// and OnShow hides both.
    /// </summary>
    private GameObject obj_left_nitro_press;
    private GameObject obj_right_nitro_press;

    private UILabel label_touch;
    float halfScreen;
    Touch leftTouch;
    Touch rightTouch;
    bool isLeftTouch;
    bool isRightTouch;

	/// <summary>
	/// Set shown when CheckLeftMode is false: brake and nitro under the "Right" branch, steering
	/// keys under the "Left" branch.
	/// </summary>
	GameObject obj_Nitrogen_R;
	GameObject obj_Right_Brake;

    UIButton obj_key_left;
    UIButton obj_key_right;


    /// <summary>
    /// Mirrored set shown when CheckLeftMode is true: brake and nitro under "Left", steering keys
    /// under "Right".
    /// </summary>
    GameObject obj_Nitrogen_R2;
    GameObject obj_Right_Brake2;

    UIButton obj_key_left2;
    UIButton obj_key_right2;

    /// <summary>
    /// Mirrors whether a steering key is held; Win_Operate returns early while it is true, so arrow
    /// keys cannot override a held touch key.
    /// </summary>
    public bool bPress=false;

    private PlayerAttriModel playerModel;
    private Character mySelf;
    private InGamingControl inControl;
    private float fMaxNitrogen;
    private float fVal;
    /// <summary>
    /// Set by the first nitro press, including its release, and reset only in OnInit; once true,
    /// OnUpdate stops lighting the nitro highlight.
    /// </summary>
    private bool bClickNitro;

    /// <summary>
    /// On the second level the nitro highlight is offered only once GuideStatic.GetCurGuide() has
    /// reached this id.
    /// </summary>
    public int N2oTipGuideId;

	public override void OnInit ()
    {
        obj_left_nitro_press = UIUtils.FindGameObectByChild(transform, "Left/Left/Nitrogen_L/icon_press");
        obj_right_nitro_press = UIUtils.FindGameObectByChild(transform, "Right/Right/Nitrogen_R/icon_press");
        label_touch = UIUtils.FindComponentByChild<UILabel>(transform, "touch");
        GlobalUI.LoadUIFX(obj_left_nitro_press, "fx_danqianxia01_ef");
        GlobalUI.LoadUIFX(obj_right_nitro_press, "fx_danqianxia01_ef");

        // Both operands are int, so the division truncates: a 1081 pixel wide screen gives 540.
        halfScreen = Screen.width/2;
        isLeftTouch = false;
        isRightTouch = false;

		obj_Nitrogen_R      = UIUtils.FindGameObectByChild(transform, "Right/Right/Nitrogen_R");
        // Both nitro buttons share OnNitrogen_R_Click, both brakes share OnBrake_Click, and both
        // key pairs share OnPress_Left/OnPress_Right, so no handler needs to know which set fired.
        UIEventListener.Get(obj_Nitrogen_R).onPress = OnNitrogen_R_Click;

		obj_Right_Brake     = UIUtils.FindGameObectByChild(transform, "Right/Right/Brake");
		UIEventListener.Get(obj_Right_Brake).onPress = OnBrake_Click;

        obj_key_left = UIUtils.FindComponentByChild<UIButton>(transform, "Left/Left/Btn_Left");
        UIEventListener.Get(obj_key_left.gameObject).onPress = OnPress_Left;

        obj_key_right = UIUtils.FindComponentByChild<UIButton>(transform, "Left/Left/Btn_Right");
        UIEventListener.Get(obj_key_right.gameObject).onPress = OnPress_Right;

        obj_Nitrogen_R2 = UIUtils.FindGameObectByChild(transform, "Left/Left/Nitrogen_L");
        UIEventListener.Get(obj_Nitrogen_R2).onPress = OnNitrogen_R_Click;

        obj_Right_Brake2 = UIUtils.FindGameObectByChild(transform, "Left/Left/Brake");
        UIEventListener.Get(obj_Right_Brake2).onPress = OnBrake_Click;

        obj_key_left2 = UIUtils.FindComponentByChild<UIButton>(transform, "Right/Right/Btn_Left");
        UIEventListener.Get(obj_key_left2.gameObject).onPress = OnPress_Left;

        obj_key_right2 = UIUtils.FindComponentByChild<UIButton>(transform, "Right/Right/Btn_Right");
        UIEventListener.Get(obj_key_right2.gameObject).onPress = OnPress_Right;


        // Requires the InGamingControl and its sceneModel.LookCharacter to exist when OnInit runs;
        // the maximum nitrogen is read once here and used later as the divisor for the fill ratio.
        playerModel = ModelManager.GetModel<PlayerAttriModel>();
        inControl = ControlManager.GetControl<InGamingControl>();
        mySelf = inControl.sceneModel.LookCharacter;
        fMaxNitrogen = mySelf.GetMaxNitrogen();

        bClickNitro = false;

        base.OnInit ();
	}

    public override void ClearData_()
    {
        obj_left_nitro_press    = null;
        obj_right_nitro_press   = null;
        label_touch             = null;
        obj_left_nitro_press    = null;
        obj_right_nitro_press   = null;
        obj_Nitrogen_R          = null;
        obj_Right_Brake         = null;
        playerModel = null;
		mySelf      = null;
        inControl   = null;
        obj_key_right = null;
        obj_key_left = null;
    }

	public override void OnShow ()
    {
        base.OnShow();
 
        // Clears the touch label and both highlights before choosing which button set to show.
        UIUtils.SetData(label_touch, string.Empty);
        UIUtils.SetActive(obj_left_nitro_press, false);
        UIUtils.SetActive(obj_right_nitro_press, false);

        #region 左右手模式
        // Each branch turns one set fully on and the other fully off, so only one brake, nitro and
        // key pair can receive presses.
        if ( CheckLeftMode() )
        {
            UIUtils.SetActive(obj_Nitrogen_R, false);
            UIUtils.SetActive(obj_Right_Brake, false);
            UIUtils.SetActive(obj_key_left, false);
            UIUtils.SetActive(obj_key_right, false);

            UIUtils.SetActive(obj_Nitrogen_R2, true);
            UIUtils.SetActive(obj_Right_Brake2, true);
            UIUtils.SetActive(obj_key_left2, true);
            UIUtils.SetActive(obj_key_right2, true);
        }
        else
        {
            UIUtils.SetActive(obj_Nitrogen_R, true);
            UIUtils.SetActive(obj_Right_Brake, true);
            UIUtils.SetActive(obj_key_left, true);
            UIUtils.SetActive(obj_key_right, true);

            UIUtils.SetActive(obj_Nitrogen_R2, false);
            UIUtils.SetActive(obj_Right_Brake2, false);
            UIUtils.SetActive(obj_key_left2, false);
            UIUtils.SetActive(obj_key_right2, false);
        }
        #endregion
        #region 赛道1
        // The first tutorial level starts with brake and nitro hidden, and the second with only
        // the brake hidden; guide marks in OnUpdate and drift events in ProcessEvent bring them
        // back.
        if (inControl._iTablelId == CUrlManager.FirstLevel && GuideStatic.IsGuiding())
        {
            SetBrakeStatus(false);
            SetN2OStatus(false);
        }
        #endregion
        #region 赛道2
        if (inControl._iTablelId == CUrlManager.SecondLevel && GuideStatic.IsGuiding())
        {
            SetBrakeStatus(false);
        }
        #endregion
        // Throttle is set once here because this mode accelerates on its own; no button in this
        // class changes it.
        SetGas(1);
	}

    /// <summary>
    /// Acts only on the brake of the visible set, so calling it never reveals the hidden mirror
    /// button; SetN2OStatus follows the same rule for nitro.
    /// </summary>
    public void SetBrakeStatus(bool bStatus)
    {
        if (CheckLeftMode())
        {
            UIUtils.SetActive(obj_Right_Brake2, bStatus);
        }
        else
        {
            UIUtils.SetActive(obj_Right_Brake, bStatus);
        }
    }

    public void SetN2OStatus(bool bStatus)
    {
        if (CheckLeftMode())
        {
            UIUtils.SetActive(obj_Nitrogen_R2, bStatus);
        }
        else 
        { 
            UIUtils.SetActive(obj_Nitrogen_R, bStatus);
        }
    }

	public override EOperationMode GetOperationMode()
    {
	    return EOperationMode.AutoAcce;    
	}
 

    protected override void OnEnable()
    {
        base.OnEnable();

        // Assigning, rather than adding, replaces any other UICamera.onPress handler until
        // OnDisable sets it back to null.
        UICamera.onPress = OnPress_Camera;
        EventManager.RegisterEvent(eEventDefine.EventType_Guide_LeftDrifOK, this);
        EventManager.RegisterEvent(eEventDefine.EventType_Guide_RightDrifOK, this);
        EventManager.RegisterEvent(eEventDefine.EventType_Guide_LeftTurnOK, this);
        EventManager.RegisterEvent(eEventDefine.EventType_Guide_RightTurnOK, this);
        EventManager.RegisterEvent(eEventDefine.EventType_Guide_BeginLeftTurn, this);
        EventManager.RegisterEvent(eEventDefine.EventType_Guide_BeginRightTurn, this);
        EventManager.RegisterEvent(eEventDefine.EventType_Guide_BeginLeftDrift, this);
        EventManager.RegisterEvent(eEventDefine.EventType_Guide_BeginRightDrift, this); 
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        // Zeroes steering and the touch flags so a key held at the moment the panel is disabled
        // does not leave the car turning.
        SetHorizontal(0);
        isLeftTouch = false;
        isRightTouch = false;

        UICamera.onPress = null;

        EventManager.UnRegisterEvent(eEventDefine.EventType_Guide_LeftDrifOK, this);
        EventManager.UnRegisterEvent(eEventDefine.EventType_Guide_RightDrifOK, this);
        EventManager.UnRegisterEvent(eEventDefine.EventType_Guide_LeftTurnOK, this);
        EventManager.UnRegisterEvent(eEventDefine.EventType_Guide_RightTurnOK, this);
        EventManager.UnRegisterEvent(eEventDefine.EventType_Guide_BeginLeftTurn, this);
        EventManager.UnRegisterEvent(eEventDefine.EventType_Guide_BeginRightTurn, this);
        EventManager.UnRegisterEvent(eEventDefine.EventType_Guide_BeginLeftDrift, this);
        EventManager.UnRegisterEvent(eEventDefine.EventType_Guide_BeginRightDrift, this); 
	}
 
 
    void OnPress_Camera(GameObject go, bool state)
    {
		if( isShowUIL == false )
            return;

        switch (go.name)
        {
            // Any press or release on the pause button releases the brake, since the state
            // argument is ignored here.
            case "Btn_Pause":
                SetBrake(0);
                break;
        }
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        if (inControl == null)
            return;

        // Worked case: current N2O 60 with a maximum of 80 gives 0.75, so the highlight shows;
        // Clamp01 keeps the ratio within 0..1. The right-side highlight is used whatever the hand
        // mode.
        if (inControl._iTablelId == CUrlManager.ThridLevel && bClickNitro ==false)
        {
            fVal = Mathf.Clamp01(mySelf.GetCurrentN2O() / fMaxNitrogen);

            if (fVal >= 0.75)
            {
                UIUtils.SetActive(obj_right_nitro_press, true);
            }
        }
        #region 赛道2，1手引导天秦
        if (inControl._iTablelId == CUrlManager.SecondLevel) 
        {
            // The same 75% rule applies on the second level, but only while a tutorial runs and
            // its step has reached N2oTipGuideId.
            if(bClickNitro==false && GuideStatic.IsGuiding() && GuideStatic.GetCurGuide()>= N2oTipGuideId)
            {
                fVal = Mathf.Clamp01(mySelf.GetCurrentN2O() / fMaxNitrogen);
                if (fVal >= 0.75)
                {
                    UIUtils.SetActive(obj_right_nitro_press, true);
                }
            }

            // Only the brake for the current hand mode is turned on here.
            if (GuideStatic.IsGlobalGuideMark(GuideConfig.Mark_TestAppear_42)) SetBrakeStatus(true);
            // Checked every frame, so once either mark is set the brake stays shown for the rest
            // of the level.
            if (GuideStatic.IsGlobalGuideMark(GuideConfig.Mark_TestAppear_43)) SetBrakeStatus(true);
        }

        if (inControl._iTablelId == CUrlManager.FirstLevel)
        {
            // Restores the nitro button that OnShow hid on the first level once either guide mark
            // is set.
            if (GuideStatic.IsGlobalGuideMark(GuideConfig.Mark_TestAppear_44) ||
                 GuideStatic.IsGlobalGuideMark(GuideConfig.Mark_TestAppear_45))
            {
                SetN2OStatus(true);
            }
        }
        #endregion
    }

    /// <summary>
    /// Repeats OnShow's hand-mode split, but the visible set takes state; with state true this also
    /// re-shows a brake or nitro that a tutorial had hidden.
    /// </summary>
    public override void IsShowUI(bool state)
    {
        base.IsShowUI(state);
        #region 左右手模式
        if (CheckLeftMode())
        {
            UIUtils.SetActive(obj_Nitrogen_R, false);
            UIUtils.SetActive(obj_Right_Brake, false);
            UIUtils.SetActive(obj_key_left, false);
            UIUtils.SetActive(obj_key_right, false);

            UIUtils.SetActive(obj_Nitrogen_R2, state );
            UIUtils.SetActive(obj_Right_Brake2, state );
            UIUtils.SetActive(obj_key_left2, state );
            UIUtils.SetActive(obj_key_right2, state );
        }
        else
        {
            UIUtils.SetActive(obj_Nitrogen_R, state);
            UIUtils.SetActive(obj_Right_Brake, state);
            UIUtils.SetActive(obj_key_left, state);
            UIUtils.SetActive(obj_key_right, state);

            UIUtils.SetActive(obj_Nitrogen_R2, false );
            UIUtils.SetActive(obj_Right_Brake2, false );
            UIUtils.SetActive(obj_key_left2, false );
            UIUtils.SetActive(obj_key_right2, false );
        }
        #endregion
    } 

 
    /// <summary>
    /// Press steers with -1 and release returns to 0; bPress tracks the same state so keyboard
    /// steering waits while the key is held.
    /// </summary>
    void OnPress_Left(GameObject go, bool press)
    {
        if (isShowUIL == false)
            return;

        // Steering presses are blocked while the tutorial has turning locked or the game is paused
        // (timeScale 0); a release always goes through.
        if (press && (GlobalUI.IsOpenTurn == false || Time.timeScale == 0))
        {
            return;
        }
       
        bPress = press;
        if ( press )
        { 
            SetHorizontal(-1);
        }
        else
        { 
            SetHorizontal(0);
        }      
    }

    /// <summary>
    /// Mirror of OnPress_Left, steering with +1 while pressed.
    /// </summary>
    void OnPress_Right(GameObject go, bool press)
    {
        if (isShowUIL == false)
            return;

        if (press && (GlobalUI.IsOpenTurn == false || Time.timeScale == 0))
        {
            return;
        }

        bPress = press;
        if (press)
        { 
            SetHorizontal(1);
        }
        else
        { 
            SetHorizontal(0);
        } 
    }

	/// <summary>
	/// Nitro stays on exactly while the button is held, because state goes straight to SetNitrogen;
	/// the left highlight is always cleared, and the right one follows the finger.
	/// </summary>
	void OnNitrogen_R_Click(GameObject go,bool state)
    {
		if( isShowUIL==false )
			return;

        if (GlobalUI.IsOpenNitro == false)
        {
            return;
        }
       
        UIUtils.SetActive(obj_left_nitro_press, false);
        UIUtils.SetActive(obj_right_nitro_press, state);
        SetNitrogen(state);

        // Set on release as well as press, which ends the 75% highlight in OnUpdate.
        bClickNitro = true;
	}


	void OnBrake_Click(GameObject go, bool state)
    {
		if( isShowUIL==false )
		return;

        if (GlobalUI.IsOpenBrake == false)
        {
            return; 
        }

        // GuideStatic._bIsLeftTouching is raised on every press, even when braking is withheld, so
        // the tutorial can see the touch.
        if (state)
        {
            GuideStatic._bIsLeftTouching = true;
            // Because && binds before ||, braking is withheld while guiding under mark 25, or
            // whenever mark 28 is set.
            if (GuideStatic.IsGuiding() && GuideStatic.IsGuideMark(GuideConfig.Mark_TestAppear_25) || GuideStatic.IsGuideMark(GuideConfig.Mark_TestAppear_28))
            {
            }
            else
            {
                SetBrake(1);
            } 
        }
        else 
        {
            GuideStatic._bIsLeftTouching = false;
            // A release always lowers the flag and sends SetBrake(0), whether or not the press had
            // braked.
            SetBrake(0);
        }
	}

    /// <summary>
    /// Keyboard steering: the right arrow wins when both arrows are held, and no arrow sends 0.
    /// Turning is refused, as with the touch keys, while turning is locked or time is paused.
    /// </summary>
    void Win_Operate()
    {
		if( isShowUIL==false )
			return;

        if (bPress)
            return;

        if (Input.GetKey(KeyCode.RightArrow))
        {
            if (GlobalUI.IsOpenTurn == false || Time.timeScale == 0)
            {
                return;
            }
            SetHorizontal(1);
        }
        else if (Input.GetKey(KeyCode.LeftArrow))
        {
            if (GlobalUI.IsOpenTurn == false || Time.timeScale == 0)
            {
                return;
            }
            SetHorizontal(-1);
        }
        else
        {
            SetHorizontal(0);
        }
    }

    #region 引导消息   EventManager.EventProcessInterface
    /// <summary>
    /// Tutorial steps: a finished drift brings back brake and boost plus the opposite turn key;
    /// turn steps switch the opposite key's collider on or off so only the taught direction
    /// responds. These act on the keys of the current hand mode.
    /// </summary>
    public void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param)
    {
        // Picks the key pair of the current hand mode so every event below targets visible
        // buttons.
        bool leftMode = CheckLeftMode();
        UIButton keyLeft = leftMode ? obj_key_left2 : obj_key_left;
        UIButton keyRight = leftMode ? obj_key_right2 : obj_key_right;
        switch (evt)
        {
            case eEventDefine.EventType_Guide_LeftDrifOK:
                SetBrakeStatus(true);
                SetN2OStatus(true);
                UIUtils.SetActive(keyRight, true);
                break;
            case eEventDefine.EventType_Guide_RightDrifOK:
                SetBrakeStatus(true);
                SetN2OStatus(true);
                UIUtils.SetActive(keyLeft, true);
                break;
            case eEventDefine.EventType_Guide_LeftTurnOK:
                UIUtils.SetEnable(keyRight.GetComponent<BoxCollider>(), true);
                break;
            case eEventDefine.EventType_Guide_RightTurnOK:
                UIUtils.SetEnable(keyLeft.GetComponent<BoxCollider>(), true);
                break;
            case eEventDefine.EventType_Guide_BeginLeftTurn:
                UIUtils.SetEnable(keyRight.GetComponent<BoxCollider>(), false);
                break;
            case eEventDefine.EventType_Guide_BeginRightTurn:
                UIUtils.SetEnable(keyLeft.GetComponent<BoxCollider>(), false);
                break;
            // Drift start events are received but change nothing.
            case eEventDefine.EventType_Guide_BeginLeftDrift:
                break;
            case eEventDefine.EventType_Guide_BeginRightDrift:
                break;
            default:
                break;
        }
    }
    #endregion
}
