/*
 * Groups client-visible task rows by the player level that unlocks them. Using the live task
 * states from the task manager model, it counts for each level how many tasks can be claimed, are
 * done, or are still in progress. AddTask must fill the groups before Init sorts them, stores the
 * function-unlock rows for each level and runs the first Show. Show is also reached through Update
 * and recomputes the counts, the next level to reach and a pool of in-progress tasks; it also
 * decides when a level-up effect is shown. The other getters read only what the last Show left
 * behind.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class LevelMainTaskModel
{
    public int myLevel { get; private set; }
    public int nextLevel { get; private set; }
    public int nextId{ get; private set; }
    public int rewardCount { get; private set; }

    /// <summary>
    /// Distinct unlock levels, in insertion order until Init sorts them ascending; every index used
    /// by this class points into this list, and each entry has a group in map.
    /// </summary>
    public List<int> levels = new List<int>();
    public int MaxLevel = -1;
    /// <summary>
    /// map holds each level's task rows; all maps a task id to its row, where a repeated id keeps
    /// the last row while map's list holds both.
    /// </summary>
    Dictionary<int, List<Table_TaskData>> map = new Dictionary<int,List<Table_TaskData>>();
    Dictionary<int, Table_TaskData> all = new Dictionary<int,Table_TaskData>();
    Dictionary<int, List<Table_FuncOpen>> funMap = new Dictionary<int, List<Table_FuncOpen>>();
    /// <summary>
    /// Per-level counts rebuilt by each Show, so they lag behind task state changes until the next
    /// Show.
    /// </summary>
    Dictionary<int, int> canRewardMap = new Dictionary<int, int>();
    Dictionary<int, int> finishMap = new Dictionary<int, int>();
    TaskManagerModel model;
    public LevelMainTaskModel()
    {
        model = ModelManager.GetModel<TaskManagerModel>();
        _unfinishList = new List<Table_TaskData>();
        showLevelEffect = false;
        _showEffectTime= new DateTime();
    }
    List<Table_TaskData> _unfinishList = null;
    DateTime _showEffectTime;
    /// <summary>
    /// Level recorded when the effect was last started or cleared; -1 means nothing is recorded
    /// yet, and that first recording starts no effect.
    /// </summary>
    private int _prevLevelRecod = -1;
    //显示升级效果
    public bool showLevelEffect { get; private set; }
    /// <summary>
    /// When set, the next Show starts the level-up effect for the current level and then clears the
    /// flag.
    /// </summary>
    public bool first = false;

    /// <summary>
    /// Records the current grade as both the shown level and the recorded level, so the following
    /// Show does not start the effect again for the same level.
    /// </summary>
    public void ClearShowLevelupEffect()
    {
        showLevelEffect = false;
        _prevLevelRecod = ModelManager.GetModel<PlayerAttriModel>().GetPlayerGrade();
        myLevel = _prevLevelRecod;
    }

    /// <summary>
    /// Scans from the top for the index of the highest unlock level at or below level, relying on
    /// the ascending order set by Init; with levels [1, 5, 10], level 7 gives 1 and level 0 gives
    /// -1.
    /// </summary>
    public int GetIndexByLevel(int level)
    {
        int ret = -1;
        for (int i = levels.Count; i-- > 0; )
        {
            int lv = levels[i];
            if (level >= lv)
            {
                ret = i;
                break;
            }
        }

        return ret;
    }

    public void Update()
    {
        Show();
    }

    public void Show()
    {
        int curLevel = ModelManager.GetModel<PlayerAttriModel>().GetPlayerGrade();
        // While the effect runs, the screen keeps showing the previous level and none of the
        // counts below are rebuilt.
        if (showLevelEffect)
        {
            //不刷新界面显示
            myLevel = curLevel-1;
            return;
        }

        _unfinishList.Clear();
        myLevel = curLevel;

        if (first)
        {
            _prevLevelRecod = myLevel;
            myLevel = curLevel - 1;
            showLevelEffect = true;
            first = false;
        }

        if (_prevLevelRecod == -1)
        {
            _prevLevelRecod = myLevel;
        }
        else if (curLevel > _prevLevelRecod)
        {
            if (map.ContainsKey(curLevel))
            {
                if (!showLevelEffect)
                {
                    showLevelEffect = true;
                    _showEffectTime = new DateTime();
                    _prevLevelRecod = curLevel;
                    myLevel = curLevel - 1;
                }
            }
        }




        nextId = -1;
        bool haveNext = false;
        // nextId becomes the index of the first level above the shown level and nextLevel its
        // value; when no level is higher, nextLevel keeps its previous value.
        for (int i = 0, j = levels.Count; i < j; i++)
        {
            int lv = levels[i];
            if (lv > myLevel)
            {
                nextLevel = lv;
                nextId = i;
                haveNext = true;
                break;
            }
        }
        int count = levels.Count;
        rewardCount = 0;
        for (int i = 0, j = count; i < j; i++)
        {
            int lv = levels[i];
            canRewardMap[lv] = 0;
            finishMap[lv] = 0;

            int unfinishcount = 0;
            if (map.ContainsKey(lv))
            {
                List<Table_TaskData> list = map[lv];
                for (int k = list.Count; k-- > 0; )
                {
                    Table_TaskData data = list[k];
                    if (null == data)
                    {
                        continue;
                    }

                    GameTask t = model.GetGameTask(data._iTaskId);

                    // A row with no live task counts as done once the shown level has reached its
                    // unlock level, and otherwise is counted nowhere.
                    if (t == null)
                    {
                        if (myLevel >= data._iPlayerLevel)
                        {
                            finishMap[lv]++;
                        }
                        continue;
                    }

                    if (t._eStatus == ENUM_TaskStatus.Finish)
                    {
                        canRewardMap[lv]++;
                        rewardCount++;
                    }
                    else if (t._eStatus == ENUM_TaskStatus.Received)
                    {
                        finishMap[lv]++;
                    }
                    else if (t._eStatus == ENUM_TaskStatus.Process)
                    {
                        unfinishcount++;
                        // Only in-progress rows with a positive order enter the pool used by
                        // GetRandomUnFinishTask.
                        if (data._iOrder > 0)
                        {
                            _unfinishList.Add(data);
                        }
                    }
                }
            }
            // With no level above the shown one, nextId points one past the last level that still
            // has in-progress tasks, because later matches overwrite earlier ones.
            if (!haveNext && unfinishcount > 0)
            {
                nextId = i + 1;
            }
        }
        // A result of -1 or 0 becomes levels.Count. With levels [1, 5, 10], shown level 3 gives
        // nextId 1; shown level 0 finds index 0, which becomes 3; shown level 12 with in-progress
        // tasks at level 5 gives 2.
        if (nextId < 1)
        {
            nextId = levels.Count;
        }

        if (nextId > levels.Count)
        {
            nextId = levels.Count;
        }
    }

    /// <summary>
    /// Skips rows not meant for client display; the first row of a level appends that level and
    /// creates its group.
    /// </summary>
    public void AddTask(Table_TaskData item)
    {
        if (!item.clientShow)
        {
            return;
        }
        all[item._iTaskId] = item;

        List<Table_TaskData> list = null;
        int lv = item._iPlayerLevel;

        if (!map.ContainsKey(lv))
        {
            levels.Add(lv);
            canRewardMap[lv] = 0;
            finishMap[lv] = 0;
            list = new List<Table_TaskData>();
            map[lv] = list;
        }
        else
        {
            list = map[lv];
        }
        list.Add(item);
    }

    /// <summary>
    /// With no groups it logs an error and leaves MaxLevel at -1 with nothing sorted; otherwise
    /// MaxLevel becomes the highest level after the ascending sort.
    /// </summary>
    public void Init()
    {
        if (levels.Count < 1)
        {
            CAppLogPrint.ErrorFormat("任务数量为0");
            return;
        }
        levels.Sort(sortLevel);
        MaxLevel = levels[levels.Count - 1];

        foreach (var item in map)
        {
            item.Value.Sort(sortList);
            funMap[item.Key] = TableInit.FuncOpen.GetFuncByLevel(item.Key);
        }
        Show();
    }

    public List<Table_FuncOpen> GetFuns(int lv)
    {
        if (funMap.ContainsKey(lv))
        {
            return funMap[lv];
        }
        return null;
    }

    public Table_TaskData GetTask(int id)
    {
        if (all.ContainsKey(id))
        {
            return all[id];
        }
        return null;
    }

    public int GetTaskCount(int level)
    {
        List<Table_TaskData> list = null;
        if (map.ContainsKey(level))
        {
            list = map[level];
        }
        if (null != list)
        {
            return list.Count;
        }
        return 0;
    }

    /// <summary>
    /// Re-sorts the stored group in place with sortTask, so the list in map is reordered for every
    /// caller; returns null for a level with no group.
    /// </summary>
    public List<Table_TaskData> GetTaskList(int level)
    {
        List<Table_TaskData> list = null;
        if (map.ContainsKey(level))
        {
            list = map[level];
            list.Sort(sortTask);
        }
        return list;
    }

    public int HasComplete(int lv)
    {
        if (finishMap.ContainsKey(lv))
        {
            return finishMap[lv];
        }
        return 0;
    }

    public int CanRewardByLevel(int lv)
    {
        if (canRewardMap.ContainsKey(lv))
        {
            return canRewardMap[lv];
        }
        return 0;
    }

    /// <summary>
    /// Picks uniformly from the pool built by the last Show, or returns null when the pool is
    /// empty.
    /// </summary>
    public Table_TaskData GetRandomUnFinishTask()
    {
        int count = _unfinishList.Count;
        if (count < 1)
        {
            return null;
        }
        Random _rd = new Random();
        int index = _rd.Next(0, count);
        if (index >= count || index < 0)
        {
            return null;
        }
        return _unfinishList[index];
    }

    /// <summary>
    /// 获取任务在页的序号；
    /// </summary>
    /// <param name="id"></param>
    /// <param name="needCanReward"></param>
    /// <returns></returns>
    public int GetTargetTaskLevelIndex(int id, bool needCanReward = true)
    {
        // Searches the groups from the highest level for the task id; with needCanReward set, a
        // found task still yields -1 unless its level currently has a claimable task.
        for (int i = levels.Count; i-- > 0; )
        {
            int lv = levels[i];
            List<Table_TaskData> tasks = map[lv];
            for (int j = tasks.Count; j-- > 0; )
            {
                if (tasks[j]._iTaskId == id)
                {
                    if (needCanReward)
                    {
                        if (CanRewardByLevel(lv) > 0)
                        {
                            return i;
                        }
                        return -1;
                    }
                    return i;
                }
            }
        }
        return -1;
    }

    /// <summary>
    /// 获取指定位置后可领取的任务位置
    /// </summary>
    /// <param name="start"></param>
    /// <returns></returns>
    public int GetCanRewardTaskLevel(int start = 0)
    {
        // An out-of-range start falls back to 0.
        int count = levels.Count;
        if (start >= count || start < 0)
        {
            start = 0;
        }

        for (int i = start; i < count; i++)
        {
            int lv = levels[i];
            if (canRewardMap.ContainsKey(lv) && canRewardMap[lv] > 0)
            {
                return i;
            }
        }

        // When nothing from start onward is claimable but some task anywhere is, the search wraps
        // to 0; for example, start 2 with only index 0 claimable returns 0.
        if (rewardCount > 0)
        {
            start = 0;
            for (int i = start; i < count; i++)
            {
                int lv = levels[i];
                if (canRewardMap.ContainsKey(lv) && canRewardMap[lv] > 0)
                {
                    return i;
                }
            }
        }
        return -1;
    }


    #region sort
    /// <summary>
    /// Orders by _iOrder times a weight: claimable rows get 0.1 and move forward; received rows,
    /// and rows with no live task whose level is reached, get 10 and move back. Orders 3 claimable,
    /// 2 in progress and 1 received become 0.3, 2 and 10.
    /// </summary>
    int sortTask(Table_TaskData a, Table_TaskData b)
    {
        GameTask ta = model.GetGameTask(a._iTaskId);
        GameTask tb = model.GetGameTask(b._iTaskId);

        float weighta = 1f;
        float weightb = 1f;

        if (ta != null)
        {
            if (ta._eStatus == ENUM_TaskStatus.Received)
            {
                weighta = 10f;
            }
            else if (ta._eStatus == ENUM_TaskStatus.Finish)
            {
                weighta = 0.1f;
            }
        }
        else
        {
            if (a._iPlayerLevel <= myLevel)
            {
                weighta = 10f;
            }
        }


         if (tb != null)
        {
            if (tb._eStatus == ENUM_TaskStatus.Received)
            {
                weightb = 10f;
            }
            else if (tb._eStatus == ENUM_TaskStatus.Finish)
            {
                weightb = 0.1f;
            }
        }
         else
         {
             if (b._iPlayerLevel <= myLevel)
             {
                 weightb = 10f;
             }
         }

         float ia = a._iOrder * weighta;
         float ib = b._iOrder * weightb;

         if (ia < ib)
         {
             return -1;
        }
        if (ia > ib)
        {
            return 1;
        }
        return 0;

    }

    public int GetIndex(Table_TaskData data)
    {
        int lv = data._iPlayerLevel;

        for (int i = levels.Count; i-- > 0; )
        {
            if (lv == levels[i])
            {
                return i;
            }
        }
        return -1;
    }

    int sortLevel(int a, int b)
    {
        if (a < b)
        {
            return -1;
        }
        if (a > b)
        {
            return 1;
        }
        return 0;
    }

    int sortList(Table_TaskData a, Table_TaskData b)
    {
        int re = a._iOrder - b._iOrder; ;
        if (re < 0)
        {
            return -1;
        }
        if (re > 0)
        {
            return 1;
        }
        return 0;
    }
    #endregion
}
