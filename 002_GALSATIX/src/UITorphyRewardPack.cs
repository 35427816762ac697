/*
 * Cup pack that adds the cup's reward tiers below the base pack's content. Eight wrap-content rows
 * are reused over gameCup.listReward. Each row shows a title, a description, up to three reward
 * icons and a complete marker.
 */
using UnityEngine;
using System.Collections.Generic;

public class UITorphyRewardPack : UITorphyPackBase
{
    public UITorphyRewardPack(Transform tranf) : base(tranf) { }

    UIScrollView scroll_view;
    UIWrapContent wrapcontent;
    List<UITorphyRewardItemPack> listItem;

    protected override void OnInit()
    {
        base.OnInit();
        listItem = new List<UITorphyRewardItemPack>();
        scroll_view = UIUtils.FindComponentByChild<UIScrollView>(transform, "rank/scroll_view");
        wrapcontent = UIUtils.FindComponentByChild<UIWrapContent>(transform, "rank/scroll_view/wrapcontent");

        for (int i = 0; i < 8; i++)
        {
            listItem.Add(new UITorphyRewardItemPack(
                UIUtils.FindComponentByChild<Transform>(transform, "rank/scroll_view/wrapcontent/item_{0}", i)));
        }
        wrapcontent.onInitializeItem = OnInitItem;
    }

    protected override void OnShow()
    {
        base.OnShow();
        // Rewards use the same index scheme as the rank list. minIndex never goes above -1, and
        // rows past the reward count are hidden.
        wrapcontent.minIndex = gameCup.listReward.Count <= 1 ? -1 : 1 - gameCup.listReward.Count;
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
        if (gameCup.listReward == null || gameCup.listReward.Count <= real)
        {
            UIUtils.SetActive(go, false);
            return;
        }

        UIUtils.SetActive(go, true);
        // real is both the reward's index and its position in the list.
        listItem[wrapIndex].Update(gameCup, real);
    }
}

public class UITorphyRewardItemPack : ComponentBase
{
    UILabel label_title;
    UILabel label_desc;
    GameObject complete;

    List<UIEquipIconBase> listItem;

    public UITorphyRewardItemPack(Transform tranf) : base(tranf) { }

    protected override void OnInit()
    {
        listItem = new List<UIEquipIconBase>();
        label_title = UIUtils.FindComponentByChild<UILabel>(transform, "label_title");
        label_desc = UIUtils.FindComponentByChild<UILabel>(transform, "label_desc");
        complete = UIUtils.FindGameObectByChild(transform, "complete");

        for (int i = 0; i < 3; i++)
        {
            listItem.Add(new UIEquipIconBase(
                UIUtils.FindComponentByChild<Transform>(transform, "item/item_{0}", i)));
            // Each of the three icons is set to show details.
            listItem[i].SetShowDetails(true);
        }
    }

    public void Update(GameCup cup, int index)
    {
        // The complete marker is reset first because the row object is reused for other rewards.
        UIUtils.SetActive(complete, false);
        var reward = cup.listReward[index];
        string label_title = reward.rewardName;
        string label_desc = reward.rewardDesc;
        Dictionary<int, int> dic = reward.dicReward;

        Show(label_title, label_desc, dic);
        // Type 1 counts as complete when cupRankFirst is 1. Type 2 counts as complete when
        // JoinStatus is not 0. Other types never show the marker.
        if (reward.type == 1 && cup.cupRankFirst == 1)
        {
            UIUtils.SetActive(complete, true);
        }
        else if (reward.type == 2 && cup.JoinStatus != 0)
        {
            UIUtils.SetActive(complete, true);
        }
    }

    private void Show(string title, string desc, Dictionary<int, int> dic)
    {
        UIUtils.SetText(label_title, title);
        UIUtils.SetText(label_desc, desc);
        // All icons are hidden first, so a row reused for a smaller reward set shows no stale
        // icons.
        foreach (var item in listItem)
        {
            item.Hide();
        }

        int count = Mathf.Min(listItem.Count, dic.Count);

        int index = 0;
        foreach (var reward in dic)
        {
            // Only the first three dictionary entries get an icon, in enumeration order. The rest
            // are skipped.
            if (index < count)
            {
                listItem[index].SetState(true);
                listItem[index].ShowSmallIcon(reward.Key, reward.Value);
            }
            index++;
        }
    }
}
