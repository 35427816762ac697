/*
 * Map group row: root object and layer names, three star tiers that each pair a star count with an
 * item list, boss images, unlock and chapter settings, and a pass reward list.
 */
using System.Collections.Generic;

public class Table_MapGroup : Table_DataBase 
{
	public int              _iID					= 0;       //ID
    public string           _sRootName				= string.Empty;       //游戏对象根节点名,访问这个之后，可以取得你所需要的所有对象
	public string           _sLayerName             = string.Empty;       //游戏对象所在Layer
	
	/// <summary>
	/// The star tier lists and listPassReward have no initializer, so they stay null until
	/// assigned, unlike the string fields, which default to empty.
	/// </summary>
	public int				_iStar1Num { get; set; }
	public List<AddItemInfo> _listItem1 { get; set; }
	
	public int				_iStar2Num { get; set; }
	public List<AddItemInfo> _listItem2 { get; set; }
	
	public int				_iStar3Num { get; set; }
	public List<AddItemInfo> _listItem3 { get; set; }

    public string           _sBossAvatar { get; set; }          //小头像 
	public string 			_sLocalMapNameKey		= string.Empty;       //本地关卡地图，名字，不能超过四个字

	public string           _sBossPic				=string.Empty;          //boss的图片

	public int              _iUnlockLevel { get; set; }

	public EMapType eMapType { get; set; }

	public int						iChapterNo { get; set; }

	public int						iEliteUnlock { get; set; }

	public string					sLockText { get; set; }

	public string					chaptersNumber { get; set; }
	public float					_fLightOffsetHeight				= 0f;

	public List<AddItemInfo>		listPassReward;		//关卡通关奖励
}
