/*
 * Keeps the player's mail in two collections: a dictionary from id to GameEmail, and an id list
 * kept in display order. Mail enters from the local module store at load time or from web
 * messages, and every addition goes through _AddGameEmail. That method enforces the size cap by
 * evicting the last-ranked mail, then re-sorts the list so that mail with a claimable reward comes
 * first and newer send times come next. Deletion removes a mail's stored data and then its entry
 * in both collections. Both collections are created only in ClearModelData, so that method must
 * run before any load, lookup or web update.
 */
using System;
using System.Collections.Generic;

public class GameEmailModel : ModelBase
{
    private List<UInt64> _listEmails;
    private Dictionary<UInt64, GameEmail> _dicEmails;
    public GameEmailModel():base()
    {

    }

    public override void InitModelData(bool bIsFresh)
    {
        // A fresh start skips the local store, so the model keeps the empty collections that
        // ClearModelData made.
        if (bIsFresh)
        {
            return;
        }

        LoadModelDBData();
    }

    public override void ClearModelData()
    {
        _listEmails = new List<UInt64>();
        _dicEmails = new Dictionary<UInt64, GameEmail>();
    }

    /// <summary>
    /// 定期存盘
    /// </summary>
    public override void TimingSave()
    {
        // Each email persists itself. The model writes nothing of its own.
        foreach(KeyValuePair<UInt64, GameEmail> emailPair in _dicEmails)
        {
            if(emailPair.Value != null)
            {
                emailPair.Value.SaveData();
            }
        }
    }

    public override void Reset_Time(int iType)
    {
    }

    //全新初始化数据
    protected override void FirstInitDB()
    {

    }

    public override EModuleDB_Type[] GetLocalNet()
    {
        EModuleDB_Type[] localNet = new EModuleDB_Type[1];
        localNet[0] = EModuleDB_Type.Email;
        return localNet;
    }

    protected override void LoadModelDBData()
    {
        // Each stored id becomes a GameEmail that loads its own fields. A null list leaves the
        // model empty and also skips the expiry pass.
        List<UInt64> listDB = Singleton<DBManger>.Instance.GetModuleList(EModuleDB_Type.Email);
        if (listDB == null)
        {
            return;
        }

        foreach (var data in listDB)
        {
            GameEmail email = new GameEmail();
            email.LoadFromDB(data);
            _AddGameEmail(email);
        }

        // Expired or flagged mail is dropped only after every mail is loaded, so the cap and the
        // sort have already been applied.
        CheckAllEmail();
    }

    public override void CheckFuncNews()
    {
        base.CheckFuncNews();

        // The badge is only recomputed in the hall scene. It counts the mails whose status is
        // Process; for example, five mails with two in Process set the Email badge to 2.
        if (Singleton<SceneManager>.Instance.InHallScene)
        {
            if (_dicEmails != null && _dicEmails.Count >= 0)
            {
                int newCount = 0;
                GameEmail email = null;
                for (int i = 0; i < _listEmails.Count; i++)
                {
                    email = _dicEmails[_listEmails[i]];
                    if (email.m_status == EEmailStatus.Process)
                    {
                        ++newCount;
                    }
                }

                GlobalUI.ResetFuncNews(EFuncOpen.Email, newCount);
            }
        }
    }

    // 获取邮件列表数量
    public int GetEmailCount()
    {
        int iCount = 0;
        // This counts dictionary entries, which matches the list length because adding and
        // deleting always touch both collections.
        iCount = _dicEmails.Count;

        return iCount;
    }

    // 按索引获取邮件
    public GameEmail GetEmailByIndex(int index)
    {
        // The index is a position in the sorted _listEmails, so index 0 is the top mail in display
        // order. An out-of-range index returns null.
        if(index < 0 || _listEmails.Count <= index)
        {
            return null;
        }
        UInt64 id = _listEmails[index];
        if(_dicEmails.ContainsKey(id))
        {
            return _dicEmails[id];
        }
        return null;
    }

    // 接收Web端邮件信息
    public void ReceiveWebEmail(RecvMessage mes, bool bSynced = false)
    {
        // Every id in the message is collected here so the sync pass below can tell which local
        // mails the server no longer has.
        List<UInt64> webIds = new List<UInt64>();
        UInt64 id = 0;
        GameEmail emailTemp = null;
        foreach (RecvMessage recv in mes.GetDataO())
        {
            id = recv.GetDataUL(EEmailDBKey.Id.ToString());
            webIds.Add(id);
            // A known id is updated in place. An unknown id gets new stored data and goes through
            // _AddGameEmail, which may evict the lowest-ranked mail.
            if (_dicEmails.ContainsKey(id))
            {
                _dicEmails[id].UpdateFromWeb(recv);
            }
            else
            {
                emailTemp = new GameEmail();
                emailTemp.CreateDB(id);
                emailTemp.UpdateFromWeb(recv);
                _AddGameEmail(emailTemp);
            }
        }

        // With bSynced the message counts as the complete list. For example, with local ids
        // {1,2,3} and web ids {2,3}, mail 1 is deleted. Ids are collected first because
        // DeleteGameEmail changes _dicEmails, which is being enumerated.
        if(bSynced)
        {
            List<UInt64> ulDeleteEmails = new List<ulong>();
            foreach (UInt64 ulTem in _dicEmails.Keys)
            {
                if (webIds.Contains(ulTem) == false)
                {
                    ulDeleteEmails.Add(ulTem);
                }
            }

            foreach (UInt64 ulemailTem in ulDeleteEmails)
            {
                DeleteGameEmail(ulemailTem);
            }
        }

        CheckFuncNews();
    }

