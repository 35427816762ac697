/*
 * Drives a car with automatic throttle. OnShow sets gas to full. Each frame, Iphone_Operate turns
 * touches on the left or right half of the screen into steering of -1 or 1. Presses on the nitro
 * and brake buttons call into UIOperationBase, which holds the values the car reads. Presses
 * arrive both from each button's own listener and from UICamera.onPress, which OnEnable takes over
 * and OnDisable clears. On the guided levels, OnShow, OnUpdate and ProcessEvent hide or show the
 * brake and nitro buttons and light a nitro hint.
 */
using UnityEngine;

public class UIAutoAcceScreenTouchMode : UIOperationBase, EventManager.EventProcessInterface
{
	private GameObject obj_left_nitro_press;

	private GameObject obj_right_nitro_press;

	private UILabel label_touch;

	private float halfScreen;

	/// <summary>
	/// Copies of the touches that started left and right steering; later touches of the same finger
	/// are matched to them by fingerId.
	/// </summary>
	private Touch leftTouch;

	private Touch rightTouch;

	/// <summary>
	/// True from the first non-UI touch on that half until its tracked touch ends or is canceled.
	/// </summary>
	private bool isLeftTouch;

	private bool isRightTouch;

	private GameObject Nitrogen_L;

	private GameObject obj_Nitrogen_R;

	private GameObject obj_Right_Brake;

	private GameObject obj_Left_Brake;

	private PlayerAttriModel playerModel;

	private Character mySelf;

	private InGamingControl inControl;

	private float fMaxNitrogen;

	private float fVal;

	/// <summary>
	/// Set on the first nitro press; from then on OnUpdate stops lighting the right nitro hint.
	/// </summary>
	private bool bClickNitro;

	/// <summary>
	/// Guide step from which the second level shows the nitro hint; it is public, so it is set from
	/// outside this class.
	/// </summary>
	public int N2oTipGuideId;

	public override void OnInit()
	{
		obj_left_nitro_press = UIUtils.FindGameObectByChild(base.transform, "Left/Left/Nitrogen_L/icon_press");
		obj_right_nitro_press = UIUtils.FindGameObectByChild(base.transform, "Right/Right/Nitrogen_R/icon_press");
		label_touch = UIUtils.FindComponentByChild<UILabel>(base.transform, "touch");
		GlobalUI.LoadUIFX(obj_left_nitro_press, "fx_danqianxia01_ef");
		GlobalUI.LoadUIFX(obj_right_nitro_press, "fx_danqianxia01_ef");
		// Screen.width is an int, so the half is rounded down: a width of 1081 gives 540. The
		// value is taken once here and not updated if the width changes later.
		halfScreen = Screen.width / 2;
		isLeftTouch = false;
		isRightTouch = false;
		obj_Nitrogen_R = UIUtils.FindGameObectByChild(base.transform, "Right/Right/Nitrogen_R");
		// Each button gets a press handler here, and OnPress_Camera routes presses by object name
		// to the same handlers.
		UIEventListener.Get(obj_Nitrogen_R).onPress = OnNitrogen_R_Click;
		obj_Right_Brake = UIUtils.FindGameObectByChild(base.transform, "Right/Right/Brake");
		UIEventListener.Get(obj_Right_Brake).onPress = OnBrake_Click;
		Nitrogen_L = UIUtils.FindGameObectByChild(base.transform, "Left/Left/Nitrogen_L");
		UIEventListener.Get(Nitrogen_L).onPress = OnNitrogen_L_Click;
		obj_Left_Brake = UIUtils.FindGameObectByChild(base.transform, "Left/Left/Brake");
		UIEventListener.Get(obj_Left_Brake).onPress = OnBrake_Click;
		playerModel = ModelManager.GetModel<PlayerAttriModel>();
		inControl = ControlManager.GetControl<InGamingControl>();
		mySelf = inControl.sceneModel.LookCharacter;
		// Kept as the divisor for the nitro fill ratio that OnUpdate compares with 0.75.
		fMaxNitrogen = mySelf.GetMaxNitrogen();
		bClickNitro = false;
		base.OnInit();
	}

	public override void ClearData_()
	{
		obj_left_nitro_press = null;
		obj_right_nitro_press = null;
		label_touch = null;
		obj_left_nitro_press = null;
		obj_right_nitro_press = null;
		obj_Nitrogen_R = null;
		Nitrogen_L = null;
		obj_Left_Brake = null;
		obj_Right_Brake = null;
		playerModel = null;
		mySelf = null;
		inControl = null;
	}

	public override void OnShow()
	{
		base.OnShow();
		UIUtils.SetData(label_touch, string.Empty);
		UIUtils.SetActive(obj_left_nitro_press, false);
		UIUtils.SetActive(obj_right_nitro_press, false);
		// On guided runs of the first level both button pairs start hidden; ProcessEvent, or guide
		// marks 44 and 45 in OnUpdate, show them again.
		if (inControl._iTablelId == CUrlManager.FirstLevel && GuideStatic.IsGuiding())
		{
			SetBrakeStatus(false);
			SetN2OStatus(false);
		}
		if (inControl._iTablelId == CUrlManager.SecondLevel && GuideStatic.IsGuiding())
		{
			SetBrakeStatus(false);
		}
		// Gas stays at 1 in this mode, but GetGasValue still returns 0 while a timed brake runs.
		base.SetGas(1f);
	}

