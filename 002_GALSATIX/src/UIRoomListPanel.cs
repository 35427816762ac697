/*
 * Lists rooms by category. Four UICheckBoxObject tabs pick a custom room category, and a five-item
 * UIWrapContent scrolls through rooms held by RoomManagerModel. Buttons search by room ID, create,
 * quick-enter or refresh with a 30-second cooldown. OnShow restores the last tab from player prefs
 * and OnDisable saves it. OnInitItem fills items and records whether the model needs network data.
 * The public RefreshUI then sets the real scroll range and plays the entry tween that InitRoomList
 * deferred. Search, room click and quick enter all open UIRoomPanel on success.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 房间列表面板
/// </summary>
public class UIRoomListPanel : UIPanelBase
{
    //房间类型
    private UICheckBoxObject[] arrCheckBox;
    //搜索房间
    private UIInput input_search;
    private UIScrollView scroll_view;
    private UIWrapContent wrapcontent;
    private List<UIRoomScrollItem> listRoomIten;
    //刷新列表
    private UILabel label_sort;
    private UIButton btn_sort;

    /// <summary>
    /// 当前显示Tab
    /// </summary>
    public int iTabIndex { get; private set; }

    private RoomManagerModel roomModel;
    private RoomManagerControl roomControl;
    private PVPManagerControl pvpControl;

    #region 当前数据
    private bool isInitView;
    private int curPageNo;
    private bool isInitFlag;
    /// <summary>
    /// Seconds left on the Btn_Sort cooldown; OnUpdate counts it down.
    /// </summary>
    private float refreshTime;
    /// <summary>
    /// Set by a search so that only a password error from that request opens the password prompt.
    /// </summary>
    private bool isSearch;
    /// <summary>
    /// True once any filled item reported that the model must fetch data; OnShow and RefreshUI
    /// reset it.
    /// </summary>
    private bool isNet;
    /// <summary>
    /// The last room item clicked, if it is a UIRoomItemPack; used to refresh its page when
    /// entering fails.
    /// </summary>
    private UIRoomItemPack itemPack;
    /// <summary>
    /// Set when InitRoomList defers the tween until RefreshUI.
    /// </summary>
    private bool isTween;
    /// <summary>
    /// The value returned by the most recent item Show; Btn_Sort uses it to choose where to refresh
    /// from.
    /// </summary>
    private int curIndex;
    #endregion

    private const int MaxTab = 4;
    
    public override void ClearUIData()
    {
        base.ClearUIData();

        for (int i = 0, max = arrCheckBox.Length; i < max; i++)
            arrCheckBox[i] = null;
        arrCheckBox = null;
        
        roomControl = null;
        roomModel = null;
        itemPack = null;
    }

    protected override void CreateComponent()
    {
        base.CreateComponent();
        
        _topPack.SetModeName("InterfaceName_Room");
        
        roomModel = ModelManager.GetModel<RoomManagerModel>();
        roomControl = ControlManager.GetControl<RoomManagerControl>();
        pvpControl = ControlManager.GetControl<PVPManagerControl>();
        
        arrCheckBox = new UICheckBoxObject[MaxTab];
        input_search = UIUtils.FindComponentByChild<UIInput>(transform, "adapter/leftbottom/frame/input");
        for (int i = 0; i < MaxTab; i++)
        {
            arrCheckBox[i] = UIUtils.FindComponentByChild<UICheckBoxObject>(transform, "adapter/lefttop/frame/Tab_{0}", i);
            // Every tab notifies OnChange; OnChange uses UICheckBoxObject.current to tell which
            // tab changed.
            arrCheckBox[i].onStateChange = OnChange;
        }

        scroll_view = UIUtils.FindComponentByChild<UIScrollView>(transform, "adapter/content/frame/scroll_view");
        wrapcontent = UIUtils.FindComponentByChild<UIWrapContent>(transform, "adapter/content/frame/scroll_view/wrapcontent");
        listRoomIten = new List<UIRoomScrollItem>();
        // Five fixed items; the wrapIndex passed to OnInitItem indexes this list.
        for (int i = 0; i < 5; i++)
            listRoomIten.Add(new UIRoomScrollItem(
                    UIUtils.FindComponentByChild<Transform>(transform, "adapter/content/frame/scroll_view/wrapcontent/item_{0}", i)));

        btn_sort = UIUtils.FindComponentByChild<UIButton>(transform, "adapter/righttop/frame/Btn_Sort");
        label_sort = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/righttop/frame/Btn_Sort/label");

        wrapcontent.onInitializeItem = OnInitItem;
    }

    protected override void OnShow(params object[] args)
    {
        base.OnShow(args);

        isNet = false;
        refreshTime = 0;
        btn_sort.isEnabled = true;
        UIUtils.SetText(label_sort, "refresh_room_list_times");

        // Drops cached rooms so the list starts empty on each show.
        roomModel.Clear();
        iTabIndex = Singleton<PlayerPrefsData>.Instance.GetPlayerIntPrefs(ePlayerPrefs.RoomListTabDefault, 0);
        // If the saved tab is already checked, the list starts directly; otherwise checking it is
        // left to OnChange through onStateChange.
        if (arrCheckBox[iTabIndex].isChecked)
        {
            InitRoomList();
        }
        else
        {
            arrCheckBox[iTabIndex].isChecked = true;
        }
    }

    protected override void OnClicked(GameObject go)
    {
        base.OnClicked(go);

        switch (go.name)
        {
            case "Btn_search":
                OnClick_Sreach();
                break;

            case "Btn_CreateRoom":
                Singleton<GUIManager>.Instance.ShowPanel<UIRoomCreatePop>();
                break;

            case "Btn_EnterRoom":
                OnClick_EnterRoom();
                break;

            case "Btn_Sort":
                if (refreshTime > 0)
                {
                    // Remaining seconds are rounded up, so 12.3 shows as 13.
                    string info = Language.ValueForKey("WarnText_refresh_room_list", Mathf.CeilToInt(refreshTime));
                    UIPublicManager.OpenDialogWarnText(info);
                }
                else
                {
                    btn_sort.isEnabled = false;
                    refreshTime = 30;
                    // Refreshes from five items before the last shown index; curIndex 12 refreshes
                    // from 7, and 5 or less from 0.
                    if (curIndex >5)
                    {
                        roomModel.RefreshRoomList(iTabIndex, curIndex - 5);
                    }
                    else
                    {
                        roomModel.RefreshRoomList(iTabIndex, 0);
                    }

                }
                break;
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        if (roomModel != null)
        {
            roomModel.Clear();
        }
        input_search.value = string.Empty;
        // Unchecking leaves the tab box off, so the next OnShow's check on it finds it unchecked
        // and sets isChecked true.
        arrCheckBox[iTabIndex].isChecked = false;

        Singleton<PlayerPrefsData>.Instance.SetPlayerPrefs(ePlayerPrefs.RoomListTabDefault, iTabIndex);
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        if (refreshTime > 0)
        {
            refreshTime -= Time.deltaTime;
            // When the countdown crosses zero, the button is re-enabled and the label goes back to
            // its idle text.
            if (refreshTime > 0)
            {
                UIUtils.SetText(label_sort, "refresh_room_list_times2", Mathf.CeilToInt(refreshTime));
            }
            else
            {
                btn_sort.isEnabled = true;
                UIUtils.SetText(label_sort, "refresh_room_list_times");
            }
        }
    }

    #region 功能函数

    /// <summary>
    /// 刷新界面
    /// </summary>
    public void RefreshUI()
    {
        isNet = false;
        wrapcontent.maxIndex = 0;
        int pageNum = roomModel.GetPageCount(iTabIndex);
        // With a count of 3, minIndex is -2, so realIndex runs 0..-2; a count of 0 or less still
        // gives two slots (0 and -1).
        wrapcontent.minIndex = pageNum <= 0 ? -1 : 1 - pageNum;
        foreach (UIRoomScrollItem itemBase in listRoomIten)
        {
            itemBase.Refresh();
        }

        // Plays the tween that InitRoomList put off while data was loading.
        if (isTween)
        {
            isTween = false;
            PlayTween();
        }
    }

    /// <summary>
    /// 点击房间请求
    /// </summary>
    public void OnClick_Room(UIRoomItemBase itemBase)
    {
        // The room is looked up under the current tab's custom type; a missing room or one already
        // in a game only raises a warning.
        GameRoom model = roomModel.Get(roomModel.GetCustomType(iTabIndex), itemBase.iTableId);
        if (model == null)
        {
            //房间错误
            UIPublicManager.OpenDialogWarnText("custom_112");
            return;
        }
        if (model.eHostStatus == EHostStatus.Gaming)
        {
            //房间正在游戏中
            UIPublicManager.OpenDialogWarnText("custom_113");
            return;
        }
        // An as-cast, so itemPack is null for items that are not UIRoomItemPack.
        itemPack = itemBase as UIRoomItemPack;
        // Rooms with a password open UIInputPop first; the lambda captures itemBase so the entry
        // uses that room's id.
        if (!String.IsNullOrEmpty(model.roomPassword))
        {
            //需要密码进入
            Singleton<GUIManager>.Instance.ShowPanel<UIInputPop>(0, (System.Action<string>)((string password) =>
            {
                roomControl.SendEnterRoom(OnResult_EnterRoom, _playerModel.GetCurrentCarUniqueID(), itemBase.iTableId, password);
            }));
        }
        else
        {
            roomControl.SendEnterRoom(OnResult_EnterRoom, _playerModel.GetCurrentCarUniqueID(), itemBase.iTableId, String.Empty);
        }
    }

    #endregion

    #region private function

    private void InitRoomList()
    {
        wrapcontent.maxIndex = 0;
        // A wide provisional range of realIndex 0..-100, kept until RefreshUI sets the real one.
        wrapcontent.minIndex = -100;
        // Refilling the items here runs OnInitItem, which may set isNet before the check below.
        wrapcontent.SortAlphabetically();
        scroll_view.ResetPosition();

        // If no item needed network data, the tween plays now; otherwise RefreshUI plays it once
        // data arrives.
        if (!isNet)
        {
            isTween = false;
            PlayTween();
        }
        else
        {
            isTween = true;
        }
    }

    private void OnChange(bool state)
    {
        if (UICheckBoxObject.current == null)
        {
            return;
        }
        if (!UICheckBoxObject.current.isChecked)
        {
            return;
        }
        switch (UICheckBoxObject.current.name)
        {
            case "Tab_0":
                // Each case first clears the old tab's cached rooms, then switches iTabIndex.
                ClearPrevData(0);
                break;
            case "Tab_1":
                ClearPrevData(1);
                break;
            case "Tab_2":
                ClearPrevData(2);
                break;

            case "Tab_3":
                ClearPrevData(3);
                break;
        }
        
        // Then clears the whole model before rebuilding the list for the new tab.
        roomModel.Clear();
        InitRoomList();
    }

    private void OnClick_Sreach()
    {
        // Empty input, or input that converts to 0 or less, is rejected with the prompt text.
        if (String.IsNullOrEmpty(input_search.value)
            || Utils.ToInt32(input_search.value) <= 0)
        {
            //请输入你要查询的房间ID!
            UIPublicManager.OpenDialogWarnText("custom_020");
            return;
        }

        isSearch = true;
        roomControl.SendEnterRoom(OnResult_Sreach
            , _playerModel.GetCurrentCarUniqueID()
            , Utils.ToInt32(input_search.value)
            , string.Empty);
    }

    private void OnClick_EnterRoom()
    {
        // The quick-enter type is resolved from the current tab index.
        EMatchType eType = roomControl.GetHostType(iTabIndex);
        roomControl.SendQuickEnterRoom(OnResult_QuickEnter, _playerModel.GetCurrentCarUniqueID(), eType);
    }

    private void OnInitItem(GameObject go, int wrapIndex, int realIndex)
    {
        int index = Mathf.Abs(realIndex);
        // The value returned by the item's Show is kept for the refresh button.
        curIndex = listRoomIten[wrapIndex].Show(index);

        if (!isNet)
        {
            // Once set, it stays true until OnShow or RefreshUI resets it.
            isNet = roomModel.CheckNeedNet(iTabIndex, index);
        }
    }

    private void OnResult_Sreach(ResponseBase response)
    {
        if (response.errorCode == EErrorCode.ErrorCode_Success)
        {
            Singleton<GUIManager>.Instance.ShowPanel<UIRoomPanel>();
        }
        else if (response.errorCode == EErrorCode.RoomPassword && isSearch)
        {
            isSearch = false;
            Singleton<GUIManager>.Instance.ShowPanel<UIInputPop>(0, (System.Action<string>)((string password) =>
            {
                roomControl.SendEnterRoom(OnResult_EnterRoom, _playerModel.GetCurrentCarUniqueID(), Utils.ToInt32(input_search.value), password);
            }));
        }
        else
        {
            UIPublicManager.OpenDialogWarnText(response.errorCode.ToString());
        }
    }

    private void OnResult_EnterRoom(ResponseBase response)
    {
        if (response.errorCode != EErrorCode.ErrorCode_Success)
        {
            UIPublicManager.OpenDialogWarnText(response.errorCode.ToString());
            if (itemPack != null)
            {
                // After a failed entry, the list is refreshed at the clicked item's index.
                roomModel.RefreshRoomList(iTabIndex, itemPack.curIndex);
            }
            return;
        }

        Singleton<GUIManager>.Instance.ShowPanel<UIRoomPanel>();

    }

    private void OnResult_QuickEnter(ResponseBase response)
    {
        if (response.errorCode != EErrorCode.ErrorCode_Success)
        {
            UIPublicManager.OpenDialogWarnText(response.errorCode.ToString());
            return;
        }
        Singleton<GUIManager>.Instance.ShowPanel<UIRoomPanel>();
    }

    private void PlayTween()
    {
        UITweener[] tweens = wrapcontent.GetComponentsInChildren<UITweener>();
        if (tweens == null)
        {
            return;
        }
        for (int i = 0; i < tweens.Length; i++)
        {
            // Disables tweens in groups other than 0 and 99. The group-3 tweens under wrapcontent
            // are then reset and played forward.
            if (tweens[i].tweenGroup > 0
                && tweens[i].tweenGroup != 99)
            {
                tweens[i].enabled = false;
            }
        }

        GlobalUI.OnResetUITweener(wrapcontent.transform, 3);
        UIPlayTween tween = UIUtils.GetCustomComponent<UIPlayTween>(wrapcontent.gameObject);
        if (tween != null)
        {
            tween.Play(3, true);
        }
    }
    private void ClearPrevData(int iCurIndex)
    {
        // Reselecting the current tab keeps its cached data.
        if (iTabIndex == iCurIndex)
        {
            return;
        }

        roomModel.Clear(roomModel.GetCustomType(iTabIndex));
        iTabIndex = iCurIndex;
    }
    #endregion
}
