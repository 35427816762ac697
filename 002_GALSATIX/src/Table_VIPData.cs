/*
 * VIP level row: daily resource amounts, sweep and map counts, shop refresh times and limits,
 * feature switches, friend limit, gift pack icon, prices and item ids, and a list of VIP items.
 */
using System.Collections.Generic;

public class Table_VIPData : Table_DataBase
{
                  //位置
    public int            iTableId;
    /// <summary>
    /// Unlike the other amounts, iDiamond is a float, and it is set to 0 explicitly.
    /// </summary>
    public float          iDiamond=0;   //钻石
    public int            iCrusade;   //特警徽章
    public int            iGas;       //汽油
    public int            iMoney;     //金币
    public int            iKeymap;    //关卡扫荡
    public int              iBossmap;
    public int            iTicket;    //体力
    public int            iTicketcri;     //列车体力
    public int            iHirecar;       //租赁位

    public int            iMotorcadepiont;   //车库维修
    public int            iDonate;     //公会捐赠
    /// <summary>
    /// Several i-prefixed members, such as iBlackshop, iQuickstrengthen and iXilian, are bools
    /// rather than ints.
    /// </summary>
    public bool          iBlackshop;   //开启废土黑市
    /// <summary>
    /// Each shop has a refresh field paired with a refresh count field.
    /// </summary>
    public int            iBlackshoprefresh;  //废土黑市刷新时间
    public int            iBlackshoprefreshcount;    //废土黑市刷新上限

    public int            iNormalshoprefresh;
    public int            iNormalshoprefreshcount; //普通商店刷新上限

    public int            iVIPshoprefresh;
    public int            iVIPshoprefreshcount; //团队商场刷新上限

    public int            iMedalshoprefresh;
    public int            iMedalshoprefreshcount; //点券市场刷新上限

    public bool           iQuickstrengthen; //快速强化
    public bool           iQuickupgrade;   //升级
    public int            iDaymap;   //开启日赛

    public bool          iXilian;   //快速洗炼
    public bool          iGuaji;   //自动挂机
    public int           iTeammap;  //组队车队
    
	/// <summary>
	/// 描述组
	/// </summary>
	public string         iDescKey;

    public int            iGetGas;  //每天领取汽油

    public int           iFriend;   //好友上限
    public string     sGiftIcon;   //礼包图标
    public int           iGiftPrice;   //礼包原价
    public int           iGiftDisPrice;   //礼包价格
    public int           iGiftId;   //礼包购买所得物品
    public int           iGiftEffect;   //效果礼包ID
    public int           iStarNum;   //全勤奖励日赛次数
    public int      sceneChallenge;//迷城可挑战数量

    public string   sGiftDes;  //VIP礼包描述
    public int  FreeContainerID;

	/// <summary>
	/// Starts as an empty list for each row.
	/// </summary>
	public List<stItemInfo>			listVipItem=new List<stItemInfo>();
}
