/*
 * Keeps the player's base profile as a key/value DB object. InitDBData fills the fields from
 * stored keys, and InjectDBData writes them back. Single setters write their own key at once
 * through UpdateData. Attribute updates arrive through SetPlayBaseInfoByIndex, which maps an
 * attribute index to a field, writes that key, then calls SaveData once. Two id lists, the diamond
 * bags and the VIP gifts, are stored as sorted '|'-joined strings and parsed back on load.
 * PlayerNotices is a separate FIFO queue that hands notice text to a top-bar view, paced by a
 * countdown ticked from UpdateMin.
 */
using System;
using System.Collections.Generic;

#region 玩家基础信息DB
/// <summary>
/// Every stored field is addressed by an EBaseInfoDBKey name turned into a string, and InitDBData,
/// InjectDBData and the setters each spell that key on their own. When adding or renaming a field,
/// update all three places, and read it with the getter matching the type written (GetDataI,
/// GetDataUI, GetDataUL, GetDataF or GetDataS).
/// </summary>
public class PlayerBaseInfo : DBObject
{
    // 属性存储的数组类型
    public enum ePlayerArray
    {
        iValArray,
    }

    #region DB对象属性
    public ulong _playerId { get; set; }		//玩家id
    public string _playerName { get; set; }		//玩家名字
    public int _playerSex { get; set; }			//玩家性别
    public string _curHead { get; set; }		//玩家头像
	public string _curFrame { get; set; }		//玩家头像框
    public int _vipLevel { get; set; }			//玩家VIP等级
    public int _PlayerGrade { get; set; }		//玩家等级

    /// <summary>
    /// Private setter: in this class only InitDBData and the CurrentCarId case of
    /// SetPlayBaseInfoByIndex assign it.
    /// </summary>
    public ulong _CurrentCarUniqueID { get; private set; }		//当前汽车的唯一ID
    public int _AllStartNum { get; private set; }			    //玩家购买车辆获得星星数

    public int _iPlayerEXP { get; set; }		//玩家体验值
    /// <summary>
    /// Assigned only from the stored value in InitDBData.
    /// </summary>
    public int _iPVPSuccessCount { get; private set; }		//玩家PVP成功次数

    /// <summary>
    /// Both recover times are uint, so they are read with GetDataUI and set from the _uval member
    /// of an incoming attribute.
    /// </summary>
    public uint _uRecoverGasBeginTime { get; private set; }		// 体力开始计算的时间
    public uint _uRecoverTicketBeginTime { get; private set; }		// 游戏币开始计算的时间
    /// <summary>
    /// A float, read with GetDataF and set from the attribute's _fval member.
    /// </summary>
    public float _iAllChongZhiValue { get; private set; }		// 玩家总共充值的钻石量
    public int _iFirstChongZhi { get; private set; }		// 玩家是否是首次充值
    public int _iBuyGasCount { get; private set; }		// 今天内玩家购买体力的次数
    public int _iBuyGameCoinCount { get; private set; }		// 今天内玩家购买游戏币的次数
    public int _iBuyTicketCount { get; private set; }		// 今天内玩家购买游戏币的次数
    public int _iNotSayTimes { get; private set; }			// 玩家还有多少次被禁言
    /// <summary>
    /// Persisted as its int value under the GuideType key and cast back to the enum on load.
    /// </summary>
    public ESelectGuideType _eGuideType { get; private set; }		// 玩家选择的引导类型
    /// <summary>
    /// SetPlayBaseInfoByIndex sets this to -1 when ConfigData.bGuideOpen is off, and compares
    /// values below -1 against the guide table before accepting a new number.
    /// </summary>
    public int _iGuideNo { get; private set; }		// 玩家的引导编号
    public int _iMonthCardTime { get; private set; }		// 玩家月卡持续时间
    public int _iModifyNameTimes { get; private set; }		// 玩家改名次数
	/// <summary>
	/// Held only in memory: SetRandomName assigns it and no key stores it.
	/// </summary>
	public string _sRandonName { get; private set; }
	/// <summary>
	/// This field and the next are not loaded or saved by InitDBData or InjectDBData.
	/// </summary>
	public int _iOftenCarTableId{ get; set;}
	public int _iOftenCarPerfor{ get; set;}
	/// <summary>
	/// Not persisted; it exists only for the lifetime of this object.
	/// </summary>
	public EPlayerType _eOtherPlayerRelationType { get; set; }//其他玩家和本玩家的关系
    /// <summary>
    /// Stored as the text of bool.ToString() and read back with Utils.ToBoolean. An incoming
    /// attribute value is an int, which is turned into its decimal text before that same parse.
    /// </summary>
    public bool isNewPlayer
    {
        get; protected set;
    }

    /// <summary>
    /// Persisted under the eAttribute_PvpCount key of EBaseInfoDBKey.
    /// </summary>
    public int pvpCount
    {
        get;
        set;
    }

    public bool isFirstPay
    {
        get; protected set;
    }

    public bool isHuiGuiActivity
    {
        get; protected set;
    }

    public bool TomorrowActivity
    {
        get; protected set;
    }

    /// <summary>
    /// SetQuickRatio adds to this value, while the QuickRatio attribute overwrites it.
    /// </summary>
    public float quickRatio
    {
        get; protected set;
    }

    public int iPVPGetFirst
    {
        get; protected set;
    }

