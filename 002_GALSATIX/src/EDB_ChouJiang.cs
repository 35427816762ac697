public enum EDB_ChouJiang
{
    /// <summary>
    /// Field indexes 0 to 3 of a saved draw record.
    /// </summary>
    Id = 0,         //游戏ID
    iFreeTimes,     //剩余免费次数
    iNextTime,      //下次免费抽取时间
    iFT,            //首次免费抽奖时间
}
