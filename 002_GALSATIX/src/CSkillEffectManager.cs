/*
 * Keeps the list of skill effects held by this manager and decides whether a new effect may be
 * added. Adding builds the effect from the table, attaches the handler chosen by its type and
 * checks the overlay limit. It then fills in values and duration, fires Effect_Start and stores
 * the effect, sending a CC_Skill packet in PVP mode when the player is itself. OnSimulate counts
 * down timed effects and removes any that have expired, and GetEffectsValue sums effect values by
 * type.
 */
using UnityEngine;
using System.Collections.Generic;
using GALSATIX;
using CPackets;

public class CSkillEffectManager  
{

	private Character_Me m_Owner;


	public Character_Me Owner{

		get
		{ 

			return m_Owner;


		}

		set
		{

			m_Owner = value;
		}

	}


	List<CSkillEffect> m_SkillEffectList = new List<CSkillEffect>();

	public List<CSkillEffect> EffectList
	{
		get{
			return m_SkillEffectList;
		}

		set{
		
			m_SkillEffectList = value;
		}
	}


	/// <summary>
	/// Uses the pair's fSkillEffectLastTime as both the remaining time and the fixed time, and
	/// passes isSyncFromMet as false.
	/// </summary>
	public bool AddSkillEffect(Character Player,stEffectPair effectParameter, Enum_EffectFrom From)
	{

		return AddSkillEffect (Player, effectParameter.iEffectID, effectParameter.fEffectValue, effectParameter.fEffectValue1, 
			effectParameter.fSkillEffectLastTime, effectParameter.fSkillEffectLastTime, false);

	
	}

public bool AddSkillEffect(Character Player,int effectID, float effectValue, float effectValue1, 
	float skillEffectLastTime, float effectLastFixTime, bool isSyncFromMet)
{

	bool bReturn = false;

	CSkillEffect skilleffect = CreateSkillEffectFromTable (effectID, out bReturn);

	if (skilleffect == null) {
	
		return false;
		
	}



	// A type with no handler rejects the effect before any state changes.
	TriggerEffect skillTrigger = CSkillEffectTrigger.GetTriggerDeal (skilleffect.GetEffectType());


	if (skillTrigger == null) {
	
		return false;
	
	}



	skilleffect.SetCallback (skillTrigger);
	EWorkObjectAllowed allow = skilleffect.GetWorkObjectAllowed ();


	int overlayCountAllow = skilleffect.GetOverlayCountAllowed ();


	bool shouldAdd = false;

	// 0 means no limit, and -1 means at most one copy of this id in the list.
	if (overlayCountAllow == 0) {

		shouldAdd = true;	
	}

	else if (overlayCountAllow == -1) {

		shouldAdd = !IsHaveEffect(effectID);
	}

	else {
	
		int iCount = 0;
		shouldAdd = true;
		// Adds unless overlayCountAllow copies already exist. For example, with 2
		// allowed and 2 present it refuses a third.
		foreach (CSkillEffect p in m_SkillEffectList)
		{ 

			if (p.GetEffectID () == effectID) {
				iCount += 1;

				if (iCount >= overlayCountAllow) {
				
					shouldAdd = false;
					break;
				}
			}
		
		}
	
	
	
	}

	if (shouldAdd) {




		// Values and the effected car must be set before TakeEffect, because the Effect_Start
		// handler reads the values. A NEXTONCE effect also expires inside that call, which fires
		// Effect_Stop with the stored car.
		skilleffect.effectValue = effectValue;
		skilleffect.effectValue1 = effectValue1;

		skilleffect.SetLastsTime (skillEffectLastTime);
		skilleffect.EffectLastFixTime = effectLastFixTime;

		skilleffect.IsSyncFromNet = isSyncFromMet;

		skilleffect.SetEffectedCar(Player);

		skilleffect.TakeEffect (Player);

		// An effect of any other lasts type has already started but is not stored, so this manager
		// never counts it down or expires it.
		switch (skilleffect.GetLastsType ()) {
		
		case ESkillEffectLastsType.SKILLEFFECTLASTSTYPE_ALWAYS:
		case ESkillEffectLastsType.SKILLEFFECTLASTSTYPE_TIME:
		case ESkillEffectLastsType.SKILLEFFECTLASTSTYPE_CANCELONDIE:
		case ESkillEffectLastsType.SKILLEFFECTLASTSTYPE_NEXTONCE:
		case ESkillEffectLastsType.SKILLEFFECTLASTSTYPE_CANCELONRELIVE:
			{
				AddSkillEffect (skilleffect);
				// The packet carries this call's effect id, both values and both times.
				if (ControlManager.GetControl<InGamingControl>().pvpControl.IsPVPMode && Player.IsMyself ()) {

					CC_Skill cmdSkill = new CC_Skill ();
					cmdSkill.iSkillType = 0;
					cmdSkill.iSkillID = effectID;
					cmdSkill.lPlayerId = Player._ulID;
					cmdSkill.fEffectValue = effectValue;
					cmdSkill.fEffectValue1 = effectValue1;
					cmdSkill.fSkillEffectLastTime = skillEffectLastTime;
					cmdSkill.fEffectLastFixTime = effectLastFixTime;
					Singleton<ClientNetManager>.Instance.SendPacket (cmdSkill);

					GALSATIX.GALSATIXLogs.ErrorFormat ("-------PVP模式需要同步技能-------");
				}
			}
			break;
		default:
			break;
		}




	} else {
	
		return false;
	
	}


	return true;





}


