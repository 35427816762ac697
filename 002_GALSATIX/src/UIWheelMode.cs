/*
 * Builds the steering-wheel control scheme: a draggable wheel plus hold-to-use nitro and brake
 * buttons, laid out in two mirrored sets. When CheckLeftMode is true, the right-side wheel
 * (m_RightWheel) is shown with the left buttons. Otherwise the left wheel (mWheel) is shown with
 * the right buttons. OnInit caches the objects, input handlers, player character and maximum
 * nitro, and must run before OnShow or OnUpdate. Drags turn the wheel sprite and feed
 * SetHorizontal, buttons feed SetNitrogen and SetBrake, and OnUpdate holds gas at full while guide
 * steps and level ids decide which buttons and hints are visible. Guide events are registered in
 * OnEnable and removed in OnDisable.
 */
using UnityEngine;
public class UIWheelMode : UIOperationBase, EventManager.EventProcessInterface
{
	private GameObject mWheel;

	private GameObject mObj_LeftNitrogen;

	private GameObject mObj_LeftBrake;

	private GameObject m_RightWheel;

	private GameObject mObj_Nitrogen;

	private GameObject mObj_Brake;

	/// <summary>
	/// Current wheel angle in degrees, kept within ±MaxAngle; both wheels share it because only one
	/// is shown at a time.
	/// </summary>
	private float fRotationY;

	/// <summary>
	/// Turns horizontal drag pixels into degrees together with Time.deltaTime.
	/// </summary>
	public float SpeedZ = 30f;

	public float MaxAngle = 60f;

	private GameObject obj_left_nitro_press;

	private GameObject obj_right_nitro_press;

	/// <summary>
	/// True while a wheel drag is in progress; keyboard steering in Win_Operate is skipped then.
	/// </summary>
	public bool bPress;

	private PlayerAttriModel playerModel;

	private Character mySelf;

	private InGamingControl inControl;

	private float fMaxNitrogen;

	private float fVal;

	/// <summary>
	/// Set by any nitro press or release; afterwards OnUpdate no longer turns on the nitro hint
	/// icon.
	/// </summary>
	private bool bClickNitro;

	/// <summary>
	/// Guide step from which the second level shows the nitro hint.
	/// </summary>
	public int N2oTipGuideId;

	public override EOperationMode GetOperationMode()
	{
		return EOperationMode.Wheel;
	}

	public override void OnInit()
	{
		this.mWheel = UIUtils.FindGameObectByChild(base.transform, "Left/Left/Steer");
		this.mObj_LeftNitrogen = UIUtils.FindGameObectByChild(base.transform, "Left/Left/Nitrogen");
		this.mObj_LeftBrake = UIUtils.FindGameObectByChild(base.transform, "Left/Left/Brake");
		// Both wheels use the same handlers, so they share fRotationY and bPress.
		UIEventListener.Get(this.mWheel).onDragStart = new UIEventListener.VoidDelegate(this.OnDragStart);
		UIEventListener.Get(this.mWheel).onDrag = new UIEventListener.VectorDelegate(this.OnDrag);
		UIEventListener.Get(this.mWheel).onDragEnd = new UIEventListener.VoidDelegate(this.OnDragEnd);
		UIEventListener.Get(this.mObj_LeftNitrogen).onPress = new UIEventListener.BoolDelegate(this.Btn_Nitrogen_Click);
		UIEventListener.Get(this.mObj_LeftBrake).onPress = new UIEventListener.BoolDelegate(this.Btn_Brake_Click);
		this.m_RightWheel = UIUtils.FindGameObectByChild(base.transform, "Right/Right/Steer");
		this.mObj_Nitrogen = UIUtils.FindGameObectByChild(base.transform, "Right/Right/Nitrogen");
		this.mObj_Brake = UIUtils.FindGameObectByChild(base.transform, "Right/Right/Brake");
		UIEventListener.Get(this.m_RightWheel).onDragStart = new UIEventListener.VoidDelegate(this.OnDragStart);
		UIEventListener.Get(this.m_RightWheel).onDrag = new UIEventListener.VectorDelegate(this.OnDrag);
		UIEventListener.Get(this.m_RightWheel).onDragEnd = new UIEventListener.VoidDelegate(this.OnDragEnd);
		UIEventListener.Get(this.mObj_Nitrogen).onPress = new UIEventListener.BoolDelegate(this.Btn_Nitrogen_Click);
		UIEventListener.Get(this.mObj_Brake).onPress = new UIEventListener.BoolDelegate(this.Btn_Brake_Click);
		this.obj_left_nitro_press = UIUtils.FindGameObectByChild(base.transform, "Left/Left/Nitrogen/icon_press");
		this.obj_right_nitro_press = UIUtils.FindGameObectByChild(base.transform, "Right/Right/Nitrogen/icon_press");
		GlobalUI.LoadUIFX(this.obj_left_nitro_press, "fx_danqianxia01_ef");
		GlobalUI.LoadUIFX(this.obj_right_nitro_press, "fx_danqianxia01_ef");
		this.playerModel = ModelManager.GetModel<PlayerAttriModel>();
		this.inControl = ControlManager.GetControl<InGamingControl>();
		// The maximum nitro is read once here and used as the divisor for the hint's fill ratio in
		// OnUpdate.
		this.mySelf = this.inControl.sceneModel.LookCharacter;
		this.fMaxNitrogen = this.mySelf.GetMaxNitrogen();
		this.bClickNitro = false;
		base.OnInit();
	}

