/// <summary>
/// Describes when a feature opens: id, name, unlock level, text, and display options.
/// </summary>
public class Table_FuncOpen : Table_DataBase
{
	public int _iTableId;					//功能ID
	public string _sFuncName;				//功能名称
	public int _iOpenLevel;				    //功能开放等级
	public string _sText;				    //功能文本

    public int   openType;
    public int showTips;
    public int levelShow;
    public string showTip;
    
}
