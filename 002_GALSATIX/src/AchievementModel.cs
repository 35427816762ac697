/*
 * Tracks achievement progress in three places: a list of finished table ids, a dictionary of
 * unfinished achievements keyed by table id, and one GameAchievement tracker per condition type
 * that groups the achievements still being checked. A fourth dictionary indexes every table id by
 * achievement type. ClearModelData must run before InitModelData, because it creates the
 * containers that InitModelData fills; ModelManager.InitModelData calls them in that order. A
 * fresh start creates a record for every table row. Otherwise, saved records are sorted by their
 * stored status, and CheckNew then creates records for table rows that have none. OnFinish moves
 * an id from the unfinished dictionary to the finished list.
 */
using System;
using System.Collections.Generic;

public class AchievementModel : ModelBase
{

    // 成就类型
    Dictionary<EAchievementType, List<int>> _dicAchievementType;

    // 已完成的成就
    public List<int> _listFinish;
    // 未完成的成就
    public Dictionary<int, Achievement> _dicAllAchievement;
    // 正在进行中的成就
    Dictionary<EAchievementConditionType, GameAchievement> _dicProcess;

    public AchievementModel()
    { }

   

    // ====================重写函数
    public override EModuleDB_Type[] GetLocalNet()
    {
        EModuleDB_Type[] localEnum = new EModuleDB_Type[] { EModuleDB_Type.Achievement };
        return localEnum;
    }

    public override void InitModelData(bool bIsFresh)
    {
        // Creates one list for each type value from 0 to 5. FirstInitDB and CheckNew index this
        // dictionary directly, so every table row's type must be one of these six. Calling this
        // twice without ClearModelData would make Add throw on the duplicate keys.
        for (int i = 0, cnt = 6; i < cnt; i++)
        {
            _dicAchievementType.Add((EAchievementType)i, new List<int>());//初始好类型
        }
        if (bIsFresh)
        {
            FirstInitDB();
        }
        else
        {
            LoadModelDBData();
            // Runs after loading, so table rows that have no saved record get new records.
            CheckNew();
        }
    }

    public override void ClearModelData()
    {
        _dicAchievementType = new Dictionary<EAchievementType, List<int>>();
        _listFinish = new List<int>();
        _dicAllAchievement = new Dictionary<int, Achievement>();
        _dicProcess = new Dictionary<EAchievementConditionType, GameAchievement>();
    }

    protected override void FirstInitDB()
    {
        foreach (Table_AchievementData data in TableInit.achievementInfo.GetData())
        {
            if (!CreateDB(data))
            {
            }
            // The id goes into the type index even when CreateDB returned false.
            _dicAchievementType[data._eAchievementType].Add(data._iId);
        }
    }

    protected override void LoadModelDBData()
    {
        List<ulong> lsAchievementId = Singleton<DBManger>.Instance.GetModuleList(EModuleDB_Type.Achievement);
        // A null list means no saved achievement module exists, so the code falls back to fresh
        // creation.
        if (lsAchievementId == null)
        {
            FirstInitDB();
            return;
        }
        foreach (ulong LocalId in lsAchievementId)
        {
            string DBdata = Singleton<DBManger>.Instance.GetDBdataByDBkey(EModuleDB_Type.Achievement, LocalId, "Status");
            // The saved status string is parsed with Convert.ToInt32. Process records are fully
            // loaded into a tracker. Rearch records go only into the unfinished dictionary and
            // join no tracker. Finish records keep only their id.
            switch ((ENUM_AchievementStatus)Convert.ToInt32(DBdata))
            {
                case ENUM_AchievementStatus.Process:
                    if (!LoadDB((int)LocalId))
                    {
                    }
                    break;
                case ENUM_AchievementStatus.Rearch:
                    Achievement achi = new Achievement();
                    if (!achi.LoadFromDB((int)LocalId))
                    {
                    }
                    _dicAllAchievement.Add((int)LocalId, achi);
                    break;
                case ENUM_AchievementStatus.Finish:
                    _listFinish.Add((int)LocalId);
                    break;
                default:
                    break;
            }
        }
    }
    public override void Reset_Time(int iType)
    { }

