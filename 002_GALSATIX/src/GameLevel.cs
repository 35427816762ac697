/*
 * Holds the saved progress of one level: stars, best times, entry counts, status and dialogue
 * flags. It is loaded from the database through DBObject and joined with that level's table rows.
 * LoadFromDB or CrateNewLevel must run first because they set the table data that later checks
 * read. After a race, UpdateLevelInfo takes the server result, merges stars, unlocks later levels,
 * posts events and saves. Each stored field has a key in EDBKey_GameLevel; InitDBData reads the
 * keys and InjectDBData writes them.
 */
using System.Collections.Generic;


/// <summary>
/// 玩家的关卡数据
/// </summary>
public class GameLevel : DBObject
{
    public Table_LevelData _tableLevelData { get; private set; }
    public Table_LevelRewardData _tableLevelReward { get; private set; }
	public Table_PvpSceneParam sceneParam { get; private set;}

    /// <summary> 关卡ID</summary>
    public int _iLevelTableId { get; private set; }
    /// <summary> 通关星数 </summary>
    public int _iCurStarNum { get; private set; }
    /// <summary> 最高车速 </summary>
    public float _fMaxSpeed { get; private set; }
    /// <summary> 最好一圈时间(s) </summary>
    public float _fSingleWrapTime { get; private set; }
    /// <summary> 通关总用时(s) </summary>
    public float _fAllWrapTime { get; private set; }
    /// <summary> 通关时使用的载具ID </summary>
    public ulong _ulBestLapUseCarID { get; private set; }
    /// <summary> 进入次数 </summary>
    public int _iEnterTimes { get; private set; }
    /// <summary> 上次进入关卡时间 </summary>
    public uint _uiLastTime { get; private set; }
    /// <summary> 关卡状态 </summary>
    public ENUM_LevelStatus _eLevelStatus { get; private set; }
    /// <summary> 前置对话 </summary>
    public bool _bTalkPrev { get; private set; }
    /// <summary> 后置对话 </summary>
    public bool _bTalkNext { get; private set; }
    /// <summary> 比赛中前置对话 </summary>
    public bool _bInGameTalkPrev { get; private set; }
    /// <summary> 比赛中后置对话 </summary>
    public bool _bInGameTalkNext { get; private set; }
    /// <summary> 上次刷新关卡次数 </summary>
    public int _iLastResetTime { get; private set; }
    /// <summary> 刷新关卡次数 </summary>
    public int _iResetTimes { get; private set; }
    /// <summary> 是否通关 </summary>
    public bool _bSuccess { get; private set; }
    /// <summary> 是否首次通关 </summary>
    public bool isFirstFinish { get; private set; }

    /// <summary> 领取过首通奖励</summary>
    public bool isRewarded { get; private set; }
    /// <summary>
    /// Three flags, one per star condition, holding 1 for earned and 0 for not; the saved text form
    /// is "a|b|c".
    /// </summary>
    public List<int> listStar { get; private set; }

    private LevelManagerModel levelModel;
    private InGamingControl inControl;
    private PlayerAttriModel playerModel;

    public GameLevel()
    {
        levelModel = ModelManager.GetModel<LevelManagerModel>();
        inControl = ControlManager.GetControl<InGamingControl>();
        playerModel = ModelManager.GetModel<PlayerAttriModel>();
        // Starts with three empty stars so listStar is never null before data is loaded.
        listStar = new List<int> { 0, 0, 0 };
    }

    /// <summary> 获取表类型 </summary>
    public override EModuleDB_Type GetDBType()
    {
        return EModuleDB_Type.InstanceDB;
    }

