using System.Collections.Generic;

/// <summary>
/// The result of a finished level (ILevelLogic.Balance, or the server's finish reply): rank, win,
/// stars, records and rewards, which GameLevel.UpdateLevelInfo keeps.
/// </summary>
public class ILevelResponse : ILevelResponseBase
{
    public int iRank;
    public bool isWin;
    public bool isSuccess;
    public bool isFirstFinish;
    public int curStar;
    /// <summary>
    /// One flag for each of the level's three star tasks; 1 when met.
    /// </summary>
    public List<int> listStar = new List<int> { 0, 0, 0 };
    public float fSingleWrapTime;
    public float fAllWrapTime;
    public ulong ulBestLapUseCarID;
    public float fMaxSpeed;
    public int enterTimes;
    public uint lastTime;
    public ENUM_LevelStatus levelStatus;
    public int iEXP;
    public int iGold;
    public int titleId;
    public List<AddItemInfo> listRewardItem;
    public string sCarName;
    public int iPrefPoints;
    public int iMatchFinishTime;
}
