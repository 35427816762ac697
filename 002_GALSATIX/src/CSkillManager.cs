/*
 * Holds the skills of the owning character, built from the skill and trigger tables, and drives
 * them from trigger conditions. EventHandler adds gathered value to every skill listening on a
 * condition. It then lets the skills that pass TryTriggerSkill fire, and only active skills go on
 * to call TriggerSkill. InitiativeSkill fires one active skill on demand, then resets all skills
 * that share its condition and feeds back any stored value left over. SetSkillExpired and
 * IsPassiveSkillEffectExpired reach into the owner's EffectManager to expire or query the effects
 * that a skill's triggers list.
 */
using UnityEngine;
using System.Collections.Generic;
using GALSATIX;

/// <summary>
/// Event payload posted when a skill is added; eSKillFrom records which path produced it.
/// </summary>
public class  SkillEventParam : EventManager.EventParamInterface
{
	public enum eSkillEventFrom

	{
		eSKillFrom_Add,
		eSKillFrom_SkillFree,
		eSKillFrom_Max,
	};

	public eSkillEventFrom            eSKillFrom;
	public int                          iSkillID;
};


public class  CSkillManager
{
	private Character_Me m_Owner;
	
	/// <summary>
	/// Cap on a skill's CompValue under the REFRESH condition. ProgressAvailable reports -1 once a
	/// skill reaches this cap.
	/// </summary>
	private float m_fMaxExp = 100.0f;
	
	private List<CSkill> m_SkillList = new List<CSkill>();


	public  Character_Me Owner
	{
	
		get
		{
			return m_Owner;
		
		}
		set
		{
		
			m_Owner = value;
		}
	
	}

	public List<CSkill> SkillList
	{
		get
		{
			return m_SkillList;
		}
	}

	public void  AddSkill(int iSkillID)
	{
		
		// Duplicate ids are ignored, so through this path each skill id appears at most once.
		if (CheckSkillExist(iSkillID))
		{
			return;
		}
		
		bool bSucceeded = false;
		CSkill skill = CreateSkillFromTable( iSkillID,out bSucceeded);
		if (bSucceeded)
		{
			
			AddSkill(skill);
		}
	
	}
	
	
	public void  EventHandler(ESkillTriggerCond cond, float vGen, bool bAll = true, int skillID = -1)
	{

		// Values are updated for all matching skills first, and triggers then run over the
		// collected list. The skillID filter applies only in the second pass, so a skill excluded
		// by it still has its CompValue changed.
		List <CSkill> listHandler = new List<CSkill>();
		foreach (CSkill pIterSkill in m_SkillList)
		{
			if(pIterSkill.TriggerType != cond || pIterSkill.TriggerType == ESkillTriggerCond.SKILLTRIGGER_COND_INVALID) continue;
			if(!UpdateSkillTriggerState(pIterSkill, cond, vGen)) continue;
			listHandler.Add(pIterSkill);
		}
		
		foreach(CSkill pSkill in listHandler)
		{
			if(skillID != -1 && pSkill.SkillID != skillID) continue;
			if (pSkill.TryTriggerSkill(m_Owner)) 
			{

				if (pSkill.SkillType == ENUM_Skill_Type.SKill_Type_Active) {

				pSkill.TriggerSkill(m_Owner);
				}
			}
		}
	}

	/// <summary>
	/// Triggers the active skill with the given id.
	/// </summary>
	/// <param name="skillId">Skill identifier.</param>
	public void  InitiativeSkill(int skillId)
	{

		ESkillTriggerCond triCond = ESkillTriggerCond.SKILLTRIGGER_COND_INVALID;
		float curValue = 0;
		foreach(CSkill pIterSkill in m_SkillList)
		{
			// Only the first active, triggerable skill with this id is used.
			if(skillId != pIterSkill.SkillID || pIterSkill.SkillType != ENUM_Skill_Type.SKill_Type_Active || !pIterSkill.IsCanTrigger()) continue;
			triCond = pIterSkill.TriggerType;
			
			if(pIterSkill.TriggerSkill(m_Owner))
				curValue = pIterSkill.GetTriggerValueByMinimum();
			
			break;
		}

		if(triCond == ESkillTriggerCond.SKILLTRIGGER_COND_INVALID) return;
		

		// Example: a stored value of 100 and a skill minimum of 60 reset the condition's skills
		// and pass the leftover 40 back through EventHandler. If TriggerSkill failed, curValue
		// stays 0 and the full 100 is fed back.
		float storeVlaue = GetSkillStoreValue(triCond);

		ResetSkill(triCond);
		if(storeVlaue >= curValue)
			EventHandler(triCond, storeVlaue - curValue, true);
	}


