using System.Collections.Generic;

/// <summary>
/// 数据模型基类: every *Model registers itself with ModelManager when it is created, under its
/// type's name, and keeps its data in the local DB by the module types GetLocalNet names.
/// </summary>
public abstract class ModelBase
{
    /// <summary>
    /// Set once the model's data has been checked against the server (CommonControl.Send_SyncData).
    /// </summary>
    public bool isSyncData = false;

    public ModelBase()
    {
        ModelManager.Register(this);
    }

    public abstract void InitModelData(bool bIsFresh);

    public abstract void ClearModelData();

    //-1.. 所有类型都刷新
    public abstract void Reset_Time(int iType);

    public abstract void TimingSave();

    /// <summary>
    /// 本地跟网络同步的数据模块
    /// </summary>
    public abstract EModuleDB_Type[] GetLocalNet();

    protected abstract void LoadModelDBData();

    //全新初始化数据
    protected abstract void FirstInitDB();

    /// <summary>
    /// Forgets the sync with the server, so the next Send_SyncData checks this model again.
    /// </summary>
    public virtual void Clear()
    {
        isSyncData = false;
    }

    //红点检查
    public virtual void CheckFuncNews()
    {
    }

    /// 零点刷新
    public virtual void UpdateZeroTime()
    {
    }

    /// <summary>
    /// The signature of one module's local records, as DBManger.LocalDataSign makes it, without
    /// the fields the server keeps by itself.
    /// </summary>
    public string GetModuleType(EModuleDB_Type eType, List<string> listRemove)
    {
        return Utils.MakeSign(Singleton<DBManger>.Instance.GetNetData(eType, listRemove));
    }

    /// <summary>
    /// Takes the server's records of each module of GetLocalNet that the reply carries, then
    /// reloads the model from the local DB; the model counts as synced afterwards.
    /// </summary>
    public void InitServerData(RecvMessage recv)
    {
        EModuleDB_Type[] types = GetLocalNet();
        if (types != null)
        {
            foreach (EModuleDB_Type type in types)
            {
                string data = recv.GetDataS(type.ToString());
                if (!string.IsNullOrEmpty(data))
                {
                    Singleton<DBManger>.Instance.UpdateNetData(type, data, 0);
                }
            }
        }
        isSyncData = true;
        ClearModelData();
        InitModelData(false);
        CheckFuncNews();
    }
}
