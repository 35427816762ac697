/*
 * Holds one player from the friend lists: display strings indexed by EFriendInfoType, the relation
 * type, and the help and gas statuses. It is filled from the local DB record (LoadFromDB, which
 * calls InitDBData) or from a network message (InitData_S, and UpdateFromNet, which keeps the id).
 * Every load path turns the online timestamp into 0 when it is under 20 seconds older than
 * NetTime.uNetTime. The setters write through UpdateData and SaveData, and the help and gas paths
 * also call DBManger.TimingDB.
 */
using UnityEngine;

public class GameFriend : DBObject
{
    /// <summary>
    /// Indexed by (int)EFriendInfoType. GetFriendInfo throws IndexOutOfRangeException for values of
    /// 13 or more, and slots that were never loaded return null.
    /// </summary>
    string[] _arrInfo = new string[13];

    public GameFriend()
    {

    }

    /// <summary>
    /// Set only by LoadFromDB and InitData_S. UpdateFromNet leaves it as it is.
    /// </summary>
    public ulong _ulId { get; private set; }

    public EFriendHelp _eHelp { get; private set; }

    public ERequestGas _eGasStatus { get; private set; }

    public string _sCarTeam { get; private set; }

    public EFriendOperatePattern _eFOP_Current { get; private set; }

    /// <summary>
    /// Holds the parsed OnlineState. After loading, 0 means the value was less than 20 seconds
    /// behind NetTime, or ahead of it.
    /// </summary>
    public uint _uiOnlineState { get; private set; }

    public EPlayerType _ePlayerT { get; set; }

    public string GetFriendInfo(EFriendInfoType t)
    {
        return _arrInfo[(int)t];
    }

    public override EModuleDB_Type GetDBType()
    {
        return EModuleDB_Type.Friend;
    }

    /// <summary>
    /// Unlike the network paths, a stored 0 is not replaced here, so it simply stays 0.
    /// </summary>
    public override bool InitDBData()
    {
        _eHelp = (EFriendHelp)GetDataI("eFriendHelp");

        _ePlayerT = (EPlayerType)GetDataI("PlayerType");

        _eGasStatus = (ERequestGas)GetDataI("eGasStatus");

        _arrInfo[(int)EFriendInfoType.Icon] = GetDataS("EBaseInfoDBKey_Head");

        _arrInfo[(int)EFriendInfoType.Name] = GetDataS("EBaseInfoDBKey_PlayerName");

        _arrInfo[(int)EFriendInfoType.IconFrame] = GetDataS("EBaseInfoDBKey_HeadFrame");

        _arrInfo[(int)EFriendInfoType.Level] = GetDataS("EBaseInfoDBKey_PlayerGrade");

        _arrInfo[(int)EFriendInfoType.Vip] = GetDataS("EBaseInfoDBKey_VipLevel");

        _arrInfo[(int)EFriendInfoType.CarTplId] = GetDataS("ItemDBKey_TableId");

        _arrInfo[(int)EFriendInfoType.CarPerfor] = GetDataS("Perfor");

        _arrInfo[(int)EFriendInfoType.OnlineState] = GetDataS("OnlineState");

        _uiOnlineState = Utils.ToUInt32(_arrInfo[(int)EFriendInfoType.OnlineState]);

        // The conditional stops the unsigned subtraction from wrapping when the stored value is
        // later than NetTime. With NetTime 1000, a stored 990 gives 10, and 10 < 20 sets the state
        // to 0.
        uint uiupdate = NetTime.uNetTime > _uiOnlineState ? NetTime.uNetTime - _uiOnlineState: 0;

        if (uiupdate < 20)
        {
            _uiOnlineState = 0;
        }
        return true;
    }

    public override bool InjectDBData()
    {
        return true;
    }

    public bool LoadFromDB(ulong id)
    {
        _ulId = id;
        if (!LoaderDBData(id))
            return false;

        return true;
    }

    /// <summary>
    /// Takes the id from the message and then sets every field that InitDBData sets.
    /// </summary>
    public bool InitData_S(RecvMessage info)
    {
        _ulId = info.GetDataUL("Id");

        _arrInfo[(int)EFriendInfoType.Icon] = info.GetDataS("EBaseInfoDBKey_Head");

        _arrInfo[(int)EFriendInfoType.Name] = info.GetDataS("EBaseInfoDBKey_PlayerName");

        _arrInfo[(int)EFriendInfoType.IconFrame] = info.GetDataS("EBaseInfoDBKey_HeadFrame");

        _arrInfo[(int)EFriendInfoType.Level] = info.GetDataS("EBaseInfoDBKey_PlayerGrade");

        _arrInfo[(int)EFriendInfoType.Vip] = info.GetDataS("EBaseInfoDBKey_VipLevel");

        _arrInfo[(int)EFriendInfoType.CarTplId] = info.GetDataS("ItemDBKey_TableId");

        _arrInfo[(int)EFriendInfoType.CarPerfor] = info.GetDataS("Perfor");

        _arrInfo[(int)EFriendInfoType.OnlineState] = info.GetDataS("OnlineState");

        _eGasStatus = (ERequestGas)info.GetDataI("eGasStatus");

        _eHelp = (EFriendHelp)info.GetDataI("eFriendHelp");

        _ePlayerT = (EPlayerType)info.GetDataI("PlayerType");

        _uiOnlineState = Utils.ToUInt32(_arrInfo[(int)EFriendInfoType.OnlineState]);

        // Once NetTime exceeds 604800, moving a 0 to that far back keeps the 20-second check below
        // from zeroing it.
        if(_uiOnlineState == 0)
        {
            _uiOnlineState = NetTime.uNetTime - 604800;
        }

        uint uiUpdate = NetTime.uNetTime > _uiOnlineState ? NetTime.uNetTime - _uiOnlineState : 0;

        if(uiUpdate < 20)
        {
            _uiOnlineState = 0;
        }

        return true;
    }

