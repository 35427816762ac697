using System.Collections.Generic;

/// <summary>
/// Track challenge row; its open conditions are string pairs and its entry limits are int pairs.
/// </summary>
public class Table_TrackChallenge : Table_DataBase 
{
	/// <summary>
	/// 可用ID
	/// </summary>
	public int tableId;
	
	/// <summary>
	/// 场景
	/// </summary>
	public int sceneId;
	
	/// <summary>
	/// 类型
	/// </summary>
	public int playId;
	
	/// <summary>
	/// 开启条件
	/// </summary>
	public Dictionary<string,string> dicOpenLimit;
	
    /// <summary>
	/// 进入限制
	/// </summary>
	public Dictionary<int,int> dicEnterLimit;
	
	/// <summary>
	/// 结算信息
	/// </summary>
	public int resultGroupId;

	/// <summary>
	/// 房间选择界面展示
	/// </summary>
	public int roomScreen;

	/// <summary>
	/// 玩法名称
	/// </summary>
	public string challengeName;

	/// <summary>
	/// 迷城列表背景
	/// </summary>
	public string iconBG;

	/// <summary>
	/// 玩法描述
	/// </summary>
	public string desc;
}
