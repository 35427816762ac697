/*
 * Holds the local player's profile, currencies and play statistics, and exposes them to the rest
 * of the game. ClearModelData allocates the PlayerBaseInfo, GameMoney and GameStatistics objects.
 * LoadModelDBData then fills each one from the local database or creates a new record, and
 * TimingSave writes all three back. Attribute setters pack a value into an stAttrStruct and route
 * it through SetPlayBaseInfoByIndex, and each currency change also calls SetFullTime for that
 * type. Purchase prices and counts combine the stored purchase counters with the VIP and constant
 * tables, and UpdateZeroTime zeroes those counters again.
 */
using System;
using static EventManager;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Event payload that names the player attribute indexes a change touched; the list starts empty
/// rather than null.
/// </summary>
public class ChangeAttributeParam : EventManager.EventParamInterface
{
	public List<EPlayerAttributeIndex> _listIndex = new List<EPlayerAttributeIndex>();//所有属性
}

//Model
public partial class PlayerAttriModel : ModelBase
{
	public PlayerBaseInfo m_baseInfo;
	GameMoney m_money;

	/// <summary>
	/// Absolute net time per currency type, stored by SetMoneyRecover; GetFullTime subtracts the
	/// current net time from it.
	/// </summary>
	Dictionary<EEconomic_Type,uint> m_moneyRecoverTime;	//货币回复的时间
	GameStatistics m_statistics;

	//维护的字段
	public string sNoticeMsg;
	public string sNoticeLoadingMsg;
	public PlayerNotices  playerNotice;

	/// <summary>
	/// Names the local database modules this model uses, matching the three objects loaded in
	/// LoadModelDBData.
	/// </summary>
	public override EModuleDB_Type[] GetLocalNet()
	{
		return new EModuleDB_Type[]
		{
			EModuleDB_Type.PlayerAttribute,
			EModuleDB_Type.Money,
			EModuleDB_Type.Statistics,
		};
	}
	//生成玩家数据
	public override void InitModelData(bool bIsFresh)
	{
		// A fresh player takes FirstInitDB, which is empty here, and any other player loads from
		// the database; statistics are initialised on both paths.
		if ( bIsFresh )
			FirstInitDB();
		else
			LoadModelDBData();

		m_statistics.InitGameStatics();
	}


	/// <summary>
	/// Replaces every held object with a new empty one; LoadModelDBData loads into these instances,
	/// so this has to run before loading.
	/// </summary>
	public override void ClearModelData()
	{
		//基本属性  天梯分数  货币//上一次 缓存数据
		m_baseInfo          = new PlayerBaseInfo();
		m_money             = new GameMoney();
		m_moneyRecoverTime  = new Dictionary<EEconomic_Type, uint>();
		m_statistics        = new GameStatistics();
		playerNotice        = new PlayerNotices();

		sNoticeMsg          = string.Empty;
		sNoticeLoadingMsg   = string.Empty;
	}
	//加载本地数据库
	protected override void LoadModelDBData()
	{
		bool isOK = false;
		// 基本信息
		isOK = m_baseInfo.LoaderDBData(0);
		// A new record is created only when loading failed and the database holds no list for the
		// module at all, so a failed load over existing data does not replace it.
		if( isOK == false && null == Singleton<DBManger>.Instance.GetModuleList(EModuleDB_Type.PlayerAttribute) )
		{
			m_baseInfo.CreateDBData(0);
		}

		// Gives the base info a reference to this same statistics object, so both read and change
		// the same counters.
		m_baseInfo.statiistics = m_statistics;

		isOK = m_money.LoaderDBData(0);
		if( isOK == false && null == Singleton<DBManger>.Instance.GetModuleList(EModuleDB_Type.Money) )
		{
			m_money.CreateDBData(0);
		}

		isOK = m_statistics.LoaderDBData(0);
		if( isOK == false && null == Singleton<DBManger>.Instance.GetModuleList(EModuleDB_Type.Statistics) )
		{
			m_statistics.CreateDBData(0);
		}

		// Walks every currency type from 0 up to EconomicType_Max - 1 so that each one has
		// SetFullTime applied after loading.
		for (int i = 0; i < (int)EEconomic_Type.EconomicType_Max; ++i)
		{
			SetFullTime((EEconomic_Type)i);
		}
	}
	protected override void FirstInitDB()
	{
	}
	public override void Reset_Time(int iType)
	{
	}
	//计时刷新缓存
	public override void TimingSave()
	{
		// Writes the three objects back; recovery times, notices and notice strings are not saved
		// here.
		m_money.SaveData();
		m_baseInfo.SaveData();
		m_statistics.SaveData();
	}