    /// <summary> 初始化数据库数据 </summary>
    public override bool InitDBData()
    {
        // Booleans are stored as 1/0 ints, the dialogue flags as one dash-separated string, and
        // the stars as pipe-separated text.
        _iCurStarNum = GetDataI(EDBKey_GameLevel.Level_GetStarNum.ToString());
        _fMaxSpeed = GetDataF(EDBKey_GameLevel.Level_MaxSpeed.ToString());
        _fSingleWrapTime = GetDataF(EDBKey_GameLevel.Level_SingleWrapTime.ToString());
        _fAllWrapTime = GetDataF(EDBKey_GameLevel.Level_AllWrapTime.ToString());
        _ulBestLapUseCarID = GetDataUL(EDBKey_GameLevel.Level_BestLapUseCarID.ToString());
        _iEnterTimes = GetDataI(EDBKey_GameLevel.Level_EnterTimes.ToString());
        _uiLastTime = GetDataUI(EDBKey_GameLevel.Level_LastTime.ToString());
        _eLevelStatus = (ENUM_LevelStatus)GetDataI(EDBKey_GameLevel.Level_Status.ToString());
        ResolverTalk(GetDataS(EDBKey_GameLevel.Level_Talk.ToString()));
        _iLastResetTime = GetDataI(EDBKey_GameLevel.LastResetTime.ToString());
        _iResetTimes = GetDataI(EDBKey_GameLevel.ResetTimes.ToString());

		_bSuccess = GetDataI(EDBKey_GameLevel.bSuccess.ToString())==1?true:false;
        isRewarded = Utils.ToBoolean(GetDataS(EDBKey_GameLevel.isRewarded.ToString()));
        listStar = Utils.ToList<int>(GetDataS(EDBKey_GameLevel.newStar.ToString()),'|');
        // When the saved star text has fewer than three entries, three are appended with the first
        // _iCurStarNum set. Example: 2 stars and an empty list give [1,1,0]. With zero stars the
        // list is reset to [0,0,0].
        if (_iCurStarNum > 0)
        {
            if (null == listStar)
                listStar = new List<int>();
            if (listStar.Count<3)
            {
                for (int i = 0; i < 3; ++i )
                {
                    if (i < _iCurStarNum)
                    {
                        listStar.Add(1);
                    }
                    else
                    {
                        listStar.Add(0);
                    }
                }
            }
        }
        else
            listStar = new List<int> {0,0,0 };

        // A level with at least one star is never left UnOpen, whatever status was saved.
        if (_iCurStarNum > 0 && _eLevelStatus == ENUM_LevelStatus.UnOpen)
            _eLevelStatus = ENUM_LevelStatus.Open;

        return true;
    }

    /// <summary> 注入需要存到数据库的数据 </summary>
    public override bool InjectDBData()
    {
        // The creation time is rewritten with the current network time each time this runs.
        UpdateData(EDBKey_GameLevel.Level_CreateTime.ToString(), NetTime.uNetTime);
        UpdateData(EDBKey_GameLevel.Level_GetStarNum.ToString(), _iCurStarNum);
        UpdateData(EDBKey_GameLevel.Level_MaxSpeed.ToString(), _fMaxSpeed);
        UpdateData(EDBKey_GameLevel.Level_SingleWrapTime.ToString(), _fSingleWrapTime);
        UpdateData(EDBKey_GameLevel.Level_AllWrapTime.ToString(), _fAllWrapTime);
        UpdateData(EDBKey_GameLevel.Level_BestLapUseCarID.ToString(), _ulBestLapUseCarID);
        UpdateData(EDBKey_GameLevel.Level_EnterTimes.ToString(), _iEnterTimes);
        UpdateData(EDBKey_GameLevel.Level_LastTime.ToString(), _uiLastTime);
        UpdateData(EDBKey_GameLevel.Level_Status.ToString(), (int)_eLevelStatus);
		UpdateData(EDBKey_GameLevel.bSuccess.ToString(), _bSuccess?1:0);
        UpdateData(EDBKey_GameLevel.LastResetTime.ToString(), _iLastResetTime);
        UpdateData(EDBKey_GameLevel.ResetTimes.ToString(), _iResetTimes);
        UpdateData(EDBKey_GameLevel.isRewarded.ToString(), isRewarded?1:0);
        // Also pads listStar to three entries before writing it.
        SaveNewStar();
        return true;
    }

    /// <summary> 检测是否全星通关 </summary>
    public bool CheckIsFullStar()
    {
        // A level whose table sets no stars can never count as full-star.
        if (_tableLevelData._iStarNum <= 0)
            return false;
        if (_iCurStarNum >= _tableLevelData._iStarNum)
            return true;
        return false;
    }

    /// <summary> 检测是否还能进入关卡 </summary>
    public bool CheckIsCanEnter()
    {
        // Entry is refused once the count reaches the table limit; a limit of 0 blocks entry at
        // all times.
        if (_iEnterTimes >= _tableLevelData._iEnterCountLimit)
            return false;
        return true;
    }

    ///<summary> 从数据库加载关卡信息 </summary>
    public bool LoadFromDB(ulong Id)
    {
        // The table rows are looked up before the DB load, so a missing table id fails before any
        // stored data is read.
        _iLevelTableId = (int)Id;
        _tableLevelData = TableInit.LevelData[_iLevelTableId];
        _tableLevelReward = TableInit.LevelRewardData[_tableLevelData._iRewardId];
		sceneParam = TableInit.pvpScene[_tableLevelData.roomScreen];

        if (!LoaderDBData(Id))
        {
            return false;
        }

        return true;
    }

