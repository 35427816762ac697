/*
 * Represents a group of activities shown together. The activityLimitOpen row lists the child ids,
 * and each child's ActivityDataBase is fetched from ActivityModel. InitData merges the loaded
 * children into group values: earliest start, latest end, earliest reward start, the highest
 * reward count in extendValue, and the count of rewardable children in rewardFlag. It then derives
 * status from the current time against the merged span. Children must already be in ActivityModel
 * when InitData runs, since a child with no data is dropped from listChildId. Only extendValue is
 * persisted in the group's row.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class ActivityStyleBase : DBObject
{
    #region field

    #endregion

    /// <summary>
    /// Times start at NetTime.ToDateTime(0) and status at Delete until InitData runs. The child ids
    /// are copied into a separate list, so later removals and re-sorting never touch the table row.
    /// </summary>
    public ActivityStyleBase(int tableId)
    {
        this.netData = false;
        this.iTableId = tableId;
        this.extendValue = 0;
        startTime = NetTime.ToDateTime(0);
        endTime = NetTime.ToDateTime(0);
        startRewardTime = NetTime.ToDateTime(0);
        endRewardTime = NetTime.ToDateTime(0);
        status = ActivityStatus.Delete;
        listChildId = new List<int>();
        this.activityData = TableInit.activityLimitOpen[tableId];
        activityModel = ModelManager.GetModel<ActivityModel>();
        playerModel = ModelManager.GetModel<PlayerAttriModel>();
        if (activityData != null && null != activityData.listChildId && activityData.listChildId.Count > 0)
        {
            for (int i = 0, max = activityData.listChildId.Count; i < max; ++i)
            {
                listChildId.Add(activityData.listChildId[i]);
            }
        }
    }

    #region DBObject
    public override EModuleDB_Type GetDBType()
    {
        return EModuleDB_Type.ActivityGroup;
    }

    /// <summary>
    /// Only extendValue is stored, and InitData recomputes it from the children whenever the table
    /// lists any.
    /// </summary>
    public override bool InitDBData()
    {
        this.extendValue = GetDataF("extendValue");
        return true;
    }

    public override bool InjectDBData()
    {
        this.UpdateData("extendValue", extendValue);
        return true;
    }

    /// <summary>
    /// InitData runs after the load attempt whether or not it succeeded.
    /// </summary>
    public bool LoadFromDB()
    {
        isCreateDB = this.LoaderDBData((ulong)this.iTableId);
        InitData();
        CAppLogPrint.InfoFormat("LoadDB table :{0} isCreateDB {1} ", iTableId, isCreateDB);
        return isCreateDB;
    }

    public bool CreateDB()
    {
        isCreateDB = this.CreateDBData((ulong)this.iTableId);
        CAppLogPrint.InfoFormat("CreateDB table :{0} isCreateDB {1} ", iTableId, isCreateDB);
        return isCreateDB;
    }

    /// <summary>
    /// Writes nothing until a row has been loaded or created.
    /// </summary>
    public bool SaveDB()
    {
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
    /// <summary>
    /// 扩展数据
    /// 当某些活动需要使用显示数据时
    /// 可使用该对象
    /// </summary>
    /// <returns></returns>
    public float extendValue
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

    /// <summary>
    /// Set once per InitData, unlike the live getter on ActivityDataBase, so it does not count down
    /// between calls.
    /// </summary>
    public float surplusTime
    {
        get;
        protected set;
    }

    public List<int> listChildId
    {
        get;
        protected set;
    }

    public bool isCreateDB
    {
        get;
        protected set;
    }

    /// <summary>
    /// 是否获得了网络数据
    /// </summary>
    public bool netData
    {
        get;
        protected set;
    }

    /// <summary>
    /// 奖励数量
    /// (红点提示在左侧，所以右侧独自定义红点)
    /// </summary>
    public int rewardFlag
    {
        get;
        protected set;
    }

    /// <summary>
    /// 表
    /// </summary>
    public Table_ActivityTimeLimitOpen activityData
    {
        get;
        protected set;
    }

    protected ActivityModel activityModel
    {
        get;
        private set;
    }

    protected PlayerAttriModel playerModel
    {
        get;
        private set;
    }
    #endregion

    #region public Method
    /// <summary>
    /// 初始化相关活动的数据
    /// </summary>
    public void InitData_C()
    {
        // The flag is set only after the merge has run.
        InitData();
        netData = true;
    }

    /// <summary>
    /// An index at or past the end of the list returns 0.
    /// </summary>
    public int GetId(int index)
    {
        if (null == listChildId || listChildId.Count <= index)
        {
            return 0;
        }

        return listChildId[index];
    }

    /// <summary>
    /// 获得显示日期
    /// </summary>
    /// <returns></returns>
    public virtual string GetDate()
    {
        string dayText = string.Empty;
        // timeType picks the format: 0 is empty, 1 is start and end month/day, 2 is start
        // year/month/day, 3 is remaining days/hours/minutes, and 5 is remaining days alone. 4 and
        // any other value give the full start and end dates.
        switch (activityData.timeType)
        {
            case 0:
                dayText = string.Empty;
                break;
            case 1:
                dayText = Language.ValueForKey("activity_30", startTime.Month, startTime.Day, endTime.Month, endTime.Day);
                break;
            case 2:
                //活动周期按年月日显示
                dayText = Language.ValueForKey("activity_31", startTime.Year, startTime.Month, startTime.Day);
                break;
            case 3:
                // The countdown uses the largest non-zero unit. Example: 2 days 5 hours 10 minutes
                // left gives activity_32 with 2, 5, 10. With 45 seconds left, or an end already
                // passed, no part is positive, so 1 minute is shown.
                TimeSpan ts = endTime - NetTime.GetCurTime();
                if (ts.Days > 0)
                {
                    dayText = Language.ValueForKey("activity_32", ts.Days, ts.Hours, ts.Minutes);
                }
                else if (ts.Hours > 0)
                {
                    dayText = Language.ValueForKey("activity_33", ts.Hours, ts.Minutes);
                }
                else if (ts.Minutes > 0)
                {
                    dayText = Language.ValueForKey("activity_34", ts.Minutes);
                }
                else
                {
                    dayText = Language.ValueForKey("activity_34", 1);
                }
                //剩余时间显示
                break;
            case 4:
                dayText = Language.ValueForKey("activity_35", startTime.Year, startTime.Month, startTime.Day, endTime.Year, endTime.Month, endTime.Day);
                break;
            case 5:
                //活动持续XX天
                ts = endTime - NetTime.GetCurTime();
                if (ts.Days > 0)
                {
                    dayText = Language.ValueForKey("activity_36", ts.Days);
                }
                else if (ts.Hours > 0)
                {
                    dayText = Language.ValueForKey("activity_33", ts.Hours, ts.Minutes);
                }
                else if (ts.Minutes > 0)
                {
                    dayText = Language.ValueForKey("activity_34", ts.Minutes);
                }
                else
                {
                    dayText = Language.ValueForKey("activity_34", 1);
                }
                break;
            default:
                dayText = Language.ValueForKey("activity_35", startTime.Year, startTime.Month, startTime.Day, endTime.Year, endTime.Month, endTime.Day);
                break;
        }

        return dayText;
    }

    /// <summary>
    /// 领取时间限制
    /// </summary>
    /// <returns></returns>
    public string GetRewardRemainTime(int activityId)
    {
        // Counts down to the given child's endRewardTime, not the group's. An unknown id gives an
        // empty string.
        ActivityDataBase data = activityModel.GetData(activityId);
        if(null == data)
        {
            return string.Empty;
        }

        string dayText = string.Empty;
        DateTime now = NetTime.GetCurTime();
        TimeSpan rewardRemain = data.endRewardTime - now;
        if (rewardRemain.Days > 0)
        {
            dayText = Language.ValueForKey("activity_36", rewardRemain.Days);
        }
        else if (rewardRemain.Hours > 0)
        {
            dayText = Language.ValueForKey("activity_33", rewardRemain.Hours, rewardRemain.Minutes);
        }
        else if (rewardRemain.Minutes > 0)
        {
            dayText = Language.ValueForKey("activity_34", rewardRemain.Minutes);
        }
        else
        {
            dayText = Language.ValueForKey("activity_34", 1);
        }

        return dayText;
    }

    /// <summary>
    /// 获得领取时间
    /// </summary>
    /// <returns></returns>
    public string GetRewardTime()
    {
        string dayText = string.Empty;
        // Once the group's earliest reward start has passed, a fixed text is returned. Under one
        // minute, the countdown falls back to seconds.
        if (startRewardTime <= NetTime.GetCurTime())
        {
            return Language.ValueForKey("activity_64");
        }

        TimeSpan ts = startRewardTime - NetTime.GetCurTime();
        if (ts.Days > 0)
        {
            dayText = Language.ValueForKey("activity_60", ts.Days, ts.Hours, ts.Minutes);
        }
        else if (ts.Hours > 0)
        {
            dayText = Language.ValueForKey("activity_61", ts.Hours, ts.Minutes);
        }
        else if (ts.Minutes > 0)
        {
            dayText = Language.ValueForKey("activity_62", ts.Minutes);
        }
        else
        {
            dayText = Language.ValueForKey("activity_63", ts.Seconds);
        }
        return dayText;
    }

    public virtual bool IsFinish()
    {
        // Also counts TimesOut as finished, which ActivityDataBase.IsFinish does not.
        if (status == ActivityStatus.Finish || status == ActivityStatus.Delete || status == ActivityStatus.TimesOut)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 每个子活动都已完成
    /// </summary>
    /// <returns></returns>
    public virtual bool IsChildFinish()
    {
        // Children without loaded data are skipped, so an empty list, or one whose children are
        // all missing, counts as finished.
        bool allChildrenFinished = true;
        if (null != listChildId && listChildId.Count > 0)
        {
            ActivityDataBase data = null;
            for (int i = 0, max = listChildId.Count; i < max; ++i)
            {
                data = activityModel.GetData(listChildId[i]);
                if (null == data)
                {
                    continue;
                }

                if (!data.IsFinish())
                {
                    allChildrenFinished = false;
                }
            }
        }
        return allChildrenFinished;
    }

    /// <summary>
    /// 未开始
    /// </summary>
    /// <returns></returns>
    public virtual bool IsUnOpen()
    {
        // True when every loaded child is UnOpen, and also true when no child is loaded.
        if (null != listChildId && listChildId.Count > 0)
        {
            ActivityDataBase data = null;
            for (int i = 0, max = listChildId.Count; i < max; ++i)
            {
                data = activityModel.GetData(listChildId[i]);
                if (null == data)
                {
                    continue;
                }

                if (!data.IsUnOpen())
                {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// 是否根据等级显示
    /// </summary>
    /// <returns></returns>
    public bool IsShowByLevel()
    {
        if (playerModel.GetPlayerGrade() < activityData.showLevel)
            return false;

        return true;
    }
    /// <summary>
    /// 是否正确显示
    /// </summary>
    /// <returns></returns>
    public virtual bool IsNeedShow()
    {
        // Shown only if the player meets showLevel, at least one loaded child is not Delete, and
        // the merged endTime is still ahead. With no loaded children the result is false.
        if(!IsShowByLevel())
        {
            return false;
        }

        bool allChildrenDeleted = true;
        if (null != listChildId && listChildId.Count > 0)
        {
            ActivityDataBase data = null;
            for (int i = 0, max = listChildId.Count; i < max; ++i)
            {
                data = activityModel.GetData(listChildId[i]);
                if (null == data)
                {
                    continue;
                }

                if (data.status != ActivityStatus.Delete)
                {
                    allChildrenDeleted = false;
                }
            }
        }

        if (!allChildrenDeleted)
        {
            if (NetTime.GetCurTime() >= endTime)
            {
                return false;
            }

            return true;
        }

        return false;
    }
    #endregion

    #region virtual
    protected virtual void OnInitData() 
    { 
    }
    #endregion

    /// <summary>
    /// 根据活动状态排序
    /// </summary>
    /// <returns></returns>
    public void SortByStatus()
    {
        // Rebuilds listChildId in table order, leaving out any child whose data is missing now.
        if (null != activityData && null != activityData.listChildId && activityData.listChildId.Count > 0)
        {
            ActivityDataBase data = null;
            List<ActivityDataBase> listData = new List<ActivityDataBase>();
            for (int i = 0, max = activityData.listChildId.Count; i < max; ++i)
            {
                data = activityModel.GetData(activityData.listChildId[i]);
                if (null == data)
                {
                    continue;
                }

                listData.Add(data);
            }

            listData.Sort((a, b) =>
            {
                // Sort key is groupIndex + 1000, minus 500 when Open, plus 1000 when Finish, and
                // lower sorts first. Example: groupIndex 3 Open gives 503, groupIndex 1 UnOpen
                // gives 1001, groupIndex 0 Finish gives 2000. So Open children lead and finished
                // ones trail, as long as groupIndex values differ by less than 500.
                int aV = a.tableData.groupIndex + 1000;
                int bV = b.tableData.groupIndex + 1000;

                if(a.status == ActivityStatus.Open)
                {
                    aV -= 500;
                }

                if(b.status == ActivityStatus.Open)
                {
                    bV -= 500;
                }

                if (a.status == ActivityStatus.Finish)
                {
                    aV += 1000;
                }
                if (b.status == ActivityStatus.Finish)
                {
                    bV += 1000;
                }
                return aV - bV;
            });
            listChildId.Clear();

            for (int i = listData.Count, j = 0; j < i; ++j)
            {
                listChildId.Add(listData[j].iTableId);
            }
        }
    }

    #region private Method
    private void InitData()
    {
        //初始化最大值，最小值
        if (null != activityData && null != activityData.listChildId && activityData.listChildId.Count > 0)
        {
            // Reset before each merge so repeated calls do not accumulate the count or the
            // maximum.
            extendValue = 0;
            rewardFlag = 0;
            ActivityDataBase data = null;
            bool seeded = false;
            for (int i = 0, max = activityData.listChildId.Count; i < max; ++i)
            {
                // The loop walks the table's list while removing from the copied listChildId, so
                // removals do not shift the loop's indices.
                data = activityModel.GetData(activityData.listChildId[i]);
                if (null == data)
                {
                    listChildId.Remove(activityData.listChildId[i]);
                    continue;
                }

                // The first child with loaded data seeds the merged times.
                if (!seeded)
                {
                    seeded = true;
                    startTime = data.startTime;
                    endTime = data.endTime;
                    startRewardTime = data.startRewardTime;
                }
                else
                {
                    if (startTime > data.startTime)
                    {
                        startTime = data.startTime;
                    }
                    if (endTime < data.endTime)
                    {
                        endTime = data.endTime;
                    }
                    if (startRewardTime > data.startRewardTime)
                    {
                        startRewardTime = data.startRewardTime;
                    }
                }
                // extendValue ends as the highest rewardCount among loaded children, and
                // rewardFlag as the number whose IsReward is true.
                if (data.rewardCount > extendValue)
                {
                    extendValue = data.rewardCount;
                }
                if (data.IsReward())
                {
                    ++rewardFlag;
                }
            }

        }

        // When the table lists no children, the times keep their earlier values and status is
        // still derived from them.
        DateTime now = NetTime.GetCurTime();
        if (now < startTime)
        {
            surplusTime = (float)(startTime - now).TotalSeconds;
        }
        else
        {
            surplusTime = 0;
        }

        // Example: a merged span of 10:00 to 18:00 read at 09:00 gives UnOpen, at 12:00 Open, and
        // at 18:00 or later Finish.
        if (now < this.startTime)
        {
            this.status = ActivityStatus.UnOpen;
        } 
        else if (now < this.endTime )
        {
            this.status = ActivityStatus.Open;
        }
        else
        {
            this.status = ActivityStatus.Finish;
        }

        // The subclass hook runs last, so it sees the merged times, status and rewardFlag and may
        // override them.
        OnInitData();
    }
    #endregion
}
