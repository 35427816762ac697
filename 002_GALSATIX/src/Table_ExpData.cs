/*
 * Holds one experience-table row: experience and a set of shop, draw, guide and ticket counters, a
 * player PR list, and three AI tiers, each with a PR list and a brain level, plus a VOD list.
 */
using System.Collections.Generic;

public class Table_ExpData : Table_DataBase
{
    public int mTableID;
    public int mExp;
    public int mGus;
    public int mGetGus;
    public int mNormalShop;
    public int mVipShop;
    public int mBlackShop;
    public int mTeamShop;
    public int mNormalDraw;
    public int mTenNormalDraw;
    public int mFristNormalDraw;
    public int mDiamondDraw;
    public int mTenDiamondDraw;
    public int mFristDiamondDraw;
    public int mMedalDraw;
    public int mMedalShop;
    public int mGuideNo;
    public int mTicket;
    public int iFirstTenNormalDraw;
    public int iFirstTwenDiamondDraw;
    public int mquickMatchPlayer;

    /// <summary>
    /// These float lists have no initializer and start null until the loader assigns them.
    /// </summary>
    public List<float> listPlayerPR;
  	public List<float> listAIPR1;
  	public int     AIBrainLevel1;
  	public List<float> listAIPR2;
  	public int     AIBrainLevel2;
  	public List<float> listAIPR3;
  	public int     AIBrainLevel3;
    public List<float> listVOD;

    public int mDrawPoint;
    public int mDrawCertificate;
}