	public bool  AddSkillEffect(Character Player, int skillID){



		stEffectPair eparam;

		eparam = new stEffectPair();

		eparam.iEffectID = skillID;



		AddSkillEffect (Player, eparam, Enum_EffectFrom.Effect_from_Skill);

		return true;

	}


	public void AddSkillEffect(CSkillEffect skillEffect){


		m_SkillEffectList.Add (skillEffect);

	}

	public bool IsHaveEffect(int iEffectID)
	{
	
		foreach (CSkillEffect p in m_SkillEffectList) {
		
			if (p.GetEffectID () == iEffectID) {
				
				return true;
			
			}
		
		}
	
		return false;
	
	}


	public bool IsHaveEffect(ESkillEffectType eType)
	{




		foreach (CSkillEffect p in m_SkillEffectList) {
		
			if (p.GetEffectType() == eType) {
				
				return true;
			
			}
		
		}


		return false;
	
	}

	/// <summary>
	/// Clearing does not call SetExpired, so no Effect_Stop handler runs for the removed effects.
	/// </summary>
	public void ClearAllEffect()
	{
		m_SkillEffectList.Clear ();
	}

	public void OnPlayerDieCallback()
	{
	
	}

	public void OnPlayerReliveCallback()
	{

	}
	public void  OnSimulate(float fElapsedTime)
	{
	
		// Only TIME effects lose time here, but every expired effect is removed. The i-- keeps the
		// next item from being skipped: with [A, B] and A expired, RemoveAt(0) moves B to slot 0
		// and the loop revisits slot 0.
		for (int i = 0; i < m_SkillEffectList.Count;i++) {


			if (m_SkillEffectList[i].GetLastsType()
				== ESkillEffectLastsType.SKILLEFFECTLASTSTYPE_TIME) {

				m_SkillEffectList [i].OnSimulate (fElapsedTime);
			}

			if (m_SkillEffectList [i].IsExpired ()) {


				m_SkillEffectList.RemoveAt (i);
				i--;
				
			}
		}
		
		
	}




	/// <summary>
	/// Sums effectValue over the effects of this type; for example, values of 10 and 5 give 15.
	/// NEXTONCE effects are expired as they are read, but they remain in the list and keep counting
	/// until the next OnSimulate removes them.
	/// </summary>
	public float GetEffectsValue(ESkillEffectType eType)
	{
	
		float effectValuesTotal = 0.0f;
	
	
		foreach (CSkillEffect p in m_SkillEffectList) {
			
			if (p.GetEffectType () == eType) {
	
				effectValuesTotal += p.effectValue;

				if (p.GetLastsType ()  == ESkillEffectLastsType.SKILLEFFECTLASTSTYPE_NEXTONCE) {
				
					p.SetExpired ();
				
				}
			
			}
		
		}

		return effectValuesTotal;

	}




    
    CSkillEffect CreateSkillEffectFromTable(int iSkillEffectID, out bool bIsSucceed)
    {
        bIsSucceed = false;
        CSkillEffect skilleffect = new CSkillEffect();
        if (!skilleffect.InitEffect(iSkillEffectID))
        {
            return null;
        }
        bIsSucceed = true;

        return skilleffect;
    }




	/// <summary>
	/// Expires only the first effect with this id and returns whether one was found. That effect
	/// stays in the list until the next OnSimulate.
	/// </summary>
	public bool SetEffectExpiredWithID(int effectID)
	{
		CSkillEffect effect = this.EffectWithID(effectID);

		if (effect != null) 
		{
			effect.SetExpired ();
		}

		return !(effect == null);

	}

	public CSkillEffect EffectWithID(int effectID)
	{
		foreach (CSkillEffect p in m_SkillEffectList) {

			if (p.GetEffectID() == effectID)
			{
				return p;
			}
		
		
		}
	
	return null;
	
	}

	/// <summary>
	/// Works like the id form, but matches on the effect type.
	/// </summary>
	public bool SetEffectExpiredWithType(ESkillEffectType effectType)
	{
		CSkillEffect effect = this.EffectWithType (effectType);

		if (effect != null) 
		{
			effect.SetExpired ();
		}

		return !(effect == null);
	}

	public CSkillEffect EffectWithType(ESkillEffectType effectType)
	{
		foreach (CSkillEffect p in m_SkillEffectList) {
		
			if (p.GetEffectType() == effectType)
			{
				return p;
			}
		
		
		}

		return null;
	}


}
