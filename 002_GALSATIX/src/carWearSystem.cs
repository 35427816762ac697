/*
 * Builds up a car's dirt over time. While the race is in the Going state, or when there is no
 * RacingManager, each update adds the car control's earth-type factor times frame time and sends
 * the total to the render car. For example, a factor of 0.5 held for 2 seconds adds 1.0. Build has
 * to be called first to set the target car.
 */
using UnityEngine;

public class carWearSystem
{
	private float fCheckEarthTypeTime = 1f;

	private float fSpeedAddDirty = 100f;

	private float fTotalTimeToDirtCar = 10f;

	private float fCurrentDirtyAmount;

	private float fCurrCheckEarthTypeTime;

	private float fCurrentEarthTypeFactor;

	private Character targetCharacter;

	public void Build(Character carCharacter)
	{
		this.targetCharacter = carCharacter;
		this.ResetCheckTime();
	}

	public void UpdateWearSystem()
	{
		if (null != RacingManager.Instance && RacingManager.Instance.GamingState != GALSATIX.eGamingState.Going)
		{
			return;
		}
		if (this.targetCharacter != null && this.targetCharacter._carControl != null && this.targetCharacter._carControl.fCurrentEarthTypeFactor > 0f)
		{
			// The amount only grows; nothing here lowers or caps it.
			this.fCurrentDirtyAmount += this.targetCharacter._carControl.fCurrentEarthTypeFactor * Time.deltaTime;
			this.targetCharacter.GetRenderCar().SetCarDirtyAmount(this.fCurrentDirtyAmount);
		}
	}

	private void ResetCheckTime()
	{
		this.fCurrCheckEarthTypeTime = this.fCheckEarthTypeTime;
	}
}