	/// <summary>
	/// Filled from NetTime.GetNowDate by SetLoginTime and stored as an int.
	/// </summary>
	public int lastLoginTime{
		get;protected set;
	}
	/// <summary>
	/// UpdateCupMatch raises this by one, while the CupMatchNum attribute replaces it.
	/// </summary>
	public int CupMatchNum{
		get;protected set;
	}

	/// <summary>
	/// Stored under the SayMsg key, and ChatStateTips under SayMsgInfo.
	/// </summary>
	public int ChatState{
		get;protected set;
	}
	public string ChatStateTips{
		get;protected set;
	}

    public int RankLevelId
    {
		get;protected set;
		
    }

    /// <summary>
    /// Neither loaded nor saved by this class.
    /// </summary>
    public GameStatistics statiistics
    {
        get;
        set;
    }

    /// <summary>
    /// This and RechargeNumToday are floats read with GetDataF and set from the attribute's _fval
    /// member.
    /// </summary>
    public float RechargeNum
    {
        get; protected set;
    }

    public float RechargeNumToday
    {
        get; protected set;
    }
    #endregion

	/// <summary>
	/// Public, mutable list persisted under the DiamondCardIsFirst key as a sorted '|'-joined
	/// string. SavaDiamindBagData sorts it in place, so its order changes after every save.
	/// </summary>
	public List<int> DiamondBagId = new List<int>();	//每日购买的钻石礼包

	/// <summary>
	/// Persisted under the VipGiftId key in the same '|'-joined format, and sorted in place by
	/// SaveVipGiftData.
	/// </summary>
	public List<int> _vipGiftId = new List<int>();

	/// <summary>
	/// Copies the stored operation mode into PlayerPrefs as an int. An empty stored string leaves
	/// PlayerPrefs as they were. InitDBData calls this last, after every field has loaded.
	/// </summary>
	public void InitPlayerOperateMode()
	{
		string strMode = GetDataS(EBaseInfoDBKey.OperationMode.ToString());
		if(!string.IsNullOrEmpty(strMode))
		{
			Singleton<PlayerPrefsData>.Instance.SetPlayerPrefs(ePlayerPrefs.OperationMode,Utils.ToInt32(strMode));
		}
	}

	#region 加数据方法

	/// <summary>
	/// Stamps the current NetTime date and writes it at once.
	/// </summary>
	public void SetLoginTime()
	{
		lastLoginTime = NetTime.GetNowDate();
		UpdateData(EBaseInfoDBKey.lastLoginTime.ToString(),lastLoginTime);
	}

	/// <summary>
	/// rank is a 1-based index into listVOD of the Exp table row for the current grade. For
	/// example, with listVOD {0.1, 0.2, 0.3}, rank 2 adds 0.2. Rank 0, a negative rank or rank 4
	/// adds nothing, yet the key is still rewritten with the unchanged ratio.
	/// </summary>
	public void SetQuickRatio(int rank)
	{
        Table_ExpData playerExp = TableInit.Exp[_PlayerGrade];
        if (rank > 0 && rank <= playerExp.listVOD.Count)
        {
            quickRatio += playerExp.listVOD[rank - 1];
        }
		UpdateData(EBaseInfoDBKey.QuickRatio.ToString (), quickRatio);
	}

	/// <summary>
	/// Caps the next level at the table maximum. With a maximum of 10, level 3 gives 4, level 10
	/// gives 10, and a level above the cap, such as 12, also gives 10.
	/// </summary>
	public int getNextVIPLevel()
	{
        int maxLevel = TableInit.VIP.GetVipMaxLevel;
		if(_vipLevel < maxLevel)
		{
			return _vipLevel + 1;
		}
		else
		{
			return maxLevel;
		}
	}

    /// <summary>
    /// Writes the key only. The attribute path for the month card also posts EventType_MonthCard,
    /// which this method does not.
    /// </summary>
    public void SetMonthCardTime(int day)
    {
        _iMonthCardTime = day;
        UpdateData(EBaseInfoDBKey.EBaseInfoDBKey_MonthCardTime.ToString(), _iMonthCardTime);
    }

	/// <summary>
	/// These setters write their key through UpdateData straight away. Within this class, only
	/// SetPlayBaseInfoByIndex follows a write with SaveData.
	/// </summary>
	public void SetPlayerId(ulong id)
	{
		_playerId = id;
		UpdateData(EBaseInfoDBKey.EBaseInfoDBKey_PlayerUniqueID.ToString(),_playerId);
	}

	public void SetPlayerIcon(string icon)
	{
		_curHead = icon;
		UpdateData(EBaseInfoDBKey.EBaseInfoDBKey_Head.ToString(), _curHead);
	}

	public void SetPlayerIconFrame(string frame)
	{
		_curFrame = frame;
		UpdateData(EBaseInfoDBKey.EBaseInfoDBKey_HeadFrame.ToString(), _curFrame);
	}

	public void SetPlayerName(string name)
	{
		_playerName = name;
		UpdateData(EBaseInfoDBKey.EBaseInfoDBKey_PlayerName.ToString(), _playerName);
	}

	/// <summary>
	/// Memory only: no key is written.
	/// </summary>
	public void SetRandomName(string name)
	{
		_sRandonName = name;
	}

	/// <summary>
	/// Memory only: the PlayerGrade key keeps its old value until InjectDBData or the Grade
	/// attribute writes it.
	/// </summary>
	public void SetPlayerGrade(int grade)
	{
		_PlayerGrade = grade;
	}

	public void SetBuyTicketCount(int count)
	{
		_iBuyTicketCount = count;
		UpdateData(EBaseInfoDBKey.EBaseInfoDBKey_BuyTicketCount.ToString(),_iBuyTicketCount);
	}

