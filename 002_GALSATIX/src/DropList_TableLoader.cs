/// <summary>
/// [掉落列表]
/// </summary>
using UnityEngine;
using System.Collections.Generic;

public class DropList_TableLoader : CTextBaseProcessor
{
    private Dictionary<int, DropListData> m_data = new Dictionary<int, DropListData>();
    public DropList_TableLoader()
	{

	}

    #region 覆盖自己加载类的解析函数
    public override string GetTableName()
    {
        return "T_DropList";
    }

    /// <summary>
    /// Reads up to ten item slots of five cells each, starting at column 4: slot j uses indexes 3 +
    /// 5j to 7 + 5j, so slot 9 reads 48 to 52. The record key comes from the first cell rather than
    /// pair.Key.
    /// </summary>
    protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
    {
        DropListData data = new DropListData();

        data._iTableId = System.Convert.ToInt32(pair.Value[1 - 1].ToString());
        int iSize = 5;
        int iMax = 50;
        for (int j = 0; j < iMax / iSize; j++)
        {
            string itemid = pair.Value[4 - 1 + j * iSize].ToString();
            string loadstr = pair.Value[5 - 1 + j * iSize].ToString();
            string rate = pair.Value[6 - 1 + j * iSize].ToString();
            //.....添加了item name的内容
            string itemname = pair.Value[7 - 1 + j * iSize].ToString();
            string totalize = pair.Value[8 - 1 + j * iSize].ToString();

            // A slot missing its item id, count range or rate is skipped.
            if (string.IsNullOrEmpty(itemid) || string.IsNullOrEmpty(loadstr) || string.IsNullOrEmpty(rate))
            {
                continue;
            }
            // The count range is written "low|high": "1|3" gives _iLowCount 1 and _iHightCount 3;
            // any other number of parts skips the slot.
            List<string> countRange = new List<string>(loadstr.Split(new char[] { '|' }));
            if (countRange.Count != 2)
            {
                continue;
            }
            stListInfo info;

            info = new stListInfo();
            info._iItemId = System.Convert.ToInt32(itemid);
            info._iLowCount = System.Convert.ToInt32(countRange[0]); 
            info._iHightCount = System.Convert.ToInt32(countRange[1]);
            info._iRate = System.Convert.ToInt32(rate);
            info._strObjectName = itemname.ToString();
            // An empty totalize cell means 0.
            if (string.IsNullOrEmpty(totalize))
            {
                info._iTotalize = 0;
            }
            else
            {
                info._iTotalize = string.IsNullOrEmpty(itemid) ? 0 : System.Convert.ToInt32(totalize);
            }
            
            data._DropList.Add(info);
        }

        // Add throws when two rows carry the same first-cell id.
        m_data.Add(data._iTableId, data);
        return data;
    }

    protected override bool checkData(object tmpobj)
    {
        DropListData data = tmpobj as DropListData;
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
    #endregion
    
    /// <summary>
    /// Returns null for an id that was not loaded, because the missing-key exception is caught.
    /// </summary>
    public DropListData this[int id]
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
