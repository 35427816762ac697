/*
 * Holds a two-tab popup with a scrolling list. CreateComponent only looks up the tab toggles and
 * their labels, the item prefab, the scroll bar and view, and both wrap components on one child.
 * ClearUIData nulls the entries of both arrays in a single loop.
 */
using UnityEngine;

public class UIRoomFriendPop : UIPopBase
{
    #region control component
    UIToggle[] arrToggle;
    UILabel[] arrLabel;
    UILabel label_content;//内容文本
    GameObject itemPrefab;//itemprefab
    UIScrollBar scrollBar;
    UIScrollView scrollView;
    UIWrapContent wrapContent;
    UIWrapContentExtend wrapContentExtend;
    #endregion

    public UIRoomFriendPop() { }

    protected override void CreateComponent()
    {
        base.CreateComponent();
        arrToggle = new UIToggle[2];
        arrLabel = new UILabel[2];
        itemPrefab = UIUtils.FindGameObectByChild(mTransform, "left/item");
        scrollBar = UIUtils.FindComponentByChild<UIScrollBar>(mTransform, "left/scroll_bar");
        scrollView = UIUtils.FindComponentByChild<UIScrollView>(mTransform, "left/scroll_view");
        wrapContent = UIUtils.FindComponentByChild<UIWrapContent>(mTransform, "left/scroll_view/uiwrap");
        // Fetched from the same path as wrapContent, so both components sit on one object.
        wrapContentExtend = UIUtils.FindComponentByChild<UIWrapContentExtend>(mTransform, "left/scroll_view/uiwrap");
        for (int i = 0,imax = 2; i < imax; i++)
        {
            arrLabel[i] = UIUtils.FindComponentByChild<UILabel>(mTransform, "left/Tab/Tab_{0}/label", i);
            arrToggle[i] = UIUtils.FindComponentByChild<UIToggle>(mTransform, "left/Tab/Tab_{0}", i);
        }
    }

    protected override void OnShow(params object[] args)
    {
        base.OnShow(args);
    }

    public override void ClearUIData()
    {
        base.ClearUIData();
        // The loop bound comes from arrToggle but also clears arrLabel; both hold 2 entries.
        for (int i = 0, imax = arrToggle.Length; i < imax; i++)
        {
            arrToggle[i] = null;
            arrLabel[i] = null;
        }
    }
}