	/// <summary>
	/// The enum is stored as its int, matching how InitDBData casts it back.
	/// </summary>
	public void SetGuideType(ESelectGuideType eType)
	{
		_eGuideType = eType;
		UpdateData(EBaseInfoDBKey.GuideType.ToString(), (int)_eGuideType);
	}

	/// <summary>
	/// Returns early when the number is unchanged, so repeated calls with the same id cost neither
	/// a local write nor a sync. Otherwise it writes the local key and then passes a dictionary
	/// with the single GuideNo entry to PlayerAttriControl.SyncPlayerInfo.
	/// </summary>
	public void SetGuideNo(int id)
	{
		if(_iGuideNo == id)
		{
			return;
		}
		_iGuideNo = id;
		UpdateData(EBaseInfoDBKey.EBaseInfoDBKey_GuideNo.ToString(), _iGuideNo);

		//新手引导是本地操作的，执行这边需要通知服务器，保存一下。方便后面刷新登录的时候，再次刷新，回到之前引导的地方
		Dictionary<EBaseInfoDBKey, string> info = new Dictionary<EBaseInfoDBKey, string>();
		info.Add(EBaseInfoDBKey.EBaseInfoDBKey_GuideNo, _iGuideNo.ToString());
		ControlManager.GetControl<PlayerAttriControl>().SyncPlayerInfo(info);
	}

	/// <summary>
	/// Sets the guide number in memory only, with no local write and no sync, unlike SetGuideNo.
	/// </summary>
	public void SetGuideNoInit(int id)
	{
		if(_iGuideNo == id)
		{
			return;
		}
		_iGuideNo = id;
	}
	/// <summary>
	/// Writes under SayMsg. SetChatStateTips below uses SayMsgInfo, matching InitDBData.
	/// </summary>
	public void SetChatState(int state)
	{
		ChatState = state;
		UpdateData (EBaseInfoDBKey.SayMsg.ToString(), ChatState);
	}
	public void SetChatStateTips(string tip)
	{
		ChatStateTips = tip;
		UpdateData (EBaseInfoDBKey.SayMsgInfo.ToString(), ChatStateTips);
	}

	/// <summary>
	/// Raises the count by one and writes it straight away.
	/// </summary>
	public void UpdateCupMatch()
	{
		CupMatchNum++;
		UpdateData (EBaseInfoDBKey.CupMatchNum.ToString(),CupMatchNum);
	}
	#endregion

	#region VIP魔法币礼包
	/// <summary>
	/// Clears the list first, so null, an empty string or "0" all leave it empty. Otherwise each
	/// '|' piece becomes one entry through Utils.ToInt32, in input order. For example, "3|1|7"
	/// gives [3, 1, 7]; sorting happens only on save.
	/// </summary>
	private void LoadDiamondBagData(string str)
	{
		DiamondBagId.Clear();
		if(string.IsNullOrEmpty(str) || str == "0")
		{
			return;
		}
		string[] strCars = str.Split('|');
		if(strCars != null && strCars.Length > 0)
		{
			foreach (string s in strCars)
			{
				DiamondBagId.Add(Utils.ToInt32(s));
			}
		}
	}

	/// <summary>
	/// Adds the id only when it is absent, so this path never creates duplicates, and it saves only
	/// when the list actually changed.
	/// </summary>
	public void UpdateDiamondBag(int id, int count)
	{
		if(!DiamondBagId.Contains(id))
		{
			DiamondBagId.Add(id);
			SavaDiamindBagData();
		}
	}

	/// <summary>
	/// Sorts the list in place, then joins it with '|'. For example, [7, 3] is written as "3|7". An
	/// empty list is written as the empty string, which LoadDiamondBagData reads back as an empty
	/// list, just as it reads "0".
	/// </summary>
	private void SavaDiamindBagData()
	{
		string ss = string.Empty;
		if(DiamondBagId != null && DiamondBagId.Count > 0)
		{
			DiamondBagId.Sort();
			for (int i = 0; i < DiamondBagId.Count; i++)
			{
				ss += DiamondBagId[i].ToString();
				if (i < DiamondBagId.Count - 1)
				{
					ss += "|";
				}
			}
		}
		UpdateData(EBaseInfoDBKey.EBaseInfoDBKey_DiamondCardIsFirst.ToString(), ss);
	}
	#endregion

	#region Vip 礼包
	/// <summary>
	/// Unlike the diamond loader, this clears the list only after a non-empty, non-"0" input. Empty
	/// or "0" therefore keeps the current ids. For example, "2|5" replaces the list with [2, 5].
	/// </summary>
	private void LoadVipGiftId(string str)
	{
		if(string.IsNullOrEmpty(str) || str == "0")
		{
			return;
		}
		string[] strCars = str.Split('|');
		_vipGiftId.Clear();
		for (int i = 0;i < strCars.Length;i++)
		{
			_vipGiftId.Add(Utils.ToInt32(strCars[i]));
		}
	}

	/// <summary>
	/// Uses the same format as SavaDiamindBagData: the list is sorted in place and joined with '|',
	/// and an empty list writes the empty string.
	/// </summary>
	public void SaveVipGiftData()
	{
		string ss = string.Empty;
		if(_vipGiftId != null && _vipGiftId.Count > 0)
		{
			_vipGiftId.Sort();
			for (int i = 0;i < _vipGiftId.Count;i++)
			{
				ss += _vipGiftId[i].ToString();
				if (i < _vipGiftId.Count - 1)
				{
					ss += "|";
				}
			}
		}
		UpdateData(EBaseInfoDBKey.EBaseInfoDBKey_VipGiftId.ToString(), ss);
	}
	#endregion