	public void SetBrakeStatus(bool bStatus)
	{
		UIUtils.SetActive(obj_Left_Brake, bStatus);
		UIUtils.SetActive(obj_Right_Brake, bStatus);
	}

	public void SetN2OStatus(bool bStatus)
	{
		UIUtils.SetActive(Nitrogen_L, bStatus);
		UIUtils.SetActive(obj_Nitrogen_R, bStatus);
	}

	public override EOperationMode GetOperationMode()
	{
		return EOperationMode.AutoAcceScreenTouch;
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		// UICamera.onPress is a single static delegate, so this replaces any handler set before
		// it, and the reset to null in OnDisable removes it for every listener.
		UICamera.onPress = OnPress_Camera;
		EventManager.RegisterEvent(eEventDefine.EventType_Guide_LeftDrifOK, this);
		EventManager.RegisterEvent(eEventDefine.EventType_Guide_RightDrifOK, this);
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		// Steering and the touch flags are reset so that a finger lifted while disabled does not
		// leave the car turning.
		SetHorizontal(0f);
		isLeftTouch = false;
		isRightTouch = false;
		UICamera.onPress = null;
		EventManager.UnRegisterEvent(eEventDefine.EventType_Guide_LeftDrifOK, this);
		EventManager.UnRegisterEvent(eEventDefine.EventType_Guide_RightDrifOK, this);
	}

	private void OnPress_Camera(GameObject go, bool state)
	{
		if (isShowUIL)
		{
			switch (go.name)
			{
			// These names match the button objects found in OnInit; both brake buttons share the
			// name Brake.
			case "Nitrogen_L":
				OnNitrogen_L_Click(go, state);
				break;
			case "Nitrogen_R":
				OnNitrogen_R_Click(go, state);
				break;
			case "Brake":
				OnBrake_Click(go, state);
				break;
			// Pausing sends a zero brake, which SetBrake ignores, so a timed brake already running
			// still finishes.
			case "Btn_Pause":
				SetBrake(0f);
				break;
			}
		}
	}

	protected override void OnUpdate()
	{
		base.OnUpdate();
		if (inControl._iTablelId == CUrlManager.ThridLevel && GuideStatic.IsGuiding() && !bClickNitro)
		{
			// The fill ratio is clamped to 0..1; with 30 of 40 nitro it is 0.75, so the hint
			// lights.
			fVal = Mathf.Clamp01(mySelf.GetCurrentN2O() / fMaxNitrogen);
			if (fVal >= 0.75f)
			{
				UIUtils.SetActive(obj_right_nitro_press, true);
			}
		}
		if (inControl._iTablelId == CUrlManager.SecondLevel && GuideStatic.IsGuiding())
		{
			if (!bClickNitro && GuideStatic.GetCurGuide() >= N2oTipGuideId)
			{
				fVal = Mathf.Clamp01(mySelf.GetCurrentN2O() / fMaxNitrogen);
				if (fVal >= 0.75f)
				{
					UIUtils.SetActive(obj_right_nitro_press, true);
				}
			}
			// Marks 42 and 43 switch which side's brake and nitro pair is visible, so only one
			// side shows at a time.
			if (GuideStatic.IsGuideMark(42))
			{
				UIUtils.SetActive(obj_Left_Brake, true);
				UIUtils.SetActive(Nitrogen_L, true);
				UIUtils.SetActive(obj_Right_Brake, false);
				UIUtils.SetActive(obj_Nitrogen_R, false);
			}
			if (GuideStatic.IsGuideMark(43))
			{
				UIUtils.SetActive(obj_Left_Brake, false);
				UIUtils.SetActive(Nitrogen_L, false);
				UIUtils.SetActive(obj_Right_Brake, true);
				UIUtils.SetActive(obj_Nitrogen_R, true);
			}
		}
		if (inControl._iTablelId == CUrlManager.FirstLevel && GuideStatic.IsGuiding() && (GuideStatic.IsGuideMark(44) || GuideStatic.IsGuideMark(45)))
		{
			SetN2OStatus(true);
		}
		// Touch steering runs every frame after the guide checks, on every level.
		Iphone_Operate();
	}

	private void Win_Operate()
	{
		if (!isShowUIL)
		{
			return;
		}
		if (Input.GetMouseButtonDown(0) && !CheckIsUI(Input.mousePosition) && GlobalUI.IsOpenTurn)
		{
			if (IsLeftScreen(Input.mousePosition))
			{
				SetHorizontal(-1f);
			}
			else
			{
				SetHorizontal(1f);
			}
		}
		if (Input.GetMouseButtonUp(0) && !CheckIsUI(Input.mousePosition) && GlobalUI.IsOpenTurn)
		{
			SetHorizontal(0f);
		}
	}

