/*
 * Loads T_ContaineRcountDown rows by id and counts how many have their unlock condition met by the
 * current player. GetNum adds the container model's count of already unlocked containers to that
 * total.
 */
using System.Collections.Generic;

public class ContaineRcountDown_TableLoader : CTextBaseProcessor
{
    Dictionary<int, Table_ContaineRcountDown> m_data = new Dictionary<int, Table_ContaineRcountDown>();

    public ContaineRcountDown_TableLoader() { }

    public override string GetTableName()
    {
        return "T_ContaineRcountDown";
    }

    protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
    {
        Table_ContaineRcountDown t = new Table_ContaineRcountDown();
        t.iTableId = pair.Key;
        t.iCondition = Utils.ToInt32(pair.Value[1].ToString());
        t.iParam1 = Utils.ToInt32(pair.Value[2].ToString());
        m_data.Add(t.iTableId, t);
        return t;
    }

    public int GetNum()
    {
        int count = 0;
        foreach(Table_ContaineRcountDown item in m_data.Values)
        {
            if (Check(item))
                count++;
        }
        ContainerModel containerMd = ModelManager.GetModel<ContainerModel>();
        count += containerMd.GetUnlockedContainerNum();
        return count;
    }

    /// <summary>
    /// Condition 1 compares the player's grade and condition 2 the VIP level against iParam1; any
    /// other condition never counts. Example: a player at grade 12 and VIP 2 with rows (1, 10) and
    /// (2, 3) counts one row.
    /// </summary>
    private bool Check(Table_ContaineRcountDown info)
    {
        PlayerAttriModel playerMd = ModelManager.GetModel<PlayerAttriModel>();
        switch(info.iCondition)
        {
            case 1:
                return playerMd.GetPlayerGrade() >= info.iParam1;
            case 2:
                return playerMd.GetPlayerVipLevel() >= info.iParam1;
            default:
                return false;
        }
    }

    public override void Close()
    {
        m_data.Clear();
    }

    protected override bool checkData(object tmpobj)
    {
        Table_ContaineRcountDown tmp = tmpobj as Table_ContaineRcountDown;
        if (tmp == null)
            return false;

        return true;
    }
}
