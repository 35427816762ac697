/*
 * Maps each skill effect type to a static handler with the TriggerEffect signature. The effect
 * calls that handler with Effect_Start when it is applied and with Effect_Stop when it expires.
 * The handlers that change physics follow one shape. They refuse when
 * CarPhysicsEffect.CannotUseSkill says so and skip network-synced effects. They also skip when
 * there is no physics component or when the player is not itself. Otherwise they change one
 * physics value. Stop applies the negated effectValue with the same flag as Start, so a matched
 * pair cancels out; for example, a +20 max speed is later undone by -20.
 */
using UnityEngine;
using GALSATIX;


public class CSkillEffectTrigger
{
	/// <summary>
	/// Each handler checks CannotUseSkill first, so a blocked effect returns false before the
	/// network-sync check is reached.
	/// </summary>
	static bool Trigger_Deceleration (Enum_TriggerType triggerType, Character player, CSkillEffect skilleffect)
	{

		// The only false return in each handler comes from this check; every later exit returns
		// true.
		if (CarPhysicsEffect.CannotUseSkill (player,skilleffect)) {
			return false;
		}

		// An effect marked IsSyncFromNet returns true here without touching local physics.
		if (skilleffect.IsSyncFromNet) {
			return true;
		}

		CarPhysicsEffect m_CarPhysicsEffect = CarPhysicsEffect.GetPhysicsEffect(player);

		return true;

	}

	static bool Trigger_Acceleration(Enum_TriggerType triggerType, Character player, CSkillEffect skilleffect)
	{

		if (CarPhysicsEffect.CannotUseSkill (player,skilleffect)) {
			return false;
		}
		if (skilleffect.IsSyncFromNet) {
			return true;
		}

		CarPhysicsEffect m_CarPhysicsEffect = CarPhysicsEffect.GetPhysicsEffect(player);

		return true;


	}


	static bool Trigger_ContinuousNitro(Enum_TriggerType triggerType, Character player, CSkillEffect skilleffect)
	{
		if (CarPhysicsEffect.CannotUseSkill (player,skilleffect)) {
			return false;
		}
		if (skilleffect.IsSyncFromNet) {
			return true;
		}

		CarPhysicsEffect m_CarPhysicsEffect = CarPhysicsEffect.GetPhysicsEffect(player);

		return true;

	}



	static bool Trigger_MaxSpeedPlusAbsoulteValue(Enum_TriggerType triggerType, Character player, CSkillEffect skilleffect)
	{

		if (CarPhysicsEffect.CannotUseSkill (player,skilleffect)) {
			return false;
		}
		if (skilleffect.IsSyncFromNet) {
			return true;
		}

		// A missing physics component, or a player that is not itself, is accepted without change.
		// Only values for the player itself are adjusted.
		CarPhysicsEffect m_CarPhysicsEffect = CarPhysicsEffect.GetPhysicsEffect(player);

		if (m_CarPhysicsEffect == null) {
			return true;
		}

		if (!player .IsMyself ()){
			return true;
		}

		// Start shows the text hint and adds effectValue. The absolute-value handlers pass true as
		// the flag, and the percentage handlers pass false.
		if (triggerType == Enum_TriggerType.Effect_Start) {
			GALSATIX.GALSATIXLogs.SkillLog ("绝对值加最大速开始————————————");
			ShowUIHint(skilleffect);

			m_CarPhysicsEffect.ChangeMaxSpeed(skilleffect.effectValue, true);

		} else if (triggerType == Enum_TriggerType.Effect_Stop) {
			GALSATIX.GALSATIXLogs.SkillLog ("绝对值加最大速结束————————————");

			// Negating the same value with the same flag reverses the Start change; for example,
			// +15 at Start and -15 at Stop.
			m_CarPhysicsEffect.ChangeMaxSpeed(-(skilleffect.effectValue), true);
			

		}

		return true;



	}

	/// <summary>
	/// Follows the same steps as the absolute version, but passes false to ChangeMaxSpeed.
	/// </summary>
	static bool Trigger_MaxSpeedPlusPercentage(Enum_TriggerType triggerType, Character player, CSkillEffect skilleffect)

	{
	
		if (CarPhysicsEffect.CannotUseSkill (player,skilleffect)) {
			return false;
		}
		if (skilleffect.IsSyncFromNet) {
			return true;
		}


		CarPhysicsEffect m_CarPhysicsEffect = CarPhysicsEffect.GetPhysicsEffect(player);

		if (m_CarPhysicsEffect == null) {return true;}

		if (!player .IsMyself ()){
			return true;
		}

		if (triggerType == Enum_TriggerType.Effect_Start) {
			GALSATIX.GALSATIXLogs.SkillLog ("百分比加最大速开始————————————");
			ShowUIHint(skilleffect);

			m_CarPhysicsEffect.ChangeMaxSpeed(skilleffect.effectValue, false);
		} else if (triggerType == Enum_TriggerType.Effect_Stop) {
			GALSATIX.GALSATIXLogs.SkillLog ("百分比加最大速结束————————————");
			m_CarPhysicsEffect.ChangeMaxSpeed(-(skilleffect.effectValue), false);
		}

		return true;


	}


