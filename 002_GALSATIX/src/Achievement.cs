/*
 * Stores one achievement's progress as a database record keyed by its table template id, mirroring
 * the TplId, Goal and Status fields. CreateDB starts a fresh record and LoadFromDB reads an
 * existing one. InitDBData copies the fields into the properties, and InjectDBData writes them
 * back. OnUpdate adds progress and caps it at the table goal. Once the goal is reached, the owning
 * GameAchievement calls RearchAchievement, which saves the record and notifies AchievementModel.
 */
using UnityEngine;

public class Achievement : DBObject {

    public Achievement()
    {
    }

    public ENUM_AchievementStatus _eStatus
    {
        get;
        private set;
    }

    public Table_AchievementData _tableData
    {
        get;
        private set;
    }

    public int _iCurrent
    {
        get;
        private set;
    }

    public override bool InitDBData()
    {
        // 数据表中基本数据
        int iTableId = GetDataI("TplId");
        // The "Goal" field holds current progress, not the target; the target comes from
        // _tableData._igoal.
        _iCurrent = GetDataI("Goal");
        _eStatus = (ENUM_AchievementStatus)GetDataI("Status");

        // LoadFromDB checks _tableData afterwards, so this lookup decides whether a load counts as
        // successful.
        _tableData = TableInit.achievementInfo[iTableId];
        return true;
    }

    public override bool InjectDBData()
    {
        // Without table data there is no template id to write, so injection is refused.
        if (_tableData == null)
            return false;

        UpdateData("TplId", _tableData._iId);
        UpdateData("Goal", _iCurrent);
        UpdateData("Status", (int)_eStatus);
        return true;
    }
    public override EModuleDB_Type GetDBType()
    {
        return EModuleDB_Type.Achievement;
    }


    public bool LoadFromDB(int tplId)
    {
        // The record key is the template id widened to ulong, the same key CreateDB uses.
        if (!LoaderDBData((ulong)(tplId)))
            return false;

        if (_tableData == null)
            return false;

        return true;
    }


    public bool CreateDB(Table_AchievementData data)
    {
        if (data == null)
            return false;

        _tableData = data;

        // A new record always starts in Process with zero progress.
        _eStatus = ENUM_AchievementStatus.Process;
        _iCurrent = 0;

        if (!CreateDBData((ulong)data._iId))
            return false;
        return true;
    }



    public void OnFinish()
    {
        _eStatus = ENUM_AchievementStatus.Finish;
        UpdateData("Status", (int)_eStatus);
        SaveData();
    }
    // 返回true: 任务完成 false: 任务未完成
    public bool OnUpdate(int val)
    {       
        // Example with goal 10 and current 8: adding 5 gives 13, capped to 10, so the method
        // returns true. It returns before UpdateData, so RearchAchievement writes the capped value
        // instead.
        _iCurrent += val;

        if (_tableData != null)
        {
            if (_iCurrent > _tableData._igoal)
                _iCurrent = _tableData._igoal;

            if (_iCurrent == _tableData._igoal)
            {
                return true;
            }
        }
        // Progress below the goal is only staged here, not saved; GameAchievement.TimingSaveDB
        // persists it later.
        UpdateData("Goal", _iCurrent);
        
        return false;
    }
   
    public void SetCurrent(int val)
    {
        _iCurrent = val;
        UpdateData("Goal", _iCurrent);
        SaveData();
    }

    public void RearchAchievement()
    {
        _eStatus = ENUM_AchievementStatus.Rearch;
        UpdateData("Goal", _iCurrent);
        UpdateData("Status", (int)_eStatus);
        SaveData();
        ModelManager.GetModel<AchievementModel>().OnRearch(this);
    }
    public int GetTableId()
    {
        if (_tableData == null)
        {
            // Returns 0 when no table data is attached.
            return 0;
        }
        return _tableData._iId;
    }
}
