using System.Collections.Generic;

/// <summary>
/// 滚屏公告: the texts of the scrolling notice, as the server last sent them, shown in turn.
/// </summary>
public class NoticeModel : ModelBase
{
    private List<string> _listNotice = new List<string>();
    private int _iIndex = 0;

    public override void InitModelData(bool bIsFresh)
    {
    }

    public override void ClearModelData()
    {
        _listNotice = new List<string>();
        _iIndex = 0;
    }

    public override void Reset_Time(int iType)
    {
    }

    public override void TimingSave()
    {
    }

    public override EModuleDB_Type[] GetLocalNet()
    {
        return null;
    }

    protected override void LoadModelDBData()
    {
    }

    protected override void FirstInitDB()
    {
    }

    public void SetNotices(List<string> listNotice)
    {
        _listNotice = listNotice;
    }

    /// <summary>
    /// The text whose turn it is, the first again after the last; null when there is none.
    /// </summary>
    public string GetNotice()
    {
        if (_listNotice.Count == 0)
        {
            return null;
        }
        if (_iIndex >= _listNotice.Count)
        {
            _iIndex = 0;
        }
        return _listNotice[_iIndex];
    }

    public void NextNotice()
    {
        _iIndex++;
    }
}
