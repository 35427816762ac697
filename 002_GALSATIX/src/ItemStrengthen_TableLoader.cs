/*
 * Parses T_ItemStrengthen rows into a lookup keyed by row id. Each entry holds slot, quality,
 * rate, money cost, experience, required materials, attribute bonuses, material preferences and
 * fast-buy options. Cells use the two separators '|' and '-', but the columns differ in which one
 * separates entries and which one separates the parts of a pair. Malformed pairs are skipped one
 * by one rather than rejecting the row. The indexer turns a missing id into null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class ItemStrengthen_TableLoader : CTextBaseProcessor
{
    private Dictionary<int, Table_ItemStrengthen> m_data = new Dictionary<int, Table_ItemStrengthen>();

    #region Base Include

    public override string GetTableName()
    {
        return "T_ItemStrengthen";
    }

    protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
    {
        Table_ItemStrengthen data = new Table_ItemStrengthen();
        data._iID = pair.Key;
        data._eSlot = (EEquip_Slot)Convert.ToInt32(pair.Value[1].ToString());
        data._eQuality = (EItem_Quality)Convert.ToInt32(pair.Value[2].ToString());
        data._iRate = Convert.ToInt32(pair.Value[3].ToString());
        data._eMoneyType = (EEconomic_Type)Convert.ToInt32(pair.Value[4].ToString());
        data._iMoneyNum = Convert.ToInt32(pair.Value[5].ToString());
        data._iExp = Convert.ToInt32(pair.Value[6].ToString());

        string needInfo = pair.Value[7].ToString();
        // Column 7 holds "id-count" pairs separated by '|'. For example, "2001-3|2002-1" gives
        // {2001: 3, 2002: 1}. A repeated material id throws from Dictionary.Add.
        string[] itemInfo = needInfo.SplitByChar('|');
        foreach (string s in itemInfo)
        {
            string[] item = s.SplitByChar('-');
            if (item.Length != 2)
            {
                continue;
            }
            data._dicNeedMaterial.Add(Convert.ToInt32(item[0]), Convert.ToInt32(item[1]));
        }

        needInfo = pair.Value[8].ToString();
        if (!string.IsNullOrEmpty(needInfo))
        {
            // Column 8 reverses the separators: entries are split on '-' and each entry is
            // "attribute|value". For example, "1|2.5-3|10" maps attribute 1 to 2.5 and attribute 3
            // to 10. A repeated attribute throws from Dictionary.Add.
            itemInfo = needInfo.SplitByChar('-');
            foreach (string s in itemInfo)
            {
                string[] item = s.SplitByChar('|');
                if (item.Length != 2)
                {
                    continue;
                }
                // Convert.ToSingle uses the invariant culture, so the decimal separator is '.'
                // regardless of the device locale.
                data._dicAddValue.Add((ECarAttributeType)Convert.ToInt32(item[0]), Convert.ToSingle(item[1], CultureInfo.InvariantCulture));
            }
        }

        string pref = pair.Value[9].ToString();
        string[] valuePref = pref.SplitByChar('|');
        // Preferences are keyed by their position in the cell, so "3|5" gives {0: 3, 1: 5}.
        for (int i = 0; i < valuePref.Length; ++i)
        {
            data._dicMaterialPref.Add(i, Utils.ToInt32(valuePref[i]));
        }

        data.fastLevel = Utils.ToInt32(pair.Value[10].ToString());

        needInfo = pair.Value[11].ToString();
        if (!string.IsNullOrEmpty(needInfo))
        {
            itemInfo = needInfo.SplitByChar('|');
            if (itemInfo != null)
            {
                // A fast-buy pair without exactly two parts is skipped, and the remaining pairs
                // are kept.
                foreach (string s in itemInfo)
                {
                    string[] item = s.SplitByChar('-');
                    if (item.Length != 2)
                    {
                        continue;
                    }
                    KeyValuePair<int, int> value = new KeyValuePair<int, int>(Utils.ToInt32(item[0]), Utils.ToInt32(item[1]));
                    data.listFastBuy.Add(value);
                }
            }
        }
        data.dicFastExtra = Utils.ToDicII(pair.Value[12].ToString());
        // Dictionary.Add throws when two rows share an id.
        m_data.Add(data._iID, data);

        return data;
    }

    protected override bool checkData(object tmpobj)
    {
        Table_ItemStrengthen data = (tmpobj as Table_ItemStrengthen);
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

    public Table_ItemStrengthen this[int id]
    {
        get
        {
            try
            {
                // A missing key throws KeyNotFoundException, which the catch turns into null.
                return m_data[id];
            }
            catch
            {
                return null;
            }

        }
    }

    #endregion
}
