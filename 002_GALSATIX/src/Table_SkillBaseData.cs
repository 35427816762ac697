using System.Collections.Generic;

/// <summary>
/// Base skill row; trigger rules live in Table_SkillTrigger and effects in Table_SkillEffect.
/// </summary>
public class Table_SkillBaseData : Table_DataBase 
{
    /// <summary>
    /// ID
    /// </summary>
    public int iTableId;
    
    /// <summary>
    /// 技能名称【技能备注】
    /// </summary>
    public string sSkillName;
    
    /// <summary>
    /// 技能描述【MiniTips】
    /// </summary>
    public string sDescribe;
    
    /// <summary>
    /// 技能图标图片[=当前技能等级]
    /// </summary>
    public string sIcon;
    
    /// <summary>
    /// 说明【=大图标】
    /// </summary>
    public string sBigIcon;
    
    /// <summary>
    /// 说明【战斗界面技能激活提醒特效】 名字
    /// </summary>
    public string sSoundEff;
    
    /// <summary>
    /// 战斗界黑色技能进入改变我的音效
    /// </summary>
    public string sSoundLast;
    
    /// <summary>
    /// 说明【私技能类型=技能点类型】
    /// </summary>
    public ENUM_Skill_Type eSkillType;
    
    /// <summary>
    /// 专业限制[职业]
    /// </summary>
    public int iProfessionLimit;
    
    /// <summary>
    /// 模式限制[战斗编辑场景模式】
    /// </summary>
    public int iModeLimit;
    
    /// <summary>
    /// 技能等级[0级向=意外]
    /// </summary>
    public int iSkillLevel;
    
    /// <summary>
    /// 说明【冷却时长每秒】
    /// </summary>
    public int iSkillCD;
    
    /// <summary>
    /// 说明【不触发时间=冷却时间】
    /// </summary>
    public int iSkillLastTime;
    
    /// <summary>
    /// 说明【响应】[返回受限]
    //     // 在PVP、PVE、道具赛、训练赛中进行战斗结算、单机界面，可使用所有技能
    //         // 在PVE商源条划出界面中进行改造，不能使用主动技能，可使用被动技能
    //         // 在除道具赛、训练赛外的其他玩法（如购物系统）中进行技能镶嵌界面，可使用所有技能，
    //         // 在道具赛、训练赛中进行技能镶嵌界面，只能不用主动技能，可用被动技能（屏蔽改造菜单中的主动技能猜序）
    /// </summary>
    public ESkillTriggerCond eTriggerType;
    
    /// <summary>
    /// C积技能
    /// </summary>
    public int iTriggerNum;

	/// <summary>
	/// 触发时才做检查的阈值
	/// </summary>
	public float fThresholdValue ;

	// 触发IDLIST
	public List<int> TriggerIdList = new List<int>() ;

}
