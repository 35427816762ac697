/*
 * Scrollable list of up to fourteen cup cards. OnInit binds fifteen item packs to item_00 to
 * item_14. Show refreshes the model's time and cup order, resets the scroll position and fills the
 * cards from the sorted cup ids. Update forwards to every card, and cards without a cup skip their
 * own update.
 */
using System.Collections.Generic;
using UnityEngine;

public class UITorphyListPack : ComponentBase
{
    private UIScrollView scroll_view;
    private List<UITorphyItemPack> listItem;
    private CupMatchModel cupModel;
    private CupMatchControl cupControl;

    public UITorphyListPack(Transform tranf) : base(tranf)
    { }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        scroll_view = null;
        if (listItem != null)
        {
            for (int i = 0, max = listItem.Count; i < max; i++)
            {
                listItem[i].ClearDataComponent();
                listItem[i] = null;
            }
            listItem = null;
        }
        cupModel = null;
        cupControl = null;
    }

    protected override void OnInit()
    {
        listItem = new List<UITorphyItemPack>();
        cupModel = ModelManager.GetModel<CupMatchModel>();
        cupControl = ControlManager.GetControl<CupMatchControl>();
        scroll_view = UIUtils.FindComponentByChild<UIScrollView>(transform, "frame/scroll_view");

        for (int i = 0; i < 15; i++)
        {
            listItem.Add(new UITorphyItemPack(UIUtils.FindComponentByChild<Transform>(transform, "frame/scroll_view/wrapcontent/item_{0}", i.ToString("00"))));
        }
    }

    public void Show()
    {
        cupModel.UpdateZeroTime();
        cupModel.SortTorphy();
        scroll_view.ResetPosition();

        // Item 0 is never filled or hidden here; cup i-1 goes to item i. With 15 items and 20
        // cups, count is min(14, 20) = 14, so items 1 to 14 show cups 0 to 13; with 3 cups, items
        // 4 to 14 are hidden.
        int count = Mathf.Min(listItem.Count - 1, cupModel.listCupId.Count);
        for (int i = 1; i < listItem.Count; i++)
        {
            if (i <= count)
            {
                listItem[i].SetState(true);
                listItem[i].Show(cupModel.listCupId[i-1]);
            }
            else
            {
                listItem[i].SetState(false);
            }
        }
    }

    public void Update()
    {
        if (listItem != null)
        {
            foreach (var item in listItem)
            {
                item.Update();
            }
        }
    }
}
