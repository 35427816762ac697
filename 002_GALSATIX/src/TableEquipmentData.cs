/*
 * Holds one equipment row: model, quality, the slot it fits, its attribute list, and original and
 * strengthened PR values.
 */
using System.Collections.Generic;
using UnityEngine;

public class TableEquipmentData : Table_DataBase
{
    public int _iEquipmentTableId { get; set; }                     //装备ID
    public string _strModelName { get; set; }                       //模型名称
    public EItem_Quality _eQuality { get; set; }                    //品质
    public EEquip_Slot _eRelatedSlot { get; set; }                  //配件槽类型

    /// <summary>
    /// Created empty for each instance, so attributes can be appended directly.
    /// </summary>
    public List<stEquipAttributeInfo> _listAttributeInfo = new List<stEquipAttributeInfo>();//装备属性
    public int _iOriPR;							   //原始Pr
    public int _iStrengthPR;						   //强化PR

}