    ///<summary> 根据关卡Id创建一个新的记录 </summary>
    public bool CrateNewLevel(int ilevelTableId)
    {
        // Sets the same table rows as LoadFromDB, so a new record can be used straight away.
        _iLevelTableId = ilevelTableId;
        _tableLevelData = TableInit.LevelData[ilevelTableId];
        _tableLevelReward = TableInit.LevelRewardData[_tableLevelData._iRewardId];
		sceneParam = TableInit.pvpScene[_tableLevelData.roomScreen];
        listStar = new List<int> { 0,0,0 };
        //关卡10010000是开启第一章节后自动解锁的，故不需要入库
        if (ilevelTableId == 10010000)
        {
            return true;
        }
        if (!CreateDBData((ulong)ilevelTableId))
        {
            // A failed insert is reported to the network log and the method returns false.
            CAppLogPrint.logicAnomalyToNet("创建的关卡数据失败:" + _iLevelTableId.ToString(), "GameLevel.CrateNewLevel");
            return false;
        }
        return true;
    }

    /// <summary> 获取关卡类型 </summary>
    public ELevelType GetLevelType()
    {
        // Max means there is no table data yet.
        if (_tableLevelData != null)
            return _tableLevelData._eLevelType;
        return ELevelType.Max;
    }

    /// <summary> 关卡通关更新数据 </summary>
    public void UpdateLevelInfo(ILevelResponse response)
    {
        // The server response replaces the stored records, not only improvements. The stars are
        // the exception: they are merged so earned stars stay.
        _fSingleWrapTime = response.fSingleWrapTime;
        _fAllWrapTime = response.fAllWrapTime;
        _ulBestLapUseCarID = response.ulBestLapUseCarID;
        _fMaxSpeed = response.fMaxSpeed;
        _bSuccess = response.isSuccess;
        isFirstFinish = response.isFirstFinish;
        _eLevelStatus = response.levelStatus;
        _uiLastTime = response.lastTime;
        _iEnterTimes = response.enterTimes;
        UpdateNewStar(response.listStar);
        CheckNewLevelOpen(response.isWin);
        // A key level posts its event whether or not the race was won; a boss level posts only on
        // a win.
        switch (GetLevelType())
        {
            case ELevelType.Level_Key:
                EventManager.PostEvent(eEventDefine.EventType_PassImportantLevel, null);
                break;
            case ELevelType.Level_Boss:
                if (response.isWin)
                    EventManager.PostEvent(eEventDefine.EventType_PassBossLevel, new TaskItemParam() {iAddParam = 1 });
                break;
        }
        // Every field goes back into the DB keys, and then the record is saved.
        InjectDBData();
        SaveData();
    }

    /// <summary> 设置对话前置已完成 </summary>
    public void SetTalkPrevFinish()
    {
        // Each dialogue setter returns early when its flag is already set, so the string is not
        // rewritten and the server is not sent it again.
        if (_bTalkPrev)
            return;
        _bTalkPrev = true;
        SaveTalk();
    }

    /// <summary> 设置对话后置已完成 </summary>
    public void SetTalkNextFinish()
    {
        if (_bTalkNext)
            return;
        _bTalkNext = true;
        SaveTalk();
        GlobalUI.CheckOpenBlackShopNotice();
    }

    /// <summary>设置比赛中对话前置已完成</summary>
    public void SetInGameTalkPrevFinish()
    {
        if (_bInGameTalkPrev)
            return;
        _bInGameTalkPrev = true;
        SaveTalk();
    }

    /// <summary> 设置比赛中对话后置已完成 </summary>
    public void SetInGameTalkNextFinish()
    {
        if (_bInGameTalkNext)
            return;
        _bInGameTalkNext = true;
        SaveTalk();
    }

    /// <summary> 设置进入关卡次数(刷新关卡使用) </summary>
    public void ResetEnterTimes(int resetTimes)
    {
        // Sets the refresh count, zeroes the entry count and saves both together.
        _iResetTimes = resetTimes;
        UpdateData(EDBKey_GameLevel.ResetTimes.ToString(), _iResetTimes);
        SetEnterTimes(0);
        SaveData();
    }

    /// <summary> 设置进入关卡时间 </summary>
    public void ResetEnterTime()
    {
        // Stores the current network date as the last entry time.
        SetEnterGameTime((uint)NetTime.GetNowDate());
    }

    /// <summary> 领取首通奖励 </summary>
    public void Recv_FirstReward()
    {
        isRewarded = true;
        // This path writes the bool's string form and asks the DB manager to write on its timer.
        UpdateData(EDBKey_GameLevel.isRewarded.ToString(), isRewarded.ToString());
        Singleton<DBManger>.Instance.TimingDB();
    }