    /// <summary>
    /// Does the same as InitData_S except that _ulId is kept.
    /// </summary>
    public bool UpdateFromNet(RecvMessage info)
    {
        _arrInfo[(int)EFriendInfoType.Icon] = info.GetDataS("EBaseInfoDBKey_Head");

        _arrInfo[(int)EFriendInfoType.Name] = info.GetDataS("EBaseInfoDBKey_PlayerName");

        _arrInfo[(int)EFriendInfoType.IconFrame] = info.GetDataS("EBaseInfoDBKey_HeadFrame");

        _arrInfo[(int)EFriendInfoType.Level] = info.GetDataS("EBaseInfoDBKey_PlayerGrade");

        _arrInfo[(int)EFriendInfoType.Vip] = info.GetDataS("EBaseInfoDBKey_VipLevel");

        _arrInfo[(int)EFriendInfoType.CarTplId] = info.GetDataS("ItemDBKey_TableId");

        _arrInfo[(int)EFriendInfoType.CarPerfor] = info.GetDataS("Perfor");

        _arrInfo[(int)EFriendInfoType.OnlineState] = info.GetDataS("OnlineState");

        _eGasStatus = (ERequestGas)info.GetDataI("eGasStatus");

        _eHelp = (EFriendHelp)info.GetDataI("eFriendHelp");

        _ePlayerT = (EPlayerType)info.GetDataI("PlayerType");

        _uiOnlineState = Utils.ToUInt32(_arrInfo[(int)EFriendInfoType.OnlineState]);

        if (_uiOnlineState == 0)
        {
            _uiOnlineState = NetTime.uNetTime - 604800;
        }

        uint uiUpdate = NetTime.uNetTime > _uiOnlineState ? NetTime.uNetTime - _uiOnlineState : 0;

        if (uiUpdate < 20)
        {
            _uiOnlineState = 0;
        }
        return true;
    }

    /// <summary>
    /// Saves through UpdateFriendHelp, which calls SaveData and TimingDB.
    /// </summary>
    public void SetfriendHelp(EFriendHelp status)
    {
        _eHelp = status;
        UpdateFriendHelp(_eHelp);
    }

    public void SetGasStatus(ERequestGas status)
    {
        _eGasStatus = status;
        UpdateRequestGas(_eGasStatus);
    }

    /// <summary>
    /// Returns true only when the player has no relation yet (a stranger or a recommended player).
    /// Any known relation shows its warning and blocks the add; other types block it silently.
    /// </summary>
    public bool CheckCaneAddNewFriend()
    {
        if (_ePlayerT != global::EPlayerType.EPlayer_Other && _ePlayerT != global::EPlayerType.EPlayer_Commond)
        {
            if (_ePlayerT == global::EPlayerType.EPlayer_Friend)
            {
                UIPublicManager.OpenDialogWarnText("eid_HaveFriend");
                
            }
            else if (_ePlayerT == global::EPlayerType.EPlayer_BlackName)
            {
                UIPublicManager.OpenDialogWarnText("WarnText_HaveAddBlackName");

            }
            else if (_ePlayerT == global::EPlayerType.EPlayer_RecvList)
            {
                UIPublicManager.OpenDialogWarnText("WarnText_HaveRecvApplay");
            }
            else if (_ePlayerT == global::EPlayerType.EPlayer_HaveSend)
            {
                UIPublicManager.OpenDialogWarnText("WarnText_HaveApplayFriend");
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// Recommend, Search and Max all map to EPlayer_Other. Any value not listed leaves EPlayer_Max.
    /// The new type is saved with SaveData only, with no TimingDB call.
    /// </summary>
    public void UpdateFriendType(EFriendType type)
    {
        EPlayerType newType = EPlayerType.EPlayer_Max;
        switch (type)
        {
            case EFriendType.MyFriend:
                {
                    newType = EPlayerType.EPlayer_Friend;
                    break;
                }
            case EFriendType.BlackName:
                {
                    newType = EPlayerType.EPlayer_BlackName;
                    break;
                }
            case EFriendType.Recommend:
                {
                    newType = EPlayerType.EPlayer_Other;
                    break;
                }
            case EFriendType.RecvApplay:
                {
                    newType = EPlayerType.EPlayer_RecvList;
                    break;
                }
            case EFriendType.SendApplay:
                {
                    newType = EPlayerType.EPlayer_HaveSend;
                    break;
                }
            case EFriendType.Search:
            case EFriendType.Max:
                {
                    newType = EPlayerType.EPlayer_Other;
                    break;
                }
        }
        _ePlayerT = newType;

        UpdateData("PlayerType", (int)newType);

        SaveData();
    }

    /// <summary>
    /// The status is stored under the eGasStatus key, which InitDBData reads.
    /// </summary>
    public void UpdateRequestGas(ERequestGas e)
    {
        UpdateData("eGasStatus", (int)e);
        SaveData();
        Singleton<DBManger>.Instance.TimingDB();
    }

    public void UpdateFriendHelp(EFriendHelp e)
    {
        // EFriendDBKey.eFriendHelp.ToString() yields "eFriendHelp", the literal key InitDBData
        // reads, so the two must stay equal.
        UpdateData(EFriendDBKey.eFriendHelp.ToString(), (int)e);

        SaveData();
        Singleton<DBManger>.Instance.TimingDB();
    }
}
