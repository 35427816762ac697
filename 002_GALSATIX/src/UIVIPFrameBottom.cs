/*
 * Builds a bottom strip of VIP-level buttons on an NGUI UIWrapContent that recycles eight
 * BottomBtnItem cells. Show sets the wrap's index range and an offset, OnInitItem maps each
 * recycled cell's real index back to a VIP table row, and OnClick keeps one button selected and
 * forwards its level to the callback set through BottomSetAction. BottomBtnItem remembers the
 * level it was selected at, so a recycled cell redraws as selected only when it shows that same
 * level again.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// VIP界面底部组件
/// </summary>


public class UIVIPFrameBottom : ComponentBase
{
    #region 变量
    private BottomBtnItem _prevBtnItem;
    private List<BottomBtnItem> _itembtnList;
    private UIWrapContent _uiWrap;
    private UIScrollView _scroll_view;
    private Action<int> _action;
    /// <summary>
    /// Show's iLevel % 8 and the offset formula both assume this same cell count.
    /// </summary>
    private const int maxCellNum = 8;       //底部按钮最大数量
    /// <summary>
    /// Added to or subtracted from the wrap's real index in OnInitItem to get a VIP table index.
    /// </summary>
    private int iOffset;

    private PlayerAttriModel playerModel;     //玩家数据 
    #endregion

    public UIVIPFrameBottom(Transform tranf) : base(tranf) { }

    #region SelfFunc
    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        // Needs OnInit to have run, since the list is created there.
        foreach (BottomBtnItem item in _itembtnList)
        {
            item.ClearDataComponent();
        }
        _uiWrap = null;
        _scroll_view = null;
        _itembtnList = null;
        _action = null;
        _prevBtnItem = null;
    }

    protected override void OnInit()
    {
        playerModel = ModelManager.GetModel<PlayerAttriModel>();
        _itembtnList = new List<BottomBtnItem>();

        _scroll_view = UIUtils.FindComponentByChild<UIScrollView>(transform, "scroll_view");
        _uiWrap = UIUtils.FindComponentByChild<UIWrapContent>(transform, "scroll_view/uiwrap");
        for (int i = 0; i < maxCellNum; i++)
        {
            // Cell i is bound to the child bottom_btn{i}.
            BottomBtnItem item = new BottomBtnItem(UIUtils.FindComponentByChild<Transform>(transform, "scroll_view/uiwrap/bottom_btn{0}", i));
            item.SetCallback(OnClick);
            _itembtnList.Add(item);
        }
        _uiWrap.onInitializeItem = OnInitItem;
    }

    private void OnInitItem(GameObject go, int wrapIndex, int realIndex)
    {
        int iIndex = 0;
        // For example, with iOffset 0 a realIndex of -3 gives 3; with iOffset 5, realIndex -7
        // gives 12 and realIndex 2 gives 3.
        if (realIndex <= 0)
        {
            iIndex = Mathf.Abs(realIndex) + iOffset;
        }
        else
        {
            iIndex = iOffset - Mathf.Abs(realIndex);
        }
        UIUtils.SetActive(go, true);
        // wrapIndex picks the cell, and the VIP row at iIndex supplies the level it shows.
        _itembtnList[wrapIndex].Show(TableInit.VIP[iIndex].iTableId);
    }

    private void OnClick(BottomBtnItem itemInfo)
    {
        if (itemInfo == null) { return; }
        if (_prevBtnItem != null)
        {
            _prevBtnItem.SetSelectState(false);
        }
        _prevBtnItem = itemInfo;
        itemInfo.SetSelectState(true);
        if (_action != null)
            _action(itemInfo._iLevel);
    }

    public void Show(int iLevel)
    {
        int index = iLevel % 8;
        BottomBtnItem itembtn = null;
        int iVipMaxLevel = TableInit.VIP.GetVipMaxLevel;
        // The range top is the player's level + 1, unless the player is already at the table's max
        // level.
        if (playerModel.GetPlayerVipLevel() < iVipMaxLevel)
        {
            iVipMaxLevel = playerModel.GetPlayerVipLevel() + 1;
        }
        // Levels up to 6 use the range -6..0, which maps to levels 0..6; the selected cell is
        // iLevel % 8, so level 3 selects cell 3.
        if (iLevel <= 6)
        {
            iOffset = 0;
            _uiWrap.maxIndex = 0;
            _uiWrap.minIndex = -6;
            itembtn = _itembtnList[index];
        }
        else
        {
            // Example: max level 12 and player level 11 give iVipMaxLevel 12, iOffset 12 % 8 + 1 =
            // 5, range -7..5, and cell 11 - 5 = 6. This branch picks the cell from the player's
            // level, not from iLevel.
            iOffset = iVipMaxLevel % 8 + 1;
            _uiWrap.maxIndex = iOffset;
            _uiWrap.minIndex = iOffset - iVipMaxLevel;
            itembtn = _itembtnList[playerModel.GetPlayerVipLevel() - iOffset];
        }
        // Re-sorting the cells and resetting the scroll makes the wrap lay out the new range
        // before the chosen button is selected.
        _uiWrap.SortAlphabetically();
        _scroll_view.ResetPosition();
        OnClick(itembtn);
    }

    private void Refresh(int iLevel)
    {
    }

    public void BottomSetAction(Action<int> action)
    {
        _action = action;
    }
    #endregion
}

/// <summary>
/// VIP界面底部按钮类
/// </summary>
public class BottomBtnItem : ComponentBase
{
    #region 变量
    public UILabel _label;
    public UISprite _icon;
    public int _iLevel;
    private Action<BottomBtnItem> actionCall;
    private bool isSelected;
    /// <summary>
    /// The level this cell was selected at, or -1 when it is not selected.
    /// </summary>
    private int _selectLevel;
    #endregion
    public BottomBtnItem(Transform tranf) : base(tranf) { }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        _label = null;
        _icon = null;
        actionCall = null;
        _selectLevel = -1;
    }

    #region SelfFunc
    protected override void OnInit()
    {
        _icon = UIUtils.FindComponentByChild<UISprite>(transform,"icon");
        _label = UIUtils.FindComponentByChild<UILabel>(transform,"Label");
        _selectLevel = -1;
        UIUtils.SetActive(_icon, false);
        UIEventListener.Get(gameObject).onClick = OnClick;
    }

    public void Show(int vipLevel)
    {
        _iLevel = vipLevel;
        // A recycled cell shows as selected only if it gets the level it was selected at.
        if (_selectLevel == _iLevel)
        {
            UIUtils.SetActive(_icon, true);
            UIUtils.SetData(_label, Language.ValueForKey("VIP_tip_select", vipLevel));
        }
        else
        {
            UIUtils.SetActive(_icon, false);
            UIUtils.SetData(_label, Language.ValueForKey("VIP_tip_nonselect", vipLevel));
        }
    }

    public void SetSelectState(bool state)
    {
        isSelected = state;
        UIUtils.SetActive(_icon, state);
        if (isSelected)
        {
            // Remembers the level so Show keeps the selected look if the cell is redrawn with the
            // same level.
            _selectLevel = _iLevel;
            UIUtils.SetData(_label, Language.ValueForKey("VIP_tip_select", _iLevel));
        }
        else
        {
            UIUtils.SetData(_label, Language.ValueForKey("VIP_tip_nonselect", _iLevel));
            _selectLevel = -1;
        }
    }

    public void SetCallback(Action<BottomBtnItem> callback)
    {
        actionCall = callback;
    }
    public override void OnClick (GameObject go)
    {
        base.OnClick(go);
        // The bottom strip's OnClick receives this item and does the selection handling.
        if (actionCall != null)
            actionCall(this);
    }
    #endregion
}
