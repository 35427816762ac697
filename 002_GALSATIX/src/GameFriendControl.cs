/*
 * Turns friend-screen actions into server requests through m_packet and applies the server's
 * replies to GameFriendModel, OtherDataModel and the open panels. Each request method stores its
 * callback in _NetClientCall, opens a loading dialog when it actually sends, and names the packet.
 * Each reply handler updates the models and then calls refreshPanel, which calls the stored
 * callback or, if there is none, redraws the friend panel. Per-type paging progress lives in
 * _dicCurCount, capped by _dicMaxCount. _listRequestIds carries the ids of the last gas request
 * over to its reply. PostInit and InitDataInfo must run before any request, because they fetch the
 * models and create these collections.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
public class GameFriendControl : ControlBase
{
    private GameFriendModel friendModel;
    private PlayerAttriModel playerModel;
    private OtherDataModel otherModel;

    /// <summary>
    /// Holds how many rows have been requested so far for each list type. Having a key at all means
    /// the type was already fetched once (see checkIsNeedNet).
    /// </summary>
    private Dictionary<EFriendType, int> _dicCurCount;

    //记录每种类型的数据长度
    private Dictionary<EFriendType, int> _dicMaxCount;
    /// <summary>
    /// Holds the friend ids sent in the last AskGas request. QingQiuLingQuGasFromWeb reads them to
    /// update the state of those friends.
    /// </summary>
    private List<ulong> _listRequestIds;

    public GameFriendControl()
        : base()
    {

    }

    public override void PostInit()
    {
        base.PostInit();
        playerModel = ModelManager.GetModel<PlayerAttriModel>();
        friendModel = ModelManager.GetModel<GameFriendModel>();
        otherModel = ModelManager.GetModel<OtherDataModel>();
    }

    public override void InitDataInfo()
    {
        base.InitDataInfo();

        _dicCurCount = new Dictionary<EFriendType, int>();

        _dicMaxCount = new Dictionary<EFriendType, int>();
        // Only MyFriend has a cap, 100 rows, and CheckSendNetHistory reads this entry when paging.
        _dicMaxCount.Add(EFriendType.MyFriend, 100);

        _listRequestIds = new List<ulong>();
    }

    /// <summary>
    /// 处理好友界面获取相关信息
    /// </summary>
    /// <param name="type"></param>
    public void OnFriendInfo(EFriendType type, System.Action<ResponseBase> action)
    {
        // The callback is stored before the branch so that the cached path also reaches it through
        // OnNetActionCall.
        _NetClientCall = action;

        // A second call for the same type answers from the model with an empty ResponseBase and
        // sends nothing.
        if (!checkIsNeedNet(type))
        {
            OnNetActionCall(new ResponseBase());
            return;
        }

        UIPublicManager.OpenDialogLoading(string.Empty);
        // checkIsNeedNet already added the key, so the count is set directly to the 30 rows
        // requested.
        _dicCurCount[type] = 30;
        // The first page covers rows 1 to 30.
        SendFriendInfo((int)type, 1, 30);
    }

    /// <summary>
    /// 请求更多历史时造成请求
    /// </summary>
    public void CheckSendNetHistory(EFriendType type, int index, System.Action<ResponseBase> action)
    {
        int iCurCount = 0;
        // A type never opened through OnFriendInfo has no count, so paging does nothing for it.
        if (_dicCurCount.ContainsKey(type))
        {
            iCurCount = _dicCurCount[type];
        }
        else
        {
            return;
        }

        // An index below the rows already requested means that data is on hand; only reaching the
        // end asks for more. For example, count 30 and index 30 request rows 31 to 60 and store
        // 60. With count 90 the clamp to 100 requests rows 91 to 100.
        if (index < iCurCount)
        {
            return;
        }

        int iMaxCount = _dicMaxCount[type];
        int iNewCount = Mathf.Clamp(iCurCount + 30, 0, iMaxCount);
        _dicCurCount[type] = iNewCount;
        _NetClientCall = action;
        UIPublicManager.OpenDialogLoading(string.Empty);
        SendFriendInfo((int)type, iCurCount + 1, iNewCount);
    }

    /// <summary>
    /// 请求回应好友申请
    /// </summary>
    /// <param name="uFriendId"></param>
    /// <param name="bAdd"></param>
    public void OnRespondOtherFriendApply(UInt64 uFriendId, bool bAgree, System.Action<ResponseBase> action)
    {
        _NetClientCall = action;
        UIPublicManager.OpenDialogLoading(string.Empty);

        LogInfo("GameFriendControl 回应是否添加好友 id：{0},bAdd:{1}", uFriendId, bAgree);

        // The agree flag travels as 1 or 0.
        m_packet.AddPacket("playerId", uFriendId);
        m_packet.AddPacket("isagree", bAgree ? 1 : 0);
        m_packet.SendPacket("Add");
    }

    /// <summary>
    ///     请求发送好友申请
    /// </summary>
    /// <param name="ulFriendId"></param>
    public void OnRequestAddFriend(UInt64 ulFriendId, System.Action<ResponseBase> action)
    {
        _NetClientCall = action;
        // A player unknown to the model returns null and may still be sent an application.
        GameFriend gameFriend = friendModel.GetFriendPlayerInfo(ulFriendId);
        // Players already in a state that forbids a new application stop here with the check's
        // warning. The callback is stored but never invoked.
        if (gameFriend != null && !gameFriend.CheckCaneAddNewFriend())
        {
            return;
        }

        UIPublicManager.OpenDialogLoading(string.Empty);

        LogInfo("GameFriendControl 发送好友申请 id：{0}", ulFriendId);

        m_packet.AddPacket("friendId", ulFriendId);
        m_packet.SendPacket("Applay");
    }

    /// <summary>
    ///     请求删除好友
    /// </summary>
    /// <param name="ulFriendId"></param>
    public void OnDelFriend(UInt64 ulFriendId, System.Action<ResponseBase> action)
    {
        _NetClientCall = action;

        // Only friends and blacklisted players may be deleted. An id unknown to the model skips
        // the check and the request is sent.
        GameFriend _friend = friendModel.GetFriendPlayerInfo(ulFriendId);
        if (_friend != null)
        {
            if (_friend._ePlayerT != EPlayerType.EPlayer_Friend
                    && _friend._ePlayerT != EPlayerType.EPlayer_BlackName)
            {
                CAppLogPrint.ErrorFormat("GameFriendControl OnDelFriend FriendType Wrong----{0}", _friend._ePlayerT);
                return;
            }
        }

        LogInfo("请求删除好友 id：{0}", ulFriendId);

        UIPublicManager.OpenDialogLoading(string.Empty);

        m_packet.AddPacket("id", ulFriendId);
        m_packet.SendPacket("Delete");
    }

    public void OnAddblackNameFriend(UInt64 ulFriendId, int iOpType, System.Action<ResponseBase> action)
    {
        // The id is unsigned, so this only rejects 0.
        if (ulFriendId <= 0L)
        {
            return;
        }
        // Negative results from CheckAddBalckName block the request. -1, -2 and -3 each show their
        // own warning, and any other negative value returns silently.
        if (iOpType == (int)EBlack_Op_Type.Op_Add
            && friendModel.CheckAddBalckName(ulFriendId) < 0)
        {
            switch (friendModel.CheckAddBalckName(ulFriendId))
            {
                case -1:
                    UIPublicManager.OpenDialogWarnText("TheFriendNotExists");
                    break;
                case -2:
                    UIPublicManager.OpenDialogWarnText("TheFriendExistedInBlack");
                    break;
                case -3:
                    UIPublicManager.OpenDialogWarnText("TheFriendIsNotYourFriend");
                    break;
                default:
                    break;
            }

            return;
        }
        else if (iOpType == (int)EBlack_Op_Type.Op_Del
            && friendModel.CheckDeleteBalckName(ulFriendId) < -1)
        {
            switch (friendModel.CheckDeleteBalckName(ulFriendId))
            {
                case -2:
                    UIPublicManager.OpenDialogWarnText("TheFriendIsNotYourFriend");
                    break;
                case -3:
                    UIPublicManager.OpenDialogWarnText("TheFriendNotExistedInBlack");
                    break;
                case -4:
                    UIPublicManager.OpenDialogWarnText("TheFriendNotExists");
                    break;
                default:
                    break;
            }

            return;
        }
        // The callback is replaced only when a request is really sent, so the blocked paths above
        // leave the previous callback in place.
        _NetClientCall = action;
        LogInfo("添加或删除黑名单好友 类型：{0}，id：{1}", iOpType, ulFriendId);

        UIPublicManager.OpenDialogLoading(string.Empty);
        m_packet.AddPacket("optype", iOpType);
        m_packet.AddPacket("playerId", ulFriendId);
        m_packet.SendPacket("BlackName");
    }

    /// <summary>
    /// 请求-查询玩家
    /// </summary>
    /// <param name="name"></param>
    public void SearchPlayer(string name, System.Action<ResponseBase> action)
    {
        _NetClientCall = action;
        UIPublicManager.OpenDialogLoading(string.Empty);
        LogInfo("GameFriendControl 搜索某个玩家 name:{0}", name);
        m_packet.AddPacket("name", name);
        m_packet.SendPacket("SearchPlayer");
    }

    /// <summary>
    /// 查询玩家信息
    /// </summary>
    /// <param name="ulPlayerId"></param>
    public void FindOtherPlayer(UInt64 ulPlayerId, System.Action<ResponseBase> action)
    {
        _NetClientCall = action;
        LogInfo("请求-玩家信息 playerId: {0}", ulPlayerId);

        // Looking up one's own id shows a warning and never invokes the callback.
        if (playerModel.GetPlayerId() == ulPlayerId)
        {
            UIPublicManager.OpenDialogWarnText("WarnText_NotFindSelf");
            return;
        }

        // otherModel stores its id as a string. If it already holds this player, the callback is
        // answered at once.
        if (otherModel._ulId == ulPlayerId.ToString())
        {
            OnNetActionCall(new ResponseBase());
            return;
        }

        UIPublicManager.OpenDialogLoading(string.Empty);
        // Profile data is cleared before the request so the reply fills it fresh.
        otherModel.ClearData();


        m_packet.AddPacket("playerId", ulPlayerId);
        m_packet.SendPacket("FindPlayer");
    }

	/// <summary>
	/// 请求-系统推荐好友
	/// </summary>
	public void ChangePlayer(bool bNet, System.Action<ResponseBase> action)
    {
        _NetClientCall = action;
        // bNet true always sends. Otherwise the first call records the Recommend key and sends,
        // and later calls answer from the model.
        if (bNet)
        {

        }
        else if (!checkIsNeedNet(EFriendType.Recommend))
        {
            OnNetActionCall(new ResponseBase()); ;
            return;
        }
        UIPublicManager.OpenDialogLoading(string.Empty);

        LogInfo("GameFriendControl 获取系统推荐好友");
        m_packet.SendPacket("Recommend");
    }

    /// <summary>
    /// 请求-领取好友赠送的汽油
    /// </summary>
    public void OnGasOP(ERequestGas eGas, List<ulong> friendIds, System.Action<ResponseBase> action)
    {
        _NetClientCall = action;
        UIPublicManager.OpenDialogLoading(string.Empty);
        // Only CanLingQu falls back to the model's claimable list when none is given. Other types
        // with a null list throw at friendIds.Count.
        if (friendIds == null && (eGas == ERequestGas.CanLingQu))
        {
            friendIds = friendModel.GetCanLingQuList();
        }
        // Each friend is asked for a fixed gas amount of 1.
        LogInfo("领取好友赠送的汽油 好友状态：{0}，汽油数量：{1}，好友数量：{2}", eGas, 1, friendIds.Count);

        // The ids are kept for the reply handler, which applies the new gas state to exactly these
        // friends.
        _listRequestIds.Clear();
        _listRequestIds.AddRange(friendIds);
        m_packet.AddPacket("iType", (int)eGas);
        m_packet.AddPacket("gascount", 1);
        // The list is flattened into count plus numbered keys. For example, [7, 9] becomes count
        // 2, friendId0 7 and friendId1 9.
        m_packet.AddPacket("count", friendIds.Count);
        for (int i = 0; i < friendIds.Count; ++i)
        {
            m_packet.AddPacket("friendId" + i, friendIds[i]);
            LogInfo("领取好友赠送的汽油 好友id :{0}", friendIds[i]);
        }
        m_packet.SendPacket("AskGas");
    }

    /// <summary>
    /// 请求-支援好友汽油
    /// </summary>
    public void OnHelpFriend(List<ulong> friendIds, System.Action<ResponseBase> action)
    {
        _NetClientCall = action;
        UIPublicManager.OpenDialogLoading(string.Empty);
        // A null list means every friend the model reports as helpable.
        if (friendIds == null)
        {
            friendIds = friendModel.GetCanHelpList();
        }

        LogInfo("支援好友汽油 支援好友数量：{0}", friendIds.Count);
        _listRequestIds.Clear();
        _listRequestIds.AddRange(friendIds);
        m_packet.AddPacket("iType", (int)ERequestGas.Help);
        m_packet.AddPacket("gascount", 1);
        m_packet.AddPacket("count", friendIds.Count);
        for (int i = 0; i < friendIds.Count; ++i)
        {
            m_packet.AddPacket("friendId" + i, friendIds[i]);
            LogInfo("支援好友汽油 支援好友id：{0}", friendIds[i]);
        }
        m_packet.SendPacket("AskGas");
    }

    /// <summary>
    /// 请求-请示 or  刷新 好友界面 数据
    /// </summary>
    /// <param name="type"></param>
    private void SendFriendInfo(int type, int startindex, int stopindex)
    {
        LogInfo("GameFriendControl 请求好友信息 Type:{0},Start:{1},End:{2}", type, startindex, stopindex);
        // start and stop are an inclusive row range counted from 1, as in 1 to 30, then 31 to 60.
        m_packet.AddPacket("type", type);
        m_packet.AddPacket("start", startindex);
        m_packet.AddPacket("stop", stopindex);
        m_packet.SendPacket("Search");
    }

    /// <summary>
    /// 从服务器 者 返回 对应类型的好友列表
    /// </summary>
    /// <param name="mes"></param>
    public void SearchFriendRetFromWeb(RecvMessage mes)
    {
        LogInfo("GameFriendControl  服务器返回好友信息:" + mes.LogInfo());
        EFriendType type = (EFriendType)mes.GetDataI("type");
        int iRes = mes.GetDataI("ret");

        // The recommendation list is replaced on every reply rather than merged.
        if (type == EFriendType.Recommend)
        {
            //推荐好友 从新设置
            friendModel.ClearFriendInfoByType(EFriendType.Recommend);
        }

        // A reply without info empties that type's list. For Recommend it also shows a "none" tip.
        RecvMessage owner = mes.GetDataR("info");
        if (owner != null)
        {
            friendModel.ReceiveWebInfo(type, owner, true);
        }
        else
        {
            friendModel.ClearFriendInfoByType(type);
            if (type == EFriendType.Recommend)
            {
                UIPublicManager.OpenDialogWarnText(Language.ValueForKey("FriendRecommend_tip_none"));
            }
        }

        ResponseBase res = new ResponseBase();
        // Here ret is cast straight to an error code, without the mapping used for application
        // replies.
        res.errorCode = (EErrorCode)iRes;
        refreshPanel(res);
    }

    /// <summary>
    ///  服务器返回上次发送的好友申请
    /// </summary>
    /// <param name="mes"></param>
    public void SendApplayRetFromWeb(RecvMessage mes)
    {
        LogInfo("GameFriendControl  发送好友申请得到的服务器返回:" + mes.LogInfo());
        int iRes = mes.GetDataI("ret");
        // On success the target moves to the sent-applications list. If the profile view shows the
        // same player, its relation becomes HaveSend.
        if (iRes == 0)
        {
            UInt64 ulId = mes.GetDataUL("friendId");
            friendModel.MoveToSendApplay(ulId);

            if (otherModel._ulId.Equals(ulId.ToString()))
            {
                otherModel._eRelationType = EPlayerType.EPlayer_HaveSend;
            }
        }

        ResponseBase res = new ResponseBase();
        res.errorCode = ConvertFfiendErrorCode(iRes);
        refreshPanel(res);
    }

    /// <summary>
    /// Maps the small codes 0 to 4 to their friend error codes; any other value is cast directly.
    /// For example, ret 2 gives InTheBlackList and ret 57 gives (EErrorCode)57.
    /// </summary>
    public EErrorCode ConvertFfiendErrorCode(int ret)
    {
        EErrorCode errorCode = (EErrorCode)ret;
        switch (ret)
        {
            case 0:
                errorCode=EErrorCode.ErrorCode_Success;
                break;
            case 1:
                errorCode = EErrorCode.FriendInFriendList;
                break;
            case 2:
                errorCode = EErrorCode.InTheBlackList;
                break;
            case 3:
                errorCode = EErrorCode.FriendInRecvList;
                break;
            case 4:
                errorCode = EErrorCode.FriendInSendList;
                break;
            default:
                break;
        }
        return errorCode;
    }

    /// <summary>
    ///  别人添加 我为好友----服务器 返回的通知信息
    /// </summary>
    /// <param name="mesRec"></param>
    public void OtherApplayAddFriendFromWeb(RecvMessage mes)
    {
        LogInfo("GameFriendControl  别人申请加好友:" + mes.LogInfo());
        foreach (RecvMessage applyMes in mes.GetDataO())
        {
            // Entries with id 0 are skipped. An applicant who is a stranger or already in the
            // received list sets the new-application flag.
            UInt64 ulId = applyMes.GetDataUL("Id");
            if (ulId == 0)
            {
                continue;
            }
            else
            {
                if (EPlayerType.EPlayer_Other == friendModel.IsFriend(ulId)
                    || EPlayerType.EPlayer_RecvList == friendModel.IsFriend(ulId))
                {
                    friendModel.ResetNewFriendApplay(true);
                }
            }
        }
        // The whole message is then stored as RecvApplay entries, and an optional delfriendId
        // removes one entry from that list.
        friendModel.ReceiveWebInfo(EFriendType.RecvApplay, mes);
        ResponseBase res = new ResponseBase();
        res.errorCode = EErrorCode.ErrorCode_Success;
        ulong friendId = mes.GetDataUL("delfriendId");
        if (friendId != 0)
        {
            friendModel.DeleteFriend(EFriendType.RecvApplay, friendId);
        }
        refreshPanel(res);
    }

    public void SendAddFriendRetFromWeb(RecvMessage info)
    {
        LogInfo("GameFriendControl  发送好友申请得到的服务器返回:" + info.LogInfo());
        int iRes = 0;
        // A nonzero errorId is remembered, with the last one winning, and its entry is skipped.
        // The other entries refresh gas and help state and move between lists according to their
        // type.
        foreach (RecvMessage recvTemp in info.GetDataO())
        {
            int iNum = recvTemp.GetDataI("errorId");
            if (iNum != 0)
            {
                iRes = iNum;
                continue;
            }
            int iType = recvTemp.GetDataI("type");
            UInt64 ulFriendId = recvTemp.GetDataUL("friendId");
            GameFriend _friend = friendModel.GetFriendPlayerInfo(ulFriendId);
            if (_friend != null)
            {
                int iData = 0;
                iData = recvTemp.GetDataI("eGasStatus");
                _friend.SetGasStatus((ERequestGas)iData);
                iData = recvTemp.GetDataI("eFriendHelp");
                _friend.SetfriendHelp((EFriendHelp)iData);
            }
            if (iType == (int)EApplayType.Apply_RecvFriend)
            {
                //添加我的好友成功
                friendModel.MoveToMyFriend(EFriendType.RecvApplay, _friend);
            }

            else if (iType == (int)EApplayType.Apply_RefuseRecv)
            {
                //拒绝加我为好友成功
                friendModel.DeleteFriend(EFriendType.RecvApplay, ulFriendId);
            }

            else if (iType == (int)EApplayType.Apply_SendFriend)
            {
                //对方接受了我的好友申请
                friendModel.MoveToMyFriend(EFriendType.SendApplay, _friend);
            }

            else if (iType == (int)EApplayType.Apply_RefuseSend)
            {
                //对方拒绝了我的好友申请
                friendModel.DeleteFriend(EFriendType.SendApplay, ulFriendId);
            }
        }

        // Only the last error is shown; a full friend list gets its own dialog. The panel is still
        // refreshed with a success code.
        if (iRes != 0)
        {
            if(iRes == (int)EErrorCode.eid_selfFriendMore)
            {
                UIPublicManager.OpenDialogOKAndCancel(null, null, EDialog2.AddFriend, "UIAchievementPanel_tip_FriendFull", "UIAchievementPanel_tip_FriendFull_text");
            }
            else
            {
                UIPublicManager.OpenDialogWarnText(((EErrorCode)iRes).ToString());
            }
        }
        ResponseBase res = new ResponseBase();
        res.errorCode = EErrorCode.ErrorCode_Success;
        refreshPanel(res);
    }

    public void AcceptFriendRetFromWeb(RecvMessage mes)
    {

    }

    /// <summary>
    /// 删除/解除 好友 回调
    /// </summary>
    /// <param name="info"></param>
    public void DeleteFriendRetFromWeb(RecvMessage info)
    {
        LogInfo("GameFriendControl  删除好友得到的服务器返回:" + info.LogInfo());
        // Both forms are handled: each entry in a batch list, and a single top-level playerId.
        // Every removed friend also resets a matching profile view to EPlayer_Other.
        foreach (RecvMessage entryMes in info.GetDataO())
        {
            int iRes2 = entryMes.GetDataI("ret");
            UInt64 entryPlayerId = entryMes.GetDataUL("playerId");
            friendModel.DeleteFriend(EFriendType.MyFriend, entryPlayerId);

            if (otherModel._ulId.Equals(entryPlayerId.ToString()))
            {
                otherModel._eRelationType = EPlayerType.EPlayer_Other;
            }
        }
        int iRes = info.GetDataI("ret");
        UInt64 playerId = info.GetDataUL("playerId");
        if(playerId > 0)
        {
            friendModel.DeleteFriend(EFriendType.MyFriend, playerId);
        }

        if (otherModel._ulId.Equals(playerId.ToString()))
        {
            otherModel._eRelationType = EPlayerType.EPlayer_Other;
        }

        OnNetActionCall(new ResponseBase((EErrorCode)iRes));

        ResponseBase res = new ResponseBase();
        res.errorCode = EErrorCode.ErrorCode_Success;
        refreshPanel(res);

        //聊天界面列表
        UIChatPanel chatPanel = Singleton<GUIManager>.Instance.GetPanel<UIChatPanel>();
        if (chatPanel != null)
        {
            chatPanel.ReLoad();
        }
    }

    public void OnBlackNameRetFromWeb(RecvMessage mes)
    {
        LogInfo("GameFriendControl  添加黑名单得到的服务器返回:" + mes.LogInfo());
        int iRes = 0;
        foreach (RecvMessage entryMes in mes.GetDataO())
        {
            int iType = entryMes.GetDataI("type");
            UInt64 playerId = entryMes.GetDataUL("friendId");
            // An entry with a nonzero retCode is skipped. Code 119 first gets the same removal as
            // type 2 below.
            iRes = entryMes.GetDataI("retCode");
            if(iRes != 0)
            {
                if(iRes == 119)
                {
                    friendModel.DeleteBalckName(playerId);

                    if (otherModel._ulId.Equals(playerId.ToString()))
                    {
                        otherModel._eRelationType = EPlayerType.EPlayer_Other;
                    }
                    // The loading dialog is closed before OnDelFriend opens its own. Passing null
                    // clears _NetClientCall, so the Delete reply refreshes the friend panel
                    // instead of a caller.
                    UIPublicManager.CloseDialogLoading();
                    OnDelFriend(playerId, null);
                }
                continue;
            }
            // Type 0 adds the player to the blacklist, type 1 restores them as a friend with fresh
            // gas and help state, and type 2 removes them from the blacklist and then asks the
            // server to delete the friend.
            if (iType == 0)
            {
                friendModel.addBalckName(playerId);
                if (otherModel._ulId.Equals(playerId.ToString()))
                {
                    otherModel._eRelationType = EPlayerType.EPlayer_BlackName;
                }

                //聊天界面列表
                UIChatPanel chatPanel = Singleton<GUIManager>.Instance.GetPanel<UIChatPanel>();
                if (chatPanel != null)
                {
                    var  chatRes = new ResponseBase((EErrorCode)iRes);
                    refreshPanel(chatRes);
                    chatPanel.ReLoad();
                    // When the chat panel is open, a type-0 entry returns at once, skipping the
                    // remaining entries and the final refresh below.
                    return;
                }
            }
            else if (iType == 1)
            {
                friendModel.FuHuoBalckName(playerId);

                if (otherModel._ulId.Equals(playerId.ToString()))
                {
                    otherModel._eRelationType = EPlayerType.EPlayer_Friend;
                }

                GameFriend _friend = friendModel.GetFriendPlayerInfo(playerId);
                if(_friend != null)
                {
                    int iData = entryMes.GetDataI("eGasStatus");
                    _friend.SetGasStatus((ERequestGas)iData);
                    iData = entryMes.GetDataI("eFriendHelp");
                    _friend.SetfriendHelp((EFriendHelp)iData);
                }
            }
            else if (iType == 2)
            {
                friendModel.DeleteBalckName(playerId);

                if (otherModel._ulId.Equals(playerId.ToString()))
                {
                    otherModel._eRelationType = EPlayerType.EPlayer_Other;
                }
                UIPublicManager.CloseDialogLoading();
                OnDelFriend(playerId, null);
            }
        }

        // iRes holds the retCode of the last entry processed.
        ResponseBase res = new ResponseBase((EErrorCode)iRes);
        refreshPanel(res);
    }

    /// <summary>
    /// 搜素玩家 回调
    /// </summary>
    public void SendSearchPlayerFromWeb(RecvMessage mes)
    {
        LogInfo("GameFriendControl  查询好友得到的服务器返回:" + mes.LogInfo());
        int iRes = mes.GetDataI("ret");
        EErrorCode res = (EErrorCode)iRes;

        // Search results are cleared on every reply, so a failed search leaves an empty list.
        friendModel.ClearFriendInfoByType(EFriendType.Search);
        if(res == EErrorCode.ErrorCode_Success)
        {
            RecvMessage owner = mes.GetDataR("info");
            if (owner != null)
            {
                EPlayerType eTemp = EPlayerType.EPlayer_Max;
                // Only the first entry's PlayerType is read. A blacklisted target shows a warning
                // instead of appearing in the results.
                foreach (RecvMessage searchFriend in owner.GetDataO())
                {
                    eTemp = (EPlayerType)searchFriend.GetDataI("PlayerType");
                    break;
                }
                if(eTemp == EPlayerType.EPlayer_BlackName)
                {
                    UIPublicManager.OpenDialogWarnText("WarnText_HaveAddBlackName");
                }
                else
                {
                    friendModel.ReceiveWebInfo(EFriendType.Search, owner, true);
                }
            }
        }
        else
        {
            if (res == EErrorCode.ModelNULL)
            {
                UIPublicManager.OpenDialogWarnText("WarnText_NotFindPlayer");
            }
        }
        refreshPanel(new ResponseBase(res));
    }

    public void QingQiuLingQuGasFromWeb(RecvMessage mes)
    {
        LogInfo("GameFriendControl  支援汽油和领取汽油得到的服务器返回:" + mes.LogInfo());
        int iRes = mes.GetDataI("ret");
        int iType = mes.GetDataI("iType");
        EErrorCode res = (EErrorCode)iRes;

        // A missing success count becomes -1, which is nonzero and so takes the success branches
        // below.
        string strOkCount = mes.GetDataS("iOkCount");
        if(string.IsNullOrEmpty(strOkCount))
        {
            strOkCount = "-1";
        }

        if (res == EErrorCode.ErrorCode_Success)
        {
            if (iType == (int)ERequestGas.CanLingQu)
            {
                // Zero successes turn a success code into a full-limit error: the receive limit
                // here and the send limit for Help.
                if(Utils.ToInt32(strOkCount) == 0)
                {
                    res = EErrorCode.Friend_RecvGasFull;
                }
                else
                {
                    friendModel.SetGasState(ERequestGas.HaveLingQu, _listRequestIds, Utils.ToInt32(strOkCount));
                    UIPublicManager.OpenDialogWarnText(NoticeMsgType.Reward,Language.ValueForKey("GetGasSuccess"));
                }
            }
            else if (iType == (int)ERequestGas.Help)
            {
                if (Utils.ToInt32(strOkCount) == 0)
                {
                    res = EErrorCode.Friend_SendGasFull;
                }
                else
                {
                    friendModel.SetHelpState(EFriendHelp.HaveHelp, _listRequestIds, Utils.ToInt32(strOkCount));
                    UIPublicManager.OpenDialogWarnText(NoticeMsgType.Reward, Language.ValueForKey("GiveGasSuccess"));
                }
            }
        }
        friendModel.CheckFuncNews();
        refreshPanel(new ResponseBase(res));
        
    }

    public void FindPlayerFromWeb(RecvMessage mes)
    {
        LogInfo("查询好友信息网络回调:{0}", mes.LogInfo());
        // Base info always goes to otherModel, and strangers are also added to the Search list. A
        // reply without item data becomes ModelNULL and shows the not-found-on-this-server
        // warning.
        EErrorCode res = (EErrorCode)mes.GetDataI("ret");
        if (res == EErrorCode.ErrorCode_Success)
        {
            RecvMessage owner = mes.GetDataR("info");
            if (owner != null)
            {
                otherModel.ReceiveWebBaseInfo(owner);

                EPlayerType playerType = EPlayerType.EPlayer_Max;
                foreach (RecvMessage searchFriend in owner.GetDataO())
                {
                    playerType = (EPlayerType)searchFriend.GetDataI("PlayerType");
                    break;
                }
                if(playerType == EPlayerType.EPlayer_Other)
                {
                    friendModel.ReceiveWebInfo(EFriendType.Search, owner, true);
                }
            }
            RecvMessage item = mes.GetDataR("Item");
            if (item != null && item.GetDataX().Count > 0)
            {
                otherModel.ReceiveWebItemInfo(item);
            }
            else
            {
                res = EErrorCode.ModelNULL;
            }
        }

        if (res == EErrorCode.ModelNULL)
        {
            UIPublicManager.OpenDialogWarnText("WarnText_NotFindPlayerInThisServer");
        }

        OnNetActionCall(new ResponseBase(res));
    }

    public void OnGetGasFromWeb(RecvMessage mes)
    {
        LogInfo("收到汽油赠送:" + mes.LogInfo());
        // Only the first entry is used. A failure returns without refreshing, while a success
        // marks that friend as claimable, sets both badges to 1 and stops.
        foreach (RecvMessage rec in mes.GetDataO())
        {
            EErrorCode res = (EErrorCode)rec.GetDataI("ret");
            if (res != EErrorCode.ErrorCode_Success)
            {
                return;
            }
            UInt64 friendId = rec.GetDataUL("Id");
            List<UInt64> friendIds = new List<ulong>();
            friendIds.Add(friendId);

            friendModel.SetGasState(ERequestGas.CanLingQu, friendIds, 1);

            GlobalUI.ResetFuncNews(EFuncOpen.FriendGetGas, 1);
            GlobalUI.ResetFuncNews(EFuncOpen.Friend, 1);
            refreshPanel(new ResponseBase(res));
            break;
        }
    }

    #region 外部界面调用 GameFriendControl 接口
    //删除好友 模块--无界面
    public void DeleteFriend(UInt64 uFriendId)
    {
        // This is the deletion path without a screen of its own: any error code is shown in an OK
        // dialog.
        OnDelFriend(uFriendId, DeleteFriendBack);
    }

    private void DeleteFriendBack(ResponseBase response)
    {
        if (response.errorCode != EErrorCode.ErrorCode_Success)
        {
            UIPublicManager.OpenDialogOK(response.errorCode.ToString());
        }
    }

    /// <summary>
    /// /判断是否可以继续添加好友
    /// </summary>
    public bool CheckIsCanAddFriend()
    {
        // Returns false once the MyFriend count reaches the model's maximum.
        if (friendModel.GetFriendCountByType(EFriendType.MyFriend) >= friendModel.GetFriendNumMax())
        {
            return false;
        }
        return true;
    }
    #endregion

    #region 私有方法--内部界面调用service
    /// <summary>
    /// If a callback is set it receives the result; otherwise an open, initialized friend panel
    /// redraws its items.
    /// </summary>
    private void refreshPanel(ResponseBase res)
    {
        if (_NetClientCall != null)
        {
            OnNetActionCall(res);
        }
        else
        {
            UIFriendPanel friendPanel = Singleton<GUIManager>.Instance.GetPanel<UIFriendPanel>();
            if (friendPanel != null && friendPanel.IsInitDont)
            {
                friendPanel.UpdateItems();
            }
        }
    }

    /// <summary>
    /// Returns true only the first time for each type, and records the type so later calls stay
    /// local. OnFriendInfo overwrites the 50 with 30, while Recommend keeps 50.
    /// </summary>
    private bool checkIsNeedNet(EFriendType type)
    {
        if (_dicCurCount.ContainsKey(type))
        {
            return false;
        }

        //记录当前类型内容 条数
        _dicCurCount.Add(type, 50);
        return true;
    }
    #endregion
}
