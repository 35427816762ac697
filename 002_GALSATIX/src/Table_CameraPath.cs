/// <summary>
/// Table row giving a camera path's id, debug label and path name.
/// </summary>
public class Table_CameraPath
{
    public int _iId { get; set; }                                   //表格属性：ID
    public string _strDebug { get; set; }                           //表格属性：Debug标示
    public string _strPathName { get; set; }                        //相机路径名称
}
