
/// <summary>
/// 提示表
/// </summary>
public class TableTrigerSoundEffect : Table_DataBase 
{
	/// <summary>
	/// ID
	/// </summary>
	public int				id;

	/// <summary>
	/// 名字
	/// </summary>
	public string		    name;
	
	/// <summary>
	/// 音效
	/// </summary>
    public string       sound;
    
}
