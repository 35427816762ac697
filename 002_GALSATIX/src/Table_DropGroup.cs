/*
 * Describes a treasure pool: the most drop lists it may yield, whether they may repeat, a start
 * rate, and the candidate drop lists, each with its own trigger rate.
 */
using System.Collections.Generic;


public class DropListInfo
{
    public int _iDropListID;                //掉落列表ID         
    public int _iDropListRate;              //此掉落列表触发几率 
}



public class DropGroupData : Table_DataBase
{
    public int                 _iGroupId { get; set; }                     //寻宝池表ID
    public int                 _iOutPutCount { get; set; }                 //寻宝池对应掉落列表最大产出数量         
    public int                 _iOutPutType { get; set; }                  //寻宝池对应掉落列表是否重复产出 （0重复 1去重）
    public int                 _iOutPutListRate { get; set; }              //寻宝池对应掉落列表开始产出道具几率   
    /// <summary>
    /// Created empty for each instance, so entries can be appended directly.
    /// </summary>
    public List<DropListInfo>  _DropListInfo = new List<DropListInfo>();  //寻宝池对应掉落列表信息
}