	/// <summary>
	/// After this, OnShow and OnUpdate would read null references, so OnInit has to run again
	/// first.
	/// </summary>
	public override void ClearData_()
	{
		this.mWheel = null;
		this.mObj_LeftBrake = null;
		this.mObj_LeftNitrogen = null;
		this.m_RightWheel = null;
		this.mObj_Nitrogen = null;
		this.mObj_Brake = null;
		this.obj_left_nitro_press = null;
		this.obj_right_nitro_press = null;
		this.playerModel = null;
		this.inControl = null;
		this.mySelf = null;
	}

	public override void OnShow()
	{
		base.OnShow();
		UIUtils.SetActive(this.obj_left_nitro_press, false);
		UIUtils.SetActive(this.obj_right_nitro_press, false);
		if (this.CheckLeftMode())
		{
			UIUtils.SetActive(this.mWheel, false);
			UIUtils.SetActive(this.mObj_Nitrogen, false);
			UIUtils.SetActive(this.mObj_Brake, false);
			UIUtils.SetActive(this.mObj_LeftNitrogen, true);
			UIUtils.SetActive(this.mObj_LeftBrake, true);
			UIUtils.SetActive(this.m_RightWheel, true);
		}
		else
		{
			UIUtils.SetActive(this.mWheel, true);
			UIUtils.SetActive(this.mObj_Nitrogen, true);
			UIUtils.SetActive(this.mObj_Brake, true);
			UIUtils.SetActive(this.mObj_LeftNitrogen, false);
			UIUtils.SetActive(this.mObj_LeftBrake, false);
			UIUtils.SetActive(this.m_RightWheel, false);
		}
		// During the guide on the first level only the right-side nitro and brake are hidden; the
		// left-layout buttons keep the state set above.
		if (this.inControl._iTablelId == CUrlManager.FirstLevel && GuideStatic.IsGuiding())
		{
			UIUtils.SetActive(this.mObj_Nitrogen, false);
			UIUtils.SetActive(this.mObj_Brake, false);
		}
		if (this.inControl._iTablelId == CUrlManager.SecondLevel && GuideStatic.IsGuiding())
		{
			UIUtils.SetActive(this.mObj_Brake, false);
		}
	}

	protected override void OnUpdate()
	{
		base.OnUpdate();
		// Gas is held at full every frame, so the player only steers, brakes and uses nitro.
		this.SetGas(1f);
		// The hint appears once nitro reaches three quarters of the maximum, e.g. 60 of 80 gives
		// 0.75. Nothing here turns it off again; only a nitro press or release does.
		if (this.inControl._iTablelId == CUrlManager.ThridLevel && !this.bClickNitro)
		{
			this.fVal = Mathf.Clamp01(this.mySelf.GetCurrentN2O() / this.fMaxNitrogen);
			if (this.fVal >= 0.75f)
			{
				UIUtils.SetActive(this.obj_right_nitro_press, true);
			}
		}
		if (this.inControl._iTablelId == CUrlManager.SecondLevel)
		{
			if (!this.bClickNitro && GuideStatic.IsGuiding() && GuideStatic.GetCurGuide() >= this.N2oTipGuideId)
			{
				this.fVal = Mathf.Clamp01(this.mySelf.GetCurrentN2O() / this.fMaxNitrogen);
				if (this.fVal >= 0.75f)
				{
					UIUtils.SetActive(this.obj_right_nitro_press, true);
				}
			}
			// Guide marks 55 or 56 bring back the brake hidden in OnShow and end any wheel-drag
			// state.
			if (GuideStatic.IsGlobalGuideMark(55) || GuideStatic.IsGlobalGuideMark(56))
			{
				this.bPress = false;
				UIUtils.SetActive(this.mObj_Brake, true);
			}
		}
		// Guide marks 57 or 58 bring back the nitro button hidden in OnShow on the first level.
		if (this.inControl._iTablelId == CUrlManager.FirstLevel && (GuideStatic.IsGlobalGuideMark(57) || GuideStatic.IsGlobalGuideMark(58)))
		{
			UIUtils.SetActive(this.mObj_Nitrogen, true);
		}
	}

