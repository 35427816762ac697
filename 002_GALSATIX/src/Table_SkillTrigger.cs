using System.Collections.Generic;

/// <summary>
/// Condition that fires a skill: compares a value by eOperator with fParamValue, then applies
/// effectList.
/// </summary>
public class Table_SkillTrigger : Table_DataBase 
{
    /// <summary>
    /// 对应表3的技能ID
    /// </summary>
    public int iSkillID;
    
    /// <summary>
    /// 需要达到技能叠加数量
    /// </summary>
    public int nOverLay;

    /// <summary>
    /// 操作符
    /// </summary>
    public ESkillTriggerCompOptType eOperator;
    
    /// <summary>
    /// 比较时的参数，如比较生命值小于50%，参数为50(PRKTYPE_SKILL_TRIGGER_ENUM)
    /// </summary>
    public float fParamValue;
    
    /// <summary>
    /// 技能生效位置
    /// </summary>
    public ESkillEffectObj eEffectObjType;
    
    /// <summary>
    /// 一个条件对应的技能效果（markup plus）
    /// </summary>
    public List<stEffectPair> effectList = new List<stEffectPair>();
}
