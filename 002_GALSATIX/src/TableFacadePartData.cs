/*
 * Holds one self-built part binding row: its slot, a cap on attach nodes, and two attribute sets,
 * current and limit. Each set is a CarAttriInfo plus a dictionary of secondary properties.
 */
using System.Collections.Generic;

public class TableFacadePartData : Table_DataBase
{
    public int                      _iID { get; set; }						//自建件数据表ID
    public EEquipFacade_Slot        _eFacadeSlot { get; set; }				//自建件绑定部件类型
    public int                      _iCountMax { get; set; }				//挂接节点数量上限
    public CarAttriInfo             _carAttriInfo = new CarAttriInfo();     //属性信息

    /// <summary>
    /// Both dictionaries start empty for each instance and are keyed by secondary property, so each
    /// property has one value.
    /// </summary>
    public Dictionary<ECarSecondProperty,float> _dicDeputyAttr = new Dictionary<ECarSecondProperty,float>();    //自建件元素属性

    //极限属性
    public Dictionary<ECarSecondProperty, float> _dicAttrValue_Max = new Dictionary<ECarSecondProperty, float>();
    public CarAttriInfo _carAttriInfoMax = new CarAttriInfo();     //属性信息
  
}
