/*
 * Loads T_UtilityCar rows into Table_UtilityCar records keyed by the row key. Numeric, colour and
 * vector cells are converted through Utils helpers, and the indexer returns null for unknown ids.
 */
using System.Collections.Generic;


/// <summary>
/// 功能车辆表
/// </summary>
public class UtilityCar_TableLoader : CTextBaseProcessor
{
    Dictionary<int, Table_UtilityCar> m_data = new Dictionary<int, Table_UtilityCar>();

    public UtilityCar_TableLoader()
	{
	}
    public override void Close()
    {
        if (m_data != null)
        {
            m_data.Clear();
        }
    }

    public override string GetTableName()
    {
        return "T_UtilityCar";
	}

    protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
    {
        Table_UtilityCar rd = new Table_UtilityCar();
		
		rd._iCarID = pair.Key;
		// Cell 1 is not read. Cells 3 and 7 hold '|'-separated text that becomes a colour and a
		// Vector3.
		rd._sResName = pair.Value[2].ToString();
        rd._cCarColor = Utils.StringToColor32(pair.Value[3].ToString(), '|');

        rd._fMaxSpeed = Utils.ToFloat(pair.Value[4].ToString());
        rd._fLightBlinkingTime = Utils.ToFloat(pair.Value[5].ToString());
        rd._fMass = Utils.ToFloat(pair.Value[6].ToString());

        rd._v3DangerousPassExtraSize = Utils.StringToVector3(pair.Value[7].ToString(), '|');
        rd._fDangerousPassAddNitroCount = Utils.ToFloat(pair.Value[8].ToString());

		// A repeated row key throws ArgumentException on Add.
		m_data.Add(rd._iCarID, rd);

		return rd;
	}

    protected override bool checkData(object tmpobj)
    {
        Table_UtilityCar rd = tmpobj as Table_UtilityCar;
        if (rd == null)
        {
            return false;
        }
        return true;
    }

    public Table_UtilityCar this[int id]
    {
        get
        {
            try
            {
                // A missing id raises KeyNotFoundException, which is caught here to return null
                // without logging.
                return m_data[id];
            }
            catch
            {
                return null;
            }
        }
    }
}
