/// <summary>
/// 数据库中, Track
/// </summary>
public enum EDB_TrackDB
{
    /// <summary>
    /// Field indexes of a track record. TrackDataMax equals the field count, 2.
    /// </summary>
    Enter_Count = 0, //进入次数 
    Enter_BuyCount, //进入购买次数  应该重置 
    TrackDataMax
}
