/*
 * Holds one drop list: entries that each name an item, a count range, a drop rate, a note and a
 * weight.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;



//掉落物品信息
[StructLayout(LayoutKind.Sequential)]
public struct stListInfo
{
    public int    _iItemId{get;set;}              //产出道具ID
    public int    _iLowCount { get; set; }        //对应道具数量下限
    public int    _iHightCount { get; set; }      //对应道具数量上限 
    public int    _iRate { get; set; }            //对应道具掉落几率
    public string _strObjectName { get; set; }    //备注     
    public int    _iTotalize { get; set; }        //权值     
}

public class DropListData : Table_DataBase
{
    public int                    _iTableId { get; set; }              //掉落列表表ID
    public List<stListInfo>       _DropList = new List<stListInfo>();  //掉落列表信息
}
