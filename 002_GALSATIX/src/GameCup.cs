/*
 * Tracks one cup event from its table row: the player's ranks, scores and reward status, the
 * fetched leaderboard, and a state derived from net time against the event's start and end dates.
 * Data comes from the local DB through InitDBData or from server messages through InitData_S,
 * Update_Attr and InitData_Rank. The DB and InitData_S paths finish in InitData, which recomputes
 * the player's reward row and the state. GetDateTime builds the countdown text and also moves the
 * state through the window after the end. IsShow and IsRefreshRank gate display and leaderboard
 * requests by table constants.
 */
using System;
using System.Collections.Generic;

public class GameCup : DBObject
{
    /// <summary>
    /// Seconds between leaderboard refreshes; the constructor replaces the 3 with the
    /// RankRefreshTime constant.
    /// </summary>
    private int RefreshTime = 3;
    public int tableId { get; private set; }
    public ECupState eCupState { get; private set; }
    public int JoinStatus;
    //本地排名
    public int localRank { get; private set; }
    //世界排名
    public int worldRank { get; private set; }
	// 世界第一
	public int cupRankFirst {get; private set; }	
    //历史最好分数
    public float historyBestScore { get; private set; }
    //今日最好分数
    public float todayBestScore{ get; private set; }
    //奖励状态
    public int rewardStatus { get; private set; }
    //杯赛数据
    public Table_Torphy torphyData { get; private set; }
    //我的排名
    public RankTorphyInfo myRank { get; private set; }
    //排行榜
    public List<RankTorphyInfo> listRank { get; private set; }
    //奖励配置
    public List<Table_TorphyReward> listReward { get; private set; }

    /// <summary>
    /// Net time of the last leaderboard load; 0 means it has never loaded.
    /// </summary>
    public uint lateRefreshTime;

    public PlayerAttriModel playerModel { get; private set; }

    /// <summary>
    /// Set to 300 seconds after the end date; until then an ended cup with a rank waits for
    /// results.
    /// </summary>
    private DateTime waitRankTime;
    /// <summary>
    /// showTime is how many seconds before the start the cup is shown; endLiveTime is how long it
    /// stays after the end.
    /// </summary>
    private int showTime;
    private int endLiveTime;

    public Table_TorphyReward myTorphyReward { get; private set; }

    /// <summary>
    /// Id and state pairs rebuilt from the last Update_Attr message.
    /// </summary>
    public List<IdAndStatus> listIds { get; private set; }
    private List<AddItemInfo> listFinishItem;
  
    /// <summary>
    /// 杯赛数据初始化
    /// 创建DB，调用InitData_S 后刷新
    /// </summary>
    public GameCup(Table_Torphy torphy)
    {
        torphyData = torphy;
        tableId = torphyData._iTableId;
        // InitData below recomputes this with zero ranks, so after the end the cup becomes
        // EndNoPlay, or Delete once endLiveTime has passed.
        eCupState = ECupState.Delete;
        listReward = TableInit.torphyReward[torphyData.torphyReward];
        myRank = new RankTorphyInfo();
        listRank = new List<RankTorphyInfo>();
        playerModel = ModelManager.GetModel<PlayerAttriModel>();
        waitRankTime = torphyData._sEndDate.AddSeconds(300);

        listIds = new List<IdAndStatus>();
        RefreshTime = TableInit.ConstantData.GetIntConstantById(EConstant_ID.RankRefreshTime);
        showTime = TableInit.ConstantData.GetIntConstantById(EConstant_ID.ShowTorphyTime);
        endLiveTime = TableInit.ConstantData.GetIntConstantById(EConstant_ID.CupEndRewardTime);  
        listFinishItem = new List<AddItemInfo>();
        InitData();
    }

    public override EModuleDB_Type GetDBType()
    {
        return EModuleDB_Type.CupMatch;
    }

