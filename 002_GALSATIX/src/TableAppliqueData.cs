/// <summary>
/// Table row for an applique: its id, icon, name text key, texture name and VIP limit.
/// </summary>
public class TableAppliqueData : Table_DataBase
{


    public int _iId { get; set; }                                   //表格属性：Facade的ID
    public string _strIconName { get; set; }
    public string _strNameTextKey { get; set; }
    public string _strTex2dName { get; set; }                                 //贴图
    public int _vipLimit { get; set; }

}
