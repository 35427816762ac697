/*
 * Shows a popup where the player picks a portrait or a portrait frame from a scrolling grid,
 * previews it at the top, can buy it, and on closing asks the server to apply any change.
 * CreateComponent finds the widgets and builds six pooled rows. OnShow turns on the portrait tab,
 * and ShowTopInfo loads the player's current ids. Refresh rebuilds the sorted id list and the
 * scroll range, and OnInitItem binds each visible row to its slice of that list. Cell clicks reach
 * OnSelect, which stores the pick per tab. Back or empty-area clicks compare the picks with the
 * current ids and send one combined or one single change request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIPopChangeHead : UITipBase
{
    // head
    private UISprite icon_head;
    // head frame
    private UISprite icon_frame;

    private UIToggle toggle_head, toggle_frame;
    private UILabel label_toggle_head, label_toggle_frame;

    private GameObject obj_btnBuy;     // 头像 头像框 购买按钮
    private GameObject obj_condition;  // 头像 头像框 条件 不可点击形态

    private UIRichText label_condition;    // 头像 头像框 解锁条件
    private UILabel label_limit;
    //name
    private UILabel label_name;

    private GameObject obj_prefab;
    private UIScrollView scroll_view;
    private UIWrapContent uiwrap;

    /// <summary>
    /// True while the portrait tab is active. It decides which id list Refresh loads, which pick
    /// OnSelect writes and which preview icon changes.
    /// </summary>
    private bool bHeadIcon;
    private List<Headitem> listItem;
    /// <summary>
    /// Sorted ids for the active tab. Row n of the grid shows entries n*childCount onward.
    /// </summary>
    private List<int> listId;

    /// <summary>
    /// The picks are kept across tab switches, so switching back re-highlights the earlier choice.
    /// At close they are compared with iCurPlayerHeadId and iCuePlayerFrameId.
    /// </summary>
    private Table_Avatar selectHead;
    private Table_Avatar selectFrame;

    /// <summary>
    /// The highlighted cell. It is cleared on tab change and on hide, and the buy button acts on
    /// its avatar.
    /// </summary>
    private UIHeadWithData preSelect;

    private PlayerAttriModel playerModel;
    private PlayerAttriControl playerControl;
    private AvatarManagerModel avatarModel;
    private AvatarManagerControl avatarControl;

    /// <summary>
    /// Baseline ids read in ShowTopInfo. A pick that equals them sends no request.
    /// </summary>
    private int iCurPlayerHeadId;
    private int iCuePlayerFrameId;

    /// <summary>
    /// Set by the single-change send paths and cleared in RefreshHead on success. While it is set,
    /// back clicks return without closing.
    /// </summary>
    private bool _bSend;

    public override ModelBase[] GetModelData()
    {
        return new ModelBase[] { avatarModel };
    }

    public override void ClearUIData()
    {
        base.ClearUIData();

        icon_head = null;
        icon_frame = null;
        label_toggle_head = null;
        label_toggle_frame = null;

        toggle_head = null;
        toggle_frame = null;

        obj_btnBuy = null;
        obj_condition = null;

        label_condition = null;
        label_name = null;
        label_limit = null;
        obj_prefab = null;
        scroll_view = null;
        uiwrap = null;

        listId = null;

        // Each pooled row releases its cells before the list is dropped.
        if (listItem != null)
        {
            for (int i = 0; i < listItem.Count; i++)
            {
                listItem[i].ClearDataComponent();
            }
            listItem = null;
        }

        if (preSelect != null)
            preSelect.ClearDataComponent();

        preSelect = null;
    }

    protected override void CreateComponent()
    {
        base.CreateComponent();

        playerModel = ModelManager.GetModel<PlayerAttriModel>();
        avatarModel = ModelManager.GetModel<AvatarManagerModel>();

        avatarControl = ControlManager.GetControl<AvatarManagerControl>();
        playerControl = ControlManager.GetControl<PlayerAttriControl>();

        string path = null;

        path = "adapter/frame/right/top/head/icon_head";
        icon_head = UIUtils.FindComponentByChild<UISprite>(transform, path);

        path = "adapter/frame/right/top/head/icon_frame";
        icon_frame = UIUtils.FindComponentByChild<UISprite>(transform, path);

        path = "adapter/frame/left/frame/Tab/Tab_0/Label";
        label_toggle_head = UIUtils.FindComponentByChild<UILabel>(transform, path);
        path = "adapter/frame/left/frame/Tab/Tab_1/Label";
        label_toggle_frame = UIUtils.FindComponentByChild<UILabel>(transform, path);

        path = "adapter/frame/left/frame/Tab/Tab_0";
        toggle_head = UIUtils.FindComponentByChild<UIToggle>(transform, path);
        path = "adapter/frame/left/frame/Tab/Tab_1";
        toggle_frame = UIUtils.FindComponentByChild<UIToggle>(transform, path);


        // Both tabs share OnChange, which also fires for the tab being turned off.
        toggle_head.onChange.Add(new EventDelegate(OnChange));
        toggle_frame.onChange.Add(new EventDelegate(OnChange));

        path = "adapter/frame/right/top/Btn_buy";
        obj_btnBuy = UIUtils.FindGameObectByChild(transform, path);

        path = "adapter/frame/right/top/condition";
        obj_condition = UIUtils.FindGameObectByChild(transform, path);

        path = "adapter/frame/right/top/condition/label_condition";
        label_condition = UIUtils.FindComponentByChild<UIRichText>(transform, path);

        path = "adapter/frame/right/top/name/label_name";
        label_name = UIUtils.FindComponentByChild<UILabel>(transform, path);

        path = "adapter/frame/right/top/label_limit";
        label_limit = UIUtils.FindComponentByChild<UILabel>(transform, path);

        path = "adapter/frame/right/bottom/item";
        obj_prefab = UIUtils.FindGameObectByChild(transform, path);

        path = "adapter/frame/right/bottom/ScrollView";
        scroll_view = UIUtils.FindComponentByChild<UIScrollView>(transform, path);

        path = "adapter/frame/right/bottom/ScrollView/uiwrap";
        uiwrap = UIUtils.FindComponentByChild<UIWrapContent>(transform, path);

        // The rows must exist before the wrap content starts asking OnInitItem to fill them.
        AddItem();
        uiwrap.onInitializeItem = OnInitItem;
    }

    protected override void OnShow(params object[] args)
    {
        // If the portrait toggle is already on, setting it again would not raise OnChange, so the
        // list is refreshed here. Otherwise setting it raises OnChange, which does the refresh.
        if (toggle_head.value)
        {
            bHeadIcon = true;
            Refresh(bHeadIcon);
        }
        else
        {
            toggle_head.value = true;
        }

        // Runs after the list is built, so OnSelectItem can find and highlight the current
        // portrait's cell.
        ShowTopInfo();
    }

    protected override void OnClicked(GameObject go)
    {
        // 购买
        if (go.name == "Btn_buy")
        {
            // Buys the avatar of the highlighted cell. OnResponse then rebinds the grid.
            avatarControl.BuyHead(preSelect.curAvatar.iTableId, OnResponse);
        }

        if (go.name == "Btn_back" || go.name == "Btn_Empty")
        {
            // Back is ignored while a single change request is waiting for its reply.
            if (_bSend)
                return;

            CheckIsNeedChangeHead();

            Singleton<GUIManager>.Instance.OnBack();
        }
    }

    protected override void OnHide()
    {
        base.OnHide();

        ClearPreHead();
    }

    public void Refresh()
    {
        Refresh(bHeadIcon);
    }

    #region 数据处理
    private void ShowTopInfo()
    {
        iCurPlayerHeadId = playerModel.GetPlayerIconId();
        iCuePlayerFrameId = playerModel.GetPlayerFrameId();

        UIUtils.SetData(icon_head, GlobalUI.GetAvatarIcon(iCurPlayerHeadId, false));
        UIUtils.SetData(icon_frame, GlobalUI.GetAvatarIcon(iCuePlayerFrameId, false));

        // If the current portrait id has a table row, it is shown and highlighted. Otherwise the
        // info area keeps its previous state.
        Table_Avatar head = TableInit.Avatar.GetAvatarBuyId(iCurPlayerHeadId);

        if (head != null)
        {
            ShowHeadInfo(head);
            OnSelectItem(head);
        }


    }

    // 头像和头像框切换
    private void OnChange()
    {
        UIToggle toggle = UIToggle.current;

        // Only the toggle that became active is handled.
        if (!toggle.value) return;

        if (toggle.name.Equals("Tab_1"))
        {
            // head frame
            bHeadIcon = false;

            // Each tab label is formatted with the tab_n or tab_s text, and "&" in the result
            // becomes a line break.
            UIUtils.SetText(label_toggle_head, Language.ValueForKey("tab_n", Language.ValueForKey("ChangeHead_btn_head")).Replace("&", "\n"));
            UIUtils.SetText(label_toggle_frame, Language.ValueForKey("tab_s", Language.ValueForKey("ChangeHead_btn_frame")).Replace("&", "\n"));
        }
        else if (toggle.name.Equals("Tab_0"))
        {
            // head icon
            bHeadIcon = true;

            UIUtils.SetText(label_toggle_frame, Language.ValueForKey("tab_n", Language.ValueForKey("ChangeHead_btn_frame")).Replace("&", "\n")); ;
            UIUtils.SetText(label_toggle_head, Language.ValueForKey("tab_s", Language.ValueForKey("ChangeHead_btn_head")).Replace("&", "\n"));
        }

        // Drops the old highlight before the grid is rebound to the other list.
        ClearPreHead();
        Refresh(bHeadIcon);

        // Restores this tab's earlier pick. If there is none, it falls back to the player's
        // equipped id for this tab.
        Table_Avatar select = bHeadIcon ? selectHead : selectFrame;
        if (select != null)
        {
            OnSelectItem(select);
            ShowHeadInfo(select);
        }
        else
        {
            int curId = bHeadIcon ? iCurPlayerHeadId : iCuePlayerFrameId;
            Table_Avatar cur = TableInit.Avatar[curId];
            if (cur != null)
            {
                OnSelectItem(cur);
                ShowHeadInfo(cur);
            }
        }
    }

    private void Refresh(bool bIsIcon)
    {
        listId = TableInit.Avatar.GetAllHeadOrHeadFrame(bIsIcon);

        SortAvatar(listId);

        // Rows are numbered 0 down to minIndex, five ids per row. For example, 12 ids give 12/5=2
        // with remainder 2, so minIndex is -2 and there are three rows. 10 ids give remainder 0,
        // so minIndex is -1 and there are two rows. The five here must match each row's child
        // count, which Headitem.Show uses as its stride.
        uiwrap.maxIndex = 0;
        int index = listId.Count / 5;
        uiwrap.minIndex = listId.Count % 5 > 0 ? -index : 1 - index;

        // UIWrapContent sorts the rows by name and lays them out again. The zero-padded names from
        // AddItem keep creation order.
        uiwrap.SortAlphabetically();
        scroll_view.ResetPosition();
    }

    private void OnInitItem(GameObject go, int wrapIndex, int realIndex)
    {
        if (listItem == null || listItem.Count <= 0)
        {
            UIUtils.SetActive(go, false);
            return;
        }

        // realIndex runs 0, -1, -2 … because maxIndex is 0, so Abs gives the row number.
        int index = System.Math.Abs(realIndex);

        UIUtils.SetActive(go, true);

        // wrapIndex picks which of the six pooled rows is reused for that row number.
        listItem[wrapIndex].Show(index, listId, OnSelect, bHeadIcon);
    }

    // 显示头像框信息
    private void ShowHeadInfo(Table_Avatar avatar)
    {
        // 购买按钮 和 解锁条件
        UIUtils.SetActive(obj_btnBuy, false);
        // Both are hidden first and turned back on only in the branch that needs them.
        UIUtils.SetActive(obj_condition, false);

        // 名称  时效
        UIUtils.SetData(label_name, Language.ValueForKey("[73e2fa]{0}[-]", Utils.ToLanguage(avatar.sAvatarName)));
        UIUtils.SetData(label_limit, string.Empty);

        // Owned or free avatars show either the time left or an owned label. All others show an
        // unlock condition.
        if (avatarModel.CheckIsHaveHead(avatar.iTableId) || avatar.IsFree())
        {
            // A non-zero iAvatarLastTime marks a timed avatar. Once now reaches the expiry, the
            // limit label stays empty.
            if (avatar.iAvatarLastTime != 0)
            {
                GameAvatar ava = avatarModel.GetAvatarBuyId(avatar.iTableId);
                uint now = NetTime.uNetTime;
                if (now < ava._iLastTime)
                {
                    // Example: 90000 seconds left gives 25 whole hours. 25/24 is 1 in integer
                    // division, plus 1, so it shows 2 days. 86400 seconds gives 24 hours, which
                    // also shows 2 days.
                    uint time = ava._iLastTime - now;
                    int l = Convert.ToInt32(time);
                    int m = l / 3600;
                    int day = Mathf.FloorToInt(m / 24) + 1;

                    UIUtils.SetData(label_limit, Language.ValueForKey("ChangeHead_tip_limitTime", day));
                }
            }
            else
            {
                UIUtils.SetData(label_limit, Language.ValueForKey("ChangeHead_tip_hadBuy"));
            }
        }
        else
        {
            UIUtils.SetActive(obj_condition, true);

            // With a goods entry, the buy button and price appear only when it is on the shelf.
            // Without an entry, the description is shown instead.
            CGoodsData commodity = TableInit.GoodsInfo[avatar.iTableId];
            if (commodity != null)
            {
                if (commodity._bOnShelf)
                {
                    UIUtils.SetActive(obj_btnBuy, true);
                    string txt = Language.ValueForKey
                        ("ChangeHead_tip_buyCost", GlobalUI.MoneyIconAndColor(commodity._eMoneyType, commodity._iPrice));
                    UIUtils.SetData(label_condition, txt);
                }
            }
            else
            {
                UIUtils.SetData(label_condition, Language.ValueForKey("[c8dff8]{0}[-]", avatar.sAvatarDes));
            }
        }
    }
    #endregion

    #region item相关
    private void AddItem()
    {
        UIUtils.SetActive(obj_prefab, false);

        GameObject go = null;
        Headitem item = null;

        listItem = new List<Headitem>();
        // Six rows are recycled by the wrap content however long the list is.
        for (int i = 0; i < 6; i++)
        {
            go = NGUITools.AddChild(uiwrap.gameObject, obj_prefab);
            go.name = "item_" + i.ToString("00");

            item = new Headitem(go.transform);
            listItem.Add(item);
        }
    }

    /// <summary>
    /// Comparer: owned avatars come first, then ascending iOrder. If either id has no table row,
    /// the pair counts as equal.
    /// </summary>
    private int SortAvatar(int id1, int id2)
    {
        Table_Avatar a1 = TableInit.Avatar[id1];
        Table_Avatar a2 = TableInit.Avatar[id2];

        if (a1 != null && a2 != null)
        {
            bool IsHave_1 = avatarModel.CheckIsHaveHead(id1);
            bool IsHave_2 = avatarModel.CheckIsHaveHead(id2);

            if (IsHave_1 == IsHave_2)
            {
                return a1.iOrder.CompareTo(a2.iOrder);
            }
            else
            {
                if (IsHave_1)
                {
                    return -1;
                }
                else
                {
                    return 1;
                }
            }

        }
        else
        {
            return 0;
        }
    }

    private void SortAvatar(List<int> idList)
    {
        idList.Sort(SortAvatar);

        // 把当前选中的放到最前面
        int cur_headid = playerModel.GetPlayerOriIconId();
        int cur_frameid = playerModel.GetPlayerOriFrameId();

        if (idList.Contains(cur_headid))
        {
            idList.Remove(cur_headid);
            idList.Insert(0, cur_headid);
        }
        if (idList.Contains(cur_frameid))
        {
            idList.Remove(cur_frameid);
            idList.Insert(0, cur_frameid);
        }
    }
    #endregion

    #region ui 响应
    private void ClearPreHead()
    {
        if (preSelect != null)
        {
            preSelect.SetSelect(false);
            preSelect = null;
        }
    }

    // 头像点击
    private void OnSelect(UIHeadWithData head)
    {
        // Only the old highlight is turned off here. The new cell is stored and used as the
        // selection.
        if (preSelect != null)
        {
            preSelect.SetSelect(false);
        }

        preSelect = head;

        if (bHeadIcon)
        {
            selectHead = preSelect.curAvatar;
            // Only the preview icon for the active tab changes.
            UIUtils.SetData(icon_head, selectHead.sAvatarPicName);
        }
        else
        {
            selectFrame = preSelect.curAvatar;
            UIUtils.SetData(icon_frame, selectFrame.sAvatarPicName);
        }

        ShowHeadInfo(head.curAvatar);
    }

    /// <summary>
    /// Searches the bound cells for the same Table_Avatar reference. If several match, the last one
    /// becomes preSelect. If none is bound, preSelect is left unchanged.
    /// </summary>
    private void OnSelectItem(Table_Avatar avatar)
    {
        foreach (Headitem item in listItem)
        {
            for (int i = 0; i < item.listHead.Count; i++)
            {
                if (item.listHead[i].curAvatar == avatar)
                {
                    preSelect = item.listHead[i];
                    preSelect.SetSelect(true);
                }
            }
        }
    }
    #endregion

    #region send
    // 检测是否换头像
    private void CheckIsNeedChangeHead()
    {
        bool isChangeHead = false;

        // A change is sent only when the pick differs from the equipped id and is owned or free.
        if ((CheckNeedChangeHead() && CheckCanChangeAvatar(selectHead.iTableId)))
        {
            isChangeHead = true;
        }

        bool isChangeFrame = false;

        if (CheckNeedChangeFrame() && CheckCanChangeAvatar(selectFrame.iTableId))
        {
            isChangeFrame = true;
        }

        // When both changed, one combined request is sent. Only the single-change paths set
        // _bSend.
        if (isChangeHead && isChangeFrame)
        {
            playerControl.ChangeHeadAndAvatar(selectHead.iTableId.ToString(), selectFrame.iTableId.ToString(), RefreshHead);
        }
        else if (isChangeHead)
        {
            _bSend = true;

            playerControl.ChangeHeadIcon(selectHead.iTableId.ToString(), RefreshHead);
        }
        else if (isChangeFrame)
        {
            _bSend = true;

            playerControl.ChangeHeadIconFrame(selectFrame.iTableId.ToString(), RefreshHead);
        }
    }

    private bool CheckNeedChangeHead()
    {
        if (selectHead != null && selectHead.iTableId != iCurPlayerHeadId)
        {
            return true;
        }
        return false;
    }

    private bool CheckNeedChangeFrame()
    {
        if (selectFrame != null && selectFrame.iTableId != iCuePlayerFrameId)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Owned ids pass at once. Otherwise the table row must exist and be free.
    /// </summary>
    private bool CheckCanChangeAvatar(int iTableId)
    {
        // 已经拥有的可以改变
        if (avatarModel.CheckIsHaveHead(iTableId))
        {
            return true;
        }
        // 免费赠送的可以改变
        Table_Avatar avatar = TableInit.Avatar.GetAvatarBuyId(iTableId);
        if (avatar == null)
        {
            return false;
        }

        if (avatar.IsFree())
        {
            return true;
        }
        return false;
    }
    #endregion

    // 购买响应
    private void OnResponse(ResponseBase response)
    {
        if (response.errorCode != EErrorCode.ErrorCode_Success)
        {
            UIPublicManager.OpenDialogOK(response.errorCode.ToString());
        }
        else
        {
            // The grid is only rebuilt when IsInitDont is true.
            if (!IsInitDont)
                return;

            // 刷新一遍
            Refresh();
            // Refresh rebinds the cells. The stale highlight is dropped, and the bought avatar is
            // found again so its info now shows the owned state.
            ClearPreHead();

            Table_Avatar select = bHeadIcon ? selectHead : selectFrame;
            OnSelectItem(select);

            if (preSelect != null)
                ShowHeadInfo(preSelect.curAvatar);
            else if (select != null)
                ShowHeadInfo(select);
        }
    }

    #region 头像换回经典头像
    private void RefreshHead(ResponseBase response)
    {
        if (response.errorCode != EErrorCode.ErrorCode_Success)
        {
            UIPublicManager.OpenDialogOK(response.errorCode.ToString());
        }
        else
        {
            // Clearing the flag only on success lets back close the popup again.
            _bSend = false;
        }
    }
    #endregion
}

/// <summary>
/// One grid row. Each child transform of the row becomes one UIHeadWithData cell.
/// </summary>
public class Headitem : ComponentBase
{
    public List<UIHeadWithData> listHead;

    private int childCount;

    public Headitem(Transform tranf) : base(tranf)
    {

    }

    protected override void OnInit()
    {
        // The child count is the stride Show uses to map a row number to ids.
        childCount = transform.childCount;

        listHead = new List<UIHeadWithData>();

        for (int i = 0; i < childCount; i++)
        {
            Transform child = transform.GetChild(i);

            listHead.Add(new UIHeadWithData(child));
        }
    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();

        if (listHead != null)
        {
            for (int i = 0; i < listHead.Count; i++)
            {
                listHead[i].ClearDataComponent();
            }

            listHead = null;
        }
    }

    public void Show(int index, List<int> idlist, Action<UIHeadWithData> action, bool isHead)
    {
        if (listHead == null)
            return;
        if (idlist == null)
            return;

        UIUtils.SetActive(gameObject, true);

        for (int i = 0; i < listHead.Count; i++)
        {
            // Example: row 2, five children, cell 3 reads id 13. With only 12 ids, that cell is
            // hidden.
            if (index * childCount + i >= idlist.Count)
            {
                UIUtils.SetActive(listHead[i].gameObject, false);
            }
            else
            {
                listHead[i].SetAction(action);
                int id = idlist[index * childCount + i];
                listHead[i].Show(id, isHead);
            }
        }

    }
}