	/// <summary>
	/// Gets the usable value of skill.
	/// </summary>
	/// <returns>The skill store value.</returns>
	/// <param name="triCond">Tri cond.</param>
	public float GetSkillStoreValue(ESkillTriggerCond triCond)
	{
		
		// Returns the highest CompValue among skills on this condition, or 0 when none is
		// positive.
		if(m_SkillList.Count <= 0) return 0;
		
		float fMaxCV = 0;
		foreach(CSkill pIterSkill in m_SkillList)
		{
			if(pIterSkill.TriggerType == triCond && pIterSkill.CompValue > fMaxCV)
			    fMaxCV = pIterSkill.CompValue;
    
		}
		
		return fMaxCV;
	}
	
	
	/// <summary>
	/// Resets the skill.
	/// </summary>
	/// <param name="triCond">Tri cond.</param>
	public void  ResetSkill(ESkillTriggerCond triCond)
	{
		foreach(CSkill pIterSkill in m_SkillList)
		{
			if(pIterSkill.TriggerType != triCond) continue;
			pIterSkill.Reset();
		}
	}
	

	/// <summary>
	/// Create skill from table.
	/// </summary>
	/// <returns>The skill from table.</returns>
	/// <param name="iSkillID">Skill identifier.</param>
	/// <param name="bIsSucceed">If set to <c>true</c> b is succeed.</param>
	CSkill CreateSkillFromTable(int iSkillID, out bool bIsSucceed)
	{
		bIsSucceed = false;
		CSkill skill = new CSkill();
		if(!skill.Init(iSkillID)) return null;

		skill.Reset();
		
		// A missing trigger row logs an error and ends the loop, leaving the triggers already
		// added.
		foreach(int id in skill.TriggerIdList)
		{
			
			Table_SkillTrigger skilltrigger = TableInit.SkillTrigger[id];
			if (skilltrigger == null) {
			
				CAppLogPrint.ErrorFormat("技能创建失败！找不到技能ID为 {0} 的 触发器id为 {1} 技能触发条件参数", id / 10, id);
				break;
				
			}
			
			// The id given here is replaced just below by the row's iSkillID.
			stSkillTriggerData data = new stSkillTriggerData(id);
			data.iSkillID = skilltrigger.iSkillID;
			data.nOverLay = skilltrigger.nOverLay;
			data.eOperator = skilltrigger.eOperator;
			data.fParamValue = skilltrigger.fParamValue;
			data.eEffectObjType = skilltrigger.eEffectObjType;

			foreach(stEffectPair iter_param in skilltrigger.effectList)
			{

				//创建效果
				stEffectPair eparam;

				eparam = new stEffectPair();

				eparam.iEffectID = iter_param.iEffectID;
				eparam.fEffectValue = iter_param.fEffectValue;
				eparam.fEffectValue1 = iter_param.fEffectValue1;
				// Every effect takes the skill's LastTime as its duration rather than a time from
				// the trigger row.
				eparam.fSkillEffectLastTime = skill.LastTime;
				
				data.effectList.Add(eparam);
			}

			CSkillTrigger trigger = new CSkillTrigger (data.fParamValue, data.eOperator, data.nOverLay, data.eEffectObjType, 0, 0);

			trigger.AddEffect (data.effectList);

			skill.AddTrigger (trigger);


			
		}
		
		
		bIsSucceed = true;
		
		
		return skill;
	}	
	
	
	void  AddSkill(CSkill skill)
	{
		SkillEventParam param = new SkillEventParam ();
		param.eSKillFrom = SkillEventParam.eSkillEventFrom.eSKillFrom_Add;
		param.iSkillID = skill.SkillID;
		EventManager.PostEvent (eEventDefine.EventType_Skill, param);

		m_SkillList.Add(skill);
	}
	
	
	private bool  UpdateSkillTriggerState(CSkill skill, ESkillTriggerCond cond, float vGen)
	{
		float value = 0;
		// Only REFRESH accumulates. The current value is truncated to an int, a skill already at
		// the cap returns false, and the sum is capped; for example, 70 plus 45.7 gives 70 + 45 =
		// 115, clamped to 100. Any other condition sets CompValue to 0 and returns true.
		switch((int)cond)
		{
		case (int) ESkillTriggerCond.SKILLTRIGGER_COND_REFRESH:
			int cv = (int)skill.CompValue;
			float cvt = skill.GetCriticalValue();
			if(cv >= m_fMaxExp) return false;
			value = cv + (int)vGen;
			if(value > m_fMaxExp) value = m_fMaxExp;
			break;
		}
		
		skill.CompValue = value;
		return true;
	}
	
	private bool CheckSkillExist(int dwSkillID)
	{
		foreach (CSkill p in m_SkillList) 
		{
			
			if (p != null && p.SkillID == dwSkillID)
			{
				return true;
				
				
			}
		}
		
		return false;
	}

