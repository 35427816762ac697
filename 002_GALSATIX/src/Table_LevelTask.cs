/// <summary>
/// Row describing one task goal inside a level.
/// </summary>
public class Table_LevelTask : Table_DataBase
{
    /// <summary>
    /// ID
    /// </summary>
    public int		tableId;
    
    /// <summary>
    /// 任务名称
    /// </summary>
    public string   name;
    
    /// <summary>
    /// 任务描述
    /// </summary>
    public string   desc;
    
    /// <summary>
    /// 目标类型
    /// </summary>
    public int      type;
    
    /// <summary>
    /// 参数
    /// </summary>
    public int      param;

	/// <summary>
	/// 目标数(VALID_LEVEL_TASK_PARAM_TYPE_ENUM.baoli_time时的大类)
	/// </summary>
	public float      reach;
    
    /// <summary>
    /// 单位
    /// </summary>
    public string	unit;

	/// <summary>
	/// Bool为true代表需要自己计算,BOOL为false是普通任务
	/// </summary>
	public bool DataType;
}
