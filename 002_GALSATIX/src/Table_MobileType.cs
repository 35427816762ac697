/// <summary>
/// Device row matching a model and GPU name to a frame level.
/// </summary>
public class Table_MobileType : Table_DataBase 
{
	public int ID;
	
	public string MobileType;
	
	public string GPUName;

	/// <summary>
	/// 0 中 1 高 2低
	/// </summary>
	public int FrameLevel;

}
