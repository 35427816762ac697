/*
 * Describes upgrading one part into another: success rate, currency and cost, required garage
 * level, fast level, required items, a perfect item, and fast-buy data.
 */
using System.Collections.Generic;

public class Table_ItemAdvancedData : Table_DataBase
{
    public int                  _iFromId       { get; set; }   //配件表ID
    public int                  _iToId         { get; set; }   //进阶后的配件表ID
    public int                  _iRate         { get; set; }   //成功率
    public int                  _iTimes        { get; set; }            //成功概率几率
    public EEconomic_Type       _eMoneyType    { get; set; }      //经济类型                                  
    public int                  _iMoneyNum     { get; set; }                 //进阶消耗             
    public int                  _iGarageLevel  { get; set; }         //可进阶车库等级需求 

    public int fastLevel;

    /// <summary>
    /// These collections start empty for each instance. listFastBuy keeps its pairs in order and
    /// allows repeated keys, while dicFastExtra holds one value per key.
    /// </summary>
    public List<stItemInfo>                             _listNeedInfo = new List<stItemInfo>();               //条件需求
    public stItemInfo                                   _perfectItem = new stItemInfo();
    public List<KeyValuePair<int, int>>                 listFastBuy = new List<KeyValuePair<int, int>>();
    public Dictionary<int, int>                         dicFastExtra = new Dictionary<int, int>();
}