    public override bool InitDBData()
    {
        rewardStatus = GetDataI("RewardStatus");
        JoinStatus = GetDataI("JoinStatus");
        localRank = GetDataI("CurRank");
        worldRank = GetDataI("BestRank");
		cupRankFirst = GetDataI("CupRankFirst");
        // Scores are stored as integers times 1000, so a stored 12345 becomes 12.345.
        historyBestScore = GetDataF("BestScore") / 1000;
        todayBestScore = GetDataF("TodayBestScore") / 1000;
        myRank.InitMySelf(worldRank);
        InitData();
        return true;
    }

    public override bool InjectDBData()
    {
        UpdateData("RewardStatus", rewardStatus);
        UpdateData("JoinStatus", JoinStatus);
        UpdateData("CurRank", localRank);
        UpdateData("BestRank", worldRank);
		UpdateData("CupRankFirst", cupRankFirst);
        // The cast drops anything beyond three decimals.
        UpdateData("BestScore", (int)(historyBestScore * 1000));
        UpdateData("TodayBestScore", (int)(todayBestScore * 1000));
        return true;
    }

    public bool LoadFromDB(ulong ids)
    {
        if (!LoaderDBData(ids))
        {
            return false;
        }
        return true;
    }



    public bool InitData_S(RecvMessage rmg)
    {
        if (rmg.ContainsKey("RewardStatus"))
        {
            rewardStatus = rmg.GetDataI("RewardStatus",rewardStatus);
        }
        // JoinStatus is read on every message and keeps its current value as the default.
        JoinStatus = rmg.GetDataI("JoinStatus",JoinStatus);
        if (rmg.ContainsKey("CurRank"))
        {
            localRank = rmg.GetDataI("CurRank",localRank);
        }
        
        if (rmg.ContainsKey("BestRank"))
        {
            worldRank = rmg.GetDataI("BestRank",worldRank);
        }
		
		if (rmg.ContainsKey("CupRankFirst"))
        {
            cupRankFirst = rmg.GetDataI("CupRankFirst",worldRank);
        }
        
        if (rmg.ContainsKey("BestScore"))
        {
            historyBestScore = rmg.GetDataF("BestScore") / 1000;
        }
        
        if (rmg.ContainsKey("TodayBestScore"))
        { 
            todayBestScore = rmg.GetDataF("TodayBestScore") / 1000;
        }
        // myRank is rebuilt from the local rank before the state is recomputed.
        myRank.InitMySelf(localRank);
        InitData();
        return true;
    }

    public bool IsShow()
    {
        DateTime tempTime = NetTime.GetCurTime();
        // Hidden more than showTime seconds before the start or more than endLiveTime seconds
        // after the end; with showTime 3600 and a start two hours away, it returns false.
        if (tempTime < torphyData._startDate)
        {
            if ((torphyData._startDate - tempTime).TotalSeconds > showTime)
            {
                return false;
            }

        }
        else if (tempTime > torphyData._sEndDate)
        {
            if ((tempTime - torphyData._sEndDate).TotalSeconds > endLiveTime)
            {
                return false;
            }
        }
        return true;
    }

    public void InitData_Rank(RecvMessage rmg)
    {
        // The refresh time is stamped before parsing, so a message without data still delays the
        // next refresh.
        lateRefreshTime = NetTime.uNetTime;
        var data = rmg.GetDataR("data");
        if (data != null)
        {
            listRank.Clear();
            RankTorphyInfo info = null;
            // Replaces the leaderboard; myRank changes only when the player's own id appears in
            // it.
            foreach (var item in data.GetDataO())
            {
                info = new RankTorphyInfo();
                info.InitData_S(item);
                if (info.ulPlayerId == playerModel.GetPlayerId())
                {
                    myRank = info;
                }
                listRank.Add(info);
            }
        }
    }

