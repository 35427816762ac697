/*
 * Sets car glow and lens-flare brightness every frame from a time state, a light flag and a shadow
 * flag. Init stores the time state (-1 by default; 0, 1 and 2 pick other preset pairs), OpenLight,
 * CloseLight and SetCarInShadow set the flags, and Update recomputes the values. Glow goes to a
 * carGlowLights component added to a sibling named "GlowLight", and flare brightness goes into the
 * tint alpha of the enabled child ProFlares.
 */
using UnityEngine;

public class FlareSetup : MonoBehaviour
{
	float fGargeBrightnessGlow;
	float fGargeBrightnessFlare = 0.6f;

	float fSunBrightnessGlow = 0.5f;
	float fSunBrightnessFlare;

	float fSunsetGlow = 0.5f;
	float fSunsetFlare = 0.5f;

	float fDarkBrightnessGlow = 0.5f;
	float fDarkBrightnessFlare = 0.75f;

	float fInShadow = 0.3f;

	int nTimeState = -1;

	bool bLightState;

	float fCurrentBrightnessValueGlow = 0.5f;
	float fCurrentBrightnessValueFlare = 0.5f;
	float fCurrentAdditiveBrightnessValue = 0.25f;
	float fAdditiveBrightnessValue = 0.5f;

	carGlowLights _carGlowLights;
	ProFlare[] _ProFalreArray;
	bool bIsInShadow;

	public void Awake()
	{
		_ProFalreArray = gameObject.GetComponentsInChildren<ProFlare>();
	}

	public void Init(int nTime)
	{
		nTimeState = nTime;
	}

	public void OpenLight()
	{
		bLightState = true;
	}

	public void CloseLight()
	{
		bLightState = false;
	}

	public void SetCarInShadow(bool bIn)
	{
		bIsInShadow = bIn;
	}

	void GetCarGlowLights()
	{
        // Called from Update until a component is set, so it retries each frame while the sibling
        // is absent.
        Transform tBackLight = transform.parent.Find("GlowLight");
        if(tBackLight != null)
            _carGlowLights = tBackLight.gameObject.AddComponent<carGlowLights>();
	}

	void ShowLights()
	{
		if ( bLightState )
		{
			fCurrentAdditiveBrightnessValue = fAdditiveBrightnessValue;
		}
		else
		{
			fCurrentAdditiveBrightnessValue = 0;
		}

		if ( nTimeState == -1 )
		{
			fCurrentBrightnessValueGlow = fGargeBrightnessGlow;
			fCurrentBrightnessValueFlare = fGargeBrightnessFlare;
		}
		else if ( nTimeState == 0 )
		{
			fCurrentBrightnessValueGlow = fSunBrightnessGlow;
			fCurrentBrightnessValueFlare = fSunBrightnessFlare;
		}
		else if ( nTimeState == 1 )
		{
			fCurrentBrightnessValueGlow = fSunsetGlow;
			fCurrentBrightnessValueFlare = fSunsetFlare + fCurrentAdditiveBrightnessValue;
		}
		else if ( nTimeState == 2 )
		{
			fCurrentBrightnessValueGlow = fDarkBrightnessGlow;
			fCurrentBrightnessValueFlare = fDarkBrightnessFlare + fCurrentAdditiveBrightnessValue;
		}

		if ( bIsInShadow && nTimeState != 2 )
		{
			// Example: state 1, light on, in shadow: flare 0.5+0.5 = 1.0, then 1.0+0.5+0.3 = 1.8.
			fCurrentBrightnessValueFlare = fCurrentBrightnessValueFlare + fCurrentAdditiveBrightnessValue + fInShadow;
		}

		// With the light off, states 0 and 1 go fully dark unless the car is in shadow.
		if ( !bLightState && nTimeState != -1 && nTimeState != 2 && !bIsInShadow )
		{
			fCurrentBrightnessValueGlow = 0;
			fCurrentBrightnessValueFlare = 0;
		}

		if ( _carGlowLights != null )
		{
			_carGlowLights.SetLightValue( fCurrentBrightnessValueGlow );
		}
		SetFlareBrightness( fCurrentBrightnessValueFlare );
	}

	void Update()
	{
		if ( _carGlowLights == null )
		{
			GetCarGlowLights();
		}
		ShowLights();
	}

	void TurnOnOFFFlareLight(bool bOn)
	{
		foreach ( ProFlare pflare in _ProFalreArray )
		{
			pflare.enabled = bOn;
		}
	}

	void SetFlareBrightness(float fBrightness)
	{
		foreach ( ProFlare pflare in _ProFalreArray )
		{
			if ( pflare.enabled )
			{
				// Disabled flares keep their previous alpha.
				pflare.GlobalTintColor.a = fBrightness;
			}
		}
	}

	public void UpdateLightLOD(Vector3 eyePos)
	{
	}
}
