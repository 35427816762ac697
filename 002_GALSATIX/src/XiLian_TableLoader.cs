/*
 * Loads T_XiLian rows into TableXiLian records keyed by the row key. Cells 1 to 7 supply a gold
 * and diamond cost, a percent range and three quality values, and the indexer returns null for
 * unknown ids.
 */
using System.Collections.Generic;

public class XiLian_TableLoader : CTextBaseProcessor
{
    Dictionary<int, TableXiLian> m_data = new Dictionary<int, TableXiLian>();

	public XiLian_TableLoader()
	{
	}

	public override string GetTableName()
	{
		return "T_XiLian";
	}

	protected override object LoadSingleData(System.Collections.Generic.KeyValuePair<int, System.Collections.Generic.List<object>> pair)
	{
		TableXiLian rd = new TableXiLian();
		rd._iXiLianId = pair.Key;
		rd._iCostGoldCoin = Utils.ToInt32(pair.Value[1].ToString());
        // The diamond cost uses int.Parse, so an empty or non-numeric cell throws FormatException
        // and no record is stored for the row.
        rd._iCostDiamond = int.Parse(pair.Value[2].ToString());
		rd._iMinPercent = Utils.ToInt32(pair.Value[3].ToString());
		rd._iMaxPercent = Utils.ToInt32(pair.Value[4].ToString());
		rd._iFirstQuality = Utils.ToInt32(pair.Value[5].ToString());
		rd._iSecondQuality = Utils.ToInt32(pair.Value[6].ToString());
		rd._iThridQuality = Utils.ToInt32(pair.Value[7].ToString());

		// A repeated row key throws ArgumentException on Add.
		m_data.Add(rd._iXiLianId, rd);
		return rd;
	}

	protected override bool checkData(object tmpobj)
	{
		TableXiLian rd = tmpobj as TableXiLian;
		if (rd == null)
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

    public TableXiLian this[int id]
	{
		get
		{
            try
            {
                // A missing id raises KeyNotFoundException, which is caught and turned into null
                // with no log entry.
                return m_data[id];
            }
            catch
            {
                return null;
            }
		}
	}
}
