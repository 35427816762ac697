/*
 * Runs the four-tab friends screen, whose tabs are friends, received applies, recommendations and
 * black list, and shows one list at a time through six recycled UIFriendItem rows. A tab click
 * records the list type in eFriendType and requests that list from the friend control. A
 * successful reply calls Refresh, which reads the entry count from the model, sets the wrap range
 * and header, and lets UIWrapContent call OnInitializeItem to bind rows by index. eFriendType
 * starts at Max, so Refresh and UpdateItems do nothing until a tab or search sets a real type. A
 * search switches the type to Search. The change-batch button is rate-limited by changeTime, which
 * OnUpdate counts down.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIFriendPanel : UIPanelBase
{
    /// <summary>
    /// Index i matches child Tab_i. Tab 0 maps to MyFriend, 1 to RecvApplay, 2 to Recommend and 3
    /// to BlackName.
    /// </summary>
    private UICheckBoxObject[] arrToggle;                       //page按钮
    private UISprite[] arrReddot;
    private GameObject obj_listTop;                          //好友和寄存柜顶部信息
    private UILabel label_friendNum;                        //显示好友和寄存柜个数      
    private GameObject obj_applyTop;                        //新好友请求               
    private UILabel label_applyNum;                         //申请玩家数量                
    private GameObject obj_addTop;                          //添加好友                                 
    private UIInput input;                               //搜索玩家输入栏     
    private GameObject obj_blackTop;                        //黑名单中顶部
    private UILabel label_blackNum;                         //黑名单中id数量                
    private UILabel label_oneKeyGetBtn;
    private UILabel label_oneKeySendBtn;
    private UILabel label_seekBtn;
    private UILabel label_changeBtn;
    private UIButton btn_changeBtn;                         //好友推荐换一批
    private UIScrollView scroll_view;
    private UIWrapContent uiWrap;
    /// <summary>
    /// Exactly six rows; the wrap's wrapIndex selects the row, so it must stay within 0–5.
    /// </summary>
    private List<UIFriendItem> listItem;                    //item列表
    /// <summary>
    /// Current list type shared by Refresh, SetTopInfo and the row binding. Max means no list has
    /// been chosen yet.
    /// </summary>
    private EFriendType eFriendType;                        //品牌里的类型，推荐和搜索都叫推荐
    /// <summary>
    /// Set on every checked tab click; OnShow uses it to tell whether a list was already opened
    /// before.
    /// </summary>
    private UICheckBoxObject preToggle;                     //记录上一次点击的toggle
    /// <summary>
    /// Entry count for the current list, read from the model in Refresh and UpdateItems and used to
    /// hide surplus rows.
    /// </summary>
    private int iCurFriendNum;                              //当前玩家数量
    private GameFriendModel friendModel;
    private PlayerAttriModel playerModel;
    private GameFriendControl friendControl;
    /// <summary>
    /// Network time before which "change batch" stays disabled. It stays 0 until the first batch
    /// response arrives.
    /// </summary>
    private uint changeTime;
    /// <summary>
    /// Cooldown in seconds added to the network time after each change-batch response.
    /// </summary>
    private uint changeCD;
    /// <summary>
    /// True while the button is in its countdown state, so OnUpdate restores the label and the
    /// button only once when the cooldown ends.
    /// </summary>
    private bool bChanged;

    protected override void CreateComponent()
    {
        base.CreateComponent();

        this._topPack.SetModeName("FriendGas_tip_topTitle");
        friendModel = ModelManager.GetModel<GameFriendModel>();
        playerModel = ModelManager.GetModel<PlayerAttriModel>();
        friendControl = ControlManager.GetControl<GameFriendControl>();

        arrToggle = new UICheckBoxObject[4];
        arrReddot = new UISprite[4];
        // Each tab's red dot starts hidden; ResetReddot later drives only the dots of tabs 0 and
        // 1.
        for (int i = 0; i < 4; ++i)
        {
            UICheckBoxObject toggle = UIUtils.FindComponentByChild<UICheckBoxObject>(transform, "adapter/left/frame/Tab/Tab_{0}", i);
            toggle.onStateChange = this.OnTab_Click;
            arrToggle[i] = toggle;
            arrReddot[i] = UIUtils.FindComponentByChild<UISprite>(transform, "adapter/left/frame/Tab/Tab_{0}/icon_reddot", i);
            UIUtils.SetActive(arrReddot[i], false);
        }

        //好友列表
        obj_listTop = UIUtils.FindGameObectByChild(transform, "adapter/right/frame/top/friendList");
        label_friendNum = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/right/frame/top/friendList/left/label_num");

        //新请求
        obj_applyTop = UIUtils.FindGameObectByChild(transform, "adapter/right/frame/top/apply");
        label_applyNum = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/right/frame/top/apply/label_num");

        //添加好友
        obj_addTop = UIUtils.FindGameObectByChild(transform, "adapter/right/frame/top/addFriend");
        input = UIUtils.FindComponentByChild<UIInput>(transform, "adapter/right/frame/top/addFriend/left/input");

        //黑名单
        obj_blackTop = UIUtils.FindGameObectByChild(transform, "adapter/right/frame/top/blackName");
        label_blackNum = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/right/frame/top/blackName/label_num");


        //列表
        scroll_view = UIUtils.FindComponentByChild<UIScrollView>(transform, "adapter/right/frame/bottom/scroll_view");
        uiWrap = UIUtils.FindComponentByChild<UIWrapContent>(transform, "adapter/right/frame/bottom/scroll_view/uiWrap");
        // Max stops Refresh and UpdateItems from running before a tab is chosen.
        eFriendType = EFriendType.Max;

        label_oneKeyGetBtn = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/right/frame/top/friendList/right/Btn_oneKeyGet/Label");
        label_oneKeySendBtn = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/right/frame/top/friendList/right/Btn_oneKeySend/Label");
        label_seekBtn = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/right/frame/top/addFriend/left/Btn_seek/Label");
        label_changeBtn = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/right/frame/top/addFriend/right/Btn_change/Label");
        btn_changeBtn = UIUtils.FindComponentByChild<UIButton>(transform, "adapter/right/frame/top/addFriend/right/Btn_change");

        OnInitItem();
        UIUtils.SetActive(obj_listTop, false);
        UIUtils.SetActive(obj_applyTop, false);
        UIUtils.SetActive(obj_addTop, false);
        UIUtils.SetActive(obj_blackTop, false);
        changeCD = 10;  //10秒防刷新
        changeTime = 0;
        bChanged = false;
    }

    /// <summary>
    /// 当界面隐藏时，清除数据
    /// </summary>
    public override void ClearUIData()
    {
        // Drops references when the panel hides, and lets each row clear its own data through
        // ClearDataComponent.
        base.ClearUIData();

        //page
        for (int i = 0, max = arrToggle.Length; i < max; i++)
        {
            arrToggle[i] = null;
        }
        arrToggle = null;

        //header
        obj_listTop = null;
        label_friendNum = null;
        obj_applyTop = null;
        label_applyNum = null;
        obj_addTop = null;
        input = null;
        obj_blackTop = null;
        label_blackNum = null;

        //列表
        for (int i = 0; i < listItem.Count; i++)
        {
            listItem[i].ClearDataComponent();
        }
        listItem = null;
        uiWrap = null;
        scroll_view = null;
    }

    /// <summary>
    /// 主界面显示调用函数
    /// </summary>
    protected override void OnShow(params object[] args)
    {
        base.OnShow(args);
        // Paired with the unregister in OnHide, so red dots react to function-tip events only
        // while the panel is shown.
        EventManager.RegisterEvent(eEventDefine.EventType_FuncTip, this);

        // An optional first argument gives the tab index to open; -1 means none was given.
        int typeIndex = -1;
        if (args.Length > 0)
        {
            typeIndex = Utils.ToInt32(args[0].ToString());
        }

        if (typeIndex != -1)
        {
            // OnTab_Click reads UICheckBoxObject.current, not its argument, so current must point
            // at the requested tab before the direct call below.
            UICheckBoxObject.current = arrToggle[typeIndex];
            if (UICheckBoxObject.current != null)
            {
                UICheckBoxObject.current.isChecked = true;
                UICheckBoxObject.current = arrToggle[typeIndex];
            }
            OnTab_Click(true);
        }
        else if (preToggle != null)
        {
            Refresh();  //刷新当前界面
        }
        else if (arrToggle[0].isChecked)
        {
            // Tab 0 is already checked, so OnTab_Click is called directly, after making sure
            // current has a tab to read.
            if (UICheckBoxObject.current == null)
                UICheckBoxObject.current = arrToggle[0];
            OnTab_Click(true);  //默认点击新登录的提示框
        }
        else
        {
            // Only the first tab is checked here; unlike the branches above, OnTab_Click is not
            // called directly.
            arrToggle[0].isChecked = true;  //新的请求
        }
    }

    //按钮点击
    protected override void OnClicked(GameObject go)
    {
        base.OnClicked(go);
        switch (go.name)
        {
            // Btn_key and Btn_oneKeyGet both run the one-key claim.
            case "Btn_key":
                this.OnOneKeyClick();
                break;
            case "Btn_seek":
                this.OnSearchClick();
                break;
            case "Btn_change":
                this.OnChangeClick();
                break;
            case "Btn_oneKeySend":
                this.OnOneKeySend();
                break;
            case "Btn_oneKeyGet":
                this.OnOneKeyClick();
                break;
        }
    }

    protected override void OnHide()
    {
        EventManager.UnRegisterEvent(eEventDefine.EventType_FuncTip, this);
        base.OnHide();
        this.PlayTween(false);
    }

    /// <summary>
    /// 刷新
    /// </summary>
    public void Refresh()
    {
        // Does nothing until a real list type is set; both Max and negative values are rejected.
        if (eFriendType >= EFriendType.Max || eFriendType < 0)
        {
            return;
        }

        if (eFriendType == EFriendType.RecvApplay)
        {
            friendModel.ResetNewFriendApplay(false);  //查看申请列表后重置下标志
        }
        iCurFriendNum = friendModel.GetFriendCountByType(eFriendType);

        // The wrap counts down from 0, and OnInitializeItem uses the absolute index. For 5 entries
        // the range is 0 to -4, which gives indices 0–4. For 0 or 1 entries the range is still 0
        // to -1, and rows at index >= count are hidden.
        uiWrap.maxIndex = 0;
        uiWrap.minIndex = Mathf.Min(-1, 1 - iCurFriendNum);
        // Unlike UpdateItems, Refresh re-sorts the wrap children and resets the scroll position to
        // the top.
        uiWrap.SortAlphabetically();
        scroll_view.ResetPosition();

        this.SetTopInfo();
        this.PlayTween(true);
        this.ResetReddot();
    }

    /// <summary>
    /// Rebinds the visible rows for a changed count without resetting the scroll position.
    /// </summary>
    public void UpdateItems()
    {
        if (eFriendType >= EFriendType.Max || eFriendType < 0)
        {
            return;
        }

        if (eFriendType == EFriendType.RecvApplay)
        {
            friendModel.ResetNewFriendApplay(false);  //查看申请列表后重置下标志
        }
        iCurFriendNum = friendModel.GetFriendCountByType(eFriendType);

        uiWrap.maxIndex = 0;
        uiWrap.minIndex = Mathf.Min(-1, 1 - iCurFriendNum);
        uiWrap.UpdateItems();

        this.SetTopInfo();
        ResetReddot();
    }

    public void ResetReddot()
    {
        // Tab 1 shows pending friend applies and tab 0 shows claimable gas.
        GlobalUI.CheckFuncNewsState(EFuncOpen.FriendApplay, arrReddot[1]);
        GlobalUI.CheckFuncNewsState(EFuncOpen.FriendGetGas, arrReddot[0]);
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        // While the cooldown runs, the label shows the remaining seconds and the button is
        // disabled. For example, with changeTime = now + 10 it shows 10, then 9, and so on.
        if (changeTime > NetTime.uNetTime)
        {
            UIUtils.SetText(label_changeBtn, Language.ValueForKey("{0}s", changeTime - NetTime.uNetTime));
            btn_changeBtn.isEnabled = false;
            if (bChanged == false)
            {
                bChanged = true;
            }
        }
        else if (bChanged == true)
        {
            UIUtils.SetText(label_changeBtn, Language.ValueForKey("FriendAdd_tip_changeAnother"));
            btn_changeBtn.isEnabled = true;
            bChanged = false;
        }
    }

    public bool CheckCurFriendType(EFriendType type)
    {
        return type == eFriendType ? true : false;
    }

    private void PlayTween(bool bOpen)
    {
        //动效已被废除
    }

    /// <summary>
    /// 点击page时回调
    /// </summary>
    /// <param name="state"></param>
    private void OnTab_Click(bool state)
    {
        // The state argument is ignored; the clicked toggle comes from UICheckBoxObject.current,
        // and unchecked events return early.
        UICheckBoxObject self = UICheckBoxObject.current;
        if (!self.isChecked)  return;
        preToggle = self;

        //只关心点击状态为true的page
        if (self.name == "Tab_0")
        {
            eFriendType = EFriendType.MyFriend;
        }
        if (self.name == "Tab_1")
        {
            eFriendType = EFriendType.RecvApplay;
            // Opening the apply tab clears the model's new-apply flag.
            friendModel.ResetNewFriendApplay(false);  //查看申请列表后重置下标志
        }
        if (self.name == "Tab_2")
        {
            eFriendType = EFriendType.Recommend;
        }
        if (self.name == "Tab_3")
        {
            eFriendType = EFriendType.BlackName;
        }

        if (eFriendType == EFriendType.Recommend)
        {
            // Recommendations are loaded with ChangePlayer(false); the change-batch button passes
            // true. The other tabs load through OnFriendInfo, and every path ends in OnResponse.
            friendControl.ChangePlayer(false, this.OnResponse);
        }
        else
        {
            friendControl.OnFriendInfo(eFriendType, this.OnResponse);
        }
    }

    /// <summary>
    /// 请求网络回调
    /// </summary>
    /// <param name="response"></param>
    private void OnResponse(ResponseBase response)
    {
        // On failure the raw error code is shown and the list is not redrawn.
        if (response.errorCode != EErrorCode.ErrorCode_Success)
        {
            UIPublicManager.OpenDialogOK(response.errorCode.ToString());
            return;
        }

        this.Refresh();
    }

    /// <summary>
    /// 设置顶部信息
    /// </summary>
    private void SetTopInfo()
    {
        // Hides all four headers, then shows the one for the current type.
        UIUtils.SetActive(obj_listTop, false);
        UIUtils.SetActive(obj_applyTop, false);
        UIUtils.SetActive(obj_addTop, false);
        UIUtils.SetActive(obj_blackTop, false);

        switch (eFriendType)
        {
            case EFriendType.MyFriend:
                UIUtils.SetActive(obj_listTop, true);
                int maxNum = friendModel.GetFriendNumMax();
                // The friend count is shown against the model's maximum number of friends.
                string show = Language.ValueForKey("FriendPanel_tip_curFriendNum", iCurFriendNum, maxNum);
                UIUtils.SetText(label_friendNum, show);

                UIUtils.SetText(label_oneKeyGetBtn, Language.ValueForKey("FriendPanel_tip_oneKeyGet"));
                UIUtils.SetText(label_oneKeySendBtn, Language.ValueForKey("FriendPanel_tip_oneKeySend"));
                break;
            case EFriendType.Recommend:
            case EFriendType.Search:
                UIUtils.SetActive(obj_addTop, true);
                // Search and Recommend share the add-friend header with the search input and the
                // change button.
                input.defaultText = Language.ValueForKey("FriendPanel_tip_InputDefault");
                UIUtils.SetText(label_seekBtn, Language.ValueForKey("FriendAdd_tip_seek"));
                UIUtils.SetText(label_changeBtn, Language.ValueForKey("FriendAdd_tip_changeAnother"));
                break;
            case EFriendType.RecvApplay:
                UIUtils.SetActive(obj_applyTop, true);
                // The apply header chooses its text only by whether at least one apply exists.
                if (iCurFriendNum >= 1)
                {
                    UIUtils.SetText(label_applyNum, Language.ValueForKey("FriendPanel_tip_ReceiveApply"));
                }
                else
                {
                    UIUtils.SetText(label_applyNum, Language.ValueForKey("FriendPanel_tip_NoneApply"));
                }
                break;
            case EFriendType.BlackName:
                UIUtils.SetActive(obj_blackTop, true);
                string blackShow;
                // The black list header shows the count when it is non-empty, otherwise a
                // none-found text.
                if (iCurFriendNum > 0)        //黑名单
                {
                    blackShow = Language.ValueForKey("FriendItem_tip_BlackNum", iCurFriendNum);
                }
                else
                {
                    blackShow = Language.ValueForKey("FriendItem_tip_NoneBlackName");
                }
                UIUtils.SetData(label_blackNum, blackShow);
                break;
        }
    }

    /// <summary>
    /// 一键领取gas
    /// </summary>
    private void OnOneKeyClick()
    {
        // The model is checked first; when nothing is claimable a warning is shown and no request
        // is sent.
        if (!friendModel.IsCanLingQu())
        {
            UIPublicManager.OpenDialogWarnText("FriendHelp_tip_NotCanLingQu");
        }
        else
        {
            // Passes a null id list, unlike a row's receive button, which passes a single id.
            friendControl.OnGasOP(ERequestGas.CanLingQu, null, this.OnNetCall);
        }
    }

    /// <summary>
    /// 一键赠送gas
    /// </summary>
    private void OnOneKeySend()
    {
        List<ulong> idList = friendModel.GetCanHelpList();
        // A null or empty can-help list shows a warning instead of sending.
        if (idList == null || idList.Count == 0)
        {
            UIPublicManager.OpenDialogWarnText("FriendHelp_tip_NotCanHelp");
        }
        else
        {
            friendControl.OnHelpFriend(idList, this.OnNetCall);
        }
    }

    /// <summary>
    /// 搜索添加好友
    /// </summary>
    private void OnSearchClick()
    {
        string sendtext = input.value;

        // Validation runs in order: blank after trimming, characters outside letters, digits and
        // Chinese, sensitive words, then the player's own name. The first failing check shows its
        // warning.
        if (string.IsNullOrEmpty(sendtext.Trim()))
        {
            UIPublicManager.OpenDialogWarnText(Language.ValueForKey("FriendAdd_tip_infoCantEnpty"));
        }
        else if (!RegexUtils.CheckLetterNumChinese(sendtext))
        {
            UIPublicManager.OpenDialogWarnText("PlayerInput_tip_haveSpecificSymbol");
        }
        else if (WordFilter.IsSensitive(sendtext))
        {
            UIPublicManager.OpenDialogWarnText("PlayerInput_tip_haveSensitive");
        }
        else if (input.value.CompareTo(playerModel.m_baseInfo._playerName) == 0)
        {
            UIPublicManager.OpenDialogWarnText(Language.ValueForKey("FriendAdd_SearchSelf"));
        }
        else
        {
            friendControl.SearchPlayer(input.value, this.SearchOnNetCall);
        }
    }

    /// <summary>
    /// 好友换一批
    /// </summary>
    private void OnChangeClick()
    {
        // Clicks during the cooldown are ignored without feedback.
        if (NetTime.uNetTime < changeTime)
        {
            return;
        }

        // The type is forced to Recommend so the refresh after the reply shows the new batch, even
        // if search results were on screen.
        eFriendType = EFriendType.Recommend;
        friendControl.ChangePlayer(true, (response) =>
        {
            OnNetCall(response);
            // The cooldown starts when the response arrives, failed or not, at the network time
            // plus changeCD (10 s).
            changeTime = NetTime.uNetTime + changeCD;
        });
    }

    private void OnNetCall(ResponseBase response)
    {
        if (response.errorCode != EErrorCode.ErrorCode_Success)
        {
            UIPublicManager.OpenDialogOK(response.errorCode.ToString());
        }
        else
        {
            this.Refresh();
        }
    }

    private void SearchOnNetCall(ResponseBase response)
    {
        // ModelNULL is ignored with no dialog and no refresh.
        if (response.errorCode == EErrorCode.ModelNULL)
        {
            return;
        }
        else if (response.errorCode != EErrorCode.ErrorCode_Success)
        {
            UIPublicManager.OpenDialogOK(response.errorCode.ToString());
        }
        else
        {
            // Only a successful search switches the list to Search results.
            this.eFriendType = EFriendType.Search;
            this.Refresh();
        }
    }

    void OnInitializeItem(GameObject go, int wrapIndex, int realIndex)
    {
        // realIndex runs from 0 down to minIndex, so its absolute value is the entry index; for
        // example, realIndex -3 shows entry 3.
        int index = Mathf.Abs(realIndex);
        if (index >= iCurFriendNum)      //超过最大数隐藏
        {
            UIUtils.SetActive(go, false);
            return;
        }

        UIUtils.SetActive(go, true);

        UIFriendItem item = listItem[wrapIndex];
        // Each row is given the scroll view's UIPanel so it can layer its scroll texts above it.
        bool show = item.Show(eFriendType, index, scroll_view.GetComponent<UIPanel>());

        if (!show && index < iCurFriendNum)
        {
            // The count said this entry exists but the model returned no data, so the control is
            // asked to fetch it; OnNetCall refreshes the list on success.
            friendControl.CheckSendNetHistory(eFriendType, index, OnNetCall);
        }
    }

    /// <summary>
    /// 初始化listitem
    /// </summary>
    private void OnInitItem()
    {
        listItem = new List<UIFriendItem>();
        UIFriendItem item = null;
        for (int i = 0; i < 6; i++)
        {
            // Rows come from children item_0 to item_5 and start hidden until the wrap binds them.
            Transform tranf = UIUtils.FindComponentByChild<Transform>(transform, "adapter/right/frame/bottom/scroll_view/uiWrap/item_{0}", i);
            item = new UIFriendItem(tranf);
            UIUtils.SetActive(item.gameObject, false);
            listItem.Add(item);

            uiWrap.onInitializeItem = this.OnInitializeItem;
        }
    }

    public override void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param)
    {
        base.ProcessEvent(evt, param);
        switch (evt)
        {
            // Function-tip events only re-evaluate the two tab red dots.
            case eEventDefine.EventType_FuncTip:
                ResetReddot();
                break;
        }
    }
}