	#region 货币接口

	public bool CheckMoney(EEconomic_Type t,int money)
	{

		return m_money.CheckMoney( t,money);
	}
	public bool SubMoney(EEconomic_Type t, int money)
	{
		// SetFullTime runs for the type whatever the change returned, and the same holds for
		// UpdateMoney and both AddMoney overloads.
		bool result = m_money.SubMoney(t, money);
		SetFullTime(t);
		return result;
	}
	public bool UpdateMoney(EEconomic_Type t, int money)
	{
		bool result = m_money.UpdateMoney(t, money);
		SetFullTime(t);
		return result;
	}
	public bool AddMoney(EEconomic_Type t, int money)
	{
		bool result = m_money.AddMoney(t, money);
		SetFullTime(t);
		return result;
	}

	/// <summary>
	/// Adds each entry in turn and returns true; the results of the individual AddMoney calls are
	/// not checked.
	/// </summary>
	public bool AddMoney(List<MoneyList> money)
	{
		foreach(MoneyList mi in money)
		{
			m_money.AddMoney(mi._eType, mi._iNum);
			SetFullTime(mi._eType);
		}
		return true;
	}

	/// <summary>
	/// Credits read as 0 while GuideStatic reports a guide AI car, so guided play sees an empty
	/// credit balance; every other type comes straight from the GameMoney indexer.
	/// </summary>
	public int GetMoney(EEconomic_Type t)
	{
		//加入了新手引导后  
		if( t == EEconomic_Type.EconomicType_Credits && null != GuideStatic.GetGuideAiCar() )
		{
			return 0;
		}

		return m_money[t];
	}
	#endregion

