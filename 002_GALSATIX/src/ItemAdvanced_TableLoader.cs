/*
 * Parses the T_ItemAdvanced table into a lookup keyed by the source item id, which is the row key.
 * Each entry describes an advance to a target item: rate, times, money cost, garage level,
 * required items, a perfect item and fast-buy options. A malformed required-items or perfect-item
 * cell makes LoadSingleData return null before the row is stored. checkData rejects that null,
 * since it accepts only a non-null Table_ItemAdvancedData. The indexer returns null for an unknown
 * id by catching the failed lookup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class ItemAdvanced_TableLoader : CTextBaseProcessor
{
    private Dictionary<int, Table_ItemAdvancedData> m_data = new Dictionary<int, Table_ItemAdvancedData>();

    #region Base Include

    public override string GetTableName()
    {
        return "T_ItemAdvanced";
    }

    protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
    {
        Table_ItemAdvancedData data = new Table_ItemAdvancedData();
        data._iFromId = pair.Key;
        data._iToId = Convert.ToInt32(pair.Value[1].ToString());
        data._iRate = Convert.ToInt32(pair.Value[2].ToString());
        data._iTimes = Convert.ToInt32(pair.Value[3].ToString());
        data._eMoneyType = (EEconomic_Type)Convert.ToInt32(pair.Value[4].ToString());
        data._iMoneyNum = Convert.ToInt32(pair.Value[5].ToString());
        data._iGarageLevel = Convert.ToInt32(pair.Value[6].ToString());
        string needInfo = pair.Value[7].ToString();
        if (!string.IsNullOrEmpty(needInfo))
        {
            // Column 7 holds "id-count" pairs separated by '|'. For example, "1001-2|1002-5" gives
            // the entries (1001, 2) and (1002, 5). A single pair without exactly two parts drops
            // the whole row.
            string[] needInfoArray = needInfo.Split('|');

            foreach (string itemInfo in needInfoArray)
            {
                string[] items = itemInfo.Split('-');
                if (items.Length != 2)
                {
                    return null;
                }
                int iItemId = Convert.ToInt32(items[0]);
                int iItemNum = Convert.ToInt32(items[1]);

                stItemInfo oneItemInfo = new stItemInfo();
                oneItemInfo._iItemId = iItemId;
                oneItemInfo._iItemNum = iItemNum;
                data._listNeedInfo.Add(oneItemInfo);
            }        
        }

        needInfo = pair.Value[8].ToString();
        if (!string.IsNullOrEmpty(needInfo))
        {
            // Column 8 holds one "id-count" pair. An empty cell leaves _perfectItem as it was.
            string[] perfectArray = needInfo.Split('-');
            if (perfectArray.Length != 2)
            {
                return null;
            }

            data._perfectItem._iItemId = Convert.ToInt32(perfectArray[0]);
            data._perfectItem._iItemNum = Convert.ToInt32(perfectArray[1]);
        }

        data.fastLevel = Utils.ToInt32(pair.Value[9].ToString());

        needInfo = pair.Value[10].ToString();
        if (!string.IsNullOrEmpty(needInfo))
        {
            string[] fastBuyArray = needInfo.SplitByChar('|');
            if (fastBuyArray != null)
            {
                // Unlike column 7, a malformed fast-buy pair is only skipped and the remaining
                // pairs are kept.
                foreach (string itemInfo in fastBuyArray)
                {
                    string[] items = itemInfo.SplitByChar('-');
                    if (items.Length != 2)
                    {
                        continue;
                    }
                    KeyValuePair<int, int> item = new KeyValuePair<int, int>(Utils.ToInt32(items[0]), Utils.ToInt32(items[1]));
                    data.listFastBuy.Add(item);
                }
            }
        }
        data.dicFastExtra = Utils.ToDicII(pair.Value[11].ToString());
        // Dictionary.Add throws when two rows share a source id.
        m_data.Add(data._iFromId, data);

        return data;
    }

    protected override bool checkData(object tmpobj)
    {
        Table_ItemAdvancedData data = (tmpobj as Table_ItemAdvancedData);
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

    public Table_ItemAdvancedData this[int id]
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
