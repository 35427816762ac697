/*
 * Loads T_SignIn rows and files each one by month into one of two parallel stores. Rows whose type
 * is ePolicyType.Sign go to the count maps and all other rows go to the day maps. Each store pairs
 * a dictionary keyed by times with a list kept in table order. The public getters take the month
 * from NetTime.GetMonth, so only the current month's rows can be reached, and any missing month or
 * id yields null.
 */
using System.Collections.Generic;
using GALSATIX;

public class SignIn_TableLoader : CTextBaseProcessor
{
    /// <summary>
    /// Maps month to (times to row) for non-Sign rows; m_listDay holds the same rows as lists.
    /// </summary>
    private Dictionary<int, Dictionary<int, TableSignIn>>   m_dicDay = new Dictionary<int, Dictionary<int, TableSignIn>>();
    /// <summary>
    /// Maps month to (times to row) for Sign rows, mirrored by m_listCount.
    /// </summary>
    private Dictionary<int, Dictionary<int, TableSignIn>>   m_dicCount = new Dictionary<int, Dictionary<int, TableSignIn>>();
    private Dictionary<int, List<TableSignIn>>              m_listDay = new Dictionary<int, List<TableSignIn>>();
    private Dictionary<int, List<TableSignIn>>              m_listCount = new Dictionary<int, List<TableSignIn>>();


    public override string GetTableName()
    {
        return "T_SignIn";
    }

    protected override object LoadSingleData(KeyValuePair<int, List<object>> pair)
    {
        TableSignIn tmpsign = new TableSignIn();
        tmpsign._iId        = pair.Key;
        tmpsign._iType      = Utils.ToInt32(pair.Value[1].ToString());
        // int.Parse throws FormatException on empty or non-numeric text, and that exception
        // escapes LoadData.
        tmpsign._iTimes     = int.Parse(pair.Value[2].ToString());
        string strItem = pair.Value[3].ToString();
        // The reward cell holds itemId-count pairs separated by '|'. For example "1001-2|1002-5"
        // adds two AddItemInfo entries, with counts 2 and 5.
        if (!string.IsNullOrEmpty(strItem))
        {
            string[] strItemArray = ExtendString.SplitByChar(strItem, '|');

            foreach (string itemstr in strItemArray)
            {
                string[] array = ExtendString.SplitByChar(itemstr, '-');
                // A malformed pair logs an error and returns null, which makes LoadData stop and
                // report failure.
                if (array.Length != 2)
                {
                    CAppLogPrint.ErrorFormat(" EXCELFMT_SignIn_Item is not 2 ");
                    return null;
                }

                AddItemInfo item = new AddItemInfo();
                item._iItemTableId = Utils.ToInt32(array[0]);
                item._iNum = Utils.ToInt32(array[1]);
                tmpsign._iListJiangLi.Add(item);
            }

        }

        tmpsign._iMonth = Utils.ToInt32(pair.Value[4].ToString());
        // The first row for a month creates both its dictionary and its list, so the two stay in
        // step. A repeated times value within one month throws in the dictionary Add before the
        // list is touched.
        if (tmpsign._iType == (int)ePolicyType.Sign)
        {
            if (m_dicCount.ContainsKey(tmpsign._iMonth))
            {
                m_dicCount[tmpsign._iMonth].Add(tmpsign._iTimes, tmpsign);
                m_listCount[tmpsign._iMonth].Add(tmpsign);
            }
            else
            {
                Dictionary<int, TableSignIn> tdic = new Dictionary<int, TableSignIn>();
                tdic.Add(tmpsign._iTimes, tmpsign);
                m_dicCount.Add(tmpsign._iMonth, tdic);

                List<TableSignIn> tlist = new List<TableSignIn>();
                tlist.Add(tmpsign);
                m_listCount.Add(tmpsign._iMonth, tlist);
            }
        }
        else
        {
            if (m_dicDay.ContainsKey(tmpsign._iMonth))
            {
                m_dicDay[tmpsign._iMonth].Add(tmpsign._iTimes, tmpsign);
                m_listDay[tmpsign._iMonth].Add(tmpsign);
            }
            else
            {
                Dictionary<int, TableSignIn> tdic = new Dictionary<int, TableSignIn>();
                tdic.Add(tmpsign._iTimes, tmpsign);
                m_dicDay.Add(tmpsign._iMonth, tdic);
                List<TableSignIn> tlist = new List<TableSignIn>();
                tlist.Add(tmpsign);
                m_listDay.Add(tmpsign._iMonth, tlist);
            }
        }
        


        return tmpsign;
    }

    protected override bool checkData(object tmpobj)
    {
        TableSignIn tmpdata = tmpobj as TableSignIn;
        if (tmpdata == null)
        {
            return false;
        }
        return true;
    }

    public override void Close()
    {
        // Clears all four stores; LoadData calls this before re-reading rows.
        if (m_dicDay != null)
        {
            m_dicDay.Clear();
        }

        if (m_dicCount != null)
        {
            m_dicCount.Clear();
        }

        if (m_listDay != null)
        {
            m_listDay.Clear();
        }

        if (m_listCount != null)
        {
            m_listCount.Clear();
        }
    }

    /// <summary>
    /// id is the times value, looked up in the current month's day map. KeyNotFoundException for an
    /// absent month or id is caught and returned as null.
    /// </summary>
    public TableSignIn GetSignInJiangLi(int id)
    {
        try
        {   
            int month = NetTime.GetMonth();
            return m_dicDay[month][id];
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// Same lookup, made against the Sign-type count map.
    /// </summary>
    public TableSignIn GetSignInLiXuJiangLi(int id)
    {
        try
        {
            int month = NetTime.GetMonth();
            return m_dicCount[month][id];
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// Returns the current month's non-Sign rows in table order, or null.
    /// </summary>
    public List<TableSignIn> SignInJiangLi
    {
        get 
        {   
            try 
            {
                int month = NetTime.GetMonth();
                return m_listDay[month];
            }
            catch
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Returns the current month's Sign rows in table order, or null.
    /// </summary>
    public List<TableSignIn> SignInLeiJi
    {
        get 
        {   
            try
            {
                int month = NetTime.GetMonth();
                return m_listCount[month];
            }
            catch
            {
                return null;
            }
        }
    }
}
