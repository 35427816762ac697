/*
 * Draws one row of the friend panel's recycled list and sends that row's friend actions to the
 * friend control. OnInit looks up the child objects under fixed paths and wires the buttons. Show
 * then binds a GameFriend taken from the model by list type and index, and fills the shared
 * header. RefreshFriendInfo turns on the one section that suits the list type. Every button
 * handler reads curFriend, so Show must have bound a friend first. After a request, OnHelpCall and
 * AddCommondFriendResponse redraw only this row on success, while OnNotCall asks the whole
 * UIFriendPanel to refresh.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Threading;
using Thread = System.Threading.Thread;

public class UIFriendItem : ComponentBase
{
    private UIPlayerHead playerHead;                        //头像
    private UIScrollText text_name;                           //名字
    private UIScrollText text_team;                           //车队
    private UILabel label_vipGrad;                         //vip等级
    private UILabel label_level;                                             //玩家等级
    private GameObject obj_chat;                                         //聊天显示
    private UILabel label_onLine;                           //好友在线状态
    private GameObject obj_chatBtn;                     //点击聊天
    private GameObject obj_list;                   //好友列表操作部分
    private UILabel label_receive;                              //领取gas成功
    private UILabel label_listSend;                           //已经赠送gas
    private GameObject obj_receive;
    private GameObject obj_send;
    private GameObject obj_apply;                               //接收申请消息  
    private GameObject obj_agree;                    //接受好友请求
    private GameObject obj_refuse;                    //拒绝好友请求
    private GameObject obj_add;                     //添加好友
    private GameObject obj_addBtn;                   //添加好友
    private GameObject obj_haveSend;
    private GameObject obj_black;                                   //黑名单
    private GameObject obj_blackBtn;                               //黑名单中重新加好友
    private UIPanel itemPanel;
    /// <summary>
    /// Set by Show and read again by RefreshFriendInfo, so later redraws keep the layout of the
    /// list this row was last bound for.
    /// </summary>
    private EFriendType eFriendType;                            //好友列表的状态
    /// <summary>
    /// Null until Show finds data; every click handler dereferences it.
    /// </summary>
    private GameFriend curFriend;                               //当前好友
    private GameFriendModel friendModel;
    private GameFriendControl friendControl;

    public UIFriendItem(Transform tranf) : base(tranf)
    {
    }

    protected override void OnInit()
    {
        // The model and control are fetched once here and shared by every Show and every click for
        // the life of the row.
        friendModel = ModelManager.GetModel<GameFriendModel>();
        friendControl = ControlManager.GetControl<GameFriendControl>();
        playerHead = new UIPlayerHead(UIUtils.FindComponentByChild<Transform>(transform, "common/playerhead"), EPlayerHeadType.VIP);
        text_name = UIUtils.FindComponentByChild<UIScrollText>(transform, "common/text_name");
        text_team = UIUtils.FindComponentByChild<UIScrollText>(transform, "common/text_team");
        label_vipGrad = UIUtils.FindComponentByChild<UILabel>(transform, "common/vip/label_vip");
        label_level = UIUtils.FindComponentByChild<UILabel>(transform, "common/label_level");
        obj_chat = UIUtils.FindGameObectByChild(transform, "chat");
        label_onLine = UIUtils.FindComponentByChild<UILabel>(transform, "chat/label_online");
        obj_chatBtn = UIUtils.FindGameObectByChild(transform, "chat/btn_chat");
        obj_list = UIUtils.FindGameObectByChild(transform, "friendList");
        label_receive = UIUtils.FindComponentByChild<UILabel>(transform, "friendList/label_get");
        label_listSend = UIUtils.FindComponentByChild<UILabel>(transform, "friendList/label_send");
        obj_receive = UIUtils.FindGameObectByChild(transform, "friendList/btn_get");
        obj_send = UIUtils.FindGameObectByChild(transform, "friendList/btn_send");
        obj_apply = UIUtils.FindGameObectByChild(transform, "apply");
        obj_agree = UIUtils.FindGameObectByChild(transform, "apply/btn_agree");
        obj_refuse = UIUtils.FindGameObectByChild(transform, "apply/btn_refuse");
        obj_add = UIUtils.FindGameObectByChild(transform, "addFriend");
        obj_addBtn = UIUtils.FindGameObectByChild(transform, "addFriend/btn_addFriend");
        obj_haveSend = UIUtils.FindGameObectByChild(transform, "addFriend/label_haveSend");
        obj_black = UIUtils.FindGameObectByChild(transform, "blackName");
        obj_blackBtn = UIUtils.FindGameObectByChild(transform, "blackName/btn_addBlack");

        UIEventListener.Get(obj_send).onClick = this.OnSendGas;
        UIEventListener.Get(obj_receive).onClick = this.OnReceiveGas;
        UIEventListener.Get(obj_addBtn).onClick = this.OnAddCommondFriend;
        UIEventListener.Get(obj_agree).onClick = this.OnAgreeOtherAsk;
        UIEventListener.Get(obj_refuse).onClick = this.OnRefuseOtherAsk;
        UIEventListener.Get(obj_blackBtn).onClick = this.OnReFriend;
        UIEventListener.Get(obj_chatBtn).onClick = this.OnChat;
        // The chat area starts hidden; only the MyFriend, Search/Recommend and BlackName layouts
        // turn it back on.
        UIUtils.SetActive(obj_chat, false);
    }

    public override void OnClick(GameObject go)
    {
        base.OnClick(go);

        switch (go.name)
        {
            default:
                break;
        }
    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();

        // The head component is told to clear its own data before its reference is dropped.
        playerHead.ClearDataComponent();
        playerHead = null;
        text_name = null;
        text_team = null;
        label_vipGrad = null;
        label_level = null;
        obj_chat = null;
        label_onLine = null;
        obj_chatBtn = null;
        obj_list = null;
        label_receive = null;
        label_listSend = null;
        obj_receive = null;
        obj_send = null;
        obj_apply = null;
        obj_agree = null;
        obj_refuse = null;
        obj_add = null;
        obj_addBtn = null;
        obj_black = null;
        obj_blackBtn = null;
        itemPanel = null;
        curFriend = null;
    }

    /// <summary>
    /// Returns false when the model has no entry for (type, index). The panel's OnInitializeItem
    /// then asks the control to fetch the missing data.
    /// </summary>
    public bool Show(EFriendType type, int index, UIPanel _panel)
    {
        itemPanel = _panel;
        eFriendType = type;
        // Type and panel are stored before the null check, so a failed Show still replaces the
        // previous binding.
        curFriend = friendModel.GetFriendInfoByIndex(type, index);
        if (curFriend == null)
        {
            SetState(false);  //数据为空
            return false;
        }

        // Common info is filled before RefreshFriendInfo, so the offline recolouring in
        // ShowOnlineState is applied to the name, team and level labels after they are set.
        ShowCommonInfo();
        RefreshFriendInfo();
        SetScrollText();
        return true;
    }

    /// <summary>
    /// Hides all five sections first, so only the section for eFriendType stays visible; a type
    /// without a case leaves the row showing only the common header.
    /// </summary>
    public void RefreshFriendInfo()
    {
        UIUtils.SetActive(obj_chat, false);
        UIUtils.SetActive(obj_list, false);
        UIUtils.SetActive(obj_add, false);
        UIUtils.SetActive(obj_apply, false);
        UIUtils.SetActive(obj_black, false);

        switch (eFriendType)
        {
            case EFriendType.MyFriend:
                this.ShowMyFriend();
                break;
            case EFriendType.Search:
            case EFriendType.Recommend:
                this.ShowRecommendFriend();
                break;
            case EFriendType.RecvApplay:
                this.ShowRecApply();
                break;
            case EFriendType.BlackName:
                this.ShowBlackNameFriend();
                break;
        }

        // Any change to a row can change whether gas or applies are pending, so the open panel's
        // tab red dots are re-evaluated.
        UIFriendPanel panel = Singleton<GUIManager>.Instance.GetPanel<UIFriendPanel>();
        if (panel != null)
        {
            panel.ResetReddot();
        }
    }

    /// <summary>
    /// 公共部分
    /// </summary>
    void ShowCommonInfo()
    {
        string iconPic = GlobalUI.GetAvatarPicName(curFriend.GetFriendInfo(EFriendInfoType.Icon));
        string iconFrame = GlobalUI.GetAvatarPicName(curFriend.GetFriendInfo(EFriendInfoType.IconFrame));
        // The avatar and frame ids and the VIP level all come from the friend's info fields; the
        // last argument is passed as false.
        playerHead.Show(curFriend._ulId, iconPic, iconFrame, Utils.ToInt32(curFriend.GetFriendInfo(EFriendInfoType.Vip)), false);
        UIUtils.SetData(text_name, Language.ValueForKey("FriendDetail_tip_nameColor", curFriend.GetFriendInfo(EFriendInfoType.Name)));
        UIUtils.SetData(text_team, Language.ValueForKey(string.Empty));
        UIUtils.SetText(label_vipGrad, curFriend.GetFriendInfo(EFriendInfoType.Vip));   ///VIP等级
        // The level is wrapped in a colour tag, e.g. level 12 becomes "[f5cc70]LV12[-]".
        UIUtils.SetText(label_level, string.Format("[f5cc70]LV{0}[-]", curFriend.GetFriendInfo(EFriendInfoType.Level)));
    }

    /// <summary>
    /// 显示好友列表
    /// </summary>
    private void ShowMyFriend()
    {
        UIUtils.SetActive(obj_list, true);
        UIUtils.SetActive(obj_chat, true);
        // When ConfigData.IOS_ShenHe is true, the chat button is hidden but the online-state label
        // stays visible.
        if (ConfigData.IOS_ShenHe == true)
        {
            UIUtils.SetActive(obj_chatBtn, false);
        }
        else
        {
            UIUtils.SetActive(obj_chatBtn, true);
        }

        // All four gas/help widgets are hidden first so the chain below can show at most one.
        UIUtils.SetActive(obj_receive, false);
        UIUtils.SetActive(obj_send, false);
        UIUtils.SetActive(label_receive, false);
        UIUtils.SetActive(label_listSend, false);
        this.ShowOnlineState();

        // Priority order: claimable gas, then can-help, then already-claimed, then already-helped.
        // A friend who is both CanLingQu and CanHelp shows only the receive button; if none match,
        // nothing is shown.
        if (curFriend._eGasStatus == ERequestGas.CanLingQu)    //可领取gas
        {
            UIUtils.SetActive(obj_receive, true);
        }
        else if (curFriend._eHelp == EFriendHelp.CanHelp)      //可以助攻
        {
            UIUtils.SetActive(obj_send, true);
        }
        else if (curFriend._eGasStatus == ERequestGas.HaveLingQu)  //已经领取gas
        {
            UIUtils.SetActive(label_receive, true);
        }
        else if (curFriend._eHelp == EFriendHelp.HaveHelp)     //已经助攻成功
        {
            UIUtils.SetActive(label_listSend, true);
        }
    }

    /// <summary>
    /// 推荐好友
    /// </summary>
    private void ShowRecommendFriend()
    {
        // Search results and recommendations share this layout: the chat area with its button
        // hidden, plus an add area.
        UIUtils.SetActive(obj_add, true);
        UIUtils.SetActive(obj_chat, true);
        UIUtils.SetActive(obj_chatBtn, false);
        UIUtils.SetActive(obj_addBtn, false);           //添加好友
        UIUtils.SetActive(obj_haveSend, false);     //等待对方回复
        this.ShowOnlineState();

        // Only HaveSend and Commond player types show a control; any other type leaves both the
        // add button and the "sent" label hidden.
        if (curFriend._ePlayerT == EPlayerType.EPlayer_HaveSend)
        {
            UIUtils.SetActive(obj_haveSend, true);
        }
        else if (curFriend._ePlayerT == EPlayerType.EPlayer_Commond)
        {
            UIUtils.SetActive(obj_addBtn, true);
        }
    }

    /// <summary>
    /// 接收申请
    /// </summary>
    private void ShowRecApply()
    {
        // The chat area stays hidden here, so the online text set below is not visible, but the
        // head is still greyed when the player is offline.
        UIUtils.SetActive(obj_apply, true);     //接收玩家申请
        this.ShowOnlineState();
    }

    /// <summary>
    /// 黑名单显示部分
    /// </summary>
    private void ShowBlackNameFriend()
    {
        UIUtils.SetActive(obj_black, true);
        UIUtils.SetActive(obj_chat, true);
        UIUtils.SetActive(obj_chatBtn, false);
        this.ShowOnlineState();
    }

    /// <summary>
    /// 显示好友在线状态
    /// </summary>
    private void ShowOnlineState()
    {
        // Zero means online. Any other value is treated as the time the player went offline, on
        // the same clock as NetTime.uNetTime, in seconds.
        uint time = curFriend._uiOnlineState;
        if (time == 0)
        {
            UIUtils.SetData(label_onLine, Language.ValueForKey("FriendItem_tip_state_online"));
            playerHead.TurnGrey(false);
        }
        else
        {
            // Elapsed seconds drive the label. For example, 90000 s gives Days = 1, so the days
            // text shows 1; 7200 s gives Hours = 2; 1800 s gives the plain offline text; 604800 s
            // or more gives the max-days text.
            time = NetTime.uNetTime - time;
            TimeSpan span = new TimeSpan(0, 0, (int)time);

            if (span.Days >= 7)  //1周以上的显示：离线
            {
                UIUtils.SetData(label_onLine, Language.ValueForKey("FriendGas_tip_SendTime_MaxDays"));
            }
            else if (span.Days >= 1)
            {
                UIUtils.SetText(label_onLine, Language.ValueForKey("FriendGas_tip_SendTime_Days", span.Days));
            }
            else if (span.Hours >= 1)
            {
                UIUtils.SetText(label_onLine, Language.ValueForKey("FriendGas_tip_SendTime_Hour", span.Hours));
            }
            else  //离线
            {
                UIUtils.SetData(label_onLine, Language.ValueForKey("FriendItem_tip_state_offline"));
            }

            // Only the offline path greys the head and recolours the labels; the online path
            // un-greys the head but does not set these label colours.
            playerHead.TurnGrey(true);
            UIUtils.ChangeLabelColor(label_level, Language.ValueForKey("FriendItem_tip_grey"));
            UIUtils.ChangeLabelColor(text_name, Language.ValueForKey("FriendItem_tip_grey"));
            UIUtils.ChangeLabelColor(text_team, Language.ValueForKey("FriendItem_tip_grey"));
        }
    }

    //查看他人皮肤
    private void OnLookOtherOInfo(GameObject go)
    {
    }

    /// <summary>
    /// 领取gas
    /// </summary>
    /// <param name="go"></param>
    void OnReceiveGas(GameObject go)
    {
        // A one-element list holding only this friend's id, sent with CanLingQu to claim gas from
        // this friend.
        List<ulong> idList = new List<ulong>();
        idList.Add(curFriend._ulId);

        friendControl.OnGasOP(ERequestGas.CanLingQu, idList, this.OnHelpCall);
    }

    /// <summary>
    /// 请求领取gas回调函数
    /// </summary>
    /// <param name="response"></param>
    private void OnHelpCall(ResponseBase response)
    {
        // On success only this row is redrawn from curFriend's fields; other rows and the panel
        // header are not refreshed.
        if (response.errorCode != EErrorCode.ErrorCode_Success)
        {
            UIPublicManager.OpenDialogOK(response.errorCode.ToString());
        }
        else
        {
            this.RefreshFriendInfo();
        }
    }

    /// <summary>
    /// 请求赠送gas
    /// </summary>
    /// <param name="go"></param>
    void OnSendGas(GameObject go)
    {
        // Gifting gas goes through OnHelpFriend with this friend alone; the panel's one-key send
        // uses the same call with the model's whole can-help list.
        List<ulong> idList = new List<ulong>();
        idList.Add(curFriend._ulId);

        friendControl.OnHelpFriend(idList, this.OnHelpCall);
    }

    /// <summary>
    /// 拒绝好友请求
    /// </summary>
    /// <param name="go"></param>
    private void OnRefuseOtherAsk(GameObject go)
    {
        // Refusing needs no capacity check, unlike agreeing.
        friendControl.OnRespondOtherFriendApply(curFriend._ulId, false, this.OnNotCall);
    }

    /// <summary>
    /// 接收好友请求
    /// </summary>
    /// <param name="go"></param>
    private void OnAgreeOtherAsk(GameObject go)
    {
        // A full friend list blocks acceptance and opens the friend-full dialog with no callbacks;
        // no request is sent.
        if (!friendControl.CheckIsCanAddFriend())
        {
            UIPublicManager.OpenDialogOKAndCancel(null, null, EDialog2.AddFriend, 
                Language.ValueForKey("UIAchievementPanel_tip_FriendFull"), Language.ValueForKey("UIAchievementPanel_tip_FriendFull_text"));
        }
        else
        {
            friendControl.OnRespondOtherFriendApply(curFriend._ulId, true, this.OnNotCall);
        }
    }

    /// <summary>
    /// 赠送好友申请
    /// </summary>
    /// <param name="go"></param>
    private void OnAddCommondFriend(GameObject go)
    {
        // The same capacity check as accepting an apply guards sending a new friend request.
        if (!friendControl.CheckIsCanAddFriend())
        {
            UIPublicManager.OpenDialogOKAndCancel(null, null, EDialog2.AddFriend,
                Language.ValueForKey("UIAchievementPanel_tip_FriendFull"), Language.ValueForKey("UIAchievementPanel_tip_FriendFull_text"));
        }
        else
        {
            // On success AddCommondFriendResponse redraws only this row, which lets the "sent"
            // label replace the add button if the player type has changed.
            friendControl.OnRequestAddFriend(curFriend._ulId, this.AddCommondFriendResponse);
        }
    }

    /// <summary>
    /// 重新加入好友
    /// </summary>
    /// <param name="go"></param>
    private void OnReFriend(GameObject go)
    {
        // Flag passed to OnAddblackNameFriend: 1 for a player on the black list, 0 for every other
        // player type.
        int reType;
        if (curFriend._ePlayerT == EPlayerType.EPlayer_BlackName)       //把黑名单中的玩家直接添加好友
        {
            reType = 1;
        }
        else  //否则就是官方推荐或模糊搜索中的玩家添加好友，这个需要双方确定
        {
            reType = 0;
        }

        friendControl.OnAddblackNameFriend(curFriend._ulId, reType, this.OnNotCall);
    }

    /// <summary>
    /// 聊天
    /// </summary>
    /// <param name="go"></param>
    private void OnChat(GameObject go)
    {
        // Opens a single-chat panel for the bound friend.
        Singleton<GUIManager>.Instance.ShowPanel<UIChatPanel>(EChatType.Single, curFriend);
    }

    /// <summary>
    /// not notice
    /// </summary>
    /// <param name="response"></param>
    private void OnNotCall(ResponseBase response)
    {
        // Unlike OnHelpCall, the parent panel is refreshed whether or not the request failed, so
        // the list is reloaded from the model either way.
        if (response.errorCode != EErrorCode.ErrorCode_Success)
        {
            UIPublicManager.OpenDialogOK(response.errorCode);
        }
        this.RefreshParentPanel();
    }

    /// <summary>
    /// 申请添加好友回调
    /// </summary>
    /// <param name="response"></param>
    private void AddCommondFriendResponse(ResponseBase response)
    {
        // Four error codes are mapped to specific warning texts about the player's existing
        // relation; any other failure shows the raw error code.
        if (response.errorCode != EErrorCode.ErrorCode_Success)
        {
            if (response.errorCode == EErrorCode.ErrorCode_AchievementRewradFailed)  //在好友列表
            {
                UIPublicManager.OpenDialogWarnText("eid_HaveFriend");
            }
            else if (response.errorCode == EErrorCode.ErrorCode_NetDataIsNull)  //在黑名单列表
            {
                UIPublicManager.OpenDialogWarnText("WarnText_HaveAddBlackName");
            }
            else if (response.errorCode == EErrorCode.ErrorCode_DataIsNull) //在申请中
            {
                UIPublicManager.OpenDialogWarnText("WarnText_HaveRecvApplay");
            }
            else if (response.errorCode == EErrorCode.ErrorCode_GameItemIsNull) //已经申请好友中
            {
                UIPublicManager.OpenDialogWarnText("WarnText_HaveApplayFriend");
            }
            else
            {
                UIPublicManager.OpenDialogOK(response.errorCode.ToString());
            }
        }
        else
        {
            RefreshFriendInfo();
        }
    }

    /// <summary>
    /// Refreshes the panel only if it exists and its IsInitDont flag is set.
    /// </summary>
    private void RefreshParentPanel()
    {
        UIFriendPanel panel = Singleton<GUIManager>.Instance.GetPanel<UIFriendPanel>();

        if (panel != null && panel.IsInitDont)
        {
            panel.Refresh();
        }
    }

    /// <summary>
    /// Places both scroll texts two levels above the list's clip panel; for example, panel depth 10
    /// gives depth 12. Nothing happens if Show was given no panel.
    /// </summary>
    void SetScrollText()
    {
        if (itemPanel != null)
        {
            UIUtils.SetDepth(text_name, itemPanel.depth + 2);
            UIUtils.SetDepth(text_team, itemPanel.depth + 2);
        }
    }
}
