/*
 * Defines one achievement table row: texts and icon, the condition type with its goal value,
 * experience, achievement kind and a list of money rewards.
 */
using System.Collections.Generic;

/// <summary>
///  成就
/// </summary>
public class Table_AchievementData : Table_DataBase
{
    public int _iId { get; set; }                     //表格属性：ID
    public string _sTitle { get; set; }               //标题
    public string _sName { get; set; }                //名称
    public string _sIcon { get; set; }                //ICON
    public string _sContent { get; set; }             //描述
    public EAchievementConditionType _eCondition { get; set; }          //条件（根据枚举计算）
    public int _igoal { get; set; }                         //目标值（完成条件的值）
    public int _iExp { get; set; }                          //附带经验
    public EAchievementType _eAchievementType { get; set; }         //成就种类
    /// <summary>
    /// Created empty with each row, so the list is not null until something replaces it.
    /// </summary>
    public List<MoneyList> _iRewardMoney = new List<MoneyList>(); //奖励钞票


}
