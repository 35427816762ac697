/*
 * Drives three camera post-effects found on one transform: a motion blur whose factor ramps for
 * nitro and for high speed, a colour-grading blend that fades in or out, and a broken-glass
 * overlay that is switched on and off. Init must run first, and if any of the three components is
 * missing, every public call does nothing. Update advances the nitro blur ramp, then the colour
 * ramp, then the speed-driven blur. Both ramps share one direction value, _fCamSpeed, so starting
 * or stopping one also steers the other. Starting nitro suspends the speed blur through
 * _isInHighSpeedBlurState, and finishing the blur ramp downward resumes it.
 */
using UnityEngine;

public class CameraBlurEffect
{
	CarMotionBlur mCarBlur;
	AmplifyColorEffect mAmplifyColor;
	CarBrokenScreenEffect mCarBrokenScreenEffect;

	float _maxnitroFactor;
	bool _bOpenCamBlurAnim;
	bool _bCamColorBlendAnim;
	bool _bBlendBraken;
	float _fCamSpeed;
	Texture _oldLutTexture;

	Texture _oldLutBlendTexture;
	Texture _newLutBlendTexture;

	float _tmpFactor;
	float _tmpBlend;

	bool _openEffect;

	public void Init( Transform tranf )
	{
		mCarBlur = tranf.GetComponent<CarMotionBlur> ();
		mAmplifyColor = tranf.GetComponent<AmplifyColorEffect> ();
		mCarBrokenScreenEffect = tranf.GetComponent<CarBrokenScreenEffect>();

		// All three effects must exist; this flag gates every public method and Update.
		_openEffect = mCarBlur != null && mAmplifyColor != null && mCarBrokenScreenEffect != null;
		if ( !_openEffect )
			return;

		_maxnitroFactor = mCarBlur.nitroFactor;
		// _minfactor already holds 1 from its field initializer, which runs before Init even
		// though the field is declared further down.
		mCarBlur.factor = _minfactor;
		mCarBlur.enabled = false;
		_bOpenCamBlurAnim = false;
		_tmpFactor = _minfactor;
		_oldLutTexture = mAmplifyColor.LutTexture;
		// The original blend LUT is kept so ResetBraken can put it back when the broken colour
		// effect ends.
		_oldLutBlendTexture = mAmplifyColor.LutBlendTexture;
		_newLutBlendTexture = mAmplifyColor.lutBlendbBroken;

		_mainCamera = tranf.GetComponent<GALSATIX.GALSATIXCamera>();
	}

	public void Release()
	{
		mCarBlur = null;
		mAmplifyColor = null;
		mCarBrokenScreenEffect = null;

		_oldLutTexture = null;
		_oldLutBlendTexture = null;
		_newLutBlendTexture = null;

		_mainCamera = null;
	}

	public void Update()
	{
		if ( !_openEffect )
			return;

		CarBlurAnim();
		CamColorBlendAnim();
		UpdateHighSpeedBlur();
	}

	public void PlayPefectNitrogen()
	{
		if ( !_openEffect )
			return;

		// An active broken-colour blend is snapped to 0 and its LUT restored, so nitro blends with
		// the normal LUT.
		if ( _bBlendBraken )
		{
			//_bCamColorBlendAnim 的控制，在__animColorEndFinish 之前已经置true了
			animColorEndFinish();
		}

		if ( !QualityManager.OpenMotionBlurEffect() || !QualityManager.OpenAmplifyColor() )
			return ;

		_bOpenCamBlurAnim = true;
		_bCamColorBlendAnim = true;
		mCarBlur.enabled = true;
		mAmplifyColor.enabled = true;
		// +1 makes both ramps rise one unit per second: the blur from 1 passes 1.5 in about 0.5 s,
		// and the blend from 0 passes 1 in about 1 s.
		_fCamSpeed = 1.0f;

		// Suspends the speed-driven blur so it does not also write mCarBlur.factor during the
		// nitro ramp.
		_isInHighSpeedBlurState = false;
	}

	public void StopPefectNitrogen()
	{
		if ( !_openEffect )
			return;

		if ( mCarBlur == null )
			return;
		// If the blur is already off there is nothing to ramp down.
		if (! mCarBlur.enabled )
			return;

		_bOpenCamBlurAnim = true;
		_bCamColorBlendAnim = true;
		// Reversed, the blur falls from 1.5 past 0 in about 1.5 s, and animBlurEndFinish then
		// disables it.
		_fCamSpeed = -1.0f;
	}

	public void PlayCarBrokenGlassEffect()
	{
		if ( !_openEffect )
			return;

		if ( mCarBrokenScreenEffect && QualityManager.OpenBrokenGlassEffect() )
		{
			mCarBrokenScreenEffect.enabled = true;
		}
	}

	public void CloseCarBrokenGlassEffect()
	{
		if ( !_openEffect )
			return;

		if ( mCarBrokenScreenEffect )
		{
			mCarBrokenScreenEffect.enabled = false;
		}
	}

	public void PlayBrokenColorEffect()
	{
		if ( !_openEffect )
			return;

		if ( _bBlendBraken )
			return;

		// Any running nitro ramps are snapped to their end state first, which also switches the
		// blur off and resumes the speed blur.
		if ( _bCamColorBlendAnim )
		{
			animColorEndFinish();
		}
		if ( _bOpenCamBlurAnim )
		{
			animBlurEndFinish();
		}

		_bBlendBraken = true;
		// The broken LUT becomes the blend target, then BlendAmount ramps 0 to 1;
		// CloseBrokenColorEffect ramps it back, and the end step restores the LUT.
		mAmplifyColor.LutBlendTexture = _newLutBlendTexture;
		_bCamColorBlendAnim = true;
		_fCamSpeed = 1.0f;
	}

