/*
 * Gives manual throttle: gas, brake and nitro are held through on-screen buttons, and steering
 * comes each frame from the accelerometer through SetHorizontalOperationByAcceler. OnShow reads
 * the left-hand setting to choose which side shows gas and which shows brake. All presses arrive
 * through UICamera.onPress, which is set in OnEnable and cleared in OnDisable.
 */
using UnityEngine;

public class UIHandAcceMode : UIOperationBase
{
	private GameObject mObj_LeftNitrogen;

	private GameObject mObj_LeftBrake;

	private GameObject mObj_LeftGas;

	private GameObject mObj_RightNitrogen;

	private GameObject mObj_RightGas;

	private GameObject mobj_RightBrake;

	private bool bGasState;

	private GameObject obj_left_nitro_press;

	private GameObject obj_right_nitro_press;

	public override EOperationMode GetOperationMode()
	{
		return EOperationMode.HandAcce;
	}

	public override void OnInit()
	{
		base.OnInit();
		mObj_LeftNitrogen = UIUtils.FindGameObectByChild(base.transform, "Left/Left/Nitrogen");
		mObj_LeftBrake = UIUtils.FindGameObectByChild(base.transform, "Left/Left/Brake");
		mObj_LeftGas = UIUtils.FindGameObectByChild(base.transform, "Left/Left/Gas");
		// The right-side controls sit under Right/Left in the hierarchy, so these paths differ
		// from the left ones only in their first segment.
		mObj_RightNitrogen = UIUtils.FindGameObectByChild(base.transform, "Right/Left/Nitrogen");
		mObj_RightGas = UIUtils.FindGameObectByChild(base.transform, "Right/Left/Gas");
		mobj_RightBrake = UIUtils.FindGameObectByChild(base.transform, "Right/Left/Brake");
		obj_left_nitro_press = UIUtils.FindGameObectByChild(base.transform, "Left/Left/Nitrogen/icon_press");
		obj_right_nitro_press = UIUtils.FindGameObectByChild(base.transform, "Right/Left/Nitrogen/icon_press");
		GlobalUI.LoadUIFX(obj_left_nitro_press, "fx_danqianxia01_ef");
		GlobalUI.LoadUIFX(obj_right_nitro_press, "fx_danqianxia01_ef");
	}

	public override void ClearData_()
	{
		mObj_LeftNitrogen = null;
		mObj_LeftBrake = null;
		mObj_LeftGas = null;
		mObj_RightNitrogen = null;
		mObj_RightGas = null;
		mobj_RightBrake = null;
		obj_left_nitro_press = null;
		obj_right_nitro_press = null;
	}

	public override void OnShow()
	{
		base.OnShow();
		UIUtils.SetActive(obj_left_nitro_press, false);
		UIUtils.SetActive(obj_right_nitro_press, false);
		// With left-hand mode on, gas is on the left and brake on the right; with it off, the
		// sides swap.
		bool isActive = CheckLeftMode();
		UIUtils.SetActive(mObj_LeftBrake, !isActive);
		UIUtils.SetActive(mObj_RightGas, !isActive);
		UIUtils.SetActive(mObj_LeftGas, isActive);
		UIUtils.SetActive(mobj_RightBrake, isActive);
	}

	protected override void OnUpdate()
	{
		base.OnUpdate();
		SetHorizontalOperationByAcceler();
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		UICamera.onPress = OnPress_Camera;
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		// Gas drops to 0 so that a held button does not keep the car accelerating after the
		// controls are disabled.
		SetBrake(0f);
		SetGas(0f);
		UICamera.onPress = null;
	}

	private void OnPress_Camera(GameObject go, bool state)
	{
		if (isShowUIL)
		{
			// Routing is by object name, so the Nitrogen, Brake and Gas buttons on both sides
			// reach the same handlers.
			switch (go.name)
			{
			case "Nitrogen":
				Btn_Nitorgen_Left(go, state);
				break;
			case "Brake":
				Btn_Brake_Click(go, state);
				break;
			case "Gas":
				Btn_Gas_Click(go, state);
				break;
			}
		}
	}

	private void Btn_Nitorgen_Left(GameObject go, bool state)
	{
		if (GlobalUI.IsOpenNitro)
		{
			// One press lights both press icons, so the two nitro buttons act as one.
			SetNitrogen(state);
			UIUtils.SetActive(obj_left_nitro_press, state);
			UIUtils.SetActive(obj_right_nitro_press, state);
		}
	}

	private void Btn_Brake_Click(GameObject go, bool state)
	{
		if (GlobalUI.IsOpenBrake)
		{
			if (state)
			{
				// A press starts the base class's timed brake; releasing the button does not end
				// it early.
				SetBrake(1f);
			}
			else
			{
				SetBrake(0f);
			}
		}
	}

	private void Btn_Gas_Click(GameObject go, bool state)
	{
		if (GlobalUI.IsOpenGas)
		{
			// The gas value stays at 1 while the button is held, but GetGasValue still reports 0
			// during a brake.
			bGasState = state;
			if (state)
			{
				SetGas(1f);
			}
			else
			{
				SetGas(0f);
			}
		}
	}
}