    #region DB实现
    /// <summary>
    /// Reads every persisted field from its key, parses the two id-list strings through their
    /// loaders, and turns the bool texts into bools. It ends by pushing the stored operation mode
    /// to PlayerPrefs. Returns true in every case.
    /// </summary>
    override public bool InitDBData()
    {
		_playerId = GetDataUL(EBaseInfoDBKey.EBaseInfoDBKey_PlayerUniqueID.ToString());
		_playerName = GetDataS(EBaseInfoDBKey.EBaseInfoDBKey_PlayerName.ToString());
		_playerSex = GetDataI(EBaseInfoDBKey.EBaseInfoDBKey_PlayerSex.ToString());
        _curHead = GetDataS(EBaseInfoDBKey.EBaseInfoDBKey_Head.ToString());
        _curFrame = GetDataS(EBaseInfoDBKey.EBaseInfoDBKey_HeadFrame.ToString());
        _vipLevel = GetDataI(EBaseInfoDBKey.EBaseInfoDBKey_VipLevel.ToString());
        _PlayerGrade = GetDataI(EBaseInfoDBKey.EBaseInfoDBKey_PlayerGrade.ToString());
        _CurrentCarUniqueID = GetDataUL(EBaseInfoDBKey.EBaseInfoDBKey_CurrentCarUniqueID.ToString());
        _AllStartNum = GetDataI(EBaseInfoDBKey.EBaseInfoDBKey_AllStartNum.ToString());
        _iPlayerEXP = GetDataI(EBaseInfoDBKey.EBaseInfoDBKey_PlayerEXP.ToString());
        _iPVPSuccessCount = GetDataI(EBaseInfoDBKey.EBaseInfoDBKey_PVPSuccessCount.ToString());
        _uRecoverGasBeginTime = GetDataUI(EBaseInfoDBKey.EBaseInfoDBKey_RecoverGasBeginTime.ToString());
        _uRecoverTicketBeginTime = GetDataUI(EBaseInfoDBKey.EBaseInfoDBKey_RecoverTicketBeginTime.ToString());
        _iAllChongZhiValue = GetDataF(EBaseInfoDBKey.EBaseInfoDBKey_AllChongZhiValue.ToString());
        _iFirstChongZhi = GetDataI(EBaseInfoDBKey.EBaseInfoDBKey_FirstChongZhi.ToString());
        _iBuyGasCount = GetDataI(EBaseInfoDBKey.EBaseInfoDBKey_BuyGasCount.ToString());
        _iBuyGameCoinCount = GetDataI(EBaseInfoDBKey.EBaseInfoDBKey_BuyGameCoinCount.ToString());
        _iNotSayTimes = GetDataI(EBaseInfoDBKey.NotSayTimes.ToString());
        _iBuyTicketCount = GetDataI(EBaseInfoDBKey.EBaseInfoDBKey_BuyTicketCount.ToString());
        _eGuideType = (ESelectGuideType)GetDataI(EBaseInfoDBKey.GuideType.ToString());
        _iGuideNo = GetDataI(EBaseInfoDBKey.EBaseInfoDBKey_GuideNo.ToString());
        _iMonthCardTime = GetDataI(EBaseInfoDBKey.EBaseInfoDBKey_MonthCardTime.ToString());
		// The diamond bag ids live under the DiamondCardIsFirst key, which is the same key
		// SavaDiamindBagData writes.
		string strBag = GetDataS(EBaseInfoDBKey.EBaseInfoDBKey_DiamondCardIsFirst.ToString());
		LoadDiamondBagData(strBag);
        _iModifyNameTimes = GetDataI(EBaseInfoDBKey.EBaseInfoDBKey_ModifyNameTimes.ToString());
		string str = GetDataS(EBaseInfoDBKey.EBaseInfoDBKey_VipGiftId.ToString());
		LoadVipGiftId(str);
        // The bool fields are stored as text, so they are read with GetDataS and then parsed.
        isNewPlayer = Utils.ToBoolean(GetDataS(EBaseInfoDBKey.isNewPlayer.ToString()));
        isFirstPay = Utils.ToBoolean(GetDataS(EBaseInfoDBKey.isFirstPay.ToString()));
        isHuiGuiActivity = Utils.ToBoolean(GetDataS(EBaseInfoDBKey.isHuiGuiActivity.ToString()));
        quickRatio = GetDataF(EBaseInfoDBKey.QuickRatio.ToString());
        iPVPGetFirst = GetDataI(EBaseInfoDBKey.PVPGetFirst.ToString());
        TomorrowActivity = Utils.ToBoolean(GetDataS(EBaseInfoDBKey.TomorrowActivity.ToString()));
		lastLoginTime = GetDataI(EBaseInfoDBKey.lastLoginTime.ToString());
		CupMatchNum = GetDataI(EBaseInfoDBKey.CupMatchNum.ToString());
        pvpCount = GetDataI(EBaseInfoDBKey.eAttribute_PvpCount.ToString());
		ChatState = GetDataI(EBaseInfoDBKey.SayMsg.ToString());
		ChatStateTips = GetDataS(EBaseInfoDBKey.SayMsgInfo.ToString());
		RankLevelId = GetDataI(EBaseInfoDBKey.RankLevelId.ToString());
        RechargeNum = GetDataF(EBaseInfoDBKey.RechargeNum.ToString());
        RechargeNumToday = GetDataF(EBaseInfoDBKey.RechargeNumToday.ToString());
        InitPlayerOperateMode();
        return true;
    }

