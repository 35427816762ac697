/*
 * Holds the state of one time-limited activity: its table row, the open, close and reward times
 * sent by the server, its status and a reward count. Values come from a local DB row (InitDBData
 * or LoadFromDB) or from a server message (InitData_S). Both paths end in OnInitData, which turns
 * the stored uint times into DateTime properties. InitData_S then creates the row if needed and
 * saves it, so the local copy follows the latest server data. Subclasses override CheckState,
 * IsReward and the OnReadData and OnInitData hooks.
 */
using UnityEngine;
using System;

public abstract class ActivityDataBase : DBObject
{
    #region fields
    /// <summary>
    /// Built from the table's prizeCondition. IsReward treats any non-null result from its Check as
    /// an unmet condition.
    /// </summary>
    ActivityConditions conditions;
    /// <summary>
    /// Raw times as received or stored. Zero means unset, and OnInitData converts only non-zero
    /// values, except that a zero close time means no end.
    /// </summary>
    uint uOpenTime;
    uint uCloseTime;
    uint uRewardStartTime;
    string sExtend;
    uint rewardStopTime;
    uint uStartTime;
    uint uStopTime;

    ActivityModel activityModel;
    #endregion

    /// <summary>
    /// Table values are only defaults: startTime and endTime come from the activityTimeLimit row.
    /// Status starts as Delete, so IsFinish reports true until real data arrives.
    /// </summary>
    public ActivityDataBase(int tableId)
    {
        this.iTableId = tableId;
        this.rewardCount = 0;
        this.status = ActivityStatus.Delete;

        this.tableData = TableInit.activityTimeLimit[iTableId];

        this.conditions = new ActivityConditions(tableData.prizeCondition);

        startTime = GlobalUI.GetTime(tableData.startTime);
        endTime = GlobalUI.GetTime(tableData.endTime);

        playerModel = ModelManager.GetModel<PlayerAttriModel>();
        activityModel = ModelManager.GetModel<ActivityModel>();
    }

    #region DBObject

    public override EModuleDB_Type GetDBType()
    {
        return EModuleDB_Type.Activity;
    }

    public override bool InitDBData()
    {
        // Key names must match those written in InjectDBData, since the same columns are read back
        // here.
        this.status = (ActivityStatus)GetDataI("Status");
        this.uOpenTime = GetDataUI("OpenTime");
        this.uCloseTime = GetDataUI("CloseTime");
        this.uRewardStartTime = GetDataUI("RewardStartTime");
        this.sExtend = GetDataS("Extend");
        this.rewardStopTime = GetDataUI("RewardStopTime");
        this.uStartTime = GetDataUI("StartTime");
        this.uStopTime = GetDataUI("StopTime");
        InitData();
        return true;
    }

    public override bool InjectDBData()
    {
        this.UpdateData("Status", (int)status);
        this.UpdateData("OpenTime", uOpenTime);
        this.UpdateData("CloseTime", uCloseTime);
        this.UpdateData("RewardStartTime", uRewardStartTime);
        this.UpdateData("Extend", sExtend);
        this.UpdateData("RewardStopTime", rewardStopTime);
        this.UpdateData("StartTime", uStartTime);
        this.UpdateData("StopTime", uStopTime);
        return true;
    }

    public bool LoadFromDB()
    {
        // InitData runs even when loading fails, so the properties then rest on the table times
        // and the raw fields as they stand. SaveDB stays disabled until CreateDB succeeds.
        isCreateDB = this.LoaderDBData((ulong)this.iTableId);
        InitData();
        return isCreateDB;
    }

    public bool CreateDB()
    {
        isCreateDB = this.CreateDBData((ulong)this.iTableId);
        return isCreateDB;
    }

    public bool SaveDB()
    {
        // No row has been loaded or created, so nothing is written.
        if (!isCreateDB)
            return false;

        this.InjectDBData();
        this.SaveData();
        Singleton<DBManger>.Instance.TimingDB();
        return true;
    }
    #endregion

    #region getter&&setter
    public int iTableId
    {
        get;
        private set;
    }

    public ActivityStatus status
    {
        get;
        protected set;
    }

    public DateTime startTime
    {
        get;
        protected set;
    }

    public DateTime endTime
    {
        get;
        protected set;
    }

    public DateTime startRewardTime
    {
        get;
        protected set;
    }

    public DateTime endRewardTime
    {
        get;
        protected set;
    }

    public int rewardCount
    {
        get;
        protected set;
    }

    /// <summary>
    /// Recomputed on every read as the seconds left until startTime, and 0 once it has passed.
    /// Example: start at 12:00:30, read at 12:00:00, gives 30.
    /// </summary>
    public float surplusTime
    {
        get
        {
            DateTime now = NetTime.GetCurTime();
            if (now < startTime)
            {
                // If the subtraction or conversion throws, 0 is returned instead.
                try { return (float)(startTime - now).TotalSeconds; }
                catch { return 0; }
            }

            return 0;
        }
    }

    public bool isCreateDB
    {
        get;
        protected set;
    }

    protected PlayerAttriModel playerModel
    {
        get;
        private set;
    }

    /// <summary>
    /// Table_ActivityTimeLimitData
    /// </summary>
    public Table_ActivityTimeLimitData tableData
    {
        get;
        private set;
    }
    #endregion

    #region public Method