	#region 设置属性存储缓存
	/// <summary>
	/// Stores the car id in the unsigned long slot of the attribute value under the current-car
	/// index; the VIP, first-charge and purchase-count setters use the same pack-and-route pattern.
	/// </summary>
	public void SetCurrentCarUniqueID(ulong guid)
	{
		stAttrStruct attr = new stAttrStruct();
		attr.m_attrIdx = (int)EPlayerAttributeIndex.eAttribute_CurrentCarId;
		attr.m_RealValue._uLval = (ulong)guid;

		SetPlayBaseInfoByIndex(attr);
	}
	public bool SetPlayBaseInfoByIndex(stAttrStruct stInfo)
	{
		return m_baseInfo.SetPlayBaseInfoByIndex(stInfo);
	}
	public ulong GetCurrentCarUniqueID()
	{
		return m_baseInfo._CurrentCarUniqueID;
	}
	
	
	public CarItem GetCurCarItem()
	{
		// Looks the id up in the bag model; the as-cast gives null when the returned item is not a
		// CarItem.
		CarItem car = ModelManager.GetModel<GameBagManagerModel>().GetItemByUniqueID(m_baseInfo._CurrentCarUniqueID) as CarItem;
		return car;
	}
	#endregion
	#region 游戏汇总统计
	///获取某一类数据
	public List<ENUM_GameStatisticsType> GetAllDataByType (ENUM_GameStatisticsClassify classify)
	{
		return m_statistics.GetAllDataByType (classify);
	}
	public int GetStatistics(ENUM_GameStatisticsType t)
	{
		return m_statistics[t];
	}
	public void AddStatistics(ENUM_GameStatisticsType t, int val)
	{
		m_statistics.AddStatistics(t, val);
	}
	#endregion
	#region //玩家信息
	public void SetPlayerId(ulong id)
	{
		if (null != m_baseInfo)
		{
			m_baseInfo.SetPlayerId (id);
		}
	}
	public ulong GetPlayerId()
	{
		if (null != m_baseInfo)
		{
			return m_baseInfo._playerId;
		}
		// Returns 0 when no base info has been allocated.
		return 0L;
	}
    public int GetModifyNameCost()
    {
		// Renaming is free while the stored rename count is below 1; after that, the cost comes
		// from the constant table.
		if (m_baseInfo._iModifyNameTimes < 1)
		{
			return 0;
		}
		return TableInit.ConstantData.GetIntConstantById(EConstant_ID.ModifyNameCost);
    }
	public int GetPlayerIconId()
	{
		
		int iconId = 0;
		// A head value that converts to 0 falls back to the same id GetPlayerOriIconId returns;
		// GetPlayerFrameId does the same with the frame default.
		iconId = Utils.ToInt32(  m_baseInfo._curHead);
		if (iconId == 0)
		{
			iconId = 900001;
		}
		return iconId;
	}
	public int GetPlayerFrameId()
	{
		int frame_Id = 0;
		frame_Id = Utils.ToInt32(m_baseInfo._curFrame);
		if (frame_Id == 0)
		{
			frame_Id = 910001;
		}
		
		return frame_Id;
	}
	public void SetPlayerIcon(string icon)
	{
		m_baseInfo.SetPlayerIcon(icon);
	}
	public void SetPlayerIconFrame(string frame)
	{
		m_baseInfo.SetPlayerIconFrame(frame);
	}

	public int GetPlayerOriIconId()
	{
		return 900001;
	}
	public int GetPlayerOriFrameId()
	{
		return 910001;
	}

	public int GetMonthCardTime()
	{
		return m_baseInfo._iMonthCardTime;
	}
	public void SetMonthcardTime(int day)
	{
		m_baseInfo.SetMonthCardTime(day);
	}
	/// <summary>
	/// 检测是否首冲钻石.
	/// </summary>
	public bool CheckDiamondIsFirstById (int id)
	{
		// True when the id is not yet in DiamondBagId, that is, when that bag has not been
		// recorded as bought.
		if (m_baseInfo.DiamondBagId.Contains (id))
			return false;
		return true;
	}
	/// <summary>
	/// 添加首冲钻石标记.
	/// </summary>
	public void AddDiamondBagId (int id)
	{
		m_baseInfo.UpdateDiamondBag (id, 0);
	}
	/// <summary>
	/// 检测角色vip礼包是否领取.
	/// </summary>
	public bool CheckHadBuyVipGift(int id)
	{
		if( m_baseInfo._vipGiftId.Contains( id ) )
			return true;
		return false;
	}

	
	public string GetPlayerName()
	{
		return m_baseInfo._playerName;
	}

	public void SetPlayerName(string name)
	{
		if (null != m_baseInfo)
		{
			m_baseInfo.SetPlayerName(name);
		}
	}
	
	/// 获取玩家的随机名字
	public string GetPlayerRandomName()
	{
		return m_baseInfo._sRandonName;
	}

	public void SetPlayerRandomName(string name)
	{
		if (null != m_baseInfo)
		{
			m_baseInfo.SetRandomName(name);
		}
	}

	/// <summary>
	/// 获取玩家的等级
	/// </summary>
	public int GetPlayerGrade()
	{
		// Grade defaults to 1 when base info is missing; GetMaxGas and GetMaxTicket index the Exp
		// table with this grade.
		if (m_baseInfo == null) return 1;
		return m_baseInfo._PlayerGrade;
	}
	