	static bool Trigger_MaxBoostPlusAbsoulteValue(Enum_TriggerType triggerType, Character player, CSkillEffect skilleffect)
	{
		if (CarPhysicsEffect.CannotUseSkill (player,skilleffect)) {
			return false;
		}
		if (skilleffect.IsSyncFromNet) {
			return true;
		}


		CarPhysicsEffect m_CarPhysicsEffect = CarPhysicsEffect.GetPhysicsEffect(player);

		if (m_CarPhysicsEffect == null) {return true;}

		if (!player .IsMyself ()){
			return true;
		}

		if (triggerType == Enum_TriggerType.Effect_Start) {
			GALSATIX.GALSATIXLogs.SkillLog ("氮气上限增加（绝对值）XX开始:" + skilleffect.effectValue);
			ShowUIHint(skilleffect);

			m_CarPhysicsEffect.ChangeMaxBoostCount(skilleffect.effectValue, true);
		} else if (triggerType == Enum_TriggerType.Effect_Stop) {
			
			GALSATIX.GALSATIXLogs.SkillLog ("氮气上限增加（绝对值）结束");
			m_CarPhysicsEffect.ChangeMaxBoostCount(-(skilleffect.effectValue), true);

		}

		return true;

	}



	static bool Trigger_ContinousPlusBoost(Enum_TriggerType triggerType, Character player, CSkillEffect skilleffect)
	{
		if (CarPhysicsEffect.CannotUseSkill (player,skilleffect)) {
			return false;
		}
		if (skilleffect.IsSyncFromNet) {
			return true;
		}


		CarPhysicsEffect m_CarPhysicsEffect = CarPhysicsEffect.GetPhysicsEffect(player);

		// As in the other handlers, these early exits still report success.
		if (m_CarPhysicsEffect == null) {return true;}

		if (!player .IsMyself ()){
			return true;
		}
	
		if (triggerType == Enum_TriggerType.Effect_Start) {
			GALSATIX.GALSATIXLogs.SkillLog ("持续增加氮气XX开始:" + skilleffect.effectValue);
					ShowUIHint(skilleffect);

			// Unlike the bottle and burn speed handlers, this one passes true, here to
			// ChangeContinousNitroFill.
			m_CarPhysicsEffect.ChangeContinousNitroFill(skilleffect.effectValue, true);
		} else if (triggerType == Enum_TriggerType.Effect_Stop) {
			GALSATIX.GALSATIXLogs.SkillLog ("持续增加氮气XX结束");
			m_CarPhysicsEffect.ChangeContinousNitroFill(-(skilleffect.effectValue), true);
		}

		return true;

	}

	static bool Trigger_BottleBoostPercentage(Enum_TriggerType triggerType, Character player, CSkillEffect skilleffect)
	{
		if (CarPhysicsEffect.CannotUseSkill (player,skilleffect)) {
			return false;
		}
		if (skilleffect.IsSyncFromNet) {
			return true;
		}

		CarPhysicsEffect m_CarPhysicsEffect = CarPhysicsEffect.GetPhysicsEffect(player);

		if (m_CarPhysicsEffect == null) {return true;}

		if (!player .IsMyself ()){
			return true;
		}

		if (triggerType == Enum_TriggerType.Effect_Start) {
			GALSATIX.GALSATIXLogs.SkillLog ("接氮气瓶时氮气多增加XX%开始:" + skilleffect.effectValue);
			ShowUIHint(skilleffect);

			// Calls ChangeBoostFill with false, the flag that the percentage handlers pass.
			m_CarPhysicsEffect.ChangeBoostFill(skilleffect.effectValue, false);
		} else if (triggerType == Enum_TriggerType.Effect_Stop) {
			GALSATIX.GALSATIXLogs.SkillLog ("接氮气瓶时氮气多增加XX%结束");
			m_CarPhysicsEffect.ChangeBoostFill(-(skilleffect.effectValue), false);
		}

		return true;

	}





	/// <summary>
	/// This handler also serves the ALWAYS_EXIST burning type. The flag comes from this effect's
	/// own type.
	/// </summary>
	static bool Trigger_BoostSpeedPercentage(Enum_TriggerType triggerType, Character player, CSkillEffect skilleffect)
	{
		if (CarPhysicsEffect.CannotUseSkill (player,skilleffect)) {
			return false;
		}
		if (skilleffect.IsSyncFromNet) {
			return true;
		}


		CarPhysicsEffect m_CarPhysicsEffect = CarPhysicsEffect.GetPhysicsEffect(player);

		if (m_CarPhysicsEffect == null) {return true;}

		if (!player .IsMyself ()){
			return true;
		}

		if (triggerType == Enum_TriggerType.Effect_Start) {
			GALSATIX.GALSATIXLogs.SkillLog ("氮气加速的百分比增加XX开始:" + skilleffect.effectValue);
			ShowUIHint(skilleffect);

			// Stop recomputes the flag from the same type, so Start and Stop always pass the same
			// flag and their changes cancel out.
			m_CarPhysicsEffect.ChangeBoostAcc(skilleffect.effectValue, skilleffect.GetEffectType () == 
				ESkillEffectType.SKILLEFFECTTYPE_NITRO_BURNING_SPEED_ALWAYS_EXIST);
		} else if (triggerType == Enum_TriggerType.Effect_Stop) {
			GALSATIX.GALSATIXLogs.SkillLog ("氮气加速的百分比增加XX结束:" + skilleffect.effectValue);
			m_CarPhysicsEffect.ChangeBoostAcc(-(skilleffect.effectValue), skilleffect.GetEffectType () == 
				ESkillEffectType.SKILLEFFECTTYPE_NITRO_BURNING_SPEED_ALWAYS_EXIST);
		}

		return true;

	}


