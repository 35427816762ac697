/*
 * Describes one item definition row: display keys, icons, category, quality, stacking, sale data
 * and an extra effect, plus use, forge and build behaviour objects that start out null. IsCar and
 * IsCarDebris classify the item only by its _ItemSort value. Each returns true for exactly one
 * sort: the car sort or the car-blueprint sort.
 */
using System.Collections.Generic;

public class ItemBaseData : Table_DataBase
{
	public int				                _ItemId { get; set; }		//道具表ID
	public string			                _NameKey{ get; set;}		//名称
    public string                           _strIconID { get; set; }    //图标ID
    public string _strSmallIconID { get; set; }                          //小图标ID

    public EItem_Sort		                _ItemSort{ get; set; }		
	public string			                _DescKey{ get; set;}		//描述字符串ID
	public int				                _UseLevel { get; set; }		//使用等级
	public int				                _StackNum { get; set; }     //可叠加数量
	public EItem_Quality	                _Quality { get; set; }		//品质
	public string	_Source { get; set; }								//获取来源
	/// <summary>
	/// These two are plain fields, not properties, so Table_DataBase.ToString prints them in its
	/// field section rather than the property section.
	/// </summary>
	public bool				_bCansell;									//是否能出售 
	public int				_iPrice;									//售价
	public EExtraType		_eExtraType { get; set; }					//额外效果类型
	public int				_ExtraValue { get; set; }					//额外效果值
    public int _iColor { get; set; }                                    //颜色（1.黄 2.紫 3.蓝 4.红 5.灰）
    public int _iItemType { get; set; }                                 //道具大分类 1.消耗品 2.配件 3.改造件 4.材料等 5建造 6.幸运转盘

	/// <summary>
	/// Starts null, as do the forge and builder logic below, so any code calling through one of
	/// them must assign it or null-check it first.
	/// </summary>
	public IItemUse			                _IUseLogic = null;			

	public IItemForge		                _IForgeLogic = null;		
    public IItemBuilder                     _IBuilderLogic = null;

	public int				                _iTire;							//使用等阶,solider目前的阶数
	public bool				                _bOpen;							//功能是否开启

	public string 			                _sTitleKey;					    //ID图片显示

	/// <summary>
	/// Created empty for each instance, so sources can be appended without a null check.
	/// </summary>
	public List< stItemSource >             _listItemSource = new List< stItemSource >();    //道具获取方式

    //_ItemSort == EItem_Sort_Car代表道具是车
    public bool IsCar()
    {
        if (_ItemSort == EItem_Sort.EItem_Sort_Car)
        {
            return true;
        }

        return false;
    }

    //_ItemSort == EItem_Sort_CarBlueprint代表道具是车碎片
    public bool IsCarDebris()
    {
        if (_ItemSort == EItem_Sort.EItem_Sort_CarBlueprint)
        {
            return true;
        }

        return false;
    }
}