	public void CloseBrokenColorEffect()
	{
		if ( !_openEffect )
			return;

		_bCamColorBlendAnim = true;
		_fCamSpeed = -1.0f;
	}

	void CarBlurAnim()
	{
		if ( !_bOpenCamBlurAnim )
			return;

		_tmpFactor += Time.deltaTime * _fCamSpeed;
		mCarBlur.factor = _tmpFactor;

		if ( _tmpFactor > _maxfactor )
		{
			animBlurStartFinish();
			return;
		}
		if ( _tmpFactor < 0f )
		{
			animBlurEndFinish();
			return;
		}
	}

	void CamColorBlendAnim()
	{
		if ( !_bCamColorBlendAnim )
			return;

		_tmpBlend += Time.deltaTime * _fCamSpeed;
		mAmplifyColor.BlendAmount = _tmpBlend;

		if ( _tmpBlend > 1f )
		{
			animColorStartFinish();
			return;
		}
		if ( _tmpBlend < 0f )
		{
			animColorEndFinish();
			return;
		}
	}

	void ResetBraken()
	{
		if ( _bBlendBraken )
		{
			_bBlendBraken = false;
			mAmplifyColor.LutBlendTexture = _oldLutBlendTexture;
		}
	}

	void animColorStartFinish()
	{
		_tmpBlend = 1f;
		mAmplifyColor.BlendAmount = _tmpBlend;
		_bCamColorBlendAnim = false;
	}

	void animColorEndFinish()
	{
		_tmpBlend = 0f;
		mAmplifyColor.BlendAmount = _tmpBlend;
		_bCamColorBlendAnim = false;

		ResetBraken();
	}

	void animBlurStartFinish()
	{
		if ( mCarBlur == null )
			return;

		_tmpFactor = _maxfactor;
		mCarBlur.factor = _tmpFactor;
		_bOpenCamBlurAnim = false;
	}

	void animBlurEndFinish()
	{
		if ( mCarBlur == null )
			return;

		_tmpFactor = 0f;
		mCarBlur.factor = _tmpFactor;
		_bOpenCamBlurAnim = false;
		mCarBlur.enabled = false;

		// After snapping to 0, the next nitro ramp is made to start again from 1 instead of 0.
		_tmpFactor = _minfactor;

		_isInHighSpeedBlurState = true;
	}

	bool _isInHighSpeedBlurState = true;//高速摩擦狀態

	GALSATIX.GALSATIXCamera _mainCamera = null;

	float _fHighSpeedSign = 0f;
	float _maxfactor = 1.5f;
	float _minfactor = 1f;

	bool _bEnd = false;

	//膜擦值=速度*系數+常數
	float _fHSBCoef = 0.002f;
	float _fMinHSBCoefConst = 0.2f;
	float _fMaxHSBCoefConst = 0.5f;

	float _fHSBStartPer = 0.95f;

	void UpdateHighSpeedBlur()
	{
		//沒开啟的情况
		if ( _bEnd || !QualityManager.OpenMotionBlurEffect() || !_isInHighSpeedBlurState || null == mCarBlur || null == _mainCamera || null == _mainCamera.ActiveCarPhysics )
			return;

		
		//速度越快，摩擦越大

		//每辆车的最大速度不一样，所以摩檫值也不能是固定值
		float minFactor = _fHSBCoef * _mainCamera.ActiveCarPhysics.m_MaxSpeed + _fMinHSBCoefConst;
		// Example: m_MaxSpeed 200 gives minFactor 0.002*200+0.2 = 0.6 and maxFactor 0.9; blur
		// starts at 0.6 once speed exceeds 190.
		float maxFactor = _fHSBCoef * _mainCamera.ActiveCarPhysics.m_MaxSpeed + _fMaxHSBCoefConst;

		//实际速度大于最大速度的95%，触发
		if ( !mCarBlur.enabled && _mainCamera.ActiveCarPhysics.m_Speed  > _fHSBStartPer * _mainCamera.ActiveCarPhysics.m_MaxSpeed )
		{
			mCarBlur.enabled = true;
			_fHighSpeedSign = 1f;
			mCarBlur.factor = minFactor;
		}
		//小于最大速度的95%，逐渐减弱
		else if ( mCarBlur.enabled && _mainCamera.ActiveCarPhysics.m_Speed  < _fHSBStartPer * _mainCamera.ActiveCarPhysics.m_MaxSpeed )
		{
			_fHighSpeedSign = -1f;
		}

		//处理
		if ( mCarBlur.enabled )
		{
			// The factor climbs one unit per second up to maxFactor, falls at the same rate once
			// the sign is -1, and the blur turns off when it drops below minFactor.
			float blurFactor = mCarBlur.factor + _fHighSpeedSign * Time.deltaTime;
			blurFactor = Mathf.Min(blurFactor, maxFactor);

			mCarBlur.factor = blurFactor;

			if ( blurFactor < minFactor )
			{
				mCarBlur.enabled = false;
			}
		}
	}

	public void StopHighSpeedBlur()
	{
		if ( !_openEffect )
			return;

		if ( null == mCarBlur )
			return;

		_isInHighSpeedBlurState = false;
		mCarBlur.enabled = false;
		// Nothing in this class clears _bEnd, so the speed blur stays off for the rest of this
		// object's life.
		_bEnd = true;
	}
}
