/*
 * Loads T_Tips rows keyed by the id in column 0. After InitTips filters them by the player's
 * level, GetRandomTips serves a random tip as localized text. InitTips must run after LoadData,
 * because LoadData's Close also empties the filtered list.
 */
using System;
using System.Collections.Generic;

public class Tip_TableLoader : CTextBaseProcessor
{
    private Dictionary<int, Table_Tip> m_data = new Dictionary<int, Table_Tip>();
    private List<Table_Tip> _listTips = new List<Table_Tip>();

    public override void Close()
    {
        if (null != m_data)
        {
            m_data.Clear();
        }

        if (null != _listTips)
        {
            _listTips.Clear();
        }
    }

    public override string GetTableName()
    {
        return "T_Tips";
    }

    protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
    {
        Table_Tip tmpdata = new Table_Tip();
        // The key is the id from column 0, not the row key. A repeated id throws.
        tmpdata._iTableId = Utils.ToInt32(pair.Value[0].ToString());
        tmpdata._iLevel = Utils.ToInt32(pair.Value[1].ToString());
        tmpdata._sContent = pair.Value[2].ToString();

        m_data.Add(tmpdata._iTableId, tmpdata);

        return tmpdata;
    }

    protected override bool checkData(object tmpobj)
    {
        Table_Tip tmpdata = tmpobj as Table_Tip;
        return null == tmpdata ? false : true;
    }

    public Table_Tip this[int id]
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

    /// <summary>
    /// 初始化玩家取得等级以下的tip.
    /// </summary>
    public void InitTips()
    {
        _listTips.Clear();

        // Without a player model the level stays 0, so only tips with level 0 or below qualify.
        PlayerAttriModel model = ModelManager.GetModel<PlayerAttriModel>();
        int iLv = 0;
        if (null != model)
        {
            iLv = model.GetPlayerGrade();
        }

        foreach (KeyValuePair<int, Table_Tip> pair in m_data)
        {
            if (iLv >= pair.Value._iLevel)
            {
                _listTips.Add(pair.Value);
            }
        }
    }


    /// <summary>
    /// Returns null until InitTips has found at least one tip.
    /// </summary>
    public string GetRandomTips()
    {
        if (null == _listTips || _listTips.Count < 1)
        {
            return null;
        }

        int count = _listTips.Count;
        // The int overload of Range excludes the upper bound, so rd is always a valid index from 0
        // to count - 1.
        int rd = UnityEngine.Random.Range(0, count);

        return Language.ValueForKey(_listTips[rd]._sContent);
    }
}