    /// <summary>
    /// Writes back each key that InitDBData reads, except OperationMode. It passes the bools as
    /// ToString text and goes through the list savers, which sort both id lists in place as a side
    /// effect. Returns true in every case.
    /// </summary>
    override public bool InjectDBData()
    {
        UpdateData(EBaseInfoDBKey.EBaseInfoDBKey_PlayerUniqueID.ToString(), _playerId);
        UpdateData(EBaseInfoDBKey.EBaseInfoDBKey_PlayerName.ToString(), _playerName);
        UpdateData(EBaseInfoDBKey.EBaseInfoDBKey_PlayerSex.ToString(), _playerSex);
        UpdateData(EBaseInfoDBKey.EBaseInfoDBKey_Head.ToString(), _curHead);
        UpdateData(EBaseInfoDBKey.EBaseInfoDBKey_HeadFrame.ToString(), _curFrame);
        UpdateData(EBaseInfoDBKey.EBaseInfoDBKey_VipLevel.ToString(), _vipLevel);
        UpdateData(EBaseInfoDBKey.EBaseInfoDBKey_PlayerGrade.ToString(), _PlayerGrade);
        UpdateData(EBaseInfoDBKey.EBaseInfoDBKey_CurrentCarUniqueID.ToString(), _CurrentCarUniqueID);
        UpdateData(EBaseInfoDBKey.EBaseInfoDBKey_AllStartNum.ToString(), _AllStartNum);
        UpdateData(EBaseInfoDBKey.EBaseInfoDBKey_PlayerEXP.ToString(), _iPlayerEXP);
        UpdateData(EBaseInfoDBKey.EBaseInfoDBKey_PVPSuccessCount.ToString(), _iPVPSuccessCount);
        UpdateData(EBaseInfoDBKey.EBaseInfoDBKey_RecoverGasBeginTime.ToString(), _uRecoverGasBeginTime);
        UpdateData(EBaseInfoDBKey.EBaseInfoDBKey_RecoverTicketBeginTime.ToString(), _uRecoverTicketBeginTime);
        UpdateData(EBaseInfoDBKey.EBaseInfoDBKey_AllChongZhiValue.ToString(), _iAllChongZhiValue);
        UpdateData(EBaseInfoDBKey.EBaseInfoDBKey_FirstChongZhi.ToString(), _iFirstChongZhi);
        UpdateData(EBaseInfoDBKey.EBaseInfoDBKey_BuyGasCount.ToString(), _iBuyGasCount);
        UpdateData(EBaseInfoDBKey.EBaseInfoDBKey_BuyGameCoinCount.ToString(), _iBuyGameCoinCount);
        UpdateData(EBaseInfoDBKey.NotSayTimes.ToString(), _iNotSayTimes);
        UpdateData(EBaseInfoDBKey.EBaseInfoDBKey_BuyTicketCount.ToString(), _iBuyTicketCount);
        UpdateData(EBaseInfoDBKey.GuideType.ToString(), (int)_eGuideType);
        UpdateData(EBaseInfoDBKey.EBaseInfoDBKey_GuideNo.ToString(), _iGuideNo);
        UpdateData(EBaseInfoDBKey.EBaseInfoDBKey_MonthCardTime.ToString(), _iMonthCardTime);
		SavaDiamindBagData();
        UpdateData(EBaseInfoDBKey.EBaseInfoDBKey_ModifyNameTimes.ToString(), _iModifyNameTimes);
		SaveVipGiftData();
        UpdateData(EBaseInfoDBKey.isNewPlayer.ToString(), isNewPlayer.ToString());
        UpdateData(EBaseInfoDBKey.isFirstPay.ToString(), isFirstPay.ToString());
        UpdateData(EBaseInfoDBKey.isHuiGuiActivity.ToString(), isHuiGuiActivity.ToString());
        UpdateData(EBaseInfoDBKey.QuickRatio.ToString(), quickRatio);
        UpdateData(EBaseInfoDBKey.PVPGetFirst.ToString(), iPVPGetFirst);
        UpdateData(EBaseInfoDBKey.TomorrowActivity.ToString(), TomorrowActivity.ToString());
		UpdateData(EBaseInfoDBKey.lastLoginTime.ToString(),lastLoginTime);
		UpdateData(EBaseInfoDBKey.CupMatchNum.ToString(),CupMatchNum);
        UpdateData(EBaseInfoDBKey.eAttribute_PvpCount.ToString(), pvpCount);
		UpdateData(EBaseInfoDBKey.SayMsg.ToString(),ChatState);
		UpdateData(EBaseInfoDBKey.SayMsgInfo.ToString(),ChatStateTips);
		UpdateData(EBaseInfoDBKey.RankLevelId.ToString(),RankLevelId);
        UpdateData(EBaseInfoDBKey.RechargeNum.ToString(), RechargeNum);
        UpdateData(EBaseInfoDBKey.RechargeNumToday.ToString(), RechargeNumToday);
        return true;
    }

    //唯一回调方法
    override public EModuleDB_Type GetDBType()
    {
		// Names the module this object is stored under.
		return EModuleDB_Type.PlayerAttribute;
		
    }
    #endregion

    #region 玩家基础信息 的set方法

