/*
 * Describes one strengthening step for a slot and quality: success rate, currency and cost,
 * experience gained, consumed materials, attribute gains, PR per material, and fast-buy data. It
 * does not derive from Table_DataBase.
 */
using System.Collections.Generic;

public class Table_ItemStrengthen
{
    public int                          _iID { get; set; }                  //备注                                  
    public EEquip_Slot              _eSlot { get; set; }                              //配件槽类型
	public EItem_Quality			      _eQuality { get; set; }			  //品质
	public int				              _iRate { get; set; }				    //成功概率
	public EEconomic_Type			      _eMoneyType { get; set; }			//经济类型                                  
	public int				              _iMoneyNum { get; set; }				  //强化消耗
	public int				              _iExp { get; set; }					    //获得熟练度
    /// <summary>
    /// Keyed by part table id, so each material appears once, with its count.
    /// </summary>
    public Dictionary<int, int>             _dicNeedMaterial = new Dictionary<int, int>();              //强化消耗配件表ID及数量
    /// <summary>
    /// Keyed by attribute type, so each attribute has one increase value.
    /// </summary>
    public Dictionary<ECarAttributeType, float>      _dicAddValue = new Dictionary<ECarAttributeType, float>();                                 //属性增加值

    //强化消耗配件表ID及数量强化成功增加的PR值
    public Dictionary<int, int> _dicMaterialPref = new Dictionary<int, int>();

    public int fastLevel;
    /// <summary>
    /// listFastBuy keeps order and allows repeated keys; dicFastExtra holds one value per key.
    /// </summary>
    public List<KeyValuePair<int, int>> listFastBuy = new List<KeyValuePair<int, int>>();
    public Dictionary<int, int> dicFastExtra = new Dictionary<int, int>();
}
