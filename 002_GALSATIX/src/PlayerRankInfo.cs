/// <summary>
/// Plain data for one ranking row: player id, look and name, rank, points and score text, car
/// details, time, quality and VIP level.
/// </summary>
public class PlayerRankInfo
{
    public ulong Id;
    public int iRank;
    public string sFrame;
    public string sIcon;
    public string sName;
    public int iPrefPonints;
    public string sCarName;
    public string sCarNick;
    public string sCarIcon;
    public float fTime;
    public string sCarLogo;
    public EItem_Quality eQuality;
    public string strScore;
    public int ivipLevel;

    public PlayerRankInfo()
    {
    }
}
