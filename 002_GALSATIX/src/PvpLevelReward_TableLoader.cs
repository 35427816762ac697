/*
 * Loads the T_PvpLevelReward rows into Table_PvpLevelReward objects and keeps them keyed by their
 * level field for lookup through the indexer. LoadSingleData fills each object by reflection, one
 * column per EPvpLevelReward value. Close empties the map so a reload starts fresh.
 */
using System;
using System.Collections.Generic;
using System.Reflection;


public class PvpLevelReward_TableLoader : CTextBaseProcessor
{
    private Dictionary<int, Table_PvpLevelReward> dicData = new Dictionary<int, Table_PvpLevelReward>();

    public PvpLevelReward_TableLoader()
    {
    }

    public override string GetTableName()
    {
        return "T_PvpLevelReward";
    }

    protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
    {
        object tmpobj = Activator.CreateInstance(typeof(Table_PvpLevelReward));
        Type type = typeof(Table_PvpLevelReward);

        // Columns 0 to 5 go to the field named by the matching EPvpLevelReward value. A row with
        // fewer than six cells throws, and an index with no field of that name is skipped.
        for (int i = 0, max = 6; i < max; i++)
        {
            string strValue = pair.Value[i].ToString();
            FieldInfo info = type.GetField(((EPvpLevelReward)i).ToString());
            if (info != null)
            {
                info.SetValue(tmpobj, Utils.Parse(strValue, info.FieldType));
            }
        }

        Table_PvpLevelReward tmpdata = tmpobj as Table_PvpLevelReward;
        // Keyed by the parsed level, not the row key, so Add throws if two rows share a level.
        dicData.Add(tmpdata.level, tmpdata);

        return tmpobj;
    }

    protected override bool checkData(object tmpobj)
    {
        if (tmpobj == null)
        {
            return false;
        }
        return true;
    }


    public override void Close()
    {
        if (dicData != null)
        {
            dicData.Clear();
        }
    }

    public Table_PvpLevelReward this[int index]
    {
        get
        {
            if (dicData.ContainsKey(index))
            {
                return dicData[index];
            }

            return null;
        }
    }

}
