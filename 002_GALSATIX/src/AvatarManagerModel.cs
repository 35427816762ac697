/*
 * Keeps the player's owned avatars and frames keyed by table id. They are loaded from the local DB
 * at init, changed by server messages through UpdataAvatar and written back on each TimingSave.
 * ClearModelData creates the dictionary and must run before the load, update and lookup methods.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 头像数据类
/// </summary>
public class AvatarManagerModel : ModelBase
{
    private Dictionary<int, GameAvatar> avatarDic;

    public AvatarManagerModel()
    {
    }

    public override EModuleDB_Type[] GetLocalNet()
    {
        EModuleDB_Type[] needNet = new EModuleDB_Type[] { EModuleDB_Type.Head };
        return needNet;
    }

    public override void InitModelData(bool bIsFresh)
    {
        LoadModelDBData();
    }

    public override void ClearModelData()
    {
        avatarDic = new Dictionary<int, GameAvatar>();
    }

    protected override void LoadModelDBData()
    {
        // A null list leaves the dictionary empty, and entries whose DB load fails are skipped.
        List<ulong> headList = Singleton<DBManger>.Instance.GetModuleList(EModuleDB_Type.Head);
        if (headList == null)
        {
            return;
        }
        foreach (ulong headId in headList)
        {
            GameAvatar avatar = new GameAvatar();
            if (avatar.LoadFromDB((int)headId))
            {
                AddAvatar(avatar);
            }
        }

    }

    protected override void FirstInitDB()
    {

    }

    public override void Reset_Time(int iType)
    {
    }

    public override void TimingSave()
    {
        foreach (var v in avatarDic)
        {
            if (v.Value != null)
            {
                v.Value.SaveData();
            }
        }
    }

    /**
    * 更新头像和头像框
    */
    // 0 delete 1 add,2 modify
    public void UpdataAvatar(int type, int id, uint time)
    {
        // Any type value other than 0, 1 or 2 is ignored.
        switch (type)
        {
            case 1:
                AddAvatarFromWeb(id, time);
                break;
            case 0:
                DeleteAvtarFromWeb(id);
                break;
            case 2:
                ModityAvtarFromWeb(id, time);
                break;
            default:
                break;
        }
    }

    /*
     * 添加头像和头像框
     */
    private void AddAvatarFromWeb(int id, uint time)
    {
        try
        {
            // An avatar that is already owned, or missing from the avatar table, is not added; the
            // DB row is created before the avatar enters the dictionary.
            if (avatarDic.ContainsKey(id))
            {
                return;
            }
            Table_Avatar info = TableInit.Avatar.GetAvatarBuyId(id);
            if (info == null)
            {
                return;
            }
            GameAvatar avatar = new GameAvatar();
            if (avatar.CreateDB(info, time))
            {
                AddAvatar(avatar);
            }

        }
        catch (System.Exception)
        {
            // Any exception while adding is caught and only logged, and the dictionary size
            // separates a missing dictionary from other failures.
            if (avatarDic == null)
            {
                CAppLogPrint.DebugFormat("avatarDic字典为空！！！！！");
            }
            else
            {
                CAppLogPrint.DebugFormat("其他错误！avatarDic字典的长度{0}", avatarDic.Count);
            }
        }

    }

    /*
     * 删除头像和头像框
     */
    private void DeleteAvtarFromWeb(int id)
    {
        if (!avatarDic.ContainsKey(id))
        {
            return;
        }
        GameAvatar avatarInfo = avatarDic[id];
        // The DB record is removed before the dictionary entry, so both drop the avatar together.
        avatarInfo.RemoveDBData();
        avatarDic.Remove(id);
    }
    /**
    * 修改头像和头像框(续期)
    */
    private void ModityAvtarFromWeb(int id, uint time)
    {
        if (!avatarDic.ContainsKey(id))
        {
            return;
        }
        GameAvatar avatarInfo = avatarDic[id];
        // Renewal changes only avatars already owned; an unknown id is ignored rather than added.
        avatarInfo.UpdataLastTime(time);
    }

    //function======================================
    /*
     * 添加数据
     */
    private bool AddAvatar(GameAvatar avatar)
    {
        // Duplicate ids are rejected with false, so the first avatar loaded for an id is kept.
        if (avatarDic.ContainsKey(avatar.GetTableId()))
        {
            return false;
        }
        avatarDic.Add(avatar.GetTableId(), avatar);
        return true;
    }
    /*
     * 检测有没有这个头像或者头像框
     */
    public bool CheckIsHaveHead(int id)
    {
        if (!avatarDic.ContainsKey(id))
        {
            return false;
        }
        return true;
    }
    /*
     * 根据购买id获取头像
     */
    public GameAvatar GetAvatarBuyId(int id)
    {
        if (!avatarDic.ContainsKey(id))
        {
            return null;
        }
        return avatarDic[id];
    }

    public List<int> GetAllAvatar()
    {

        // Returns a new list of the keys, so changing it does not change the dictionary.
        return new List<int>(avatarDic.Keys);
    }
}