	/// <summary>
	/// Adjusts burn speed by effectValue with the false flag, and Stop undoes it with the negated
	/// value.
	/// </summary>
	static bool Trigger_BoostBurnSpeed(Enum_TriggerType triggerType, Character player, CSkillEffect skilleffect)
	{
		if (CarPhysicsEffect.CannotUseSkill (player,skilleffect)) {
			return false;
		}
		if (skilleffect.IsSyncFromNet) {
			return true;
		}

		CarPhysicsEffect m_CarPhysicsEffect = CarPhysicsEffect.GetPhysicsEffect(player);

		if (m_CarPhysicsEffect == null) {return true;}

		if (!player .IsMyself ()){
			return true;
		}

		if (triggerType == Enum_TriggerType.Effect_Start) {
			GALSATIX.GALSATIXLogs.SkillLog ("氮气消耗速度减少开始:" + skilleffect.effectValue);
			ShowUIHint(skilleffect);

			m_CarPhysicsEffect.ChangeBoostBurnSpeed(skilleffect.effectValue, false);
		} 
		else if (triggerType == Enum_TriggerType.Effect_Stop) {
			GALSATIX.GALSATIXLogs.SkillLog ("氮气消耗速度减少结束");
			m_CarPhysicsEffect.ChangeBoostBurnSpeed(-(skilleffect.effectValue), false);
		} 
	
		return true;

	}

	/// <summary>
	/// Called only on Effect_Start. It looks up the effect's text id through Language and shows the
	/// result as a warning dialog.
	/// </summary>
	static void ShowUIHint(CSkillEffect skilleffect)
	{
		if (skilleffect == null) {
			return;
		}

		UIPublicManager.OpenDialogWarnText (Language.ValueForKey (skilleffect.GetTextID ()));
	}

	/// <summary>
	/// Returns null for unmapped types, and the caller then drops the effect.
	/// </summary>
	public static TriggerEffect GetTriggerDeal(ESkillEffectType effectType )
	{
		// Each call builds a new delegate, which the effect keeps through SetCallback.
		switch(effectType)
		{	
		case ESkillEffectType.SKILLEFFECTTYPE_DEC:
			return new TriggerEffect (Trigger_Deceleration);
		
		case ESkillEffectType.SKILLEFFECTTYPE_ACC:
			return new TriggerEffect (Trigger_Acceleration);


		case ESkillEffectType.SKILLEFFECTTYPE_CONTINUOUS_NITRO:
			return new TriggerEffect (Trigger_ContinuousNitro);



		case ESkillEffectType.SKILLEFFECTTYPE_MAX_SPEED_PLUS_AB_VALUE:
			return new TriggerEffect (Trigger_MaxSpeedPlusAbsoulteValue);

		case ESkillEffectType.SKILLEFFECTTYPE_MAX_SPEED_PLUS_PERCENTAGE:
			return new TriggerEffect (Trigger_MaxSpeedPlusPercentage);


		case ESkillEffectType.SKILLEFFECTTYPE_MAX_NITRO_PLUS_AB_VALUE:
			return new TriggerEffect (Trigger_MaxBoostPlusAbsoulteValue);


		case ESkillEffectType.SKILLEFFECTTYPE_NITRO_PLUS_CONTINUOUS:
			return new TriggerEffect (Trigger_ContinousPlusBoost);
			

		case ESkillEffectType.SKILLEFFECTTYPE_NITRO__BOTTLE_PLUS_PERCENTAGE:
			return new TriggerEffect (Trigger_BottleBoostPercentage);


		case ESkillEffectType.SKILLEFFECTTYPE_NITRO_ACC_SPEED_PERCENTAGE:
			return new TriggerEffect (Trigger_BoostSpeedPercentage);


		case ESkillEffectType.SKILLEFFECTTYPE_NITRO_BURNING_SPEED:
			return new TriggerEffect (Trigger_BoostBurnSpeed);
		// Reuses the nitro acceleration handler, which tells ALWAYS_EXIST by the effect's type.
		case ESkillEffectType.SKILLEFFECTTYPE_NITRO_BURNING_SPEED_ALWAYS_EXIST:
			return new TriggerEffect (Trigger_BoostSpeedPercentage);

		default: 
			return null;

		}
	}
}
