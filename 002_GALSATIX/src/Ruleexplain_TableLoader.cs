/*
 * Loads T_Ruleexplain rows into Table_Ruleexplain objects keyed by the row key. Each holds five
 * text cells under fixed names in dicRule.
 */
using System.Collections.Generic;



/// <summary>
/// T_Ruleexplain.txt表
/// </summary>
public class Ruleexplain_TableLoader : CTextBaseProcessor
{
    private Dictionary<int, Table_Ruleexplain> m_data = new Dictionary<int, Table_Ruleexplain>();

    public Ruleexplain_TableLoader()
    {

    }

    public override string GetTableName()
    {
        return "T_Ruleexplain";
    }

    public override void Close()
    {
        if (m_data != null)
        {
            m_data.Clear();
        }
    }

    protected override bool checkData(object tmpobj)
    {
        Table_Ruleexplain temp = tmpobj as Table_Ruleexplain;
        if (temp == null)
        {
            return false;
        }
        return true;
    }

    protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
    {
        Table_Ruleexplain tmpRuleexplain = new Table_Ruleexplain();
        tmpRuleexplain.iTableId = pair.Key;
        // Cells 2 to 6 are stored under picLeft, picBottom, title, noticeTitle and context, and
        // cell 1 is not read. These Adds cannot collide because the dictionary is new for each
        // row.
        tmpRuleexplain.dicRule = new Dictionary<string, string>();
        tmpRuleexplain.dicRule.Add("picLeft", pair.Value[2].ToString());
        tmpRuleexplain.dicRule.Add("picBottom", pair.Value[3].ToString());
        tmpRuleexplain.dicRule.Add("title", pair.Value[4].ToString());
        tmpRuleexplain.dicRule.Add("noticeTitle", pair.Value[5].ToString());
        tmpRuleexplain.dicRule.Add("context", pair.Value[6].ToString());
        // A repeated row key makes Add throw.
        m_data.Add(tmpRuleexplain.iTableId, tmpRuleexplain);

        return tmpRuleexplain;
    }

    public Table_Ruleexplain this[int id]
    {
        get
        {
            // Unknown ids return null without logging.
            if (m_data.ContainsKey(id))
            {
                return m_data[id];
            }
            return null;
        }
    }

}