	/// <summary>
	/// Arrow keys give full steer: right is checked first and wins if both are held, and no key
	/// gives zero.
	/// </summary>
	private void Win_Operate()
	{
		if (this.bPress)
		{
			return;
		}
		if (Input.GetKey(KeyCode.RightArrow))
		{
			if (!GlobalUI.IsOpenTurn || Time.timeScale == 0f)
			{
				return;
			}
			this.SetHorizontal(1f);
		}
		else if (Input.GetKey(KeyCode.LeftArrow))
		{
			if (!GlobalUI.IsOpenTurn || Time.timeScale == 0f)
			{
				return;
			}
			this.SetHorizontal(-1f);
		}
		else
		{
			this.SetHorizontal(0f);
		}
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		EventManager.RegisterEvent(eEventDefine.EventType_Guide_LeftDrifOK, this);
		EventManager.RegisterEvent(eEventDefine.EventType_Guide_RightDrifOK, this);
		EventManager.RegisterEvent(eEventDefine.EventType_Guide_BeginLeftTurn, this);
		EventManager.RegisterEvent(eEventDefine.EventType_Guide_BeginRightTurn, this);
		EventManager.RegisterEvent(eEventDefine.EventType_Guide_BeginLeftDrift, this);
		EventManager.RegisterEvent(eEventDefine.EventType_Guide_BeginRightDrift, this);
		EventManager.RegisterEvent(eEventDefine.EventType_Guide_Turn_Amin, this);
	}

	/// <summary>
	/// Releases the brake and snaps the visible wheel to centre so no steering or braking stays
	/// applied while the control is off.
	/// </summary>
	protected override void OnDisable()
	{
		base.OnDisable();
		this.SetBrake(0f);
		if (this.CheckLeftMode())
		{
			this.onResetWheel(this.m_RightWheel);
		}
		else
		{
			this.onResetWheel(this.mWheel);
		}
		// Assigning null removes whatever handler is set on these UICamera callbacks.
		UICamera.onDrag = null;
		UICamera.onDragEnd = null;
		UICamera.onPress = null;
		EventManager.UnRegisterEvent(eEventDefine.EventType_Guide_LeftDrifOK, this);
		EventManager.UnRegisterEvent(eEventDefine.EventType_Guide_RightDrifOK, this);
		EventManager.UnRegisterEvent(eEventDefine.EventType_Guide_BeginLeftTurn, this);
		EventManager.UnRegisterEvent(eEventDefine.EventType_Guide_BeginRightTurn, this);
		EventManager.UnRegisterEvent(eEventDefine.EventType_Guide_BeginLeftDrift, this);
		EventManager.UnRegisterEvent(eEventDefine.EventType_Guide_BeginRightDrift, this);
		EventManager.UnRegisterEvent(eEventDefine.EventType_Guide_Turn_Amin, this);
	}

	/// <summary>
	/// With false, all six controls are hidden. With true, only the three objects of the current
	/// layout are turned back on, and the other layout keeps its state.
	/// </summary>
	public override void IsShowUI(bool state)
	{
		base.IsShowUI(state);
		if (!state)
		{
			UIUtils.SetActive(this.mWheel, false);
			UIUtils.SetActive(this.mObj_Nitrogen, false);
			UIUtils.SetActive(this.mObj_Brake, false);
			UIUtils.SetActive(this.mObj_LeftNitrogen, false);
			UIUtils.SetActive(this.mObj_LeftBrake, false);
			UIUtils.SetActive(this.m_RightWheel, false);
		}
		else if (this.CheckLeftMode())
		{
			UIUtils.SetActive(this.mObj_LeftNitrogen, true);
			UIUtils.SetActive(this.mObj_LeftBrake, true);
			UIUtils.SetActive(this.m_RightWheel, true);
		}
		else
		{
			UIUtils.SetActive(this.mWheel, true);
			UIUtils.SetActive(this.mObj_Nitrogen, true);
			UIUtils.SetActive(this.mObj_Brake, true);
		}
	}

	private void OnPress_Camera(GameObject go, bool state)
	{
	}

	/// <summary>
	/// Passes a drag on only when the object is named "Steer", as both wheel objects are.
	/// </summary>
	private void OnDrag_Steer(GameObject go, Vector2 delta)
	{
		string name = go.name;
		if (name != null && name == "Steer")
		{
			this.OnDrag(go, delta);
		}
	}

	private void OnDragEnd_Steer(GameObject go)
	{
		string name = go.name;
		if (name != null && name == "Steer")
		{
			this.OnDragEnd(go);
		}
	}