	/// <summary>
	///  获取玩家的当前经验
	/// </summary>
	public int GetPlayerCurrentExp()
	{
		return m_baseInfo._iPlayerEXP;
	}
	/// <summary>
	/// 获取最大气体开支.
	/// </summary>
	public int GetMaxGas()
	{
		// A missing Exp row for the grade gives a cap of 0.
		if(TableInit.Exp[GetPlayerGrade()] == null)
		{
			return 0;
		}
		return TableInit.Exp[GetPlayerGrade()].mGus;
	}   
	public int GetMaxTicket()
	{
		if(TableInit.Exp[GetPlayerGrade()] == null)
		{
			return 0;
		}
		return TableInit.Exp[GetPlayerGrade()].mTicket;
	}
	
	public float GetRechargeNum()
	{
		return m_baseInfo.RechargeNum;
	}
	
	public void SetPlayerVipLevel(int iValue)
	{
		stAttrStruct attr = new stAttrStruct();
		attr.m_attrIdx = (int)EPlayerAttributeIndex.eAttribute_VipLevel;
		attr.m_RealValue._ival = iValue;
		
		SetPlayBaseInfoByIndex(attr);
	}
	public int GetPlayerVipLevel()
	{
		if (null == m_baseInfo)
		{
			return 0;
		}
		return m_baseInfo._vipLevel;
	}
	/// <summary>
	///  设置是否首冲
	/// </summary>
	public void SetFirstChongZhi(int iValue)
	{
		stAttrStruct attr = new stAttrStruct();
		attr.m_attrIdx = (int)EPlayerAttributeIndex.eAttribute_FirstChongZhi;
		attr.m_RealValue._ival = iValue;
		
		SetPlayBaseInfoByIndex(attr);
	}
	/// <summary>
	/// 获取是否首冲
	/// </summary>
	public int IsFirstChongZhi()
	{
		return m_baseInfo._iFirstChongZhi;
	}
	public void GradeUp(int iCurrentGrade)
	{

	}
	
	/// <summary>
	/// 获取玩家所有的购买体力次数
	/// </summary>
	public int GetBuyGasAllCount()
	{
		// The allowed purchase count is the iGas column of the VIP row for the current VIP level.
		int vipLevel = m_baseInfo._vipLevel;
		Table_VIPData vipdata = TableInit.VIP[vipLevel];
		return vipdata.iGas;
	}
	
	/// <summary>
	/// 获取玩家已经购买体力的次数
	/// </summary>
	/// <returns>The buy gas count.</returns>
	public int GetHaveBuyGasCount()
	{
		return m_baseInfo._iBuyGasCount;
	}
	/// <summary>
	/// 3次一档，每次价格 = 基础价格 * 档位
	/// </summary>
	public int  GetBuyGasPrice(int iBuyTimes)
	{
		int BaseValue = TableInit.ConstantData.GetIntConstantById(EConstant_ID.ConstantID_BuyGas_BasePrice);
		int AllPrice = 0;
		for(int ii = 0; ii < iBuyTimes; ++ii)
		{
			// Tier = (bought + ii + 3) / 3 in integer division, so every three purchases raise the
			// multiplier by one. With 0 bought and iBuyTimes 4, the tiers are 1, 1, 1 and 2, and
			// the total is 5 times the base price.
			int iIndexMul = Convert.ToInt32(( GetHaveBuyGasCount() + ii + 1 + 2 ) / 3);
			AllPrice += BaseValue * iIndexMul;
		}
		return AllPrice;
	}


	/// <summary>
	/// 设置玩家已经购买体力的次数
	/// </summary>
	public void SetHaveBuyGasCount(int iValue)
	{
		stAttrStruct attr = new stAttrStruct();
		attr.m_attrIdx = (int)EPlayerAttributeIndex.eAttribute_BuyGasCount;
		attr.m_RealValue._ival = iValue;
		SetPlayBaseInfoByIndex(attr);
	}	
	
