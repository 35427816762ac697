/// <summary>
/// Tracks a timed activity through its child activities. GetData returns the first child, in
/// listChildId order, that is open or not yet open. GetTime reports that child's surplus time only
/// while it is not yet open. IsFinish depends only on server time passing endTime.
/// </summary>
public class ActivityStyle_Gas : ActivityStyleBase
{
    ActivityDataBase normalData;

	public ActivityStyle_Gas(int iTableId) : base(iTableId)
    {
    }

    public float GetTime()
    {
        normalData = GetData();
        if (normalData == null)
            return 0;

        // An already open child gives 0, not its remaining time.
        if (normalData.IsUnOpen() == false)
            return 0;

        return normalData.surplusTime;
    }

    override public bool IsFinish()
    {
        if (NetTime.GetCurTime() > endTime)
            return true;

        return false;
    }

    override protected void OnInitData()
    {
        base.OnInitData();
        // Replaces the status the base init set, so this style starts open.
        status = ActivityStatus.Open;
    }

    private ActivityDataBase GetData()
    {
        ActivityDataBase childData = null;
        if (listChildId == null)
        {
            return childData;
        }

        for (int i = 0, count = listChildId.Count; i < count; ++i)
        {
            childData = activityModel.GetData(listChildId[i]);
            if (childData == null)
                continue;

            if (childData.IsOpen())
                break;
            else if (childData.IsUnOpen())
                break;
            else
                childData = null;
           
        }

        return childData;
    }
}