	/// <summary>
	/// Does nothing while nitro is locked. Otherwise holding turns nitro on and shows both press
	/// icons, and letting go turns both off.
	/// </summary>
	private void Btn_Nitrogen_Click(GameObject go, bool state)
	{
		if (!GlobalUI.IsOpenNitro)
		{
			return;
		}
		this.SetNitrogen(state);
		UIUtils.SetActive(this.obj_left_nitro_press, state);
		UIUtils.SetActive(this.obj_right_nitro_press, state);
		this.bClickNitro = true;
	}

	/// <summary>
	/// Pressing sets the guide's touching flag and brakes unless guide mark 25 or 28 is set.
	/// Letting go always clears the flag and the brake, even if the press did not brake.
	/// </summary>
	private void Btn_Brake_Click(GameObject go, bool state)
	{
		if (!GlobalUI.IsOpenBrake)
		{
			return;
		}
		if (state)
		{
			GuideStatic._bIsLeftTouching = true;
			if (!GuideStatic.IsGlobalGuideMark(25) && !GuideStatic.IsGlobalGuideMark(28))
			{
				this.SetBrake(1f);
			}
		}
		else
		{
			GuideStatic._bIsLeftTouching = false;
			this.SetBrake(0f);
		}
	}

	private void OnDragStart(GameObject go)
	{
		// Drag starts and moves are ignored while turning is locked or the game is paused; a drag's
		// end always lets the wheel go.
		if (!GlobalUI.IsOpenTurn || Time.timeScale == 0f)
		{
			return;
		}
		this.bPress = true;
	}

	private void OnDrag(GameObject go, Vector2 delta)
	{
		if (!GlobalUI.IsOpenTurn || Time.timeScale == 0f)
		{
			return;
		}
		// Only mostly horizontal drags steer: (5,3) turns the wheel, while (3,5) and (4,4) are
		// ignored.
		if (Mathf.Abs(delta.x) <= Mathf.Abs(delta.y))
		{
			return;
		}
		// Example: delta.x 10, SpeedZ 30 and deltaTime 0.02 take 6 degrees off, so the angle goes
		// from 0 to -6 and horizontal becomes 6/60 = 0.1. At the -60 limit it becomes 1.
		this.fRotationY -= delta.x * this.SpeedZ * Time.deltaTime;
		this.fRotationY = Mathf.Clamp(this.fRotationY, -this.MaxAngle, this.MaxAngle);
		go.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, this.fRotationY));
		this.SetHorizontal(-this.fRotationY / this.MaxAngle);
	}

	private void OnDragEnd(GameObject go)
	{
		this.bPress = false;
		// A negative angle reads back as an Euler z near 360 (-6 becomes 354), so its target is
		// 359, on the same side as the start value. A positive angle goes back to 0.
		if (this.fRotationY > 0f)
		{
			TweenRotation.Begin(go, 0.3f, Quaternion.identity);
		}
		else
		{
			TweenRotation.Begin(go, 0.3f, Quaternion.Euler(new Vector3(0f, 0f, 359f)));
		}
		// The angle and steering return to zero at once, while the sprite only eases back over 0.3
		// seconds.
		this.fRotationY = 0f;
		this.SetHorizontal(0f);
	}

	/// <summary>
	/// Snaps the wheel back almost at once and skips the tween if the wheel is already centred.
	/// Unlike OnDragEnd, it leaves bPress unchanged.
	/// </summary>
	private void onResetWheel(GameObject go)
	{
		if (this.fRotationY == 0f)
		{
			return;
		}
		if (this.fRotationY > 0f)
		{
			TweenRotation.Begin(go, 0.01f, Quaternion.identity);
		}
		else
		{
			TweenRotation.Begin(go, 0.01f, Quaternion.Euler(new Vector3(0f, 0f, 359f)));
		}
		this.fRotationY = 0f;
		this.SetHorizontal(0f);
	}

	/// <summary>
	/// A successful drift shows the right-side nitro button. A guide turn, drift or turn-animation
	/// event resets mWheel and sets steering back to zero.
	/// </summary>
	public void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param)
	{
		switch (evt)
		{
		case eEventDefine.EventType_Guide_LeftDrifOK:
		case eEventDefine.EventType_Guide_RightDrifOK:
			UIUtils.SetActive(this.mObj_Nitrogen, true);
			return;
		case eEventDefine.EventType_Guide_BeginLeftTurn:
		case eEventDefine.EventType_Guide_BeginRightTurn:
		case eEventDefine.EventType_Guide_BeginLeftDrift:
		case eEventDefine.EventType_Guide_BeginRightDrift:
		case eEventDefine.EventType_Guide_Turn_Amin:
			this.onResetWheel(this.mWheel);
			return;
		default:
			return;
		}
	}
}
