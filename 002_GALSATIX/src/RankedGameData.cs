/*
 * Holds one ranked season's state for the local player. It covers score, play and win counts, rank
 * grade, ranked type, and the three promotion placings, plus the season leaderboard and the
 * player's own entry. The constructor sets defaults and fills the placings with -1, which
 * RankedTimes does not count. Server messages arrive through InitData_S for the first load,
 * UpdateAttr_S for later updates, and InitRank_S for the leaderboard. UpdateAttr_S saves the
 * previous score and grade before overwriting them, so the progress, increase and success helpers
 * can compare before and after. UpdateState and CalcuteState derive the season state and the daily
 * entry window from server time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RankedGameData
{
    //当前排位赛赛季数据
    public RankedGameData(Table_RankedGameSeason table)
    {
        curScore = 0;
        playTimes = 0;
        firstTimes = 0;
        rankedType = ERankedType.Normal;
        arrPromotionRank = new int[3];
        isFirstPlay = true;
        rankedSeason = table;
        rankedState = ERankedState.NoStart;
        listRank = new List<RankedGameInfo>();
        playerModel = ModelManager.GetModel<PlayerAttriModel>();
        isBadgeJiCheng = false;
        isEnterPanel = false;
        // Replaces the field's default of 3 with the configured interval that IsRefreshRank waits
        // between leaderboard fetches.
        RefreshTime = TableInit.ConstantData.GetIntConstantById(EConstant_ID.RankRefreshTime);
        for (int i = 0, len = arrPromotionRank.Length; i < len; i++)
        {
            arrPromotionRank[i] = -1;
        }
        // This must run after arrPromotionRank is filled, because OnInitData reads its slots.
        OnInitData();
    }

    //积分
    public int curScore
    {
        get;
        private set;
    }
    //参赛次数
    public int playTimes
    {
        get;
        private set;
    }

    //获胜次数
    public int firstTimes
    {
        get;
        private set;
    }

    //排位赛类型
    public ERankedType rankedType
    {
        get;
        private set;
    }

    //晋升赛排名
    public int[] arrPromotionRank
    {
        get;
        private set;
    }

    //是第一次玩排位赛
    public bool isFirstPlay
    {
        get;
        private set;
    }

    //赛季状态
    public ERankedState rankedState
    {
        get;
        private set;
    }

    //自己的排名信息
    public RankedGameInfo myself
    {
        get;
        private set;
    }

    //排行数据
    public List<RankedGameInfo> listRank
    {
        get;
        private set;
    }

    //段位配置数据
    public Table_RankedGameSeason rankedSeason
    {
        get;
        private set;
    }
    public Table_RankedGameGrading rankedGrade
    {
        get;
        private set;
    }

    public PlayerAttriModel playerModel
    {
        get;
        private set;
    }

    //记录最后刷新时间
    public uint lateRefreshTime
    {
        get;
        private set;
    }
    //是否晋升段位
    private bool isReward;

    //记录段位Id
    private int iRankedGrade;

    public Table_RankedGameGrading lateRankedGrade
    {
        get;
        private set;
    }

    //记录最近一次的积分
    public int lateScore
    {
        get;
        private set;
    }

    //0 不变  1晋级  2降级
    public int isBadgeLevelUp
    {
        get;
        private set;
    }


    public ERankedType oldType
    {
        get;
        private set;
    }

    //是否积分继承
    public bool isBadgeJiCheng
    {
        get;
        private set;
    }

    //结算刷新时间
    private int RefreshTime = 3;

    public bool IsCanEnter
    {
        get;
        private set;
    }
    //开始时间
    public int startTime
    {
        get;
        private set;
    }
    //结束时间
    public int endTime
    {
        get;
        private set;
    }

    public bool isEnterPanel
    {
        get;
        private set;
    }

    public void InitData_S(RecvMessage rmg)
    {
        UpdateAttr_S(rmg);
        // After the first load, oldType equals the current type, so IsSuccess and IsFailed see no
        // type change until a later update.
        oldType = rankedType;
    }

    //更新属性
    public void UpdateAttr_S(RecvMessage rmg)
    {
        isBadgeLevelUp = 0;
        int oldIndex = 0;
        lateScore = 0;
        // The current score and grade are saved as the late values before new data is read.
        // lateScore stays 0 while no grade has been resolved.
        if (rankedGrade != null && rankedGrade.tableId > 0)
        {
            oldIndex = iRankedGrade;
            lateScore = curScore;
            lateRankedGrade = TableInit.rankedGrade[oldIndex];
        }
        // Each read passes the current value as its default, so fields absent from the message
        // keep their values.
        curScore = rmg.GetDataI("Score", curScore);
        playTimes = rmg.GetDataI("JoinNum", playTimes);
        firstTimes = rmg.GetDataI("WinNum", firstTimes);
        iRankedGrade = rmg.GetDataI("RankLevel", iRankedGrade);

        if (rmg.ContainsKey("Status"))
        {
            int iType = rmg.GetDataI("Status");
            // A Status from 0 to 3 is a ranked type, and the type before the change is kept in
            // oldType. A Status of 4 sets isReward, which UpdateState reports ahead of its date
            // checks.
            if (iType <= 3)
            {
                oldType = rankedType;
                rankedType = (ERankedType)iType;
            }
            else if (iType == 4)
            {
                isReward = true;
            }
        }
        var arrRec = rmg.GetDataR("StatusVal");
        if (arrRec != null)
        {
            var dicRakded = arrRec.GetDataA();
            // StatusVal is a map keyed "1", "2" and "3", read into placing slots 0 to 2.
            for (int i = 0; i < 3; i++)
            {
                arrPromotionRank[i] = System.Convert.ToInt32(dicRakded[(i + 1).ToString()]);
            }
        }

        string strInheriet = rmg.GetDataS("Inherit");
        // An empty or "0" Inherit means nothing was carried over. Otherwise only the first "|"
        // part is used, both as the late score and to pick the late grade, and only when there are
        // at least two parts.
        if (!string.IsNullOrEmpty(strInheriet) && strInheriet != "0")
        {
            isBadgeJiCheng = true;
            string[] arrInherit = strInheriet.Split('|');
            if (arrInherit.Length >= 2)
            {
                lateScore = Utils.ToInt32(arrInherit[0]);
                lateRankedGrade = TableInit.rankedGrade.GetTable(rankedSeason.gradId, Utils.ToInt32(arrInherit[0]));
            }
        }
        // The grade is looked up from the score, not from RankLevel. It is copied to the player
        // model so the local player's badge in RankedGameInfo.InitMySelf matches.
        rankedGrade = TableInit.rankedGrade.GetTable(rankedSeason.gradId, curScore);
        if (rankedGrade != null)
        {
            playerModel.SetCurrentRankLevelId(rankedGrade.tableId);
        }
        // Without an earlier grade, the late grade equals the current one, so the late-value
        // helpers have a grade to read.
        if (lateRankedGrade == null)
        {
            lateRankedGrade = rankedGrade;
        }
        // This compares RankLevel values: 3 to 4 gives 1, and 4 to 3 gives 2. When oldIndex is 0,
        // as on the first load, no change is flagged.
        if (iRankedGrade != oldIndex && oldIndex > 0)
        {
            if (iRankedGrade > oldIndex)
            {
                isBadgeLevelUp = 1;
            }
            else
            {
                isBadgeLevelUp = 2;
            }
        }
        OnInitData();
    }
    //初始化自己数据
    public void InitRank_S(RecvMessage rmg)
    {
        // The time is stamped before the null check, so an empty reply still delays the next
        // refresh by RefreshTime.
        lateRefreshTime = NetTime.uNetTime;
        RecvMessage data = rmg.GetDataR("data");
        if (data == null)
        {
            CAppLogPrint.ErrorFormat("排位赛 排行数据为空");
            return;
        }
        listRank.Clear();
        RankedGameInfo rankInfo = null;
        bool foundMyself = false;
        foreach (var info in data.GetDataO())
        {
            rankInfo = new RankedGameInfo();
            rankInfo.InitData_S(info);
            listRank.Add(rankInfo);
            if (rankInfo.ulPlayerId == playerModel.GetPlayerId())
            {
                foundMyself = true;
                myself = rankInfo;
                playerModel.SetCurrentRankLevelId(myself.iRankLevelId);
            }
        }
        // When the player is not in the list, their own entry is rebuilt locally with rank -1,
        // reusing the previous object if there is one.
        if (!foundMyself)
        {
            if (myself == null)
            {
                myself = new RankedGameInfo();
            }
            myself.InitMySelf(-1);
        }
    }

    public void UpdateBalance()
    {

    }
    //是否晋升赛
    public bool IsPositionMatch()
    {
        if (rankedType == ERankedType.Location)
        {
            return true;
        }
        return false;
    }
    //得到离下一个段位相差积分
    public int GetSplurScore()
    {
        // A grade with no upper bound (max 0 or less) reports 1. Otherwise it returns the points
        // needed to pass the max, never below 0: max 1000 and score 950 gives 51.
        if (rankedGrade.gradingPointMax <= 0)
        {
            return 1;
        }
        int splur = rankedGrade.gradingPointMax - curScore + 1;
        if (splur <= 0)
        {
            splur = 0;
        }
        return splur;
    }

    /// <summary>
    /// Placings within the limit get one colour, and placings beyond it share a colour with placing
    /// 0. Negative placings keep the default colour.
    /// </summary>
    public Color GetPromotionColor(int rank, int limit)
    {
        Color resultColor = GlobalParams.GetColor(173, 119, 45, 255);
        if (rank > 0 && rank <= limit)
        {
            resultColor = GlobalParams.GetColor(159, 193, 56, 255);
        }
        else if (rank > 0 && rank > limit)
        {
            resultColor = GlobalParams.GetColor(190, 53, 55, 255);
        }
        else if (rank == 0)
        {
            resultColor = GlobalParams.GetColor(190, 53, 55, 255);
        }
        return resultColor;
    }

    public string GetPromotionRank(int rank)
    {
        if (rank < 0)
        {
            return Language.ValueForKey("rankedGame_rank_0");
        }
        if (rank == 0)
        {
            return Language.ValueForKey("rankedGame_rank_2");
        }
        return Language.ValueForKey("rankedGame_rank_1", GlobalUI.GetNumText(rank));
    }

    /// <summary>
    /// A reward status takes priority over the date checks; otherwise the server time is compared
    /// with the season's start and end.
    /// </summary>
    public ERankedState UpdateState()
    {
        if (isReward)
        {
            rankedState = ERankedState.Reward;
            return rankedState;
        }
        DateTime curServer = NetTime.GetCurTime();
        if (curServer < rankedSeason.startTime)
        {
            rankedState = ERankedState.NoStart;
        }
        else if (curServer > rankedSeason.endTime)
        {
            rankedState = ERankedState.Finish;
        }
        else
        {
            rankedState = ERankedState.Process;
        }
        return rankedState;
    }

    public bool IsRefreshRank()
    {
        // A stamp of 0 means the leaderboard has never been fetched. Otherwise a refresh is
        // allowed once RefreshTime has passed: a stamp of 1000 with RefreshTime 3 allows it from
        // 1003.
        if (lateRefreshTime <= 0)
        {
            return true;
        }
        if ((long)NetTime.uNetTime >= lateRefreshTime + RefreshTime)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the fraction of the way through the current grade: min 100, max 300 and score 200
    /// give 0.5. Scores below min give 0, and a grade with no upper bound gives 1.
    /// </summary>
    public float GetBadgeProgress()
    {
        if (curScore <= 0)
        {
            return 0;
        }
        if (rankedGrade.gradingPointMax <= 0)
        {
            return 1;
        }
        float total = rankedGrade.gradingPointMax - rankedGrade.gradingPointMin;
        float curProgress = (float)curScore - rankedGrade.gradingPointMin;
        if (curProgress <= 0)
        {
            curProgress = 0;
        }
        return curProgress / total;
    }

    /// <summary>
    /// Applies the same calculation to the late score and late grade.
    /// </summary>
    public float GetLateBadgeProgress()
    {
        if (lateScore <= 0)
        {
            return 0;
        }
        if (lateRankedGrade.gradingPointMax <= 0)
        {
            return 1;
        }
        float total = lateRankedGrade.gradingPointMax - lateRankedGrade.gradingPointMin;
        float curProgress = lateScore - lateRankedGrade.gradingPointMin;
        if (curProgress <= 0)
        {
            curProgress = 0;
        }
        return curProgress / total;
    }

    //获取增加获得值
    public int GetBadgeInc()
    {
        // Returns the difference between each score's offset within its own grade, with each
        // offset clamped at 0. A late score of 150 in a grade starting at 100 and a current score
        // of 220 in a grade starting at 200 give 20 - 50 = -30.
        int curOffset = curScore - rankedGrade.gradingPointMin;
        if (curOffset <= 0)
        {
            curOffset = 0;
        }

        int lateOffset = lateScore - lateRankedGrade.gradingPointMin;
        if (lateOffset <= 0)
        {
            lateOffset = 0;
        }

        return curOffset - lateOffset;
    }

    /// <summary>
    /// The thresholds come from the late grade, rise or decline depending on oldType; any other
    /// oldType returns false. With riseRanking 3, riseReachTimes 2 and placings 1, 5 and -1, only
    /// one placing counts, so the result is false.
    /// </summary>
    public bool IsSuccess(ERankedType type)
    {
        int riseRank = 0, riseOk = 0;
        if (oldType == ERankedType.Promotion)
        {
            riseRank = lateRankedGrade.riseRanking;
            riseOk = lateRankedGrade.riseReachTimes;
        }
        else if (oldType == ERankedType.Decline)
        {
            riseRank = lateRankedGrade.declineRanking;
            riseOk = lateRankedGrade.declineReachTimes;
        }
        else
        {
            return false;
        }

        int count = 0;
        foreach (var rank in arrPromotionRank)
        {
            if (rank > 0 && rank <= riseRank)
            {
                count++;
            }
        }
        if (count >= riseOk)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Mirrors IsSuccess, but counts positive placings worse than the threshold.
    /// </summary>
    public bool IsFailed(ERankedType type)
    {
        int riseRank = 0, riseOk = 0;
        if (oldType == ERankedType.Promotion)
        {
            riseRank = lateRankedGrade.riseRanking;
            riseOk = lateRankedGrade.riseReachTimes;
        }
        else if (oldType == ERankedType.Decline)
        {
            riseRank = lateRankedGrade.declineRanking;
            riseOk = lateRankedGrade.declineReachTimes;
        }
        else
        {
            return false;
        }

        int count = 0;
        foreach (var rank in arrPromotionRank)
        {
            if (rank > 0 && rank > riseRank)
            {
                count++;
            }
        }
        if (count >= riseOk)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Counts slots that hold a placing, 0 included; slots at -1 are not counted.
    /// </summary>
    public int RankedTimes()
    {
        int count = 0;
        foreach (var rank in arrPromotionRank)
        {
            if (rank >= 0)
            {
                count++;
            }
        }
        return count;
    }

    public string GetPromotion(int rank, int limit)
    {
        // The icon choice follows the same cases as GetPromotionColor.
        string icon = "ui-beisai-tubiao10";
        if (rank > 0 && rank <= limit)
        {
            icon = "ui-beisai-tubiao09";
        }
        else if (rank > 0 && rank > limit)
        {
            icon = "ui-beisai-tubiao11";
        }
        else if (rank == 0)
        {
            icon = "ui-beisai-tubiao11";
        }
        return icon;
    }
    //结算时间点处理
    public void CalcuteState()
    {
        // The window is recomputed from scratch, and entry stays closed when season data is
        // missing or the season is at Finish or later.
        IsCanEnter = false;
        if (rankedSeason == null)
        {
            return;
        }
        if (rankedState >= ERankedState.Finish)
        {
            return;
        }
        int curServer = NetTime.GetCurDayseconds();
        startTime = 0;
        // Keys and values are start and end seconds of the day, walked in enumeration order. The
        // first window that has not ended is chosen, and entry is open if it has started. If every
        // window has passed, the first window shifted by one day (86400 seconds) is kept, so a
        // window of 43200 to 46800 at second 50000 gives a start of 129600.
        foreach (var limit in rankedSeason.dicLimitParam)
        {
            if (startTime <= 0)
            {
                startTime = limit.Key + (3600 * 24);
                endTime = limit.Value + (3600 * 24);
            }
            if (curServer < limit.Key)
            {
                IsCanEnter = false;
                startTime = limit.Key;
                endTime = limit.Value;
                break;
            }
            if (curServer < limit.Value)
            {
                IsCanEnter = true;
                startTime = limit.Key;
                endTime = limit.Value;
                break;
            }
        }
    }

    public void UpdateTime()
    {
        // Entry opens once the start second passes during an in-progress season, and the window is
        // recalculated once its end has passed.
        if (IsCanEnter == false)
        {
            if (rankedState == ERankedState.Process)
            {
                if (NetTime.GetCurDayseconds() > startTime)
                {
                    IsCanEnter = true;
                }
            }
        }
        else
        {
            if (NetTime.GetCurDayseconds() > endTime)
            {
                CalcuteState();
            }
        }
    }

    public bool IsOpenPop()
    {
        // The result stays true only while all three placing slots are negative.
        bool isOpen = true;
        for (int i = 0; i < 3; i++)
        {
            if (arrPromotionRank[i] >= 0)
            {
                isOpen = false;
            }
        }
        return isOpen;
    }

    public void SetEnterPanel()
    {
        isFirstPlay = false;
        isEnterPanel = true;
    }

    public void UpdateJiCheng()
    {
        isBadgeJiCheng = false;
    }

    private void OnInitData()
    {
        // isFirstPlay is set only for the Location type with no placings yet, and only before
        // SetEnterPanel has run.
        isFirstPlay = false;
        bool result = false;
        for (int i = 0; i < 3; i++)
        {
            if (arrPromotionRank[i] >= 0)
            {
                result = true;
            }
        }
        if (rankedType == ERankedType.Location && !result && !isEnterPanel)
        {
            isFirstPlay = true;
        }
        //排位赛是否开启
        UpdateState();
    }
}