	/// <summary>
	/// 获取玩家所有的购买师币次数
	/// </summary>
	public int GetBuyGameCoinAllCount()
	{
		int vipLevel = m_baseInfo._vipLevel;
		Table_VIPData vipdata = TableInit.VIP[vipLevel];
		return vipdata.iMoney;
	}
	
	/// <summary>
	/// 获取玩家已经购买师币的次数
	/// </summary>
	/// <returns>The buy game coin count.</returns>
	public int GetHaveBuyGameCoinCount()
	{
		return m_baseInfo._iBuyGameCoinCount;
	}
	/// <summary>
	/// 3次一档，首次免费，每次价格 = 基础价格 * 档位，单次最多100
	/// </summary>
	public int GetBuyGameCoinPrice(int iBuyTimes)
	{
		int iHaveBuyCount = GetHaveBuyGameCoinCount();
		int iBaseValue = TableInit.ConstantData.GetIntConstantById(EConstant_ID.ConstantID_BuyGameCoin_BasePrice);
		int iAllCost = 0;
		//免费次数
		for(int ii = 0; ii < iBuyTimes; ++ii)
		{
			// Tier = (bought + ii + 2) / 3, so the very first purchase has tier 0 and is free, and
			// each single purchase is capped at 100. With base 40, nothing bought and 5 purchases,
			// the costs are 0, 40, 40, 40 and 80, a total of 200.
			int iIndexMul = Convert.ToInt32(( iHaveBuyCount + ii + 2) / 3);
			int iCurCost = iBaseValue * iIndexMul;
			if(  iCurCost >= 100 )
			{
				iCurCost = 100;
			}
			iAllCost += iCurCost;
		}
		return iAllCost;
	}


	/// <summary>
	/// 每次购买可以获取的值
	/// </summary>
	public int GetBuyGameCoinCount(int iBuyTimes)
	{
		int iFinshValue = TableInit.ConstantData.GetIntConstantById(EConstant_ID.ConstantID_BuyGameCoin_BaseValue);
		// Checks only that at least one purchase remains; the amount is the base value multiplied
		// by iBuyTimes.
		int iLeftBuy = GetBuyGameCoinAllCount() - GetHaveBuyGameCoinCount();
		if(iLeftBuy > 0)
		{
			return iFinshValue * iBuyTimes;
		}
		return 0;
	}
	/// <summary>
	/// 设置玩家已经购买师币的次数
	/// </summary>
	public void SetHaveBuyGameCoinCount(int iValue)
	{
		stAttrStruct attr = new stAttrStruct();
		attr.m_attrIdx = (int)EPlayerAttributeIndex.eAttribute_BuyGameCoinCount;
		attr.m_RealValue._ival = iValue;
		SetPlayBaseInfoByIndex(attr);
	}
	
	/// <summary>
	/// 获取玩家总的可以购买的次数
	/// </summary>
	public int GetBuyTicketTotalCount()
	{
		int vipLevel = m_baseInfo._vipLevel;
		Table_VIPData vipdata = TableInit.VIP[vipLevel];
		return vipdata.iTicket;
	}

	/// <summary>
	/// 返回当前已经购买次数
	/// </summary>
	public int GetCurBuyTicketCount()
	{
		return m_baseInfo._iBuyTicketCount;
	}
	
	/// <summary>
	/// 获取玩家购买1张门票的价格
	/// </summary>
	/// <returns>The buy ticket price.</returns>
	public int GetBuyTicketPrice()
	{
		int iBaseValue = TableInit.ConstantData.GetIntConstantById(EConstant_ID.CupMatchTicketBaseCost);
		int iCurBuyCount = GetCurBuyTicketCount();
		// The multiplier is bought / 2 + 1 in integer division: 0 or 1 bought gives 1x, 2 or 3
		// gives 2x, and 4 gives 3x.
		return iBaseValue * (iCurBuyCount / 2 + 1);
	}

