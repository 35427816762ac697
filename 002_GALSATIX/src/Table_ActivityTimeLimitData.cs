using System;
using System.Collections.Generic;

public class Table_ActivityTimeLimitData : Table_DataBase
{
    public int iTableId;
    public int groupId;//活动组ID
    public int groupIndex;//活动组ID
    public int activityType; //活动类型
    public string sName; //活动名称
    public int startTimeType;//开始时间格式类型
    /// <summary>
    /// Used together with startTimeType; startTime holds the offset from server launch instead.
    /// </summary>
    public TimeFormat startTimeFormat;//具体时间
    public string startTime;//相对开服时间
    public int endTimeType;//结束时间格式类型
    public TimeFormat endTimeFormat;//具体结束时间
    public string endTime;//相对开服时间
    public int giftTimeType;//大奖时间格式类型
    public TimeFormat giftTimeFormat;//大奖具体时间
    public int giftStartTime;//大奖相对开始时刻
    public int giftEndTime;//大奖相对结束时刻
    public int rewardTip = 1;//活动奖励预览
    public string nextActivity;//活动作用时间间隔
    public string fatherActivity; //活动父活动时间间隔
    public float duration; //间隔时间
    public string describe; //活动大类型
    public int logicId; //大类型下的具体活动类型
    public int unitMoney; //单位业绩
    public List<Int64> iLogicnum1; // 活动具体配置参数1
    public List<Int64> iLogicnum2;	// 活动具体配置参数2
    public List<Int64> iLogicnum3;	// 活动具体配置参数3
    public List<Int64> iLogicnum4;	// 活动具体配置参数4
    public Dictionary<int, int> prizeItem; //个人奖励
    public int prizeTimes;
    public int prizeDate; // 领取时间
    public Dictionary<int, int> deductType; //扣钱类型
    public int Mail; //邮件id

    public Dictionary<int, int> prizeCondition; //个人奖励领取条件
    public string activityPic;//活动banner
}
