/// <summary>
/// 普通活动
/// </summary>
public class ActivityData_Normal : ActivityDataBase 
{
	#region fields
	#endregion
	#region public Method
    /// <summary>
    /// Adds no behaviour: loading, status and reward checks all come from ActivityDataBase.
    /// </summary>
    public ActivityData_Normal(int iTableId):base(iTableId)
    {

    }
	#endregion

	#region protected Method
	#endregion

	#region private Method
	#endregion
};
