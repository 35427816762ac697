/*
 * Popup listing each grade set of the current ranked season in a recycled scroll list of eight
 * badge items. CreateComponent wraps item_0 to item_7 and hooks the wrap content's init callback.
 * OnShow sets the index range from the season's set count, and NGUI then calls OnInitItem to fill
 * each visible item.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// UIRankedBadgePop.cs
/// </summary>
public class UIRankedBadgePop : UIPopBase
{
    private UIScrollView scroll_view;
    private UIWrapContent wrapcontent;
    private List<UIRankedBadgeItem> listItem;
    private RankedGameModel rankedModel;
    /// <summary>
    /// Number of grade sets in the season, set in OnShow and used by OnInitItem to hide items past
    /// the end.
    /// </summary>
    private int maxCount;
    public UIRankedBadgePop()
    {
    }
    public override void ClearUIData()
    {
        base.ClearUIData();
        scroll_view = null;
        wrapcontent = null;
        rankedModel = null;
        if (listItem != null)
        {
            for (int i = 0, max = listItem.Count; i < max; ++i)
            {
                listItem[i].ClearDataComponent();
                listItem[i] = null;
            }
            listItem = null;
        }
    }

    protected override void CreateComponent()
    {
        base.CreateComponent();
        rankedModel = ModelManager.GetModel<RankedGameModel>();
        listItem = new List<UIRankedBadgeItem>();

        scroll_view = UIUtils.FindComponentByChild<UIScrollView>(transform, "adapter/frame/content/scroll_view");

        wrapcontent = UIUtils.FindComponentByChild<UIWrapContent>(transform, "adapter/frame/content/scroll_view/wrapcontent");

        for (int i = 0; i < 8; ++i)
        {
            listItem.Add(new UIRankedBadgeItem(UIUtils.FindComponentByChild<Transform>
                (transform, "adapter/frame/content/scroll_view/wrapcontent/item_{0}",i)));
        }

        wrapcontent.onInitializeItem = OnInitItem;
    }

    protected override void OnShow(params object[] args)
    {
        base.OnShow(args);
        // Each missing link in the model chain logs an error and stops before the list is set up.
        if (rankedModel == null)
        {
            CAppLogPrint.ErrorFormat("rankedModel 为空");
            return;
        }
        if (rankedModel.rankedGame == null)
        {
            CAppLogPrint.ErrorFormat("rankedModel.rankedGame 为空");
            return;
        }
        if (rankedModel.rankedGame.rankedSeason == null)
        {
            CAppLogPrint.ErrorFormat("rankedModel.rankedGame.rankedSeason 为空");
            return;
        }
        maxCount = TableInit.rankedGrade.GetCount(rankedModel.rankedGame.rankedSeason.gradId);
        wrapcontent.minIndex = 0;
        // With no sets, maxIndex is clamped to 0; OnInitItem then hides index 0, because 0 is not
        // below a maxCount of 0.
        wrapcontent.maxIndex = maxCount - 1 < 0 ? 0 : maxCount - 1;
        // The child names item_0 to item_7 sort in the order they were added to listItem, so the
        // wrapIndex given to OnInitItem picks the matching wrapper.
        wrapcontent.SortAlphabetically();
        scroll_view.ResetPosition();
    }

    private void OnInitItem(GameObject go, int wrapIndex, int realIndex)
    {
        // Mathf.Min with a single value returns that value, so indexshow equals realIndex.
        int indexshow = Mathf.Min(realIndex);
        if (indexshow >= maxCount)
        {
            UIUtils.SetActive(go, false);
            return;
        }
        UIUtils.SetActive(go, true);

        listItem[wrapIndex].Show(indexshow);
    }
}
