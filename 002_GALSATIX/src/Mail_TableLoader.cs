/*
 * Loads T_Mail rows into Table_MailData objects keyed by table id and serves them by id or as a
 * lazy sequence. Columns 4 and 5 both go through Utils.TplHelp1. Each key of the first map is cast
 * to EEconomic_Type with its value as the amount in _moneyList, and each key of the second map
 * becomes an item id with its value as the count in _itemList.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class Mail_TableLoader : CTextBaseProcessor
{
    private Dictionary<int, Table_MailData> m_data = new Dictionary<int, Table_MailData>();

    public override string GetTableName()
    {
        return "T_Mail";
    }

    protected override System.Object LoadSingleData(KeyValuePair<int, List<System.Object>> pair)
    {
        Table_MailData tmpData = new Table_MailData();
        tmpData._iTableId = pair.Key;
        tmpData._sDebug = pair.Value[1].ToString();
        tmpData._sTitle = pair.Value[2].ToString();
        tmpData._sContent = pair.Value[3].ToString();
        // The money and item columns share one parse path; only the way each key is interpreted
        // differs.
        string itemString = pair.Value[4].ToString();
        Dictionary<int, int> dicItem = Utils.TplHelp1(itemString);
        foreach (var item in dicItem)
        {
            MoneyList tmpInfo = new MoneyList();
            tmpInfo._eType = (EEconomic_Type)item.Key;
            tmpInfo._iNum = item.Value;
            tmpData._moneyList.Add(tmpInfo);
        }

        itemString = pair.Value[5].ToString();
        dicItem = Utils.TplHelp1(itemString);
        foreach (var item in dicItem)
        {
            stItemInfo tmpInfo = new stItemInfo();
            tmpInfo._iItemId = item.Key;
            tmpInfo._iItemNum = item.Value;
            tmpData._itemList.Add(tmpInfo);
        }

        // Dictionary.Add throws on a repeated id, so mail ids must be unique.
        m_data.Add(tmpData._iTableId, tmpData);
        return tmpData;
    }

    protected override bool checkData(System.Object tmpobj)
    {
        Table_MailData d = tmpobj as Table_MailData;
        if (d == null)
            return false;
        return true;
    }
    public override void Close()
    {
        if (m_data != null)
            m_data.Clear();
    }

    /// <summary>
    /// 返回所有的Mail数据
    /// </summary>
    /// <returns></returns>
    public IEnumerable<Table_MailData> GetMailData()
    {
        // Yields the stored mails lazily in dictionary enumeration order.
        foreach (var tmp in m_data)
        {
            yield return tmp.Value;
        }
    }

    /// <summary>
    /// 索引器
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public Table_MailData this[int id]
    {
        get
        {
            // A missing id is caught and answered with null without any logging.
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