    //更新本地的新的星星评价
    private void UpdateNewStar(List<int> list)
    {
        // Stars can only be switched on, never off. Example: [1,0,0] merged with [0,1,0] gives
        // [1,1,0] and a count of 2.
        for (int i= 0,count=list.Count; i < count; ++i)
        {
            if (list[i] > 0)
                listStar[i] = 1;
        }

        int starCount = 0;
        for (int i = 0, count = listStar.Count; i < count;++i )
        {
            if (listStar[i] > 0)
                ++starCount;
        }

        _iCurStarNum = starCount;

        SaveNewStar();
    }

    //检测新关卡开启
    private void CheckNewLevelOpen(bool bSuccess)
    {
        bool bOpenNewLevel = false;
        //胜利
        if (bSuccess)
        {
            // On a win, the levels this one unlocks are opened. A boss level not matched by
            // CheckIsAlamLevel marks its chapter finished, and chapter 3 also initialises the
            // AlamLevel record.
            bOpenNewLevel = levelModel.OpenLevel(_tableLevelData._listUnlockLevels);
			if (_tableLevelData._eLevelType == ELevelType.Level_Boss && !GlobalUI.CheckIsAlamLevel(_iLevelTableId))
			{
                int chapterId = TableInit.LevelData.GetChapterByLevelId(_iLevelTableId);
                LevelChapter chapter = levelModel.GetChapterInfo(chapterId, true);
                if (null != chapter)
                {
                    chapter.SetFinishChapter(true);

                    if (chapterId == 3)
                    {
                        levelModel.AlamLevel.FirstInitDB();
                    }
                }
			}
        }

        // The level model is told which levels were just opened, or that none were.
        if (bOpenNewLevel)
        {
            levelModel.SetOpenLevelData(true, _tableLevelData._listUnlockLevels);
        }
        else
        {
            levelModel.SetOpenLevelData(false, null);
        }
    }

    /// <summary> 设置进入关卡次数 </summary>
    public void SetEnterTimes(int times, bool bSave = true)
    {
        // With bSave true only the DB key is updated; nothing calls SaveData here.
        _iEnterTimes = times;
        if (bSave)
            UpdateData(EDBKey_GameLevel.Level_EnterTimes.ToString(), _iEnterTimes);
    }

    /// <summary> 设置上一次登录时间 </summary>
    void SetEnterGameTime(uint time)
    {
        _uiLastTime = time;
        UpdateData(EDBKey_GameLevel.Level_LastTime.ToString(), _uiLastTime);
    }

    /// <summary> 解析对话开关 </summary>
    void ResolverTalk(string talk)
    {
        // Expects "prev-next" or "prev-next-inprev-innext". An empty string clears only the first
        // two flags. A string with fewer than two parts leaves all four flags as they were.
        if (string.IsNullOrEmpty(talk))
        {
            _bTalkNext = false;
            _bTalkPrev = false;
        }
        else
        {
            string[] list = talk.Split('-');
            if (list.Length >= 2)
            {
                _bTalkPrev = Utils.ToBoolean(list[0]);
                _bTalkNext = Utils.ToBoolean(list[1]);
                if (list.Length >= 4)
                {
                    _bInGameTalkPrev = Utils.ToBoolean(list[2]);
                    _bInGameTalkNext = Utils.ToBoolean(list[3]);
                }
                else
                {
                    _bInGameTalkPrev = false;
                    _bInGameTalkNext = false;
                }
            }
        }
    }

    /// <summary> 保存对话开关 </summary>
    private void SaveTalk()
    {
        // Writes the four flags in the order ResolverTalk reads them, using bool.ToString, for
        // example "True-False-False-False". The string is sent to the server only on a strong
        // network.
        string talk = _bTalkPrev.ToString() + "-" + _bTalkNext.ToString()+"-"+_bInGameTalkPrev.ToString()+"-"+_bInGameTalkNext.ToString();
        UpdateData(EDBKey_GameLevel.Level_Talk.ToString(), talk);
        if(ConfigData.NetStatus==ENetStatus.StrongNetWorking)
            ControlManager.GetControl<LevelManagerControl>().SendLevelTalk(talk, _iLevelTableId);
    }

    /// <summary> 保存新的三颗星评价 </summary>
    private void SaveNewStar()
    {
        // A null or short list is replaced by [0,0,0] so the three fixed indices below always
        // exist.
        if (null == listStar || listStar.Count<3)
        {
            listStar = new List<int>();
            for (int i = 0; i < 3; ++i)
            {
                listStar.Add(0);
            }
        }
        // Example: [1,0,1] is stored as "1|0|1".
        string starText = string.Format("{0}|{1}|{2}", listStar[0], listStar[1], listStar[2]);
        UpdateData(EDBKey_GameLevel.newStar.ToString(), starText);
    }
}
