/*
 * Keeps a list of candidate object URLs for a hand hint and returns one of them at random.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class Table_HandHint : Table_DataBase
{
    public int    _iId{get;set;}						//手势提示Id
    public List<string> _sObjUrlList{get;set;}       //对象Url
    public string GetRandomUrl()
    {
        // A null list gives an empty string.
        if (_sObjUrlList == null)
        {
            return string.Empty;
        }
        // The draw uses Count as its upper bound. The check below turns an index equal to Count,
        // or a null entry, into an empty string.
        int iRandomIndex = Utils.Random(0, _sObjUrlList.Count);
        if (iRandomIndex < _sObjUrlList.Count && _sObjUrlList[iRandomIndex] != null)
        {
            return _sObjUrlList[iRandomIndex];
        }
        else
        {
            return string.Empty;
        }
    }

    public void AddToDic(string url) 
    {
        // "-1" is skipped. The list must already exist, because the add has no null check.
        if (url != "-1")
        {
            _sObjUrlList.Add(url);
        }
    }
}
