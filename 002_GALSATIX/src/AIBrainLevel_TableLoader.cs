/*
 * Turns each row of the T_AIBrainLevel text table into a Table_AIBrainLevelData of AI tuning
 * values and keeps it in m_data by row key. The base CTextBaseProcessor hands rows to
 * LoadSingleData, which fills and stores one record. checkData accepts only that record type, the
 * indexer reads records back, and Close empties the store.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Globalization;

public class AIBrainLevel_TableLoader : CTextBaseProcessor
{
    private Dictionary<int, Table_AIBrainLevelData> m_data = new Dictionary<int, Table_AIBrainLevelData>();
    public override string GetTableName()
    {
        return "T_AIBrainLevel";
    }
    /// <summary>
    /// Cell 0 is not read. Cells 1 to 16 must all exist, and cells 2 onward must parse as floats;
    /// otherwise the index or parse exception ends the row.
    /// </summary>
    protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
    {
        Table_AIBrainLevelData brainLevel = new Table_AIBrainLevelData();
        brainLevel._iId = pair.Key;
        brainLevel._strDebug = pair.Value[1].ToString();
        // InvariantCulture makes "0.5" parse the same on devices whose locale uses a comma as the
        // decimal mark.
        brainLevel._fUsingNitroMinValue = float.Parse(pair.Value[2].ToString(), CultureInfo.InvariantCulture);
        brainLevel._fNitroCheckInterval = float.Parse(pair.Value[3].ToString(), CultureInfo.InvariantCulture);
        brainLevel._fUsingNitroPossibility = float.Parse(pair.Value[4].ToString(), CultureInfo.InvariantCulture);
        brainLevel._fMustUsingNitroBehindDistance = float.Parse(pair.Value[5].ToString(), CultureInfo.InvariantCulture);

        brainLevel._fDecStratDistance = float.Parse(pair.Value[6].ToString(), CultureInfo.InvariantCulture);
        brainLevel._fDecStopDistance = float.Parse(pair.Value[7].ToString(), CultureInfo.InvariantCulture);
        brainLevel._fDecPercentage = float.Parse(pair.Value[8].ToString(), CultureInfo.InvariantCulture);
        brainLevel._fUsingNitroMinValue = float.Parse(pair.Value[2].ToString(), CultureInfo.InvariantCulture);
        brainLevel._fDecPossibility = float.Parse(pair.Value[9].ToString(), CultureInfo.InvariantCulture);

        brainLevel._fAccStratDistance = float.Parse(pair.Value[10].ToString(), CultureInfo.InvariantCulture);
        brainLevel._fAccStopDistance = float.Parse(pair.Value[11].ToString(), CultureInfo.InvariantCulture);
        brainLevel._fAccPercentage = float.Parse(pair.Value[12].ToString(), CultureInfo.InvariantCulture);
        brainLevel._fAccPossibility = float.Parse(pair.Value[13].ToString(), CultureInfo.InvariantCulture);

        brainLevel._fEvasionPossibility = float.Parse(pair.Value[14].ToString(), CultureInfo.InvariantCulture);
        brainLevel._fGrabNitroPossibility = float.Parse(pair.Value[15].ToString(), CultureInfo.InvariantCulture);
        brainLevel._fScrapePossibility = float.Parse(pair.Value[16].ToString(), CultureInfo.InvariantCulture);

        // Dictionary.Add throws on a repeated id, so every row key must be unique.
        m_data.Add(brainLevel._iId, brainLevel);
        return brainLevel;
    }
    protected override bool checkData(object tmpobj)
    {
        Table_AIBrainLevelData tableitem = tmpobj as Table_AIBrainLevelData;
        if (tableitem == null)
        {
            return false;
        }
        return true;
    }
    public override void Close()
    {
        if (this.m_data != null)
        {
            m_data.Clear();
        }
    }

    /// <summary>
    /// A missing id is caught as an exception and comes back as null, so callers must check for
    /// null.
    /// </summary>
    public Table_AIBrainLevelData this[int id]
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

}