    /// <summary>
    /// Casts m_attrIdx to EPlayerAttributeIndex. Each case takes the value member that matches the
    /// field's type (_ival, _uval, _uLval, _fval) or m_strValue, then writes its key. An unknown
    /// index changes nothing, yet SaveData still runs once after the switch, and the method returns
    /// true.
    /// </summary>
    public bool SetPlayBaseInfoByIndex(stAttrStruct stInfo)
    {
        EPlayerAttributeIndex key = (EPlayerAttributeIndex)stInfo.m_attrIdx;
        switch (key)
        {
            case EPlayerAttributeIndex.eAttribute_PlayerUniqueID:
                _playerId = stInfo.m_RealValue._uLval;
                UpdateData(EBaseInfoDBKey.EBaseInfoDBKey_PlayerUniqueID.ToString(), _playerId);
                break;
            case EPlayerAttributeIndex.eAttribute_NiceName:
                _playerName = stInfo.m_strValue;
                UpdateData(EBaseInfoDBKey.EBaseInfoDBKey_PlayerName.ToString(), _playerName);
                break;
            case EPlayerAttributeIndex.eAttribute_Sex:
                _playerSex = stInfo.m_RealValue._ival;
                UpdateData(EBaseInfoDBKey.EBaseInfoDBKey_PlayerSex.ToString(), _playerSex);
                break;
            case EPlayerAttributeIndex.eAttribute_Head:
                _curHead = stInfo.m_strValue;
                UpdateData(EBaseInfoDBKey.EBaseInfoDBKey_Head.ToString(), _curHead);
                break;
            case EPlayerAttributeIndex.eAttribute_VipLevel:
                _vipLevel = stInfo.m_RealValue._ival;
                UpdateData(EBaseInfoDBKey.EBaseInfoDBKey_VipLevel.ToString(), _vipLevel);
                break;
            case EPlayerAttributeIndex.eAttribute_Grade:
                //收到的等级应该比目前的高或者相同
                if (stInfo.m_RealValue._ival < _PlayerGrade)
                {
                    CAppLogPrint.ErrorFormat("严重bug:收到的服务端等级比客户端低  " + stInfo.m_RealValue._ival + "  " + _PlayerGrade);
                }
			    _PlayerGrade = stInfo.m_RealValue._ival;
                UpdateData(EBaseInfoDBKey.EBaseInfoDBKey_PlayerGrade.ToString(), _PlayerGrade);
                break;
            case EPlayerAttributeIndex.eAttribute_CurrentExp:
                _iPlayerEXP = stInfo.m_RealValue._ival;
                UpdateData(EBaseInfoDBKey.EBaseInfoDBKey_PlayerEXP.ToString(), _iPlayerEXP);
                break;
            case EPlayerAttributeIndex.eAttribute_StartNum:
                _AllStartNum = stInfo.m_RealValue._ival;
                UpdateData(EBaseInfoDBKey.EBaseInfoDBKey_AllStartNum.ToString(), _AllStartNum);
                break;
            case EPlayerAttributeIndex.eAttribute_CurrentCarId:
                _CurrentCarUniqueID = stInfo.m_RealValue._uLval;
                UpdateData(EBaseInfoDBKey.EBaseInfoDBKey_CurrentCarUniqueID.ToString(), _CurrentCarUniqueID);
                break;
            case EPlayerAttributeIndex.eAttribute_RecoverGasBeginTime:
                _uRecoverGasBeginTime = stInfo.m_RealValue._uval;
                UpdateData(EBaseInfoDBKey.EBaseInfoDBKey_RecoverGasBeginTime.ToString(), _uRecoverGasBeginTime);
                break;
            case EPlayerAttributeIndex.eAttribute_RecoverTicketBeginTime:
                _uRecoverTicketBeginTime = stInfo.m_RealValue._uval;
                UpdateData(EBaseInfoDBKey.EBaseInfoDBKey_RecoverTicketBeginTime.ToString(), _uRecoverTicketBeginTime);
                break;
            case EPlayerAttributeIndex.eAttribute_AllChongZhiValue:
                _iAllChongZhiValue = stInfo.m_RealValue._fval;
                UpdateData(EBaseInfoDBKey.EBaseInfoDBKey_AllChongZhiValue.ToString(), _iAllChongZhiValue);
                break;
            case EPlayerAttributeIndex.eAttribute_FirstChongZhi:
                _iFirstChongZhi = stInfo.m_RealValue._ival;
                UpdateData(EBaseInfoDBKey.EBaseInfoDBKey_FirstChongZhi.ToString(), _iFirstChongZhi);
                break;
            case EPlayerAttributeIndex.eAttribute_BuyGasCount:
                _iBuyGasCount = stInfo.m_RealValue._ival;
                UpdateData(EBaseInfoDBKey.EBaseInfoDBKey_BuyGasCount.ToString(), _iBuyGasCount);
                break;
            case EPlayerAttributeIndex.eAttribute_BuyGameCoinCount:
                _iBuyGameCoinCount = stInfo.m_RealValue._ival;
                UpdateData(EBaseInfoDBKey.EBaseInfoDBKey_BuyGameCoinCount.ToString(), _iBuyGameCoinCount);
                break;
            case EPlayerAttributeIndex.eAttribute_PVPSuccessCount:
                break;
            case EPlayerAttributeIndex.eAttribute_GuideType:
                _eGuideType = (ESelectGuideType)stInfo.m_RealValue._ival;
                UpdateData(EBaseInfoDBKey.GuideType.ToString(), (int)_eGuideType);
                break;
            case EPlayerAttributeIndex.eAttribute_GuideNo:
                // With the guide switched off, the stored number becomes -1 whatever value
                // arrives.
                if (ConfigData.bGuideOpen)
                {
                    // Keeps the current number without writing anything when all of these hold: it
                    // is below -1, the incoming value is positive, and the guide table maps the
                    // incoming value to the current number. The break leaves the switch, so
                    // SaveData still runs.
                    if (_iGuideNo < -1 && stInfo.m_RealValue._ival > 0 && _iGuideNo == TableInit.Guide.GetBigGroupByGroupId(stInfo.m_RealValue._ival))
                    {
                        break;
                    }
                    // A new player takes the incoming number as is. Any other player gets an
                    // incoming 23000 stored as 230000 and 7000 stored as 70000; all other values
                    // pass through unchanged.
                    if (GuideStatic.IsNewPlayer())
                    {   //设置玩家的引导号，新建账号马上拿到
                        _iGuideNo = stInfo.m_RealValue._ival;
                    }
                    else
                    {       //梦想购买3挡帐号
                        if (stInfo.m_RealValue._ival == 23000)
                        {
                            _iGuideNo = 230000;
                        }    //评星帐号
                        else if (stInfo.m_RealValue._ival == 7000)
                        {
                            _iGuideNo = 70000;
                        }
                        else
                        {
                            _iGuideNo = stInfo.m_RealValue._ival;
                        }
                        CAppLogPrint.testGuideLog("老手引导，开启的引导id是---{0}", _iGuideNo);
                    }
                }
                else
                {
                    _iGuideNo = -1;
                }
                UpdateData(EBaseInfoDBKey.EBaseInfoDBKey_GuideNo.ToString(), _iGuideNo);

                break;
            case EPlayerAttributeIndex.eAttribute_monthCardTime:
                _iMonthCardTime = stInfo.m_RealValue._ival;
                UpdateData(EBaseInfoDBKey.EBaseInfoDBKey_MonthCardTime.ToString(), _iMonthCardTime);
                // After the write, it posts EventType_MonthCard carrying the month card id from
                // the Recharge table.
                EventManager.PostEvent(eEventDefine.EventType_MonthCard, new TaskItemParam { iAddParam = TableInit.Recharge.GetMonthCardId() });
                break;
            case EPlayerAttributeIndex.eAttribute_VipGift:
                // Parses the string into _vipGiftId but writes the received string to the key
                // unsorted. An empty or "0" value leaves the list unchanged while the key still
                // takes the new text.
                string strTemp = stInfo.m_strValue;
                LoadVipGiftId(strTemp);
                UpdateData(EBaseInfoDBKey.EBaseInfoDBKey_VipGiftId.ToString(), strTemp);
                break;
            case EPlayerAttributeIndex.eAttribute_ModifyNameTimes:
                _iModifyNameTimes = stInfo.m_RealValue._ival;
                UpdateData(EBaseInfoDBKey.EBaseInfoDBKey_ModifyNameTimes.ToString(), _iModifyNameTimes);
                break;
            case EPlayerAttributeIndex.eAttribute_MainPVPGetFirst:
                iPVPGetFirst = stInfo.m_RealValue._ival;
                UpdateData(EBaseInfoDBKey.PVPGetFirst.ToString(), iPVPGetFirst);
                break;
            case EPlayerAttributeIndex.NotSayTimes:
			    _iNotSayTimes = stInfo.m_RealValue._ival;
			    UpdateData(EBaseInfoDBKey.NotSayTimes.ToString(),_iNotSayTimes);
                break;
            case EPlayerAttributeIndex.isNewPlayer:
                // The int is turned into its decimal text before Utils.ToBoolean and stored back
                // as "True" or "False". The same applies to the isFirstPay, isHuiGuiAcuity and
                // TomorrowActivity cases.
                isNewPlayer = Utils.ToBoolean(stInfo.m_RealValue._ival.ToString());
                UpdateData(EBaseInfoDBKey.isNewPlayer.ToString(), isNewPlayer.ToString());
                break;
            case EPlayerAttributeIndex.isFirstPay:
                isFirstPay = Utils.ToBoolean(stInfo.m_RealValue._ival.ToString());
                UpdateData(EBaseInfoDBKey.isFirstPay.ToString(), isFirstPay.ToString());
                break;
            case EPlayerAttributeIndex.isHuiGuiAcuity:
                isHuiGuiActivity = Utils.ToBoolean(stInfo.m_RealValue._ival.ToString());
                UpdateData(EBaseInfoDBKey.isHuiGuiActivity.ToString(), isHuiGuiActivity.ToString());
                break;
            case EPlayerAttributeIndex.QuickRatio:
                quickRatio = stInfo.m_RealValue._fval;
                UpdateData(EBaseInfoDBKey.QuickRatio.ToString(), quickRatio);
                break;
            case EPlayerAttributeIndex.PVPGetFirst:
                iPVPGetFirst = stInfo.m_RealValue._ival;
                UpdateData(EBaseInfoDBKey.PVPGetFirst.ToString(), iPVPGetFirst);
                break;
            case EPlayerAttributeIndex.TomorrowActivity:
                TomorrowActivity = Utils.ToBoolean(stInfo.m_RealValue._ival.ToString());
                UpdateData(EBaseInfoDBKey.TomorrowActivity.ToString(), TomorrowActivity.ToString());
                break;
			case EPlayerAttributeIndex.CupMatchNum:
				CupMatchNum = stInfo.m_RealValue._ival;
				UpdateData(EBaseInfoDBKey.CupMatchNum.ToString(), CupMatchNum);
				break;
            case EPlayerAttributeIndex.eAttribute_PvpCount:
                pvpCount = stInfo.m_RealValue._ival;
                UpdateData(EBaseInfoDBKey.eAttribute_PvpCount.ToString(), pvpCount);
                break;
			case EPlayerAttributeIndex.RankLevelId:
				RankLevelId = stInfo.m_RealValue._ival;
				UpdateData(EBaseInfoDBKey.RankLevelId.ToString(),RankLevelId);
                break;
            case EPlayerAttributeIndex.RechargeNum:
                RechargeNum = stInfo.m_RealValue._fval;
                UpdateData(EBaseInfoDBKey.RechargeNum.ToString(), RechargeNum);
                break;
			case EPlayerAttributeIndex.EBaseInfoDBKey_DiamondCardIsFirst:
				// Reloading clears the list before parsing, and the save that follows stores it
				// sorted under the DiamondCardIsFirst key.
				LoadDiamondBagData(stInfo.m_strValue);
				SavaDiamindBagData();
				break;
            case EPlayerAttributeIndex.RechargeNumToday:
                RechargeNumToday = stInfo.m_RealValue._fval;
                UpdateData(EBaseInfoDBKey.RechargeNumToday.ToString(), RechargeNumToday);
                break;
            default:
                break;
        }
        // Runs once per call, after any case or none.
        SaveData();
        return true;
    }

