/// <summary>
/// Tracks one skill's trigger cycle on top of its table data. A charge check passes the stored
/// comparison value to the trigger manager, and a hit records how many triggers are available and
/// arms the skill. Each real trigger spends one of them, posts a skill event carrying SkillID and
/// may then reset the skill. TryTriggerSkill must therefore succeed before TriggerSkill can fire.
/// </summary>
public class CSkill : CSkillBase
{
    public CSkill()
    { }
	
	private CSkillTriggerManager m_TriggerManager = new CSkillTriggerManager();

	/// <summary>
	/// Comparison value set from outside through CompValue and passed to the trigger manager by
	/// TryTriggerSkill and CalcClosestProValueToTrigger.
	/// </summary>
	private float m_fCompValue;
	public float CompValue
	{
		get { return m_fCompValue; }
		set { m_fCompValue = value; }
	}

	private ESkillState m_eSkillState;

	/// <summary>
	/// Remaining triggers granted by the last successful charge; TriggerSkill spends one per real
	/// trigger.
	/// </summary>
	private uint m_uSameLevelAddNum;
	
	public void AddTrigger( CSkillTrigger skillTrigger )
	{
		m_TriggerManager.AddTrigger( skillTrigger );
	}

	public bool IsCanTrigger()
	{
		// Both conditions are needed because the state stays armed after the last trigger is
		// spent, and only the zero count blocks it then.
		if ( m_uSameLevelAddNum > 0 && m_eSkillState == ESkillState.SKillState_CanTrigger )
		{
			return true;
		}

        return false;
	}

	public uint GetTriggerIconByLevel( int nLevel )
	{
		return m_TriggerManager.GetTriggerIconByLevel( nLevel );
	}

	public uint GetRewardTextIDByLevel( int nLevel )
	{
		return m_TriggerManager.GetRewardTextIDByLevel( nLevel );
	}

	public bool TryTriggerSkill( Character Owner )
	{
		if ( Owner == null )
		{
			return false;
		}

		int nCount = 0;
		bool bChargeHit = m_TriggerManager.TryTrigger( m_fCompValue,Owner, out nCount );
		if ( bChargeHit )
		{
			// The count from the manager replaces any remaining triggers rather than adding to
			// them.
			m_uSameLevelAddNum = ( uint)nCount;
			m_eSkillState = ESkillState.SKillState_CanTrigger;
		}

		return bChargeHit;
	}

	public  bool TriggerSkill( Character Owner )
	{
		if ( Owner == null )
		{
			return false;
		}
		
		int nCount = 0;
		bool bRealTriggered = m_TriggerManager.RealTrigger( Owner, out nCount );
		if ( bRealTriggered )
		{
			m_uSameLevelAddNum--;

			SkillEventParam skillParam = new SkillEventParam();
			skillParam.eSKillFrom = SkillEventParam.eSkillEventFrom.eSKillFrom_SkillFree;
			skillParam.iSkillID = SkillID;
            EventManager.PostEvent( eEventDefine.EventType_Skill, skillParam );

			AfterTriggerSkill();
		}

		return bRealTriggered; 
	}

	public float GetTriggerValueByMinimum()
	{
		return m_TriggerManager.GetFirstTriggerValue();
	}

	public float GetCriticalValue()
	{
		return m_TriggerManager.GetCriticalValue();
	}
	
	public float CalcClosestProValueToTrigger()
	{
		return m_TriggerManager.CalcClosestProValueToTrigger(m_fCompValue);
	}

	public void Reset()
	{
		// Only the two trigger types below are cleared; any other type keeps its value, state and
		// count.
		switch ( TriggerType )
		{
			case ESkillTriggerCond.SKILLTRIGGER_COND_INVALID:	// 由于brick反弹npc导致无巡逻飙车技能
			case ESkillTriggerCond.SKILLTRIGGER_COND_SkillExpAdd:
			{
				m_fCompValue = 0;
				m_eSkillState = ESkillState.SkillState_NotActivate;
				m_uSameLevelAddNum = 0;

				m_TriggerManager.ClearActiveState();
			}break;
		}
	}

	private void AfterTriggerSkill()
	{
		switch ( TriggerType )
		{
			// 必动技能
			case ESkillTriggerCond.SKILLTRIGGER_COND_INVALID:
			{
				if ( SkillType == 0 )
				{
					Reset();
				}
			}break;
		}
	}
}
