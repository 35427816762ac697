/*
 * Shows a recycled wrap list with one UIVIPFrameRightItem per VIP level. Show works out the range
 * of levels to show from the requested level and the player's VIP level, and moves minIndex so the
 * requested level starts near the top. OnInitializeItem turns each row's real index into a level
 * by subtracting minIndex and hides rows outside the range. SetAction hands one callback to every
 * row.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIVIPGift  : ComponentBase
{
    UIScrollView _scroll_view;
    UIWrapContent _uiWrap;
    List<UIVIPFrameRightItem> listItem;

    PlayerAttriModel playerModel;

    public UIVIPGift(Transform tranf)
        : base(tranf)
    {
    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        _scroll_view = null;
        _uiWrap = null;
        for (int i = 0; i < listItem.Count; i++)
        {
            listItem[i].ClearDataComponent();
            listItem[i] = null;
        }
        listItem = null;
    }

    protected override void OnInit()
    {
        playerModel = ModelManager.GetModel<PlayerAttriModel>();
        _scroll_view = UIUtils.FindComponentByChild<UIScrollView>(transform, "scrollview");
        _uiWrap = UIUtils.FindComponentByChild<UIWrapContent>(transform, "scrollview/wrap");

        int iMaxNum = _uiWrap.transform.childCount;
        listItem = new List<UIVIPFrameRightItem>();
        // Rows are looked up as item0 followed by the index, so i = 0 gives item00 and i = 10
        // gives item010.
        for (int i = 0; i < iMaxNum; i++)
        {
            UIVIPFrameRightItem item = new UIVIPFrameRightItem(
                UIUtils.FindComponentByChild<Transform>(transform, "scrollview/wrap/item0{0}", i));
            listItem.Add(item);
        }

        // Added with +=, so calling OnInit again would register the handler twice.
        _uiWrap.onInitializeItem += OnInitializeItem;
    }

    public void SetAction(Action<int> action)
    {
        for (int i = 0; i < listItem.Count; i++)
        {
            listItem[i].SetAction(action);
        }
    }

    /// <summary>
    /// The top level shown is the player's level plus one, capped at the table maximum and at least
    /// 6 when both values are below 6. minIndex is chosen so that real index 0 shows level iLevel -
    /// 2 for middle levels, iLevel - 1 for level 1, iLevel - 3 at the maximum level and level 0 for
    /// iLevel 0. For example, iLevel 4 gives minIndex -2, so real index 2 shows level 4.
    /// </summary>
    public void Show(int iLevel)
    {
        UIUtils.SetActive(gameObject, true);
        int iMaxLv = TableInit.VIP.GetVipMaxLevel;

        if (playerModel.GetPlayerVipLevel() < iMaxLv)
        {
            iMaxLv = playerModel.GetPlayerVipLevel() + 1;
        }

        if (iLevel < 6 && iMaxLv < 6)
        {
            iMaxLv = 6;
        }

        if (iLevel == 0)
        {
            _uiWrap.maxIndex = iMaxLv;
            _uiWrap.minIndex = 0;
        }
        else if (iLevel < 2)
        {
            _uiWrap.minIndex = 1 - iLevel;
            _uiWrap.maxIndex = 1-iLevel + iMaxLv;
        }
        else if (iLevel < TableInit.VIP.GetVipMaxLevel)
        {
            _uiWrap.minIndex = 2 - iLevel ;
            _uiWrap.maxIndex = 2 - iLevel + iMaxLv;
        }
        else
        {
            _uiWrap.minIndex = 3 - iLevel ;
            _uiWrap.maxIndex = 3 - iLevel + iMaxLv;
        }
        _uiWrap.SortAlphabetically();
        _scroll_view.ResetPosition();

        Vector3 pos = new Vector3(65, 0, 0);
        // For levels above 4 on screens wider than 1.8:1, the scroll view springs to a fixed
        // position.
        if (iLevel > 4)
        {
            if ((float)Screen.width / Screen.height > 1.8f)
            {
                SpringPanel.Begin(_scroll_view.gameObject, pos, 8f);
            }
        }
    }

    /// <summary>
    /// Only active rows are refreshed, because OnInitializeItem hides rows outside the range.
    /// </summary>
    public override void Refresh()
    {
        base.Refresh();

        for (int i = 0; i < listItem.Count; i++)
        {
            if (listItem[i].gameObject.activeSelf)
            {
                listItem[i].Refresh();
            }
        }
    }

    /// <summary>
    /// The level is realIndex minus minIndex; rows below 0, above the table maximum or above
    /// maxIndex minus minIndex are hidden. For example, with minIndex -2 and maxIndex 4, real index
    /// -3 gives -1 and is hidden.
    /// </summary>
    private void OnInitializeItem(GameObject go, int wrapIndex, int realIndex)
    {
        int index = 0;
        index = realIndex - _uiWrap.minIndex;
        if (index < 0)
        {
            UIUtils.SetActive(go, false);
            return;
        }
        if (index > TableInit.VIP.GetVipMaxLevel)
        {
            UIUtils.SetActive(go, false);
            return;
        }
        if (index > _uiWrap.maxIndex - _uiWrap.minIndex)
        {
            UIUtils.SetActive(go, false);
            return;
        }
        UIUtils.SetActive(go, true);

        listItem[wrapIndex].Show(index);
    }
}
