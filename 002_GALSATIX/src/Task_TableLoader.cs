/*
 * Loads T_Task rows into Table_TaskData records. For each row it attaches the task logic
 * registered with GameLogicManager for that row's condition type, and it splits the reward and
 * go-to cells. Every row is parsed and returned, so LoadData continues, but only rows whose
 * clientShow flag is true are kept for the indexer and GetTaskData.
 */
using System;
using System.Collections.Generic;

public class Task_TableLoader : CTextBaseProcessor
{
    private Dictionary<int, Table_TaskData> m_data = new Dictionary<int, Table_TaskData>();

    public override string GetTableName()
    {
        return "T_Task";
    }

    protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
    {

        Table_TaskData tmpdata = new Table_TaskData();

        tmpdata._iTaskId = pair.Key;
        tmpdata._ETaskType = (ETaskType)System.Convert.ToInt32(pair.Value[2].ToString());
        tmpdata._sTaskName = pair.Value[3].ToString();
        tmpdata._sTaskIcon = pair.Value[4].ToString();
        tmpdata._sTaskContent = pair.Value[5].ToString();

        tmpdata._eTaskCondition = (ETaskConditionType)System.Convert.ToInt32(pair.Value[6].ToString());
        // The logic is looked up by the condition enum's name. When no matching
        // BaseGameLogic<ITaskLogic> is found, the record keeps a null _Ilogic.
        BaseGameLogic<ITaskLogic> taskLogic = Singleton<GameLogicManager>.Instance.GetGameLogic(EGameLogicType.GameLogicType_Task, tmpdata._eTaskCondition.ToString()) as BaseGameLogic<ITaskLogic>;
        tmpdata._Ilogic = taskLogic != null ? taskLogic.Logic : null;
        tmpdata._iLevelTableId = Utils.ToInt32(pair.Value[7].ToString());
        tmpdata._iTaskGoal = System.Convert.ToInt32(pair.Value[8].ToString());
        tmpdata._iFrontTask = System.Convert.ToInt32(pair.Value[9].ToString());

        string rewardItemStr = pair.Value[10].ToString();

        // Each key/value pair from Utils.TplHelp1 becomes one reward item id and count.
        foreach (KeyValuePair<int, int> kvp in Utils.TplHelp1(rewardItemStr))
	    {
            stItemInfo tmp;
            tmp = new stItemInfo();
            tmp._iItemId = kvp.Key;
            tmp._iItemNum = kvp.Value;
            tmpdata._iRewardItem.Add(tmp);
        }


        tmpdata._iPlayerLevel = Utils.ToInt32(pair.Value[13].ToString());

        string goCell = pair.Value[14].ToString();
        // The go-to cell is a type followed by '|'-separated parameters. For example "3|a|b" gives
        // type 3 and parameters "a" and "b". An empty cell yields one empty part and no
        // parameters.
        string[] goParts = goCell.Split("|".ToCharArray());
        int goType = Utils.ToInt32(goParts[0]);
        tmpdata._eGoType = (ETaskGoType)goType;

        int pgLenth = goParts.Length;
        // Sized one less than the part count, because part 0 is the type.
        object[] pg = new object[pgLenth - 1];
        for (int i = 1; i < pgLenth; i++)
        {
            pg[i - 1] = goParts[i];
        }
        tmpdata.goTypeParams = pg;

        tmpdata._iOrder = Utils.ToInt32(pair.Value[15].ToString());


        tmpdata.iActivePoint = Utils.ToInt32(pair.Value[20].ToString());
        tmpdata.bIsShow = Utils.ToBoolean(pair.Value[21].ToString());
        tmpdata.PadlockText = pair.Value[22].ToString();
        tmpdata.clientShow = Utils.ToBoolean(pair.Value[23].ToString());
        tmpdata.promptCondition = Utils.ToInt32(pair.Value[24].ToString());
        // Rows hidden from the client are left out here but still returned, so they do not fail
        // the load.
        if (tmpdata.clientShow)
        {
            m_data.Add(tmpdata._iTaskId, tmpdata);
        }
        return tmpdata;
    }

    protected override bool checkData(object tmpobj)
    {
        Table_TaskData tmpdata = tmpobj as Table_TaskData;
        if (tmpdata == null)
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


    /// <summary>
    /// Lazily yields only client-visible tasks from the live dictionary.
    /// </summary>
    public IEnumerable<Table_TaskData> GetTaskData()
    {
        foreach (KeyValuePair<int, Table_TaskData> tmp in m_data)
        {
            yield return tmp.Value;
        }
    }


    public Table_TaskData this[int id]
    {
        get
        {
            // Unknown or hidden ids are caught and return null.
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