    #endregion
}
#endregion


#region 玩家消耗消息
/// <summary>
/// FIFO queue of notice texts shown one at a time on a UIViewTopPack. AddUICall attaches the view
/// and arms the flow. UpdateMin, called on a regular tick, shows the head notice once any countdown
/// has run out. OnTweenAnimFinish starts the gap countdown between notices, and RemoveUICall
/// detaches the view and resets the state.
/// </summary>
public class PlayerNotices
{
    public class NoticeInfo
    {
        /// <summary>
        /// Set to 10 by AddNotice.
        /// </summary>
        public int iTimes;
        public string sContent;
    }

    List<NoticeInfo> _listNotice = new List<NoticeInfo>();
    UIViewTopPack _topPack;
    /// <summary>
    /// UpdateMin does nothing while this is false. AddUICall sets it to true, and RemoveUICall and
    /// the show step in UpdateMin set it to false.
    /// </summary>
    bool _bAnimState;
    /// <summary>
    /// Of the shown methods, only AddNotice reads this value.
    /// </summary>
    int _iState;//0 空闲 1播放 2间隔 3改变中
    /// <summary>
    /// Number of UpdateMin calls still to skip, loaded by OnTweenAnimFinish.
    /// </summary>
    int _iTimer;

    /// <summary>
    /// Appends to the tail. If the view is armed and in state 1, the new notice moves the state to
    /// 3.
    /// </summary>
    public void AddNotice(string msg)
    {
        NoticeInfo info = new NoticeInfo();
        info.iTimes = 10;
        info.sContent = msg;
        _listNotice.Add(info);
        if (_bAnimState && _iState == 1)
        {
            _iState = 3;
        }
    }

