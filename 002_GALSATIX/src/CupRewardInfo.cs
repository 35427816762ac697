/*
 * Plain data holder for one rank's reward: item id, count and gold flag.
 */
using GALSATIX;

public class CupRewardInfo
{
    public int id;
    public int _iRank;
    public int _iItemId;			//ICON
    public int _iCount;
    public bool _bIsGold;
}
