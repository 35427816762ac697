/*
 * Persists a player's sign-in record: count, date, history value, the list of claimed LeiJiLingQu
 * entries and the BuQian count. InitDBData reads the stored keys, each setter updates its field
 * and stored key at once, and InjectDBData writes everything back. The claimed list is stored as
 * numbers joined by '-', so [7, 14] becomes "7-14".
 */
using System.Collections.Generic;
using System.Text;

public class SignInData:DBObject
{
    /// <summary>
    /// 签到次数
    /// </summary>
    public int _iSignInCount { get; private set; }

    /// <summary>
    /// 签到日期
    /// </summary>
    public int _iSignInDate { get; private set; }

    /// <summary>
    /// 签到
    /// </summary>
    public int _iSignInHistory { get; private set; }

    /// <summary>
    /// Values already claimed; CheckIsLiangqu searches it and SetLeiJiLingQuHistory stores it.
    /// </summary>
    public List<int> _iSignInLeiJiLingQu = new List<int>();

    /// <summary>
    /// 签到补签次数
    /// </summary>
    public int _iSignInBuQianCount { get; private set; }

    public override EModuleDB_Type GetDBType()
    {
        return EModuleDB_Type.SignIn;
    }

    public override bool InitDBData()
    {
        _iSignInDate = GetDataI(EDB_SignIn.SignInDate.ToString());
        _iSignInCount = GetDataI(EDB_SignIn.SignInCount.ToString());
        _iSignInHistory = GetDataI(EDB_SignIn.SignInHistory.ToString());
        string tmpHistory = GetDataS(EDB_SignIn.SignInLingQuHistory.ToString());
        // Each '-' separated part is parsed and appended to the list as it stands; a null split
        // adds nothing.
        string[] dateSplit = ExtendString.SplitByChar(tmpHistory, '-');
        if (dateSplit != null)
        {
            foreach (var item in dateSplit)
            {
                _iSignInLeiJiLingQu.Add(Utils.ToInt32(item));
            }
        }
        _iSignInBuQianCount = GetDataI(EDB_SignIn.SignInBuQianCiShu.ToString());
        return true;
    }

    public override bool InjectDBData()
    {
        UpdateData(EDB_SignIn.SignInDate.ToString(), _iSignInDate);
        UpdateData(EDB_SignIn.SignInCount.ToString(), _iSignInCount);
        UpdateData(EDB_SignIn.SignInHistory.ToString(), _iSignInHistory);
        SetLeiJiLingQuHistory();
        UpdateData(EDB_SignIn.SignInBuQianCiShu.ToString(), _iSignInBuQianCount);
        return true;
    }

    public bool CreateDB()
    {
        // The record is always created with id 0.
        CreateDBData(0);
        return true;
    }

    /// <summary>
    /// Returns false when the record for id cannot be loaded.
    /// </summary>
    public bool LoadFromDB(ulong id)
    {
        if (!LoaderDBData(id))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Always returns a new empty list.
    /// </summary>
    public List<int> GetHaveSignInData()
    {
        List<int> signInSucData = new List<int>();
        return signInSucData; 
    }

    /// <summary>
    /// True when iCount appears in the claimed list.
    /// </summary>
    public bool CheckIsLiangqu(int iCount)
    {
        foreach (var item in _iSignInLeiJiLingQu)
        {
            if (iCount == item)
            {
                return true;
            }
        }
        return false;
    }

    public void SetLeiJiLingQuHistory()
    {
        StringBuilder history = new StringBuilder();
        int index = 0;
        // A '-' goes before every value except the first, and an empty list stores an empty
        // string.
        foreach (var item in _iSignInLeiJiLingQu)
        {
            if (index > 0)
            {
                history.AppendFormat("-");
            }
            history.AppendFormat("{0}", item);
            index++;
        }
        UpdateData(EDB_SignIn.SignInLingQuHistory.ToString(), history.ToString());
    }

    /// <summary>
    /// Each setter updates the field and its stored key in one call.
    /// </summary>
    public void SetSignInCount(int iCount)
    {
        _iSignInCount = iCount;
        UpdateData(EDB_SignIn.SignInCount.ToString(), _iSignInCount);
    }

    public void SetSignInBuQianCount(int iCount)
    {
        _iSignInBuQianCount = iCount;
        UpdateData(EDB_SignIn.SignInBuQianCiShu.ToString(), _iSignInBuQianCount);
    }

    public void SetSignInDate(int iDate)
    {
        _iSignInDate = iDate;
        UpdateData(EDB_SignIn.SignInDate.ToString(), _iSignInDate);
    }

    public void SetSignInHistory(int iHistory)
    {
        _iSignInHistory = iHistory;
        UpdateData(EDB_SignIn.SignInHistory.ToString(), _iSignInHistory);
    }
}
