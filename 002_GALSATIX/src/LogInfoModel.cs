/*
 * Keeps a dictionary of CLogInfo entries keyed by ELogInfo, which ClearModelData creates empty.
 * The model declares no DB modules, since GetLocalNet returns null, and its load, save and reset
 * hooks do nothing.
 */
using System.Collections.Generic;
using CLogger;

public class LogInfoModel : ModelBase
{
    Dictionary<ELogInfo, CLogInfo> dicLogInfo;

    public LogInfoModel()
    {
    }

    #region 重写Model

    public override EModuleDB_Type[] GetLocalNet()
    {
        return null;
    }

    public override void InitModelData(bool bIsFresh)
    {
    }

    public override void ClearModelData()
    {
        dicLogInfo = new Dictionary<ELogInfo, CLogInfo>();
    }

    protected override void FirstInitDB()
    {
    }

    protected override void LoadModelDBData()
    {
    }

    public override void Reset_Time(int iType)
    {
    }

    public override void TimingSave()
    {
    }
    #endregion

    #region 方法
    public void Add(ELogInfo eLog, float endTime)
    {
    }
    #endregion
}
