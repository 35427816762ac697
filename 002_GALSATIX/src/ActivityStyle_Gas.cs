public class ActivityStyle_Gas : ActivityStyleBase
{
    ActivityDataBase normalData;

	public ActivityStyle_Gas(int iTableId) : base(iTableId)
    {
    }

    /// <summary>
    /// Returns the time left before the first child activity opens; returns 0 when no child is
    /// found or the found child is already open.
    /// </summary>
    public float GetTime()
    {
        normalData = GetData();
        if (normalData == null)
            return 0;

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
        status = ActivityStatus.Open;
    }

    private ActivityDataBase GetData()
    {
        ActivityDataBase tempPerson = null;
        if (listChildId == null)
        {
            return tempPerson;
        }

        for (int i = 0, count = listChildId.Count; i < count; ++i)
        {
            tempPerson = activityModel.GetData(listChildId[i]);
            if (tempPerson == null)
                continue;

            if (tempPerson.IsOpen())
                break;
            else if (tempPerson.IsUnOpen())
                break;
            else
                tempPerson = null;
           
        }

        return tempPerson;
    }
}
