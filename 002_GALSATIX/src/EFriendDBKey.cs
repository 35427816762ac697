public enum EFriendDBKey
{
    /// <summary>
    /// Field indexes of a saved friend record. Max equals the field count, 15.
    /// </summary>
    Uid,						//游戏ID  
    PlayerId,         //平台ID
    Icon,           //头像
    Name,            //名字
    IconFrame,         //头像框
    Level,           //等级
    Time,			//最近一次在线时间
	RaceNum,			//比赛次数
	Fleet,				//好友战队
	LastRace,		//上一场比赛
	eFriendHelp,	//已助力(待助力，已助力)
	bSendRequest,	//是否可发送体力
	sCarTeam,		  //车统
	OftenCarId,		//常用车
	eGasStatus,//油箱状态
	ePlayerT,//玩家通行证状态
    Max
}
