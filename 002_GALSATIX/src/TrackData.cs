/*
 * Holds one track challenge's state: the track table row with its play, scene and scene parameter
 * rows, the open state and start time, best times and ranks, the latest result and the cached rank
 * lists. The state is loaded from the local store (InitDBData), written back with the same keys
 * (InjectDBData) and refreshed from server messages (InitData_S, InitRank_S, InitReward). Times
 * travel as whole milliseconds and are held as seconds. InitData decides from the table's open
 * limits whether the track shows a countdown, and IsRefreshRank limits how often ranks are fetched
 * again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 挑战模式类
/// </summary>
public sealed class TrackData : DBObject
{
    /// <summary>
    /// 挑战模式数据管理类
    /// </summary>
    public TrackData(int tableId)
    {
        //初始值
        extendValue = string.Empty;
        // Hidden until loaded data says otherwise.
        state = ETrackState.NoShow;
        //赛道赛表数据
        tableData = TableInit.track[tableId];
        playerModel = ModelManager.GetModel<PlayerAttriModel>();
        // Linked rows are looked up only when the track row exists; otherwise they stay null.
        if (null != tableData)
        {
            //玩法ID
            playData = TableInit.pvpPlay[tableData.playId];

            //场景数据
            sceneData = TableInit.SceneData[tableData.sceneId];

            //场景设置
            sceneParam = TableInit.pvpScene[tableData.roomScreen];
        }

        // The configured refresh interval replaces the field's default of 3 seconds.
        RefreshTime = TableInit.ConstantData.GetIntConstantById(EConstant_ID.RankRefreshTime);
    }

    //数据类型
    public override EModuleDB_Type GetDBType()
    {
        return EModuleDB_Type.Track;
    }

    public override bool InitDBData()
    {
        //探险状态
        this.state = (ETrackState)this.GetDataI("state");
        //说明
        this.extendValue = this.GetDataS("extendValue");
        //时间
        this.uStartTime = this.GetDataUI("time");
        // The start time is set only for a positive stored value, so 0 leaves it unset.
        if (this.uStartTime > 0)
            this.startTime = NetTime.ToDateTime(this.uStartTime);
        //历史最好时间
        this.historyBestScore = (float)this.GetDataI("HistoryBestTime") / 1000;
        //当前排名
        this.bestRank = this.GetDataI("CurrentMingCi");
        //历史排名
        this.historyBestRank = this.GetDataI("HistoryBestRankMingCi");

        InitData();

        return true;
    }

    public override bool InjectDBData()
    {
        this.UpdateData("state", (int)this.state);
        this.UpdateData("extendValue", this.extendValue);
        this.UpdateData("time", this.uStartTime);
        // Written back with the same keys InitDBData reads; the best time is truncated to whole
        // milliseconds.
        this.UpdateData("HistoryBestTime", (int)(this.historyBestScore * 1000));
        this.UpdateData("CurrentMingCi", this.bestRank);
        this.UpdateData("HistoryBestRankMingCi", this.historyBestRank);
        return true;
    }
    //从数据库加载
    public bool LoadFromDB()
    {
        // The track's table id is its store key; tableData must exist here.
        if (!this.LoaderDBData((ulong)this.tableData.tableId)) { return false; }
        return true;
    }
    /// <summary>
    /// 赛道赛,表数据
    /// </summary>
    public Table_TrackChallenge tableData { get; private set; }
    /// <summary>
    /// 玩法数据
    /// </summary>
    public Table_PvpPlay playData { get; private set; }
    /// <summary>
    /// 场景参数
    /// </summary>
    public Table_PvpSceneParam sceneParam { get; private set; }
    /// <summary>
    /// 场景
    /// </summary>
    public Table_SceneData sceneData { get; private set; }

    //状态
    /// <summary>
    /// 状态
    /// </summary>
    public ETrackState state { get; private set; }
    /// <summary>
    /// 开启时间
    /// </summary>
    public DateTime startTime { get; private set; }
    /// <summary>
    /// 排行数据
    /// </summary>
    public List<RankTrackInfo> listRankInfo1 { get; private set; }
    /// <summary>
    /// listRankInfo1 holds ranks 1 to 3; listRankInfo2 holds the rest, with the local player's
    /// entry first.
    /// </summary>
    public List<RankTrackInfo> listRankInfo2 { get; private set; }

    /// <summary>
    /// 当前成绩
    /// </summary>
    public float curScrce { get; private set; }
    /// <summary>
    /// 历史最好时间
    /// </summary>
    public float historyBestScore { get; private set; }
    /// <summary>
    /// 最高排名
    /// </summary>
    public int bestRank { get; private set; }
    /// <summary>
    /// 上升名次
    /// </summary>
    public int upRank { get; private set; }
    /// <summary>
    /// 获得金钻
    /// </summary>
    public int diamond { get; private set; }
    /// <summary>
    /// 新纪录
    /// </summary>
    public bool newRecord { get; private set; }
    /// <summary>
    /// 获得名次
    /// </summary>
    public int curRank { get; private set; }
    /// <summary>
    /// 历史排名
    /// </summary>
    public int historyBestRank { get; private set; }

    //开服时,刷新数据
    public void InitData_S(RecvMessage rmg)
    {
        //探险状态
        this.state = (ETrackState)rmg.GetDataI("state", (int)this.state);
        //说明
        this.extendValue = rmg.GetDataS("extendValue", this.extendValue);
        //时间
        if (rmg.ContainsKey("time"))
        {
            this.uStartTime = rmg.GetDataUI("time");
            this.startTime = NetTime.ToDateTime(this.uStartTime);
        }
        //历史最好时间
        this.historyBestScore = (float)rmg.GetDataI("HistoryBestTime") / 1000;
        //当前排名
        this.bestRank = rmg.GetDataI("CurrentMingCi");
        InitData();
    }

    /// <summary>
    /// 初始化排行数据
    /// </summary>
    /// <param name="rmg"></param>
    public void InitRank_S(RecvMessage rmg)
    {
        // The refresh timestamp is set before the data check, so an empty reply still counts as a
        // refresh.
        lateRefreshTime = NetTime.uNetTime;
        RankTrackInfo info = null;
        // -2 means the local player was not in the list.
        int iMyselfRanking = -2;
        listRankInfo1 = new List<RankTrackInfo>();
        listRankInfo2 = new List<RankTrackInfo>();
        RecvMessage msg = rmg.GetDataR("data");
        if (msg == null)
        {
            UIPublicManager.OpenDialogOK("赛道赛排行数据为空");
            return;
        }
        foreach (RecvMessage rmgItem in msg.GetDataO())
        {
            info = new RankTrackInfo();
            info.InitData_S(rmgItem);
            if (info.ulPlayerId == playerModel.GetPlayerId())
            {
                iMyselfRanking = info.iRank;
                //如果是我自己的数据,并且名次为0点的时候
                if (iMyselfRanking <= 0)
                {
                    listRankInfo2.Insert(0, info);
                    continue;
                }
            }

            // Example: ranks 1, 2, 5 and own rank 0 give a first list of 1 and 2 and a second list
            // of own entry then 5.
            if (info.iRank <= 3 && info.iRank > 0)
            {
                listRankInfo1.Add(info);
            }
            else
            {
                listRankInfo2.Add(info);
            }
        }
        // With no local entry, a placeholder built with -1 is put first in the second list.
        if (iMyselfRanking <= -2)
        {
            info = new RankTrackInfo();
            info.InitMySelf(-1);
            listRankInfo2.Insert(0, info);
        }
    }

    /// <summary>
    /// 刷新数据
    /// </summary>
    public void InitReward(RecvMessage rmg)
    {
        upRank = 0;
        // A first result turns a not-yet-challenged track into one being played.
        if (state == ETrackState.NoChallenge)
        {
            state = ETrackState.Gaming;
        }
        curScrce = (float)rmg.GetDataI("CurrentTime") / 1000;
        historyBestScore = (float)rmg.GetDataI("HistoryBestTime") / 1000;
        curRank = rmg.GetDataI("CurrentMingCi");
        bestRank = rmg.GetDataI("HistoryMingCi");
        newRecord = Utils.ToBoolean(rmg.GetDataS("NewBestTime"));
        //记录上升名次
        if (curRank > 0 && historyBestRank > 0)
            upRank = historyBestRank - curRank;
        else if (historyBestRank == 0)
            upRank = 0;
        diamond = rmg.GetDataI("Award");
        // No diamond reward is reported when the run is unranked.
        if (curRank <= 0) { diamond = 0; }

        //刷新名次
        if (curRank > 0)
        {
            if (bestRank <= 0 || curRank < bestRank)
                bestRank = curRank;
        }
        // historyBestRank is updated after upRank, so the next result compares with this best.
        if (historyBestRank <= 0 || ((bestRank > 0) && bestRank < historyBestRank))
            historyBestRank = bestRank;
    }

    /// <summary>
    /// 获取额外数据
    /// </summary>
    public string GetExtendValue()
    {
        // With a timed opening the text is a countdown to the start built from the span's hours,
        // minutes and seconds, and empty once the start has passed; otherwise the server's extend
        // text is returned.
        if (this.isTimer)
        {
            //倒计时
            string extendValue = string.Empty;
            if (this.startTime > NetTime.GetCurTime())
            {
                TimeSpan time_Span = (this.startTime - NetTime.GetCurTime());
                extendValue = Language.ValueForKey("Track_Open_Time_001", time_Span.Hours, time_Span.Minutes, time_Span.Seconds);
            }
            return extendValue;
        }
        return this.extendValue;
    }

    /// <summary>
    /// 当前服务器是否显示该模块
    /// </summary>
    public bool IsShow()
    {
        // Every state except NoShow is visible.
        if (state == ETrackState.NoShow)
            return false;
        return true;
    }

    /// <summary>
    /// 获取开启时间
    /// </summary>
    /// <returns></returns>
    public string GetTimeLimit()
    {
        // Reading the time limit switches the state to Open once the start has passed.
        if (startTime < NetTime.GetCurTime())
        {
            state = ETrackState.Open;
            return "00:00:00";
        }

        return Utils.ToTimeFormat2((float)(startTime - NetTime.GetCurTime()).TotalSeconds);
    }

    /// <summary>
    /// 在刷新时间内不允许刷新
    /// </summary>
    /// <returns></returns>
    public bool IsRefreshRank()
    {
        // A track never refreshed may always fetch ranks.
        if (lateRefreshTime <= 0)
            return true;

        // Sums in long so a large uint timestamp cannot wrap, e.g. last refresh 1000 and interval
        // 60 allow a refresh from 1060.
        if ((long)NetTime.uNetTime >= (long)lateRefreshTime + RefreshTime)
        {
            return true;
        }

        return false;
    }

    private string extendValue;
    /// <summary>
    /// Set by InitData from the table's open limits.
    /// </summary>
    private bool isTimer;
    private PlayerAttriModel playerModel;
    /// <summary>
    /// 上一次刷新时间
    /// </summary>
    public uint lateRefreshTime;
    private DateTime waitRankTime;

    /// <summary>
    /// 刷新间隔时间(单位秒)
    /// </summary>
    private int RefreshTime = 3;
    private uint uStartTime;

    /// <summary>
    /// 初始化数据
    /// </summary>
    private void InitData()
    {
        this.isTimer = false;
        // Open limit key 1 turns on the countdown; key 2 and any other key change nothing.
        if (this.tableData.dicOpenLimit != null && this.tableData.dicOpenLimit.Count > 0)
        {
            foreach (KeyValuePair<string, string> limitItem in this.tableData.dicOpenLimit)
            {
                switch (Utils.ToInt32(limitItem.Key))
                {
                    case 1:
                        this.isTimer = true;
                        break;
                    case 2:
                        break;
                }
            }
        }
    }
}