	public void SetBuyTicketCount(int count)
	{
		m_baseInfo.SetBuyTicketCount(count);
	}
	public int GetPVPGetFirstTimes()
	{
		return m_baseInfo.iPVPGetFirst;
	}

	public override void UpdateZeroTime()
	{
		base.UpdateZeroTime();
		//重置 能量 师币 杯赛的购买次数
		SetHaveBuyGasCount(0);
		SetHaveBuyGameCoinCount(0);
		SetBuyTicketCount(0);
	}

	/// <summary>
	/// 设置聊天状态
	/// </summary>
	public void SetChatState(int state, string tip)
	{
		m_baseInfo.SetChatState(state);
		m_baseInfo.SetChatStateTips(tip);
	}

	
	//计算该功能对应的小红点数值
	public override void CheckFuncNews()
	{
		base.CheckFuncNews();
		
		//玩家vip功能和购买钻石可领取的奖励都属于玩家的信息
		
		//检测vip等级下可领取的商品
		int value = 0;
		
		int vipLevel = GetPlayerVipLevel();
		// Counts VIP levels 0 through the current level whose gift id has not been bought; levels
		// missing from the table are skipped.
		for(int ii = 0;ii <= vipLevel; ++ii)
		{
			Table_VIPData table_vipData = TableInit.VIP[ii];
			if(table_vipData == null)
			{
				continue;
			}
			
			if(CheckHadBuyVipGift(table_vipData.iGiftId) )
			{
				continue;

			}
			
			value += 1;
			
		}
		
		GlobalUI.ResetFuncNews(EFuncOpen.BuyDiamond, value, true);
		
		
		//vip商店可领取的商品类型是属于商店的信息

		int vipShopValue = ModelManager.GetModel<ShopManagerModel>().GetFuncNewsInVipShop();
		
		GlobalUI.ResetFuncNews(EFuncOpen.VipShop, vipShopValue, true);
		
		value += vipShopValue;
		
		// The VIP entry shows the sum of both counts. For example, VIP level 2 with only the level
		// 1 gift bought gives 2, and 3 from the VIP shop makes 5.
		GlobalUI.ResetFuncNews(EFuncOpen.VIP, value, true);
		
		
	}
	

	#endregion

