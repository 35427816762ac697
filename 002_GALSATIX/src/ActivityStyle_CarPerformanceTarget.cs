/// <summary>
/// 赛车成就目标
/// </summary>
public class ActivityStyle_CarPerformanceTarget : ActivityStyleBase 
{
	#region fields
	#endregion
	#region public Method
    public ActivityStyle_CarPerformanceTarget(int iTableId)
        : base(iTableId)
    {
    }
	#endregion

	#region protected Method
    /// <summary>
    /// Walks the children from last to first. The first Open child whose rewardCount has reached
    /// the first value of its iLogicnum1 clears rewardFlag and ends the walk. Children with no
    /// data, or not Open, are skipped.
    /// </summary>
    protected override void OnInitData()
    {
        base.OnInitData();
        ActivityDataBase data = null;

        for (int i = listChildId.Count - 1; i >= 0; --i)
        {
            data = activityModel.GetData(listChildId[i]);
            if (data == null || data.status != ActivityStatus.Open)
            {
                continue;
            }

            int targetId = (int)data.tableData.iLogicnum1[0];
            if (data.rewardCount >= targetId)
            {
                rewardFlag = 0;
                break;
            }
        }
    }
	#endregion

	#region private Method
	#endregion
};
