/// <summary>
/// PvP play row; the meaning of iParam1 to iParam4 depends on the play type.
/// </summary>
public class Table_PvpPlay : Table_DataBase
{
    /// <summary>
    /// 表格ID
    /// </summary>
    public int iTableId;
    
    /// <summary>
    /// 难度
    /// </summary>
    public EMatchType eMatchType;
    
    /// <summary>
    /// 句法
    /// </summary>
    public int iParam1;
    
    /// <summary>
    /// 长度
    /// </summary>
    public int iParam2;
    
    /// <summary>
    /// End_speed
    /// </summary>
    public int iParam3;
    
    /// <summary>
    /// End distance
    /// </summary>
    public int iParam4;

	/// <summary>
	/// 是否（不改为false）替换赛道被改的玩法(玩家20秒没加载完或者时间到了强制开始)
	/// </summary>
	public bool changePlayType;

	/// <summary>
	/// 是否（不改为false）替换赛道被改的地图(玩家20秒没加载完或者时间到了强制开始)
	/// </summary>
	public bool changeMap;
}
