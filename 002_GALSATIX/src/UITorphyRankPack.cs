/*
 * Cup pack that adds the cup's ranking below the base pack's content. The player's own entry is
 * shown in a fixed row. The ranking list reuses seven wrap-content rows, caps the count at 100 and
 * shows the entries in list order.
 */
using UnityEngine;
using System.Collections.Generic;

public class UITorphyRankPack : UITorphyPackBase
{
    public UITorphyRankPack(Transform tranf) : base(tranf) { }

    UIScrollView scroll_view;
    UIWrapContent wrapcontent;
    UITorphyRankItemPack myRank;
    List<UITorphyRankItemPack> listRank;

    protected override void OnInit()
    {
        base.OnInit();
        listRank = new List<UITorphyRankItemPack>();
        scroll_view = UIUtils.FindComponentByChild<UIScrollView>(transform, "rank/scroll_view");
        wrapcontent = UIUtils.FindComponentByChild<UIWrapContent>(transform, "rank/scroll_view/wrapcontent");
        myRank = new UITorphyRankItemPack(UIUtils.FindComponentByChild<Transform>(transform, "myself"));
        for (int i = 0; i < 7; i++)
        {
            listRank.Add(new UITorphyRankItemPack(
                UIUtils.FindComponentByChild<Transform>(transform, "rank/scroll_view/wrapcontent/item_{0}", i)));
        }
        wrapcontent.onInitializeItem = OnInitItem;
    }

    protected override void OnShow()
    {
        base.OnShow();
        myRank.Show(gameCup.myRank, gameCup.myRank.iRank);
        int rankCount = gameCup.listRank.Count;
        if (rankCount > 100) rankCount = 100;
        // A count of 0 or 1 still sets minIndex to -1. OnInitItem hides any row past the real
        // count. With 30 entries, minIndex is -29.
        wrapcontent.minIndex = rankCount <= 1 ? -1 : 1 - rankCount;
        wrapcontent.maxIndex = 0;
        wrapcontent.SortAlphabetically();
        scroll_view.ResetPosition();
    }

    private void OnInitItem(GameObject go, int wrapIndex, int realIndex)
    {
        if (gameCup == null)
        {
            UIUtils.SetActive(go, false);
            return;
        }
        int real = Mathf.Abs(realIndex);
        if (gameCup.listRank == null || gameCup.listRank.Count <= real)
        {
            UIUtils.SetActive(go, false);
            return;
        }

        UIUtils.SetActive(go, true);
        // Entries are zero-based, so the shown rank is real + 1.
        listRank[wrapIndex].Show(gameCup.listRank[real], real + 1);
    }
}

public class UITorphyRankItemPack : UIRankItemPack
{
    public UITorphyRankItemPack(Transform tranf) : base(tranf) { }
    
    UILabel label_time_desc;
    UILabel label_time;

    protected override void OnInit()
    {
        base.OnInit();
        label_time_desc = UIUtils.FindComponentByChild<UILabel>(transform, "label_time_desc");
        label_time = UIUtils.FindComponentByChild<UILabel>(transform, "label_time");


        if(this.icon_logo != null)
        {
            // The car logo is drawn at a quarter of its size in these rows.
            this.icon_logo.transform.localScale = Vector3.one * 0.25f;
        }
    }

    public override void Show(RankBaseInfo info, int indez)
    {
        if (info == null)
        {
            // A null entry hides the row instead of filling it.
            UIUtils.SetActive(gameObject, false);
            return;
        }
        UIUtils.SetActive(gameObject, true);
        InitBaseInfo(info, indez); 
        InitCarRank(info);
        UIUtils.SetText(label_time_desc, "rank_torphy_time_title");
        // The entry must be a RankTorphyInfo. Its score is shown as a time.
        UIUtils.SetText(label_time, Utils.ToTimeFormat(((RankTorphyInfo)info).score));
    }
}