	/// <summary>
	/// Progresses the available.
	/// </summary>
	/// <returns>The available.</returns>
	/// <param name="triCond">Tri cond.</param>
	public int ProgressAvailable(ESkillTriggerCond triCond)
	{
		// Returns -2 with no skills, -1 when the top CompValue for the condition equals the cap,
		// and 0 otherwise. The exact comparison holds because REFRESH clamps to m_fMaxExp itself.
		if(m_SkillList.Count <= 0) return -2;
		
		float fMaxCV = 0;
		foreach(CSkill pIterSkill in m_SkillList)
		{
			if(pIterSkill.TriggerType == triCond && pIterSkill.CompValue > fMaxCV)
				fMaxCV = pIterSkill.CompValue;
			
		}
		
		if(fMaxCV == m_fMaxExp) return -1;
		
		return 0;
	}


	/// <summary>
	/// Clears the skill.
	/// </summary>
	public void  ClearSkill()
	{
		m_SkillList.Clear();
	}


	/// <summary>
	/// Gets the skill current I.
	/// </summary>
	/// <returns>The skill current I.</returns>
	public int GetSkillCurID()
	{
		// Returns the first skill's id, or 0 when the list is empty.
		if (m_SkillList.Count != 0) {
			
			return m_SkillList [0].SkillID;
			
		}
		
		return 0;
	}




	public CSkill SkillWithID(int skillID)
	{
		if (Utils.IsListNullOrEmpty (m_SkillList)) {
		
			return null;
		}


		foreach (CSkill sk in m_SkillList) {
		
			if (skillID == sk.SkillID) {
			
				return sk;
			}
		}

		return null;
	}


	public void SetSkillExpired(int skillID)
	{

		// Nothing is done unless both the skill list and the owner's effect list are non-empty.
		if(Utils.IsListNullOrEmpty(m_SkillList) || m_Owner == null || m_Owner.EffectManager == null || Utils.IsListNullOrEmpty(m_Owner.EffectManager.EffectList)) {
            
			return;
		}

		CSkill skill = this.SkillWithID (skillID);

		if (skill == null) {
		
			return;
		}


		if (!Utils.IsListNullOrEmpty (skill.TriggerIdList)) {
			
			foreach (int triggerId in skill.TriggerIdList) {
				Table_SkillTrigger skillTrigger = TableInit.SkillTrigger [triggerId];
				
				
				if (skillTrigger != null) {
					
					List<stEffectPair> effectList = skillTrigger.effectList;
					
					if (!Utils.IsListNullOrEmpty(effectList)) {
						
						
						foreach (stEffectPair effect in effectList) {
							
							
							// EffectWithID returns the first match, so one stored copy per listed
							// effect id is expired. That copy stays in the list until the effect
							// manager's next OnSimulate.
							CSkillEffect skEffect = m_Owner.EffectManager.EffectWithID (effect.iEffectID);


							if (skEffect != null) {
								GALSATIX.GALSATIXLogs.SkillLog ("SetSkillExpired with id = " + effect.iEffectID);

								skEffect.SetExpired ();
							}
							
						}
						
						
					}
					
					
				}
			}
		}
	}


	/// <summary>
	/// Determines whether this instance is skill effect expired the specified skillID.
	/// </summary>
	/// <returns><c>true</c> if this instance is skill effect expired the specified skillID; otherwise, <c>false</c>.</returns>
	/// <param name="skillID">Skill I.</param>
	public bool IsPassiveSkillEffectExpired(int skillID)
	{

		if(Utils.IsListNullOrEmpty(m_SkillList) || m_Owner == null || m_Owner.EffectManager == null) {
            
			return false;
		}


		if (Utils.IsListNullOrEmpty (m_Owner.EffectManager.EffectList)) {
		

			//无效果=》被杀死了
			return true;
		}


		CSkill skill = this.SkillWithID (skillID);
		
		if (skill == null) {
			
			return false;
		}
		
		
		if (!Utils.IsListNullOrEmpty (skill.TriggerIdList)) {

				// Only the first trigger is checked. The result is the expired flag of the first
				// listed effect found in the effect list, or false if none is found.
				Table_SkillTrigger skillTrigger = TableInit.SkillTrigger [skill.TriggerIdList[0]];
				
				
				if (skillTrigger != null) {
				
					List<stEffectPair> effectList = skillTrigger.effectList;
					
					if (!Utils.IsListNullOrEmpty(effectList)) {
						
						
						foreach (stEffectPair effect in effectList) {
							
							
							CSkillEffect skEffect = m_Owner.EffectManager.EffectWithID (effect.iEffectID);
							
							
							if (skEffect != null) {

								return skEffect.IsExpired();
							}
							
						}
						
						
					}
					
					
				}
		}

		return false;
	}

}