	#region 判断是否走新手流程
	public void SetPvpCount()
	{
		// Every guide check below reads this counter together with the player grade.
		m_baseInfo.pvpCount++;
	}
    //  快速开始
    public bool CanQuickStart(bool bAdd = false)
    {
		// With bAdd the limits are inclusive, allowing grade up to 4 and pvpCount up to the
		// constant. Without it, grade must be below 4 and pvpCount below the constant. With a
		// constant of 3, a pvpCount of 3 passes only when bAdd is true.
		int count = TableInit.ConstantData.GetIntConstantById(EConstant_ID.Guide_FastPvpCount);
		if (bAdd)
		{
			if (m_baseInfo._PlayerGrade > 4)
			{
				return false;
			}
			else
			{
				if (m_baseInfo.pvpCount <= count)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}
		else
		{
			if (m_baseInfo._PlayerGrade >= 4)
			{
				return false;
			}
			else
			{
				if (m_baseInfo.pvpCount < count)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}
    }

	//  是否走车辆培育新手引导
	public bool CanPlayCarAdvance() 
	{
		// True only for a new player at grade 4 or lower whose pvp count is exactly 1.
		if (m_baseInfo._PlayerGrade <= 4)
		{
			if (m_baseInfo.pvpCount == 1 && GuideStatic.IsNewPlayer())
			{
				return true;
			}
		}
		return false;
	}

	//  是否走快速超级手指
	public bool CanHandQuick()
	{
		if (m_baseInfo._PlayerGrade <= 4)
		{
            // Requires grade 4 or lower and a pvp count of at most 3.
            if (m_baseInfo.pvpCount <= 3)
            {
                return true;
			}
		}
		return false;
	}

	//是否走新手氮气引导
	public bool CanShowNitro()
	{
		if (!GuideStatic.IsNewPlayer())
		{
			return false;
		}
		if (m_baseInfo._PlayerGrade > 4)
		{
			return false;
		}

		// At pvp count 0 the nitro guide also needs GuideStatic._bUnlockNotir. From 1 up to, but
		// not including, the Guide_FastPvpCount constant, it shows without that flag.
		if (m_baseInfo.pvpCount == 0 && GuideStatic._bUnlockNotir)
		{
			return true;
		}

		int count = TableInit.ConstantData.GetIntConstantById(EConstant_ID.Guide_FastPvpCount);
		if (m_baseInfo.pvpCount >= 1 && m_baseInfo.pvpCount < count)
			return true;

		return false;
	}

	//是否走AI跑
	public bool CanUseAiCar()
	{
		if (m_baseInfo._PlayerGrade > 4)
		{
			return false;
		}
		//第二场 显示机器人
		if (m_baseInfo.pvpCount < 2)
		{
			return true;
		}
		return false;
	}
	#endregion

	#region 体力
	public bool IsFull(EEconomic_Type type)
	{
		int current = GetMoney(type);
		int max = 0;
		// Only gas and ticket have a cap; for any other type max stays 0, so any non-negative
		// balance reports full.
		switch (type)
		{
		case EEconomic_Type.EconomicType_Gas:
			max = GetMaxGas();
			break;
		case EEconomic_Type.EconomicType_Ticket:
			max = GetMaxTicket();
			break;
		}
		return current >= max;
	}

	public int GetFullTime(EEconomic_Type type)
	{
		int time = 0;

		if (m_moneyRecoverTime != null)
		{
			if (m_moneyRecoverTime.ContainsKey(type))
			{
				uint full_time = m_moneyRecoverTime[type];
				// Only a time still in the future yields a remainder. For example, a stored 1000
				// with net time 940 gives 60, and a past time gives 0 instead of wrapping the
				// unsigned subtraction.
				if (full_time > NetTime.uNetTime)
				{
					time = (int)(full_time - NetTime.uNetTime);
				}
			}
		}

		return time;
	}

	public void SetMoneyRecover(EEconomic_Type type, uint time)
	{
		// Creates the dictionary on first use and overwrites any existing entry for the type.
		if (m_moneyRecoverTime == null)
		{
			m_moneyRecoverTime = new Dictionary<EEconomic_Type, uint>();
		}

		if (m_moneyRecoverTime.ContainsKey(type))
		{
			m_moneyRecoverTime[type] = time;
		}
		else
		{
			m_moneyRecoverTime.Add(type, time);
		}
	}
	#endregion

	#region Service serverAddr

	public int GetServerID()
	{
		// Reads the chosen channel index from player prefs, defaulting to 0. An index with no
		// GameChannel row falls back to id 99, and GetServerName returns a matching default name.
		var index = Singleton<PlayerPrefsData>.Instance.GetPlayerIntPrefs(ePlayerPrefs.GameChannel, 0);
		var table = TableInit.GameChannel[index];
		if (table == null)
		{
			return 99;
		}
		else
		{
			return table.iChannelId;
		}
	}
	public string GetServerName()
	{
		var index = Singleton<PlayerPrefsData>.Instance.GetPlayerIntPrefs(ePlayerPrefs.GameChannel, 0);
		var table = TableInit.GameChannel[index];
		if (table == null)
		{
			return "99默认区";
		}
		return table.sChannelName;
	}

	#endregion

	public bool SetCurrentRankLevelId(int id)
	{
		stAttrStruct attr = new stAttrStruct();
		// Marks the attribute as the iValArray kind with id as its index, and returns whether
		// SetPlayBaseInfoByIndex accepted it.
		attr.m_attrType = (int)PlayerBaseInfo.ePlayerArray.iValArray;
		attr.m_attrIdx = id;

		return SetPlayBaseInfoByIndex(attr);
	}
}
