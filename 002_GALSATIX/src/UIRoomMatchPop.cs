/*
 * Shows a match-mode popup with four mode buttons and three lap tabs. OnShow highlights the button
 * that matches the given match type and selects the given tab. Clicks on buttons named
 * "Btn_item_N" move the highlight. The lap tabs are visible only for the racing mode and update
 * tabId through OnChangeLap. Confirming passes the mode at selectIndex in arrMatch, together with
 * tabId, to the caller's callback once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 选择比赛模式弹窗
/// </summary>
public class UIRoomMatchPop : UIPopBase
{
    // 模式列表
    private UIRichText label_title;
    private List<UISprite> listSelected;

    //圈数Tabbox
    private UIToggle[] arrBox;

    private GameObject objTab;

    //数据
    private EMatchType matchType;
    private int selectIndex;
    private System.Action<EMatchType, int> actionCall;
    private int tabId;
    
    /// <summary>
    /// The order must match the button suffixes 0 to 3 and the selectIndex values chosen in OnShow.
    /// </summary>
    private EMatchType[] arrMatch = new EMatchType[]
                    {EMatchType.Match_QuickStart,
                         EMatchType.Match_Racing,
                         EMatchType.Match_Elimination,
                         EMatchType.Match_Timer
                    };

    protected override void CreateComponent()
    {
        base.CreateComponent();

        listSelected = new List<UISprite>();
        arrBox = new UIToggle[3];
        
        label_title = UIUtils.FindComponentByChild<UIRichText>(transform, "adapter/frame/label_title");
        for (int i = 0; i < 4; i++)
        {
            listSelected.Add(
                UIUtils.FindComponentByChild<UISprite>(transform, "adapter/frame/scroll_view/grid/Btn_item_{0}/icon_selected", i));
        }

        for (int i = 0; i < 3; i++)
        {
            arrBox[i] = UIUtils.FindComponentByChild<UIToggle>(transform, "adapter/frame/Tab/Tab_{0}", i);
            arrBox[i].onChange.Add(new EventDelegate(OnChangeLap));
        }
        objTab = UIUtils.FindGameObectByChild(transform, "adapter/frame/Tab");
    }

    protected override void OnShow(params object[] args)
    {
        base.OnShow(args);

        matchType = GetArgs<EMatchType>(0);
        actionCall = GetArgs<System.Action<EMatchType, int>>(1);
        tabId = GetArgs<int>(2);

        UIUtils.SetText(label_title, "room_select_mode");

        foreach (UISprite item in listSelected)
        {
            UIUtils.SetActive(item, false);
        }

        // Match types other than these four leave selectIndex at its last value.
        switch (matchType)
        {
            case EMatchType.Match_QuickStart:
                selectIndex = 0;
                break;

            case EMatchType.Match_Racing:
                selectIndex = 1;
                break;

            case EMatchType.Match_Elimination:
                selectIndex = 2;
                break;

            case EMatchType.Match_Timer:
                selectIndex = 3;
                break;
        }

        OnMatchSelect();
        UIUtils.SetActive(listSelected[selectIndex], true);

        // Setting an already-on toggle to true does not raise onChange. So this branch sets
        // UIToggle.current itself, calls OnChangeLap directly, then clears current so no stale
        // toggle is left behind. In the other branch, the assignment raises onChange, which runs
        // OnChangeLap. tabId must be between 0 and 2.
        if (arrBox[tabId].value)
        {
            UIToggle.current = arrBox[tabId];
            OnChangeLap();
            UIToggle.current = null;
        }
        else
        {
            arrBox[tabId].value = true;
        }
    }

    protected override void OnClicked(GameObject go)
    {
        base.OnClicked(go);

        if (go.name.StartsWith("Btn_item_"))
        {
            // For example, "Btn_item_2" gives index 2. Clicking the button that is already
            // selected changes nothing.
            int index = Utils.ToInt32(go.name.Replace("Btn_item_", string.Empty));
            if (selectIndex == index)
            {
                return;
            }
            UIUtils.SetActive(listSelected[selectIndex], false);
            selectIndex = index;
            UIUtils.SetActive(listSelected[selectIndex], true);
            OnMatchSelect();
        }
    }

    protected override void OnOK_Click()
    {
        base.OnOK_Click();
        if (actionCall != null)
        {
            // The callback is cleared after one call, so repeated confirms do nothing.
            actionCall(arrMatch[selectIndex], tabId);
            actionCall = null;
        }
    }

    #region 选中模式
    /// <summary>
    /// 选中Match
    /// </summary>
    private void OnMatchSelect()
    {
        //0. 疾速 1. 竞速赛  2.淘汰赛
        if (selectIndex == 1)
        {
            // Lap tabs apply only to selectIndex 1, which is Match_Racing in arrMatch.
            UIUtils.SetActive(objTab, true);
        }
        else
        {
            UIUtils.SetActive(objTab, false);
        }
    }
    #endregion

    #region 修改圈数

    private void OnChangeLap()
    {
        // Calls for a toggle being switched off return early, so only the newly checked tab sets
        // tabId. Toggle names other than Tab_0 to Tab_2 leave tabId unchanged.
        if (UIToggle.current == null
            || !UIToggle.current.value)
        {
            return;
        }

        switch (UIToggle.current.name)
        {
            case "Tab_0":
                tabId = 0;
                break;

            case "Tab_1":
                tabId = 1;
                break;

            case "Tab_2":
                tabId = 2;
                break;
        }
    }
    #endregion
}
