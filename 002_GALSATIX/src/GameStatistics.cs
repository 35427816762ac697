/*
 * Keeps one integer counter per statistics type in an array indexed by the enum, and stores each
 * counter in a DB column named after its enum value. AddStatistics raises a counter and pushes the
 * new value into the row with UpdateData, without calling SaveData. InitGameStatics groups the
 * types by category from the statisticsInfo table, so GetAllDataByType can return each category's
 * list.
 */
using System.Collections.Generic;

public class GameStatistics : DBObject
{
    /// <summary>
    /// Sized to Max, so every value from Start up to Max - 1 has a slot.
    /// </summary>
    private int[] m_iStatistics = new int[(int)ENUM_GameStatisticsType.Max];
    private Dictionary<ENUM_GameStatisticsClassify,List<ENUM_GameStatisticsType>> _dicType  = new Dictionary<ENUM_GameStatisticsClassify,List<ENUM_GameStatisticsType>>();

    public GameStatistics()
    {
    }

    public override EModuleDB_Type GetDBType()
    {
        return EModuleDB_Type.Statistics;
    }

    public override bool InitDBData()
    {
        for (ENUM_GameStatisticsType type = ENUM_GameStatisticsType.Start; type < ENUM_GameStatisticsType.Max; type++)
        {
            m_iStatistics[(int)type] = GetDataI(type.ToString());
        }
        return true;
    }

    public override bool InjectDBData()
    {
        for (ENUM_GameStatisticsType type = ENUM_GameStatisticsType.Start; type < ENUM_GameStatisticsType.Max; type++)
        {
            UpdateData(type.ToString(), m_iStatistics[(int)type]);
        }
        return true;
    }

    public int this[ENUM_GameStatisticsType id]
    {
        get
        {
            // Out-of-range ids read as 0 instead of indexing the array.
            if (!checkType(id))
                return 0;

            return m_iStatistics[(int)id];
        }
    }

    public void AddStatistics(ENUM_GameStatisticsType type,int val=1)
    {
        // Zero and negative amounts are ignored, so counters never decrease through this method.
        if (val <= 0)
            return;

        if (!checkType(type))
            return;

        m_iStatistics[(int)type] += val;
        this.UpdateData(type.ToString(), m_iStatistics[(int)type]);
    }

    /// <summary>
    /// 根据分类取得其数据
    /// </summary>
    /// <param name="classify"></param>
    /// <returns></returns>
    public List<ENUM_GameStatisticsType> GetAllDataByType(ENUM_GameStatisticsClassify classify)
    {
        // Returns null for a category without an entry, which includes every category before
        // InitGameStatics has run.
        if (_dicType.ContainsKey(classify))
            return _dicType[classify];
        return null;    
    }

    /// <summary>
    /// Must run exactly once: Add throws on a second call, and the table loop throws if a row's
    /// category lies outside None..Max.
    /// </summary>
    public void InitGameStatics()
    {
        for (int i = (int)ENUM_GameStatisticsClassify.None; i < (int)ENUM_GameStatisticsClassify.Max; i++)
        {
            _dicType.Add((ENUM_GameStatisticsClassify)i,new List<ENUM_GameStatisticsType>());       
        }

        foreach (var vInfo in TableInit.statisticsInfo.GetData())
        {
            _dicType[vInfo._iCategory].Add(vInfo._iType);
        }
    }

    bool checkType(ENUM_GameStatisticsType id)
    {
        if (id < ENUM_GameStatisticsType.Start || id >= ENUM_GameStatisticsType.Max)
            return false;

        return true;
    }
};
