/// <summary>
/// Holds one palette configuration row: an id, a name text key, the shader the palette uses, and a
/// string describing how it works.
/// </summary>
public class TableColourConfigData : Table_DataBase
{
    public int                      _iId { get; set; }                              //表ID 
    public string                   _iNameTextKey { get; set; }                     //名字TextKey 
    public string                   _strShaderName { get; set; }                    //色盘着色器
    public string                   _strConfigInfo { get; set; }                    //色盘工作信息
}
