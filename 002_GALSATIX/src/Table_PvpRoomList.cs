using System.Collections.Generic;

/// <summary>
/// Timing and size settings for one kind of PvP room; times are in seconds where stated.
/// </summary>
public class Table_PvpRoomList : Table_DataBase
{
    /// <summary>
    /// 可用ID
    /// </summary>
    public int iTableId;
    
    /// <summary>
    /// 房间满人数量
    /// </summary>
    public int iMaxPlayer;
    
    /// <summary>
    /// 房主未开始时间
    /// </summary>
    public int iOwnerTime;

	/// <summary>
	/// 房间满员后，强制开始倒计时的长度(秒)
	/// </summary>
	public int iFullSStrengthTime;

	/// <summary>
	/// 房间满员后，倒计时开始后，房主、玩家锁定场景确认继续的时间
	/// </summary>
	public int iPrepareTime;
    
    /// <summary>
    /// 房间进入锁定时间
    /// </summary>
    public int iLockTime;

	/// <summary>
	/// 自动聊天预设个数
	/// </summary>
	public int iChatNum;

	/// <summary>
	/// 自动聊天预设间隔	（：秒）
	/// </summary>
	public int iChatInterval;

	/// <summary>
	/// 排序
	/// </summary>
	public int iRecommend;

	/// <summary>
	/// 等级（：级）
	/// </summary>
	public int iLevelParameter;

	/// <summary>
	/// 牌位（：积分）
	/// </summary>
	public int iGradeParameter;

	/// <summary>
	/// 聊天建议
	/// </summary>
	public List<string> listChatRecommend;

	/// <summary>
	/// 参与匹配
	/// </summary>
	public int partake;

	/// <summary>
	/// 没满加AI
	/// </summary>
	public bool addAI;

}
