/*
 * Represents one applied skill effect. It reads its type, duration mode, overlay limit and display
 * data from a skill effect table row, keeps its own values and remaining time, and reports start
 * and stop through a TriggerEffect callback. InitEffect must succeed before any getter is used.
 * SetCallback must come before TakeEffect or expiry, because both paths invoke the delegate and a
 * null delegate throws. Expiry happens once: SetExpired sets the flag, fires Effect_Stop for the
 * stored car and then drops that reference.
 */
using UnityEngine;
using GALSATIX;


public class CSkillEffect {

	private Table_SkillEffect m_EffectInfo;

	private bool m_bExpired;

	private float m_Value ;
	private float m_Value1 ;
	
	/// <summary>
	/// Remaining time, reduced by OnSimulate. Only TIME effects expire when it reaches zero or
	/// below.
	/// </summary>
	private float m_fEffectLastTime ;

	private float m_fEffectLastFixTime;

	public TriggerEffect m_funTrigerEffect;

	Character m_EffectedCar;

	public CSkillEffect()
	{
		m_Value = 0;
		m_Value1 = 0;
		m_bExpired = false;
		m_EffectedCar = null;
	}


	/// <summary>
	/// Inits the effect.
	/// </summary>
	/// <returns><c>true</c>, if effect was inited, <c>false</c> otherwise.</returns>
	/// <param name="ieffectId">Ieffect identifier.</param>
	public bool InitEffect(int ieffectId)
	{
		// Every getter below dereferences this row, so a failed init leaves the effect unusable.
		m_EffectInfo = TableInit.SkillEffect[ieffectId];
		if (m_EffectInfo == null) {
			CAppLogPrint.ErrorFormat("EffectId {0} is NULL", ieffectId);
			return false;
		}
		return true;
	}







	public Table_SkillEffect EffectInfo
	{
		get{
		
			return m_EffectInfo;
		
		}
	}



	public float EffectLastFixTime
	{
		get{
		
			return m_fEffectLastFixTime;
		}

		set{
			m_fEffectLastFixTime = value;
		}

	}
	public float effectValue{
	
		get{
		
			return m_Value;



		}

		set{
		
			m_Value = value;
		}

	}

	public float effectValue1 {
	
		get{
			return m_Value1;
		}

		set{
		
			m_Value1 = value;
		}
	}

	public int GetEffectID ()
	{

		return m_EffectInfo.iEffectID;

	}

	public void SetEffectID(int val)
	{
		m_EffectInfo.iEffectID = val;
	}

	public ESkillEffectType GetEffectType ()
	{
		return m_EffectInfo.eEffectType;

	}

	public ESkillEffectLastsType GetLastsType ()
	{
		return m_EffectInfo.eLastsType;

	
	}

	public float GetLastsTime ()
	{
		return m_fEffectLastTime;

	}

	public void SetLastsTime (float val)
	{ 
		m_fEffectLastTime = val;
	}


	public int GetOverlayCountAllowed ()
	{
		return m_EffectInfo.nOverlayCountAllowed;
	}



	public EWorkObjectAllowed GetWorkObjectAllowed ()
	{ 
		return m_EffectInfo.eWorkObjectAllowed;

	}

	public ESHOWSTYLE GetShowStytle ()
	{
		return m_EffectInfo.eShowStytle;

	}

	public string GetTextID ()
	{
		return m_EffectInfo.sTextId;

	}


	public string GetPicID ()
	{
		return m_EffectInfo.sIconId;

	}

	public bool IsExpired()
	{


		return m_bExpired;


	}


	/// <summary>
	/// Sets the expired.
	/// </summary>
	public void SetExpired()
	{
		// Returning early here means Effect_Stop fires at most once per effect.
		if (m_bExpired) {
			return;
		}

		m_bExpired = true;


		OnExpired();
	}

	public void CheckExpired ()
	{


		ESkillEffectLastsType type = this.GetLastsType();
		switch (type) {

		case ESkillEffectLastsType.SKILLEFFECTLASTSTYPE_TIME:
			
			if (GetLastsTime() <= 0.0f) {
				SetExpired();
				
				
			}
			break;

		default:
			break;
		
		}

	}


	public void SetCallback(TriggerEffect callback)
	{
	
		m_funTrigerEffect = callback;
	}



	public void SetEffectedCar(Character car)
	{
		m_EffectedCar = car;
	}


	public void TakeEffect(Character Player)
	{

		m_funTrigerEffect(Enum_TriggerType.Effect_Start, Player, this);

		// A NEXTONCE effect fires Effect_Start and then Effect_Stop at once, within this same
		// call.
		switch (this.GetLastsType()) {

		case ESkillEffectLastsType.SKILLEFFECTLASTSTYPE_NEXTONCE:
			{
				SetExpired ();
			}
			break;
		default:
			break;

		}




	}


	public void OnSimulate(float fElapsedTime)
	{

		// Example: with 3.0 left and 0.5 elapsed per call, the time reaches 0 after six calls, and
		// CheckExpired then expires the effect.
		SetLastsTime(GetLastsTime() - fElapsedTime);

		CheckExpired ();

	}


	void OnExpired()
	{
		m_funTrigerEffect(Enum_TriggerType.Effect_Stop,  m_EffectedCar, this);
		m_EffectedCar = null;
	}

	public bool IsSyncFromNet;

}