    /// <summary>
    /// Takes the oldest notice off the head, or returns string.Empty when the queue is empty.
    /// </summary>
    public string GetNotice()
    {
        if (_listNotice.Count <= 0)
        {
            return string.Empty;
        }
        NoticeInfo info = _listNotice[0];
        _listNotice.RemoveAt(0);
        return info.sContent;
    }

    /// <summary>
    /// Attaching the view arms the flow, so the next UpdateMin with the timer at zero and a notice
    /// queued shows it.
    /// </summary>
    public void AddUICall(UIViewTopPack topPack)
    {
        _topPack = topPack;
        _bAnimState = true;
        _iState = 3;
    }

    /// <summary>
    /// Drops the view reference and returns to state 0, after which UpdateMin does nothing.
    /// </summary>
    public void RemoveUICall()
    {
        _topPack = null;
        _bAnimState = false;
        _iState = 0;
    }

    /// <summary>
    /// Loads the gap length from the InGame_Notice_JianGeTime constant. With a constant of 3, three
    /// UpdateMin calls count the timer down 3, 2, 1 to 0, and the fourth call may show the next
    /// notice.
    /// </summary>
    public void OnTweenAnimFinish()
    {
        _iState = 2;
        _iTimer = TableInit.ConstantData.GetIntConstantById(EConstant_ID.InGame_Notice_JianGeTime);
    }

    /// <summary>
    /// Checks the steps in order: the armed flag, then the countdown, then the queue. A notice is
    /// shown only when the flag is set, the timer is zero and at least one notice is waiting.
    /// </summary>
    public void UpdateMin()
    {
        if (!_bAnimState)
        {
            return;
        }
        if (_iTimer > 0)
        {
            _iTimer--;
            return;
        }
        // With nothing queued, it stays armed in state 1, so a later AddNotice switches the state
        // to 3.
        if (_listNotice.Count <= 0)
        {
            _iState = 1;
            return;
        }
        // The flag is cleared before showing, so no further notice is shown until the flag is set
        // again.
        _iState = 3;
        _bAnimState = false;
        // GetNotice removes the head of the list and returns it, so the next pass shows the
        // following notice.
        _topPack.ShowNotice(GetNotice());
    }
    
}
#endregion