    public GameEmail GetGameEmailByid(UInt64 id)
    {
        if(_dicEmails.ContainsKey(id))
        {
            return _dicEmails[id];
        }

        return null;
    }

    public List<UInt64> GetAllRewardEmail()
    {
        List<UInt64> ulTempEmails = new List<UInt64>();

        foreach (KeyValuePair<UInt64, GameEmail> game in _dicEmails)
        {
            // The result follows dictionary enumeration, not the sorted display order of
            // _listEmails.
            if (game.Value.CheckCanReward() && !ulTempEmails.Contains(game.Key))
            {
                ulTempEmails.Add(game.Key);
            }
        }
        return ulTempEmails;
    }

    public List<UInt64> GetDeleteEmail()
    {
        List<UInt64> ulTempEmails = new List<UInt64>();

        foreach (KeyValuePair<UInt64, GameEmail> game in _dicEmails)
        {
            if (game.Value.CheckCanDelete() && !ulTempEmails.Contains(game.Key))
            {
                ulTempEmails.Add(game.Key);
            }
        }
        return ulTempEmails;
    }

    // 删除邮件信息
    public void DeleteGameEmail(UInt64 id)
    {
        if (!_dicEmails.ContainsKey(id))
        {
            return;
        }
        GameEmail gm = _dicEmails[id];
        if (gm == null)
        {
            return;
        }

        // Stored data is removed before the in-memory entries, and both the list and the
        // dictionary lose the id.
        gm.RemoveDBData();

        if (_listEmails.Contains(id))
        {
            _listEmails.Remove(id);
        }

        if (_dicEmails.ContainsKey(id))
        {
            _dicEmails.Remove(id);
        }
    }

    private bool _AddGameEmail(GameEmail email)
    {
        // A duplicate id is rejected with false and leaves both collections untouched.
        if (_dicEmails.ContainsKey(email.m_uId))
        {
            return false;
        }

        // Because the list is re-sorted after every add, its last entry is the lowest-ranked mail:
        // the oldest one without a claimable reward, if any exists. That mail is deleted to make
        // room.
        if(CheckEmainNum())
        {
            DeleteGameEmail(_listEmails[_listEmails.Count - 1]);
        }

        _dicEmails.Add(email.m_uId, email);
        _listEmails.Add(email.m_uId);

        // SortEmail reads _dicEmails, so the dictionary insert above must come before this sort.
        _listEmails.Sort(SortEmail);

        return true;
    }

    private bool CheckEmainNum()
    {
        int iNum = TableInit.ConstantData.GetIntConstantById(EConstant_ID.EmailNumTopLimit);
        if (_listEmails.Count >= iNum)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Mail with a claimable reward sorts before mail without one. Within the same group, the
    /// larger send time comes first. For example, rewardable A at time 100 precedes non-rewardable
    /// B at time 200, and among two non-rewardable mails the one at time 200 precedes the one at
    /// time 100.
    /// </summary>
    private int SortEmail(UInt64 id1, UInt64 id2)
    {
        GameEmail email1 = _dicEmails[id1];
        GameEmail email2 = _dicEmails[id2];

        bool bEmail1 = email1.CheckCanReward();
        bool bEmail2 = email2.CheckCanReward();
        if (bEmail1 == bEmail2)
        {
            uint ulSendTime1 = Utils.ToUInt32(email1.m_sendtime);
            uint ulSendTime2 = Utils.ToUInt32(email2.m_sendtime);

            if (ulSendTime1 > ulSendTime2)
            {
                return -1;
            }
            else if (ulSendTime1 < ulSendTime2)
            {
                return 1;
            }
            return 0;
        }
        else if (bEmail1)
        {
            return -1;
        }

        return 1;
    }

    void CheckAllEmail()
    {
        // Ids are collected first because DeleteGameEmail removes entries from _listEmails, the
        // list being iterated here.
        List<UInt64> ulEmails = new List<ulong>();
        GameEmail email = null;
        foreach (ulong id in _listEmails)
        {
            if (_dicEmails.TryGetValue(id, out email))
            {
                if (email.CheckNeedDeleteEmail())
                {
                    ulEmails.Add(id);
                }
            }
        }

        if (ulEmails.Count > 0)
        {
            for (int i = 0; i < ulEmails.Count; i++)
            {
                DeleteGameEmail(ulEmails[i]);
            }
        }
    }
}