    /// <summary>
    /// Cost comes from the first pvp entry's consume row, tiered by CupMatchNum, and is 0 when a
    /// lookup is missing; with iTimes1 3, iTimes2 6 and count 5, the value comes from dicConsume2.
    /// </summary>
    public int GetConsume()
    {
        if (torphyData.listpvpId.Count <= 0)
        {
            return 0;
        }
        var summary = TableInit.pvpSummary[torphyData.listpvpId[0]];
        if (summary == null)
        {
            return 0;
        }
        var consume = TableInit.pveConsume[summary.iConsumeId];
        if (consume == null)
        {
            return 0;
        }
        int cupMatchNum = playerModel.m_baseInfo.CupMatchNum;
        if (cupMatchNum <= consume.iTimes1)
        {
            // Returns the value of the first entry only; an empty dictionary falls through to the
            // next tier.
            foreach (var item in consume.dicConsume1)
            {
                return item.Value;
            }
        }
        if (cupMatchNum <= consume.iTimes2)
        {
            foreach (var item in consume.dicConsume2)
            {
                return item.Value;
            }
        }

        foreach (var item in consume.dicMaxConsume)
        {
            return item.Value;
        }
        return 0;
    }

    public void Update_Attr(ECupState state, RecvMessage rmg)
    {
        eCupState = state;
        // InitData_S recomputes the state through InitData, so the passed state survives only when
        // it is Received and the ended cup is still within endLiveTime with rewardStatus not 2.
        InitData_S(rmg);

        // The reward map is item id to count and replaces listFinishItem only when it is present.
        var data = rmg.GetDataR("item");

        if (data != null)
        {
            listFinishItem.Clear();
            foreach (var item in data.GetDataA())
            {

                AddItemInfo info = new AddItemInfo();
                info._iItemTableId = Utils.ToInt32(item.Key);
                info._iNum = Utils.ToInt32(item.Value);
                listFinishItem.Add(info);
            }
        }

        // Rebuilt from every object entry in the message.
        listIds.Clear();
        foreach (var item in rmg.GetDataO())
        {
            IdAndStatus idInfo = new IdAndStatus();
            idInfo.Id = item.GetDataI("Id");
            idInfo.Status = item.GetDataI("state");
            listIds.Add(idInfo);
        }

    }

    /// <summary>
    /// Before the start, the text counts to the start; during the event, it counts to the end;
    /// after the end, it is empty and only the state changes. A span of a day or more uses days and
    /// hours, otherwise hours and minutes.
    /// </summary>
    public string GetDateTime()
    {
        string msg = string.Empty;
        DateTime tempTime = NetTime.GetCurTime();
      
        if (tempTime < torphyData._startDate)
        {
            TimeSpan ts = torphyData._startDate - tempTime;
            if (ts.Days > 0)
            {
                msg = Language.ValueForKey("Cup_View_Time3", ts.Days, ts.Hours);
            }
            else
            {
                msg = Language.ValueForKey("Cup_View_Time4", ts.Hours, ts.Minutes);
            }

        }
        else if (tempTime < torphyData._sEndDate)
        {
            // Moves NoStart to Process once the start time has passed.
            if (eCupState == ECupState.NoStart)
            {
                eCupState = ECupState.Process;
            }
            TimeSpan ts = torphyData._sEndDate - tempTime;
            if (ts.Days > 0)
            {
                msg = Language.ValueForKey("Cup_View_Time", ts.Days, ts.Hours);

            }
            else
            {
                msg = Language.ValueForKey("Cup_View_Time2", ts.Hours, ts.Minutes);
            }

        }
        else if (tempTime < waitRankTime)
        {
            // Within 300 seconds after the end, a cup with no world rank is EndNoPlay and one with
            // a rank waits for results.
            if (worldRank <= 0)
            {
                eCupState = ECupState.EndNoPlay;
            }
            else
            {
                eCupState = ECupState.WaitRank;
            }
        }
        else if(tempTime >= waitRankTime)
        {
            // After the window, only a cup in WaitRank becomes Finish; Finish and Received stay,
            // and any other state becomes EndNoPlay.
            if (eCupState == ECupState.WaitRank)
            {
                eCupState = ECupState.Finish;
            }
            else if (eCupState != ECupState.Finish && eCupState != ECupState.Received)
            {
                eCupState = ECupState.EndNoPlay;
            }
        }

        return msg;
    }

