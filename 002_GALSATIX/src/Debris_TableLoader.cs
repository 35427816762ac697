/// <summary>
/// [道具碎片表]
/// </summary>
using UnityEngine;
using System.Collections.Generic;

public class Debris_TableLoader : CTextBaseProcessor
{
    public Debris_TableLoader()
	{

	}

    #region 覆盖自己加载类的解析函数
    public override string GetTableName()
    {
        return "T_Debris";
    }

    /// <summary>
    /// Column 3 (index 2) is the compound id and column 4 (index 3) the needed count; int.Parse
    /// throws on an empty or non-numeric cell.
    /// </summary>
    protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
    {
        TableDebrisData debrisdata = new TableDebrisData();

        debrisdata._iDebrisTableId = pair.Key;

        debrisdata._iCompoundId = int.Parse(pair.Value[3 - 1].ToString());
        debrisdata._iNeedNum = int.Parse(pair.Value[4 - 1].ToString());

        ItemBaseData itemdata = TableInit.ItemsInfo[debrisdata._iDebrisTableId];
        // Only rows whose item entry is non-null and has _bOpen set are kept for the indexer; the
        // parsed record is returned either way.
        if (itemdata != null && itemdata._bOpen == true)
            m_data.Add(debrisdata._iDebrisTableId, debrisdata);
        return debrisdata;
    }

    protected override bool checkData(object tmpobj)
    {
        TableDebrisData data = tmpobj as TableDebrisData;
        if (data == null)
        {
            return false;
        }
        return true;
    }

    public override void Close()
    {
        if (m_data != null)
        {
            m_data.Clear();
        }
    }
    #endregion

    /// <summary>
    /// Returns null for an id that was not kept, because the missing-key exception is caught.
    /// </summary>
    public TableDebrisData this[int id]
    {
        get
        {
            try
            {
                return m_data[id];
            }
            catch
            {
                return null;
            }
        }
    }

    private Dictionary<int, TableDebrisData> m_data = new Dictionary<int, TableDebrisData>();
}
