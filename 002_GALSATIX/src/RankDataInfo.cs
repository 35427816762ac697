/*
 * Defines leaderboard entries for several ranking boards, all sharing the player and car fields of
 * RankBaseInfo. An entry is filled in one of two ways. InitData_S reads another player's row from
 * a server message, and InitMySelf builds the local player's row from the player, bag and level
 * models. Subclasses call the base method first and then set their board type and their own
 * fields, such as level, stars, best time, score, garage totals or ranked badge. The base server
 * path looks up the item, car and manufacturer tables in turn to fill the car's title, name and
 * brand icon.
 */
using System;

public abstract class RankBaseInfo
{
    //排名
    public int iRank
    {
        get;
        protected set;
    }

    //排行榜类型
    public ERankType eRankType
    {
        get;
        protected set;
    }

    //id
    public ulong ulPlayerId
    {
        get;
        protected set;
    }
    //玩家头像
    public string sIcon
    {
        get;
        protected set;
    }

    //玩家昵称
    public string sPlayerName
    {
        get;
        protected set;
    }

    //玩家头像框
    public string sHeadrim
    {
        get;
        protected set;
    }

    //车辆品牌
    public string sCarIcon
    {
        get;
        protected set;
    }

    //车辆名字
    public string sCarName
    {
        get;
        protected set;
    }

    //车辆表ID
    public int iCarTableId
    {
        get;
        protected set;
    }

    //车辆头衔
    public string sCarTitle
    {
        get;
        protected set;
    }

    //车辆性能
    public int iCarPower
    {
        get;
        protected set;
    }

    //车队名字
    public string sCarDui
    {
        get;
        protected set;
    }

    //等级
    public int iLevel
    {
        get;
        protected set;
    }

    //VIP等级
    public int ivipLevel
    {
        get;
        protected set;
    }

    //星星数
    public int iStars
    {
        get;
        protected set;
    }

    //车库总数
    public int iCarNum
    {
        get;
        protected set;
    }

    //车库性能总数
    public int iPrefTotal
    {
        get;
        protected set;
    }

    public virtual void InitData_S(RecvMessage rmg)
    {
        // playerId arrives as a "-"-separated string, and only the first part is parsed as the
        // numeric id, so "123-4" gives 123. Convert.ToUInt64 throws when that part is not a
        // number.
        string strId = rmg.GetDataS("playerId");
        string[] arrID = ExtendString.SplitByChar(strId, '-');
        ulPlayerId = Convert.ToUInt64(arrID[0]);

        // The server rank is zero-based and is stored one-based, so rank 0 becomes 1.
        iRank = rmg.GetDataI("rank") + 1;
        sIcon = GlobalUI.GetAvatarIcon(Utils.ToInt32(rmg.GetDataS("EBaseInfoDBKey_Head")), true);
        sPlayerName = rmg.GetDataS("EBaseInfoDBKey_PlayerName");
        sHeadrim = GlobalUI.GetAvatarIcon(Utils.ToInt32(rmg.GetDataS("EBaseInfoDBKey_HeadFrame")), false);
        iCarPower = rmg.GetDataI("Perfor");
        iCarTableId = rmg.GetDataI("ItemDBKey_TableId");
        sCarIcon = "123";
        // A car table id of 0 means there is no car to look up, and the title and name stay unset.
        var card = iCarTableId == 0 ? null : TableInit.ItemsInfo[iCarTableId];
        if (card != null)
        {
            sCarTitle = Language.ValueForKey(card._sTitleKey);
            sCarName = Language.ValueForKey(card._NameKey);
            var cardfrom = TableInit.CarDataInfo[iCarTableId];
            // Each table lookup is checked, so a missing car or brand row leaves sCarIcon at its
            // earlier value.
            if (cardfrom != null)
            {
                var carFirm = TableInit.CarFirmInfo[(int)cardfrom._eCarBrand];
                if (carFirm != null)
                {
                    sCarIcon = carFirm._strCarFirmIcon;
                }
            }
        }
        ivipLevel = rmg.GetDataI("EBaseInfoDBKey_VipLevel");
    }

    /// <summary>
    /// The rank is stored exactly as given, without the +1 of the server path; RankedGameData
    /// passes -1 when the player is not in the fetched list.
    /// </summary>
    public virtual void InitMySelf(int rank)
    {
        PlayerAttriModel attrModel = ModelManager.GetModel<PlayerAttriModel>();
        iRank = rank;
        iLevel = attrModel.GetPlayerGrade();
        ulPlayerId = attrModel.GetPlayerId();
        sIcon = GlobalUI.GetAvatarIcon(attrModel.GetPlayerIconId(), true);
        sPlayerName = attrModel.GetPlayerName();
        sHeadrim = GlobalUI.GetAvatarIcon(attrModel.GetPlayerFrameId(), false);
        ivipLevel = attrModel.GetPlayerVipLevel();

        GameBagManagerModel bagModel = ModelManager.GetModel<GameBagManagerModel>();
        // The car fields come from the car returned by GetMaxPRCar, and stay unset when it returns
        // null.
        CarItem maxPRCar = bagModel.GetMaxPRCar();
        if (maxPRCar != null)
        {
            sCarIcon = maxPRCar.GetCarLogo();
            sCarName = Language.ValueForKey(maxPRCar.GetItemBaseData()._NameKey);
            sCarTitle = Language.ValueForKey(maxPRCar.GetItemBaseData()._sTitleKey);
            iCarPower = maxPRCar.GetZHScorePoint();
        }
    }
}

public class RankLevelInfo : RankBaseInfo
{

    public RankLevelInfo() { }


