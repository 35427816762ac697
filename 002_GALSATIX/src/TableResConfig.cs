using System.Collections.Generic;


/// <summary>
/// Asset preload row; the _IOS flags are iOS counterparts of _bIsDefault and _bDontDestory.
/// </summary>
public class TableResConfig : Table_DataBase
{
	public int 					_iAssetID;		// ID
	public string 				_strName;			// 资源路径
	public bool					_bIsDefault;		// 为true的话无论在哪个场景都会预加载 而我的程序会分2次预加载 在初代的时候
	public bool					_bDontDestory;	// Dont destory on load
	public string				_strLoadingContent;	//加载界面显示文字
	public LoadedAssetType		_EAssetType;
	
	public bool					isDefault_IOS;		//ios 为true的话无论在哪个场景都会预加载 而我的程序会分2次预加载 在初代的时候
	public bool					dontDestory_IOS;	// Dont destory on load
	
	public List<string>			_listUIFX			=new List<string>();
}
