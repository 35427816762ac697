/// <summary>
/// Starting values for a newly created player account.
/// </summary>
public class Table_PlayerData : Table_DataBase
{        

	public int               iTableId { get; set; }								//ID

	public string            sName { get; set; }									//玩家默认名称

	public int               iLevel { get; set; }								//等级

	public int               iExp { get; set; }									//经验

	/// <summary>
	/// 钻石 备用显示
	/// </summary>
	public int               iDiamond { get; set; }

	/// <summary>
	/// 金币
	/// </summary>
	public int               iGold { get; set; }

	/// <summary>
	/// 警徽
	/// </summary>
	public int               iMedal { get; set; }

	/// <summary>
	/// 涂料
	/// </summary>
	public int               iDecals { get; set; }

	/// <summary>
	/// 汽油
	/// </summary>
	public int               iGas { get; set; }

	/// <summary>
	/// 体力
	/// </summary>
	public int               iTicket { get; set; }

	/// <summary>
	/// 团队积分
	/// </summary>
	public int               iTeamPoint { get; set; }

	/// <summary>
	/// 特警徽章
	/// </summary>
	public int               iCrusade { get; set; }
	/// <summary>
	/// VIP等级
	/// </summary>
	public int               iVipLevel { get; set; }

	/// <summary>
	/// 未解锁
	/// </summary>
	public int               iFirstCarId { get; set; }

	/// <summary>
	/// 道具1
	/// </summary>
	public int               iFirstGift1Id { get; set; }

	/// <summary>
	/// 道具2
	/// </summary>
	public int               iFirstGift2Id { get; set; }

	/// <summary>
	/// 道具3
	/// </summary>
	public int               iFirstGift3Id { get; set; }

	
	/// <summary>
    /// 首关通关奖励
	/// </summary>
	public int               iFirstLevel { get; set; }						

	/// <summary>
	/// Item field with no label in this table.
	/// </summary>
	public int iItem { get; set; }

	//引导表
	public int					iGuideId { get; set; }

	/// <summary>
	/// Starting avatar head and frame ids.
	/// </summary>
	public int					iHeadId { get; set; }

	public int					iFrameId { get; set; }
}