    /// <summary>
    /// Server path: parse the message, rebuild the DateTime properties, create the DB row on first
    /// use, then persist. CreateDB must come before SaveDB, because SaveDB does nothing while
    /// isCreateDB is false.
    /// </summary>
    public void InitData_S(RecvMessage rmg)
    {
        ReadData(rmg);
        InitData();

        if (!isCreateDB)
        {
            CreateDB();
        }

        SaveDB();
    }

    public virtual void CheckState()
    {

    }

    public int extIntParam = -1;

    /// <summary>
    /// 是否结束
    /// </summary>
    /// <returns></returns>
    public bool IsFinish()
    {
        // Unlike the group-level IsFinish in ActivityStyleBase, TimesOut does not count as
        // finished here.
        if (status == ActivityStatus.Finish || status == ActivityStatus.Delete)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 是否开启
    /// </summary>
    /// <returns></returns>
    public bool IsOpen()
    {
        if (status == ActivityStatus.Open)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 是否未开启
    /// </summary>
    /// <returns></returns>
    public bool IsUnOpen()
    {
        if (status == ActivityStatus.UnOpen)
            return true;

        return false;
    }

    /// <summary>
    /// 是否有奖励
    /// </summary>
    /// <returns></returns>
    public virtual bool IsReward()
    {
        // All checks apply only while Open. A rewardTip of 0 suppresses the hint, and any unmet
        // prize condition blocks it. The player's grade must also reach the showLevel of the group
        // found through tableData.groupId.
        if (status == ActivityStatus.Open)
        {
            if(tableData != null && 0 == this.tableData.rewardTip)
            {
                return false;
            }

            if (conditions != null)
            {
                if (conditions.Check() != null)
                {
                    return false;
                }
            }
            if (playerModel.GetPlayerGrade() < activityModel.GetActivity(tableData.groupId).activityData.showLevel)
            {
                return false;
            }
            return true;
        }

        return false;
    }

    /// <summary>
    /// Shows a localized warning for each non-open status and returns whether the status is Open.
    /// Example: viewStyle 2 with TimesOut builds the key activity_2_TimesOut, and if that key has
    /// no text, activity_1_Delete is shown instead. Open, or a status without a case, shows
    /// nothing.
    /// </summary>
    public bool IsCanReward(int viewStyle)
    {
        string title = null;
        switch(status)
        {
        case ActivityStatus.UnOpen:
            title = string.Format("activity_{0}_UnOpen", viewStyle);
            break;
        case ActivityStatus.TimesOut:
            title = string.Format("activity_{0}_TimesOut", viewStyle);
            break;
        case ActivityStatus.Finish:
            title = string.Format("activity_{0}_Finish", viewStyle);
            break;
        case ActivityStatus.Delete:
            title = string.Format("activity_{0}_Delete", viewStyle); ;
            break;
        case ActivityStatus.Open:
            break;
        }
        if(null != title)
        {
            if(!Language.Exist(title))
            {
                title = "activity_1_Delete";
            }
            UIPublicManager.OpenDialogWarnText(title);
        }
        return status == ActivityStatus.Open;
    }
    #endregion

    #region protected Method

    protected virtual void OnReadData(RecvMessage rmg)
    {

    }

    /// <summary>
    /// Server times override the table times only when non-zero. A zero close time sets endTime ten
    /// years ahead, so the activity is treated as open-ended. Zero reward times leave
    /// startRewardTime and endRewardTime at their previous values.
    /// </summary>
    protected virtual void OnInitData()
    {
        if (uOpenTime > 0)
        {
            startTime = NetTime.ToDateTime(uOpenTime);
        }

        if (uCloseTime <= 0)
        {
            endTime = NetTime.GetCurTime().AddYears(10);
        }
        else
        {
            endTime = NetTime.ToDateTime(uCloseTime);
        }

        if (uRewardStartTime > 0)
        {
            startRewardTime = NetTime.ToDateTime(uRewardStartTime);
        }

        if (rewardStopTime > 0)
        {
            endRewardTime = NetTime.ToDateTime(rewardStopTime);
        }

        if (!string.IsNullOrEmpty(sExtend))
        {
            this.rewardCount = Utils.ToInt32(sExtend);
        }
    }
    #endregion

    #region private Method

    /// <summary>
    /// Status is replaced only when the message contains it. Every other field is read with its
    /// current value passed as the default argument. rewardCount is then refreshed from the
    /// extension text before the OnReadData hook sees the message.
    /// </summary>
    private void ReadData(RecvMessage rmg)
    {
        if (rmg.ContainsKey("Status"))
        {
            int statusValue = rmg.GetDataI("Status");
            status = (ActivityStatus)statusValue;
        }

        this.uOpenTime = rmg.GetDataUI("OpenTime", this.uOpenTime);
        this.uCloseTime = rmg.GetDataUI("CloseTime", this.uCloseTime);
        this.uRewardStartTime = rmg.GetDataUI("RewardStartTime", this.uRewardStartTime);
        this.sExtend = rmg.GetDataS("Extend", this.sExtend);
        this.rewardStopTime = rmg.GetDataUI("RewardStopTime", this.rewardStopTime);
        this.uStartTime = rmg.GetDataUI("StartTime", this.uStartTime);
        this.uStopTime = rmg.GetDataUI("StopTime", this.uStopTime);

        if (!string.IsNullOrEmpty(sExtend))
        {
            this.rewardCount = Utils.ToInt32(sExtend);
        }

        this.OnReadData(rmg);
    }

    private void InitData()
    {
        OnInitData();
    }
    #endregion
};
