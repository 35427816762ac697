/// <summary>
/// Links a part to a group of attribute bonuses: a group id with a required count, the attribute
/// type with its value and cap, a prompt text id and PR points.
/// </summary>
public class Table_FacadeEquipmentsAttribute : Table_DataBase
{
    /// <summary>
    /// Empty constructor; every property starts at its default value.
    /// </summary>
    public Table_FacadeEquipmentsAttribute()
    {

    }

	public int											_iId{get;set;}									    //装备ID
    public int											_iGroupId { get; set; }								//分组ID
    public int											_iGroupNum { get; set; }								//需求数量
	public ECarAttributeType									_eAttributeType { get; set; }					    //属性
	public float										_fAttributeValue { get; set; }						//数值
    public float										_fAttriMax { get; set; }						        //属性上限
    public int                                          _iPrompt { get; set; }                              //属性描述文字
    public int											_iPr { get; set; }   								//Pr 点
}
