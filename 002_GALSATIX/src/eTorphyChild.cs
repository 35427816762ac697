/// <summary>
/// Column order of the cup child table: value i names the field of Table_TorphyChild that column i fills
/// (TorphyChildTableLoader reads the columns by these names; a name with no field is skipped).
/// </summary>
public enum eTorphyChild
{
    iTableId,
    sTorphyName,
    sName,
    pvpId,
    iPRLimit,
    sTorphyPic,
    sRecommond,
    sBuffId,
    sDayFinishReward,
    sRewardInterval1,
    sReward1,
    sRewardInterval2,
    sReward2,
    sRewardInterval3,
    sReward3,
    sRewardInterval4,
    sReward4,
    sRewardInterval5,
    sReward5,
    sRewardInterval6,
    sReward6,
    sRewardInterval7,
    sReward7,
    sRewardInterval8,
    sReward8,
    sRewardInterval9,
    sReward9,
    sRewardInterval10,
    sReward10,
}