    /// <summary>
    /// Picks the first bracket whose limit is at least the car score; a score above every limit
    /// goes to the last bracket.
    /// </summary>
    public ulong GetPVPId()
    {
        // With limits [100, 200], a score of 150 gives index 1 and a score of 250 falls back to
        // index 1; an empty limit list gives index 0.
        int prScore = playerModel.GetCurCarItem().GetZHScorePoint();
        int index = Math.Max(0, torphyData.listPRLimit.Count - 1);
        for (int i = 0, j = torphyData.listPRLimit.Count; i < j; i++)
        {
            if (prScore <= torphyData.listPRLimit[i])
            {
                index = i;
                break;
            }
        }

        // Returns 0 when no pvp id exists at the chosen index.
        if (torphyData.listpvpId.Count > index)
        {
            return torphyData.listpvpId[index];
        }

        return 0;
    }

    /// <summary>
    /// The theme comes from the scene of the first pvp entry's map group; it is empty when any
    /// lookup fails.
    /// </summary>
    public string GetMapIcon()
    {
        if (torphyData.listpvpId.Count <= 0)
        {
            return string.Empty;
        }
        var summary = TableInit.pvpSummary[torphyData.listpvpId[0]];
        if (summary == null)
        {
            return string.Empty;
        }
        var sceneData = TableInit.SceneData[summary.iMapGroup];
        if (sceneData == null)
        {
            return string.Empty;
        }
        return sceneData._sPVP_theme;
    }

    public bool IsRefreshRank()
    {
        // A cup whose leaderboard has never been loaded always refreshes.
        if (lateRefreshTime <= 0)
        {
            return true;
        }

        // With lateRefreshTime 1000 and RefreshTime 3, a refresh is allowed from net time 1003.
        if ((long)NetTime.uNetTime >= (long)lateRefreshTime + RefreshTime)
        {
            return true;
        }
        return false;
    }

    public List<AddItemInfo> GetRankReward()
    {
        return listFinishItem;
    }
    /// <summary>
    /// The order of checks matters: Delete wins past endLiveTime, and the Received checks come
    /// before the rank check so a claimed cup stays Received.
    /// </summary>
    private void InitData()
    {
        //获取本人的奖励
        CalTorphyReward();
        DateTime tempTime = NetTime.GetCurTime();
        //杯赛开始前客户端计算状态即可
        if (tempTime < torphyData._startDate)
        {
            eCupState = ECupState.NoStart;
            return;
        }

        //比赛中客户端计算状态即可
        if (tempTime < torphyData._sEndDate)
        {
            eCupState = ECupState.Process;
            return;
        }

       
        //超出杯赛**时间后直接删除杯赛
        TimeSpan lTime = tempTime - torphyData._sEndDate;
        
        // Past endLiveTime the cup is deleted whatever its reward status.
        if (lTime.TotalSeconds > endLiveTime)
        {
            eCupState = ECupState.Delete;
            return;
        }
        //杯赛已结束，显示领取奖励已领取
        if (rewardStatus == 2)
        {
            eCupState = ECupState.Received;
            return;
        }
        //杯赛已结束，显示领取奖励已领取
        if (eCupState == ECupState.Received)
        {
            return;
        }
        //没有参与排名赛不显示
        if (worldRank <= 0)
        {
            eCupState = ECupState.EndNoPlay;
            return;
        }
        //杯赛结束后**分钟内显示请求中
        if (lTime.TotalSeconds < 300)
        {
            eCupState = ECupState.WaitRank;
            return;
        }

        eCupState = ECupState.Finish;
    }

    private void CalTorphyReward()
    {
        // With no world rank, there is no reward; otherwise the first type-3 row in table order
        // whose listRank[1] is at least localRank wins, so rows [1,1] and [2,10] give the second
        // row for rank 5.
        myTorphyReward = null;
        //查询奖励
        if (worldRank <= 0)
        {
            return;
        }
        for (int i = 0, j = listReward.Count; i < j; i++)
        {
            if (listReward[i].type == 3 && localRank <= listReward[i].listRank[1])
            {
                myTorphyReward = listReward[i];
                break;
            }
        }
    }
}
