/// <summary>
/// Replaces the empty base CheckState with an item check. While UnOpen or Open, the activity
/// becomes Open only if the warehouse bag holds at least the required amount of every item in
/// tableData.deductType; otherwise it becomes UnOpen. An empty deductType counts as met. Whatever
/// the status, once rewardCount reaches prizeTimes it becomes Finish, e.g. prizeTimes 3 with
/// rewardCount 3. IsReward always returns false.
/// </summary>
public class ActivityData_Exchange : ActivityDataBase 
{
	#region fields

	GameBagManagerModel bagModel;
	#endregion
	#region public Method
	public ActivityData_Exchange(int iTableId):base(iTableId)
    {
        bagModel = ModelManager.GetModel<GameBagManagerModel>();
    }

    public override void CheckState()
    {
        base.CheckState();

        if (this.status == ActivityStatus.UnOpen || this.status == ActivityStatus.Open)
        {
            bool hasAllItems = true;
            GameItem item = null;
            foreach (var dict in tableData.deductType)
            {
                item = bagModel.GetItemByTableId(EGameBag_Type.EGameBagType_Warehouse, dict.Key);

                if (null == item)
                {
                    hasAllItems = false;
                }
                else
                {
                    if (item.OwnAmount < dict.Value)
                    {
                        hasAllItems = false;
                    }
                }
            }
            if (hasAllItems)
            {
                this.status = ActivityStatus.Open;
            }
            else
            {
                this.status = ActivityStatus.UnOpen;
            }
        }

        int maxNum = this.tableData.prizeTimes;
        if (rewardCount >= maxNum)
        {
             this.status = ActivityStatus.Finish;
        }
    }



    public override bool IsReward()
    {
        return false;
    }
    #endregion

	#region protected Method
	#endregion

	#region private Method
	#endregion
};