    public override void InitData_S(RecvMessage rmg)
    {
        base.InitData_S(rmg);
        eRankType = ERankType.LevelRank;
        sCarDui = rmg.GetDataS("CarDui");
        // Besides the board type, the level board also reads the team name and the player grade.
        iLevel = rmg.GetDataI("EBaseInfoDBKey_PlayerGrade");
    }


    public override void InitMySelf(int rank)
    {
        base.InitMySelf(rank);
        eRankType = ERankType.LevelRank;
    }
}
//豪车排行榜

public class RankCarInfo : RankBaseInfo
{
    public RankCarInfo() { }


    public override void InitData_S(RecvMessage rmg)
    {
        base.InitData_S(rmg);
        eRankType = ERankType.CarRank;
        iLevel = rmg.GetDataI("EBaseInfoDBKey_PlayerGrade"); 
    }


    public override void InitMySelf(int rank)
    {
        base.InitMySelf(rank);
        eRankType = ERankType.CarRank;
    }
}

//飙车王排行榜
public class RankTrackInfo : RankBaseInfo
{
    public RankTrackInfo() { }

    //最佳分数
    public float bestScore
    {
        get;
        private set;
    }
    //是否机器
    public bool IsRobot
    {
        get;
        private set;
    }

    public override void InitData_S(RecvMessage rmg)
    {
        base.InitData_S(rmg);
        // The Time value is read as a float, defaulting to 0, and stored unscaled, unlike the
        // trophy board, which divides it by 1000.
        bestScore = rmg.GetDataF("Time", 0);
        IsRobot = Utils.ToBoolean(rmg.GetDataS("IsRobot"));
        // This replaces the base +1, so this board keeps the server's zero-based rank.
        this.iRank = rmg.GetDataI("rank");
    }


    public override void InitMySelf(int rank)
    {
        base.InitMySelf(rank);
        bestScore = 0;
    }
}


public class RankTorphyInfo : RankBaseInfo
{
    public RankTorphyInfo() { }

    public float score
    {
        get;
        protected set;
    }

    public override void InitData_S(RecvMessage rmg)
    {
        base.InitData_S(rmg);
        // The server's Time value is divided by 1000, so 12345 becomes 12.345.
        score = rmg.GetDataF("Time", 0) / 1000;
    }
}

//排位赛排行榜
public class RankedGameInfo : RankBaseInfo
{
    public RankedGameInfo() { }

    public string icon_badge
    {
        get;
        protected set;
    }
    public string icon_badge_name
    {
        get;
        protected set;
    }
    public int iRankLevelId
    {
        get;
        protected set;
    }

    //玩家关系
    public EPlayerType playerType
    {
        get;
        set;
    }

    public override void InitData_S(RecvMessage rmg)
    {
        base.InitData_S(rmg);
        // The badge is derived from the score through the grading table of the current season. If
        // the ranked data or season is missing, or no grade matches, an error is logged and the
        // badge fields stay empty.
        int score = rmg.GetDataI("Score", 0);
        RankedGameData rankData = ModelManager.GetModel<RankedGameModel>().rankedGame;
        if (rankData != null && rankData.rankedSeason != null)
        {
            Table_RankedGameGrading table = TableInit.rankedGrade.GetTable(rankData.rankedSeason.gradId, score);
            if (table != null)
            {
                this.icon_badge = table.gradeIcon;
                this.icon_badge_name = table.nameIcon;
                iRankLevelId = table.tableId;
            }
            else
            {
                CAppLogPrint.ErrorFormat("排位赛数据为空2");
            }
        }
        else
        {
            CAppLogPrint.ErrorFormat("排位赛数据为空1");
        }
        // playerType holds whatever IsFriend returns for this player's id.
        playerType = ModelManager.GetModel<GameFriendModel>().IsFriend(ulPlayerId);
    }


    public override void InitMySelf(int rank)
    {
        base.InitMySelf(rank);
        // The local player's badge comes from the rank level id stored on the player model, which
        // RankedGameData keeps current in UpdateAttr_S and InitRank_S.
        Table_RankedGameGrading table = TableInit.rankedGrade[ModelManager.GetModel<PlayerAttriModel>().m_baseInfo.RankLevelId];
        if (table != null)
        {
            this.icon_badge = table.gradeIcon;
            this.icon_badge_name = table.nameIcon;
        }
        playerType = EPlayerType.EPlayer_Friend;
    }
}

//章节数排行榜
public class RankChapterInfo : RankBaseInfo
{
    public RankChapterInfo() { }


    public override void InitData_S(RecvMessage rmg)
    {
        base.InitData_S(rmg);
        iStars = rmg.GetDataI("Level_GetStarNum");
    }


    public override void InitMySelf(int rank)
    {
        base.InitMySelf(rank);
        LevelManagerModel levelModel = ModelManager.GetModel<LevelManagerModel>();
        // The local player's star total is computed from the level model instead of being read
        // from the server.
        iStars = levelModel.CalChapterStarCount();
    }

}

//车库排行榜
public class RankGarageInfo : RankBaseInfo
{
    public RankGarageInfo() { }

    public override void InitData_S(RecvMessage rmg)
    {
        base.InitData_S(rmg);
        iCarNum = rmg.GetDataI("total");
        iPrefTotal = rmg.GetDataI("totalPerfor");
    }

    public override void InitMySelf(int rank)
    {
        base.InitMySelf(rank);

        GameBagManagerModel bagModel = ModelManager.GetModel<GameBagManagerModel>();

        iCarNum = bagModel.GetPlayerCarCount();

        // Adds the GetZHScorePoint of each of the first iCarNum cars in the bag list to
        // iPrefTotal.
        for (int i = 0; i < iCarNum; i++)
        {
            iPrefTotal += bagModel.GetCarList()[i].GetZHScorePoint();
        }
    }
}
