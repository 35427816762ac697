using System;

// 路径数据表 T_CameraPath
public class Table_CameraPath : System.Object 
{
	/// <summary>
	/// The id also forms part of the scene file name.
	/// </summary>
	public int _iId { get; set; }						//--ID 为文件名中的场景ID_

    public string _strDebug { get; set; }				//--备注  如果是切换镜头效果，标注出开始场景，方便查询

	public string _strPathName { get; set; }			//--路径名称
}
