/// <summary>
/// Persists one red-dot flag for a FuncOpen table row, stored as a RedDot record keyed by the table
/// id. LoadFromDB notes whether a record was found. Update acts only for rows whose showTips is 1:
/// it sets isShow to true and creates the record on first use. It writes the flag and schedules a
/// save only when the flag changed, and returns true only then. The flag is stored as bool text.
/// </summary>
public class RedDotData : DBObject
{
    bool isCreate = false;
    public RedDotData(int id)
    {
        tableId = id;
        isShow = false;
        funcOpen = TableInit.FuncOpen[tableId];
    }

    public int tableId { get; private set; }
    public bool isShow { get; private set; }
    public Table_FuncOpen funcOpen { get; private set; }
    //加载数据
    public void LoadFromDB()
    {
        isCreate = LoaderDBData((ulong)tableId);
    }
    //插入本地数据
    public void CreateDB()
    {
        CreateDBData((ulong)tableId);
    }
    /// <summary>
    /// 如果状态有修改返回True，否则FALSE
    /// </summary>
    /// <returns></returns>
    public bool Update()
    {
        if (funcOpen == null)
            return false;

        if (funcOpen.showTips != 1)
            return false;

        bool isShowOld = isShow;
        isShow = true;

        if (!isCreate)
        {
            CreateDB();
            isCreate = true;
        }
        if (isShowOld == isShow)
            return false;

        UpdateData("isShow", isShow.ToString());
        //数据需要保存
        Singleton<DBManger>.Instance.TimingDB();
        return isShowOld != isShow;
    }
    public override EModuleDB_Type GetDBType()
    {
        return EModuleDB_Type.RedDot;
    }
    public override bool InitDBData()
    {
        isShow = Utils.ToBoolean(GetDataS("isShow"));
        return true;
    }
    public override bool InjectDBData()
    {
        UpdateData("isShow", isShow.ToString());
        return true;
    }
}
