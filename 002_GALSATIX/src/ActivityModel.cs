/*
 * Holds the client state of time-limited activities. There is one ActivityDataBase per row of the
 * time-limit table and one ActivityStyleBase per row of the open table, which groups them for
 * display, both keyed by table id. ClearModelData creates the maps and must run before
 * InitModelData, which fills them from the tables and then loads saved state from the local DB.
 * Server updates arrive through UpdateActivity_S, and GetList, GetActivity and CheckCanReward feed
 * the activity panels and the red dots that CheckFuncNews publishes. GetActivityByLogicId is the
 * lookup used by the conditions and the month-card effects.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
/// <summary>
/// 活动数据模块
/// </summary>
public class ActivityModel : ModelBase
{
    //活动集合
    public Dictionary<int, ActivityStyleBase> dicStyle;
    /// <summary>
    /// Keyed by the iTableId of Table_ActivityTimeLimitData, and the status checks in conditions
    /// and buff effects read their entries from here.
    /// </summary>
    public Dictionary<int, ActivityDataBase> dicActivityData;
    /// <summary>
    /// Set only by GetActivityMode for a row whose param is 1, and a later such row replaces the
    /// earlier one.
    /// </summary>
    private ActivityStyle_Gas gasStyle;
    private List<ViewStyle> listStyle;
    public ActivityModel()
    {
        // The three effects are created but not stored here, so anything they do beyond
        // construction comes from the TimeBuffEffect constructor.
        new TimeBuffEffect(TimeBuffEffectTarget.ContainerOpen, new ActivityMonthCard1());
        new TimeBuffEffect(TimeBuffEffectTarget.ContainerOpen, new ActivityMonthCard2());
        new TimeBuffEffect(TimeBuffEffectTarget.ShouChongEffect1, new ActivityShouChongEffect1());
    }
    public override EModuleDB_Type[] GetLocalNet()
    {
        var needNet = new EModuleDB_Type[] { EModuleDB_Type.Activity };
        return needNet;
    }
    /// <summary>
    /// InitTable must fill the maps first, because saved state is loaded only into entries that
    /// GetData already finds.
    /// </summary>
    public override void InitModelData(bool bIsFresh)
    {
        InitTable();
        LoadModelDBData();
    }
    public override void ClearModelData()
    {
        gasStyle = null;
        listStyle = new List<ViewStyle>();
        dicStyle = new Dictionary<int, ActivityStyleBase>();
        dicActivityData = new Dictionary<int, ActivityDataBase>();
    }
    protected override void LoadModelDBData()
    {
        var activityList = Singleton<DBManger>.Instance.GetModuleList(EModuleDB_Type.Activity);
        if (activityList != null && activityList.Count > 0)
        {
            for (int i = 0, imax = activityList.Count; i < imax; i++)
            {
                // Each saved id is looked up in the table-built map, and ids without a table row
                // are skipped.
                var data = GetData((int)activityList[i]);
                if (data != null)
                {
                    data.LoadFromDB();
                }
            }
            // Group setup and red dots only run when at least one saved activity exists; with an
            // empty save every entry stays Delete, and ActivityControl.UpdateActivity sets the
            // groups up when the server sends a status.
            InitActivityGroup();
            CheckFuncNews();
        }
    }
    public override void Reset_Time(int iType)
    {
    }
    public override void TimingSave()
    {
    }
    protected override void FirstInitDB()
    {
    }
    /// <summary>
    /// For each of the three view styles, the red dot count is 1 when any shown activity has a
    /// reward flag and 0 otherwise. Tip and update events are then posted so listeners redraw.
    /// </summary>
    public override void CheckFuncNews()
    {
        base.CheckFuncNews();
        //常规活动
        var bShow = CheckCanReward(ViewStyle.Normal);
        if (bShow)
        {
            GlobalUI.ResetFuncNews(EFuncOpen.NormalActivity, 1, true);
        }
        else
        {
            GlobalUI.ResetFuncNews(EFuncOpen.NormalActivity, 0, true);
        }

        //新手活动
        bShow = CheckCanReward(ViewStyle.NewPlayer);
        if (bShow)
        {
            GlobalUI.ResetFuncNews(EFuncOpen.NewPlayer7Day, 1, true);
        }
        else
        {
            GlobalUI.ResetFuncNews(EFuncOpen.NewPlayer7Day, 0, true);
        }
        //回归活动
        bShow = CheckCanReward(ViewStyle.HuiGui);
        if (bShow)
        {
            GlobalUI.ResetFuncNews(EFuncOpen.HuiGuiActivity, 1, true);
        }
        else
        {
            GlobalUI.ResetFuncNews(EFuncOpen.HuiGuiActivity, 0, true);
        }

        EventManager.PostEvent(eEventDefine.EventType_FuncTip, new FuncTipParam(EFuncOpen.NormalActivity));
        EventManager.PostEvent(eEventDefine.EventType_FuncTip, new FuncTipParam(EFuncOpen.NewPlayer7Day));
        EventManager.PostEvent(eEventDefine.EventType_FuncTip, new FuncTipParam(EFuncOpen.HuiGuiActivity));
        EventManager.PostEvent(eEventDefine.EventType_ActivityUpdate, null);
    }
    /// <summary>
    /// 获取列表
    /// </summary>
    /// <returns></returns>
    public List<int> GetList(ViewStyle style)
    {
        // Returns an empty list rather than null when the style has no rows.
        List<int> list = new List<int>();
        List<Table_ActivityTimeLimitOpen> tables = TableInit.activityLimitOpen.Get(style);
        if (tables == null)
        {
            return list;
        }
        // Rows are ordered by sort ascending, and an id is kept only if its style entry exists and
        // IsNeedShow is true; for example, sorts 3, 1, 2 give the ids in order 1, 2, 3 minus the
        // hidden ones.
        tables.Sort((t1, t2) => t1.sort.CompareTo(t2.sort));
        ActivityStyleBase item = null;
        foreach (var v in tables)
        {
            item = GetActivity(v.iTableId);
            if (item != null && item.IsNeedShow())
            {
                list.Add(v.iTableId);
            }
        }
        return list;
    }
    /// <summary>
    /// 获取活动
    /// </summary>
    public ActivityStyleBase GetActivity(int iTableId)
    {
        if (dicStyle.ContainsKey(iTableId))
        {
            return dicStyle[iTableId];
        }
        return null;
    }
    /// <summary>
    /// Returns the first shown activity of the style in sort order, or null when none is shown.
    /// </summary>
    public ActivityStyleBase GetActivity(ViewStyle style)
    {
        List<int> list = GetList(style);
        if (list == null || list.Count <= 0)
        {
            return null;
        }
        return GetActivity(list[0]);
    }
    /// <summary>
    /// 获取活动数据
    /// </summary>
    public ActivityDataBase GetData(int iTableId)
    {
        if (dicActivityData.ContainsKey(iTableId))
        {
            return dicActivityData[iTableId];
        }
        return null;
    }
    /// <summary>
    /// 活动服务器返回
    /// </summary>
    public void UpdateActivity_S(RecvMessage rmg)
    {
        // A message is dropped without a reply when it has no Id, when it arrives before
        // ClearModelData has created the map, or when it names an id with no table row.
        if (!rmg.ContainsKey("Id"))
        {
            return;
        }
        if (dicActivityData == null) return;
        int iTableId = rmg.GetDataI("Id");
        if (dicActivityData.ContainsKey(iTableId))
        {
            dicActivityData[iTableId].InitData_S(rmg);
        }
    }
    /// <summary>
    /// 初始化活动组
    /// </summary>
    public void InitActivityGroup()
    {
        foreach (var v in dicStyle)
        {
            v.Value.InitData_C();
        }
    }
    /// <summary>
    /// 获取需要显示的活动
    /// </summary>
    public ActivityStyleBase GetShowActivity(ViewStyle style)
    {
        // Unlike GetList, this neither sorts nor checks IsNeedShow; it returns the first row in
        // table order whose style entry still has unfinished children.
        List<Table_ActivityTimeLimitOpen> list = TableInit.activityLimitOpen.Get(style);
        if (list == null)
        {
            return null;
        }
        ActivityStyleBase info = null;
        foreach (var v in list)
        {
            info = GetActivity(v.iTableId);
            if (info != null && !info.IsChildFinish())
            {
                return info;
            }
        }
        return null;
    }
    public override void UpdateZeroTime()
    {
        base.UpdateZeroTime();
        // At the daily reset only the main view's extra activity entries are refreshed, and only
        // when that panel exists.
        UIMainView panel = Singleton<GUIManager>.Instance.GetPanel<UIMainView>();
        if (panel != null)
        {
            panel.ShowActivityOther();
        }
    }
    public bool CheckCanReward(ViewStyle style)
    {
        List<int> list = GetList(style);
        if (list.Count < 0)
        {
            return false;
        }
        // Sums rewardFlag over the shown activities that pass IsShowByLevel; any positive total
        // means something can be claimed.
        int rewardFlagSum = 0;
        ActivityStyleBase item = null;
        for (int i = 0; i < list.Count; i++)
        {
            item = GetActivity(list[i]);
            if (item != null && item.IsShowByLevel())
            {
                rewardFlagSum += item.rewardFlag;
            }
        }
        return rewardFlagSum > 0;
    }
    #region 辅助函数
    /// <summary>
    /// 初始化表格
    /// </summary>
    private void InitTable()
    {
        // Both maps are filled from table rows; a duplicate data row is logged, while a duplicate
        // style row is ignored silently.
        Dictionary<int, Table_ActivityTimeLimitData> map = TableInit.activityTimeLimit.GetAllData();
        if (map != null && map.Count > 0)
        {
            foreach (var v in map)
            {
                AddActivityData(v.Value);
            }
        }
        Dictionary<int, Table_ActivityTimeLimitOpen> openMap = TableInit.activityLimitOpen.GetAll();
        if (openMap != null && openMap.Count > 0)
        {
            foreach (var v in openMap)
            {
                AddActivity(v.Value);
            }
        }
    }
    private void AddActivityData(Table_ActivityTimeLimitData limitData)
    {
        if (!dicActivityData.ContainsKey(limitData.iTableId))
        {
            dicActivityData.Add(limitData.iTableId, GetActivityData(limitData));
        }
        else
        {
            CAppLogPrint.ErrorFormat("T_TimeLimitActivity 该数据已存在,添加失败");
        }
    }
    private void AddActivity(Table_ActivityTimeLimitOpen styleBase)
    {
        if (!dicStyle.ContainsKey(styleBase.iTableId))
        {
            dicStyle.Add(styleBase.iTableId, GetActivityMode(styleBase));
        }
    }
    /// <summary>
    /// 获取活动的模式
    /// </summary>
    private ActivityStyleBase GetActivityMode(Table_ActivityTimeLimitOpen styleBase)
    {
        ActivityStyleBase dataBase = null;
        // param picks the base class, then a CarPerformanceTarget view style replaces it. A row
        // with param 1 and that style still sets gasStyle even though
        // ActivityStyle_CarPerformanceTarget is what gets stored.
        switch (styleBase.param)
        {
            case 1:
                gasStyle = new ActivityStyle_Gas(styleBase.iTableId);
                dataBase = gasStyle;
                break;
            default:
                dataBase = new ActivityStyle_Normal(styleBase.iTableId);
                break;
        }
        switch (styleBase.viewStyle)
        {
            case ViewStyle.CarPerformanceTarget:
                dataBase = new ActivityStyle_CarPerformanceTarget(styleBase.iTableId);
                break;
        }
        return dataBase;
    }
    /// <summary>
    /// 获取活动类型
    /// </summary>
    private ActivityDataBase GetActivityData(Table_ActivityTimeLimitData limitData)
    {
        ActivityDataBase dataBase = null;
        // logicId 19 gets the exchange implementation; every other logic id uses the normal one.
        switch (limitData.logicId)
        {
            case 19:
                dataBase = new ActivityData_Exchange(limitData.iTableId);
                break;
            default:
                dataBase = new ActivityData_Normal(limitData.iTableId);
                break;
        }
        return dataBase;
    }
    public List<ActivityDataBase> GetActivityByLogicId(int logic)
    {
        // Scans every data entry and returns a new list, empty when nothing matches, so callers
        // never receive null.
        List<ActivityDataBase> result = new List<ActivityDataBase>();
        foreach (var item in this.dicActivityData)
        {
            if (item.Value.tableData.logicId == logic)
            {
                result.Add(item.Value);
            }
        }
        return result;
    }
    #endregion
}