    public override void TimingSave()
    {
        foreach(KeyValuePair<EAchievementConditionType, GameAchievement> pair in _dicProcess)
        {
            pair.Value.TimingSaveDB();
        }
    }
    /// <summary>
    /// 成就达成调用，
    /// 累计数值超过存储的话，达成是真的
    /// </summary>
    /// <param name="achi"></param>
    /// <returns></returns>
    public bool OnRearch(Achievement achi)
    {
        // Indexes the tracker for this condition directly, so that key must exist. The tracker is
        // closed and dropped only when it reports finished. The method returns true in every case.
        if (_dicProcess[achi._tableData._eCondition].IsFinish())
        {
            _dicProcess[achi._tableData._eCondition].Close();
            _dicProcess.Remove(achi._tableData._eCondition);
        }
        return true;
    }

    /// <summary>
    /// 完成成就
    /// </summary>
    /// <param name="achi"></param>
    /// <returns></returns>
    public bool OnFinish(Achievement achi)
    {
        // achi.OnFinish runs before the duplicate check, so it runs again even when the id is
        // already finished. For example, the first call for id 5 adds 5 to the finished list and
        // returns true; a second call returns false.
        achi.OnFinish();
        if (_listFinish.Contains(achi._tableData._iId))
        {
            return false;
        }
        _listFinish.Add(achi._tableData._iId);
        _dicAllAchievement.Remove(achi._tableData._iId);
        return true;
    }

    /// <summary>
    /// 检查是否完成
    /// </summary>
    /// <param name="id">完成id</param>
    /// <returns></returns>
    public bool CheckIsFinish(int id)
    {
        if (_listFinish.Contains(id))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 获取成就
    /// </summary>
    /// <param name="iTableId"></param>
    /// <returns></returns>
    public Achievement GetAchievementInfo(int iTableId)
    {
        // Only unfinished achievements are found here; a finished id returns null.
        if (_dicAllAchievement.ContainsKey(iTableId))
        {
            return _dicAllAchievement[iTableId];
        }
        return null;
    }

    public List<int> GetAllAchievementByType(EAchievementType type)
    {
        return _dicAchievementType[type];
    }

    /// <summary>
    /// 创建一个新的数据
    /// </summary>
    /// <returns></returns>
    bool CreateDB(Table_AchievementData data)
    {
        if (data == null)
        {
            return false;
        }

        Achievement achievement = new Achievement();
        if (!achievement.CreateDB(data))
        {
            return false;
        }

        return AddNew(achievement);
    }

    bool LoadDB(int tplid)
    {
        Achievement achievement = new Achievement();
        if (!achievement.LoadFromDB(tplid))
        {
            return false;
        }

        return AddNew(achievement);
    }

    /// <summary>
    /// 在游戏中需要每帧判断的成就（前提，天气等的）
    /// </summary>
    /// <param name="achi">中对象</param>
    /// <returns></returns>
    bool AddNew(Achievement achi)
    {
        // Dictionary.Add throws on a table id that is already present, which is why CheckNew skips
        // loaded ids. The achievement stays in this dictionary even if tracker Init fails below.
        _dicAllAchievement.Add(achi.GetTableId(), achi);
        // All achievements sharing a condition type share one tracker. A new tracker is created
        // only for the first achievement of that type.
        if (_dicProcess.ContainsKey(achi._tableData._eCondition))
        {
            _dicProcess[achi._tableData._eCondition].AddSingle(achi);
        }
        else
        {
            GameAchievement gameAch = new GameAchievement();
            if (!gameAch.Init(achi._tableData._eCondition))
            {
                return false;
            }
            gameAch.AddSingle(achi);
            _dicProcess.Add(achi._tableData._eCondition, gameAch);
        }
        return true;
    }

    void CheckNew()
    {
        foreach (Table_AchievementData data in TableInit.achievementInfo.GetData())
        {
            // After a load, this adds table ids to the type index, since that path does not fill
            // it.
            if (!_dicAchievementType[data._eAchievementType].Contains(data._iId))
            {
                _dicAchievementType[data._eAchievementType].Add(data._iId);
            }
            // Ids that are already finished or already loaded are skipped. Only rows with no
            // record at all get CreateDB.
            if (_listFinish.Contains(data._iId))
            {
                continue;
            }
            if (_dicAllAchievement.ContainsKey(data._iId))
            {
                continue;
            }
            if (!CreateDB(data))
            {
            }
        }
    }
}
