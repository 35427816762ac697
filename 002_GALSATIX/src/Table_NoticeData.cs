using System.Collections.Generic;

/// <summary>
/// 公告表
/// </summary>
public class Table_NoticeData : Table_DataBase 
{
	/// <summary>
	/// 公告ID
	/// </summary>
	public int                  _iId { get; set; }

	/// <summary>
	/// 优先级越小越优先
	/// </summary>
	public int                 _iPrior { get; set; }
	
	/// <summary>
	/// 排序
	/// </summary>
	public int                 _iSort { get; set; }
	
	/// <summary>
	/// 适用服务器(用逗号分隔 *表示所有服务器)
	/// </summary>
	public List<int>			_effectiveServer		=new List<int>();
	
	/// <summary>
	/// 开始时间 (格式:2014-08-01 00:00:00)
	/// </summary>
	public ulong                _ulStartTime { get; set; }
	
	/// <summary>
	/// 结束时间 (格式:2014-08-01 00:00:00)
	/// </summary>
	public ulong                _ulEndTiem { get; set; }
	
	/// <summary>
	/// 播放次数
	/// </summary>
	public int                 _iTimes { get; set; }
	
	/// <summary>
	/// 播放间隔
	/// </summary>
	public int                 _iInterval { get; set; }

	/// <summary>
	/// 公告语
	/// </summary>
	public string               _sText { get; set; }
}
