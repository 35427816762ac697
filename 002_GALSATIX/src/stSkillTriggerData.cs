/// <summary>
/// Holds one skill trigger's settings copied from the trigger table, plus its effect pairs. The
/// constructor stores the given id in iSkillID, sets defaults and creates an empty effect list so
/// that later Add calls work.
/// </summary>
public struct  stSkillTriggerData
{
	public int                  iSkillID;
	public int                  nOverLay;
	public ESkillTriggerCompOptType eOperator;
	public float                fParamValue;
	public ESkillEffectObj       eEffectObjType;                      //技能作用对象
	public System.Collections.Generic.List<stEffectPair> effectList;

	public stSkillTriggerData (int iID)
	{

		iSkillID = iID;
		this.nOverLay = 0;
		eOperator = ESkillTriggerCompOptType.SKILLTRIGGER_COMPOPT_EQUAL;
		fParamValue = 0;
		eEffectObjType = ESkillEffectObj.SKILLEFFECTOBJ_INVALIDE;
		effectList = new System.Collections.Generic.List<stEffectPair>();

	}
};
