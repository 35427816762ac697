/*
 * Shows a recycled wrap list with one UIVIPFrameLeftItem per VIP level, on the same pattern as
 * UIVIPGift. Show sets the wrap's index range and offset from the requested and the player's VIP
 * level. OnInitializeItem maps each row's real index back to a level and hides rows outside the
 * range. It also checks the row index against the number of items and logs it instead of showing a
 * row.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIVIPPrivilege : ComponentBase
{
    UIScrollView _scroll_view;
    UIWrapContent _uiWrap;
    List<UIVIPFrameLeftItem> listItem;

    int iOffset;
    /// <summary>
    /// Replaced in OnInit by the real number of wrap children.
    /// </summary>
    int maxCellNum = 5;

    PlayerAttriModel playerModel;

    public UIVIPPrivilege(Transform tranf)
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
        _scroll_view = UIUtils.FindComponentByChild<UIScrollView>(transform, "privilege/scrollview");
        _uiWrap = UIUtils.FindComponentByChild<UIWrapContent>(transform, "privilege/scrollview/wrap");

        maxCellNum = _uiWrap.transform.childCount;
        listItem = new List<UIVIPFrameLeftItem>();
        // Rows are looked up as item followed by the index, so i = 0 gives item0.
        for (int i = 0; i < maxCellNum; i++)
        {
            UIVIPFrameLeftItem item = new UIVIPFrameLeftItem(
                UIUtils.FindComponentByChild<Transform>(transform, "privilege/scrollview/wrap/item{0}", i));
            listItem.Add(item);
        }

        _uiWrap.onInitializeItem = OnInitializeItem;
    }

    public void Show(int iLevel)
    {
        UIUtils.SetActive(gameObject, true);
        int iMaxLv = TableInit.VIP.GetVipMaxLevel;
        if (playerModel.GetPlayerVipLevel() < iMaxLv)
        {
            iMaxLv = playerModel.GetPlayerVipLevel() + 1;
        }

        // Any requested level below 6 fixes the top at 6, even if the player's next level is
        // higher; player level 9 with iLevel 3 gives 6, not 10.
        if (iLevel < 6)
        {
            iMaxLv = 6;
        }

        if (iLevel == 0)
        {
            _uiWrap.maxIndex = iMaxLv;
            _uiWrap.minIndex = 0;
        }
        else if (iLevel < 3)
        {
            _uiWrap.minIndex = 1 - iLevel;
            _uiWrap.maxIndex = 1-iLevel + iMaxLv;
        }
        else if (iLevel < TableInit.VIP.GetVipMaxLevel)
        {
            _uiWrap.minIndex = 2 - iLevel;
            _uiWrap.maxIndex = 2 - iLevel + iMaxLv;
        }
        else
        {
            _uiWrap.minIndex = 3 - iLevel;
            _uiWrap.maxIndex = 3 - iLevel + iMaxLv;
        }
        _uiWrap.SortAlphabetically();
        _scroll_view.ResetPosition();

        Vector3 pos = new Vector3(65, 0, 0);
        if (iLevel > 4)
        {
            if ((float)Screen.width / Screen.height > 1.8f)
            {
                SpringPanel.Begin(_scroll_view.gameObject, pos, 8f);
            }
        }
    }

    /// <summary>
    /// The level is realIndex minus minIndex, and rows outside 0 to the shown range or above the
    /// table maximum are hidden.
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
        if (index > _uiWrap.maxIndex -_uiWrap.minIndex)
        {
            UIUtils.SetActive(go, false);
            return;
        }

        UIUtils.SetActive(go, true);

        // Logs the row index instead of throwing when no item exists for it.
        if (listItem.Count > wrapIndex)
        {
            listItem[wrapIndex].Show(index);
        }
        else
        {
            CAppLogPrint.ErrorFormat(wrapIndex.ToString());
        }
    }
}
