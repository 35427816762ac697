/*
 * Holds the steering, brake, gas and nitro values that the mode subclasses set and that callers
 * read through the Get methods of IOperationControl. Update runs the subclass's OnUpdate first and
 * then advances the brake timer.
 */
using UnityEngine;

public abstract class UIOperationBase : MonoBehaviour, IOperationControl
{
	private float fHorizontal;

	private float fBrake;

	private float fGas;

	private bool bNitrogen;

	private float maxBrakeTime;

	private float curBrakeTime;

	private bool brakeState;

	protected bool isShowUIL = true;

	public virtual void OnInit()
	{
		UIUtils.SetActive(base.gameObject, false);
		// Length in seconds of each brake, read once from the constants table.
		maxBrakeTime = TableInit.ConstantData.GetFloatConstantById(EConstant_ID.BrakeTime);
	}

	public virtual void ClearData_()
	{
	}

	public virtual void OnShow()
	{
		UIUtils.SetActive(base.gameObject, true);
	}

	public void OnHide()
	{
		UIUtils.SetActive(base.gameObject, false);
	}

	protected virtual void OnEnable()
	{
	}

	protected virtual void OnDisable()
	{
	}

	protected virtual void OnUpdate()
	{
	}

	public virtual void IsShowUI(bool state)
	{
		isShowUIL = state;
	}

	private void Update()
	{
		OnUpdate();
		// During a brake, fBrake is held at 1 until curBrakeTime reaches maxBrakeTime; with a
		// value of 0.5 it lasts about 0.5 s, then the timer, value and flag all reset.
		if (brakeState)
		{
			if (curBrakeTime < maxBrakeTime)
			{
				curBrakeTime += Time.deltaTime;
				fBrake = 1f;
			}
			else
			{
				curBrakeTime = 0f;
				fBrake = 0f;
				brakeState = false;
			}
		}
	}

	protected void SetHorizontal(float horizontal)
	{
		fHorizontal = horizontal;
	}

	protected void SetBrake(float brake)
	{
		// Only a positive value starts a brake, and only when none is running; zero or negative
		// values are ignored.
		if (brake > 0f && !brakeState)
		{
			brakeState = true;
			curBrakeTime = 0f;
		}
	}

	protected void SetGas(float gas)
	{
		fGas = gas;
	}

	protected void SetNitrogen(bool state)
	{
		bNitrogen = state;
	}

	protected void SetHorizontalOperationByAcceler()
	{
		// Steering is left unchanged while time is stopped, so tilting during a pause has no
		// effect.
		if (GlobalUI.IsOpenTurn && !(Time.timeScale == 0f))
		{
			SetHorizontal(Input.acceleration.x);
		}
	}

	public float GetHorizontalValue()
	{
		fHorizontal = Mathf.Clamp(fHorizontal, -1f, 1f);
		return fHorizontal;
	}

	public float GetBrakeValue()
	{
		fBrake = Mathf.Clamp(fBrake, -1f, 1f);
		return fBrake;
	}

	public float GetGasValue()
	{
		// Gas reads 0 for as long as the brake timer runs.
		if (brakeState)
		{
			return 0f;
		}
		fGas = Mathf.Clamp(fGas, -1f, 1f);
		return fGas;
	}

	public bool GetNitrogenValue()
	{
		return bNitrogen;
	}

	public bool CheckLeftMode()
	{
		return Singleton<PlayerPrefsData>.Instance.GetPlayerBoolPrefs(ePlayerPrefs.LeftHandMode);
	}

	public virtual EOperationMode GetOperationMode()
	{
		return EOperationMode.Max;
	}
}
