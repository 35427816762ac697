/*
 * Declares the avatar row type and the enum of unlock-condition kinds that its condition
 * dictionary is keyed by.
 */
using System.Collections.Generic;

/// <summary>
/// These values are the numeric keys cast from the condition text in Avatar_TableLoader, so they
/// must match the ids used in that column.
/// </summary>
public enum ENUM_AvatarUnLockConDition
{
    UnLock_HappyTime = 51,          //-限时奖励
    UnLock_BuyRMB = 52,				//-RMB购买
    UnLock_DiamoundNumber = 53,		//-购买钻石数量
    UnLock_LevelTime = 54,			//-关卡任务数量
    UnLock_ChallageTime = 55,			//-挑战胜利玩家数量
    UnLock_BuyAvatorAmoundPackage = 56,		//购买头像礼包
    UnLock_Pass_Level = 57,			//-开启特定关卡
    UnLock_Car_Amount = 58,			//-车辆累计使用次数
    UnLock_Pass_Challenge = 59,			//-挑战X次该玩家并胜利
    UnLock_Get_Achieve = 60,			//-X成就通关
    UnLock_Mall_Buy_Gold = 61,			//-X金币购买
    UnLock_Mall_Buy_Different_Gold = 62,	//-X种金币购买（得到）
    UnLock_Total_Time_Play = 63,			//-累计时长
    UnLock_Mall_Buy_Reward_Gold = 64,		//-X数量的金币奖励系统
    UnLock_Mall_Buy_Copy_Gold = 65,			//-X种金币奖励系统
    UnLock_Mall_Buy_Time_Gold = 66,			//时长金币
}

public class Table_Avatar
{
    public int iTableId { get; set; }
    public string sDebug { get; set; }
    /// <summary>
    /// The loader treats 1 as a head and 2 as a frame; other values are stored but put in neither
    /// list.
    /// </summary>
    public int iAvatarType { get; set; }
    public string sAvatarName { get; set; }
    public string sAvatarDes { get; set; }
    public string sAvatarPicName { get; set; }
    public int iAvatarLastTime { get; set; }
    public int iOrder { get; set; }

    public Dictionary<ENUM_AvatarUnLockConDition, int> _conditionList = new Dictionary<ENUM_AvatarUnLockConDition, int>();//--解锁条件
}
