/// <summary>
/// Activity logic values are 0, 5 and 6. The operate value 10 sits outside them.
/// </summary>
public class Constant
{
    /// <summary>
    /// 活动逻辑type 根据前端部件个数而定
    /// </summary>
    public const int ACTIVITY_LOGIC_0 = 0;
    public const int ACTIVITY_LOGIC_5 = 5;
    public const int ACTIVITY_LOGIC_6 = 6;

    /// <summary>
    /// 活动操作类型
    /// </summary>
        public const int OPERATE_BOOL = 10;//操作布尔值
}  