	private void Iphone_Operate()
	{
		int touchCount = Input.touchCount;
		int i = 0;
		Touch touch;
		// Each non-UI touch sets steering, so when fingers are on both halves the last one in
		// touch order wins for that frame.
		for (; i < touchCount; i++)
		{
			touch = Input.GetTouch(i);
			// The stored Touch is a copy, so it is refreshed each frame from the finger with the
			// same id, also while the finger is on a UI collider. Without that refresh its phase
			// would never reach Ended.
			if (leftTouch.fingerId == touch.fingerId)
			{
				leftTouch = touch;
			}
			if (rightTouch.fingerId == touch.fingerId)
			{
				rightTouch = touch;
			}
			// Touches that land on a UI collider, such as the buttons, never steer.
			if (CheckIsUI(touch.position))
			{
				continue;
			}
			if (IsLeftScreen(touch.position))
			{
				// Only the first finger on a half is tracked; a second finger on the same half
				// still steers, but its release is not watched.
				if (!isLeftTouch)
				{
					isLeftTouch = true;
					leftTouch = touch;
				}
				SetHorizontal(-1f);
			}
			else
			{
				if (!isRightTouch)
				{
					isRightTouch = true;
					rightTouch = touch;
				}
				SetHorizontal(1f);
			}
		}
		// Ending either tracked finger zeroes steering; a finger still down on the other half sets
		// steering again in next frame's loop.
		if (isLeftTouch && (leftTouch.phase == TouchPhase.Ended || leftTouch.phase == TouchPhase.Canceled))
		{
			isLeftTouch = false;
			SetHorizontal(0f);
		}
		if (isRightTouch && (rightTouch.phase == TouchPhase.Ended || rightTouch.phase == TouchPhase.Canceled))
		{
			isRightTouch = false;
			SetHorizontal(0f);
		}
		// Steering ends at zero whenever no finger is tracked at the end of the frame.
		if (!isLeftTouch && !isRightTouch)
		{
			SetHorizontal(0f);
		}
	}

	private bool IsLeftScreen(Vector3 pos)
	{
		if (pos.x < halfScreen)
		{
			return true;
		}
		return false;
	}

	private bool CheckIsUI(Vector3 inPos)
	{
		// A point outside the UI camera's viewport, or one that gives NaN, counts as not on UI.
		Vector3 vector = UICamera.currentCamera.ScreenToViewportPoint(inPos);
		if (float.IsNaN(vector.x) || float.IsNaN(vector.y))
		{
			return false;
		}
		if (vector.x < 0f || vector.x > 1f || vector.y < 0f || vector.y > 1f)
		{
			return false;
		}
		Ray ray = UICamera.currentCamera.ScreenPointToRay(inPos);
		RaycastHit hitInfo;
		// A hit within 100 units on any layer the UI camera renders counts as UI.
		if (Physics.Raycast(ray, out hitInfo, 100f, UICamera.currentCamera.cullingMask))
		{
			if (hitInfo.collider.gameObject != null)
			{
				return true;
			}
			return false;
		}
		return false;
	}

	/// <summary>
	/// Lighting one side's press icon turns the other side's off, and the press state becomes the
	/// nitro value.
	/// </summary>
	private void OnNitrogen_L_Click(GameObject go, bool state)
	{
		if (GlobalUI.IsOpenNitro)
		{
			UIUtils.SetActive(obj_left_nitro_press, state);
			UIUtils.SetActive(obj_right_nitro_press, false);
			SetNitrogen(state);
			bClickNitro = true;
		}
	}

	private void OnNitrogen_R_Click(GameObject go, bool state)
	{
		if (isShowUIL && GlobalUI.IsOpenNitro)
		{
			UIUtils.SetActive(obj_left_nitro_press, false);
			UIUtils.SetActive(obj_right_nitro_press, state);
			SetNitrogen(state);
			bClickNitro = true;
		}
	}

	/// <summary>
	/// Both brake buttons share this handler; GuideStatic._bIsLeftTouching follows the press state
	/// whichever side is pressed.
	/// </summary>
	private void OnBrake_Click(GameObject go, bool state)
	{
		if (!isShowUIL || !GlobalUI.IsOpenBrake)
		{
			return;
		}
		if (state)
		{
			GuideStatic._bIsLeftTouching = true;
			// This returns without braking while guiding with mark 25, or whenever mark 28 is set;
			// the touch flag above is still recorded.
			if (GuideStatic.IsGuiding() && GuideStatic.IsGuideMark(25) || GuideStatic.IsGuideMark(28))
			{
				return;
			}
			// Starts the timed brake in the base class; the release branch sends 0, which does not
			// stop it early.
			SetBrake(1f);
		}
		else
		{
			GuideStatic._bIsLeftTouching = false;
			SetBrake(0f);
		}
	}

	/// <summary>
	/// Either drift step of the guide shows both brakes and both nitro buttons.
	/// </summary>
	public void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param)
	{
		if (evt == eEventDefine.EventType_Guide_LeftDrifOK)
		{
			SetBrakeStatus(true);
			SetN2OStatus(true);
		}
		if (evt == eEventDefine.EventType_Guide_RightDrifOK)
		{
			SetBrakeStatus(true);
			SetN2OStatus(true);
		}
	}
}
