/*
 * Fills a match-entry screen with PVP entrance rows from the table, using ten prebuilt scroll
 * slots, next to a container widget that refreshes every frame. When the open animation ends it
 * lets the guide system start, and the first drag of the list removes any hand hint.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIQuickPanel : UIPanelBase
{
    UIScrollView scroll_view;

    List<UIQuickItemPack> listQuick;

    List<Table_PvpEntrance> listData;

    UIPVPContainer container;

    ContainerModel containerModel;
    public override ModelBase[] GetModelData()
    {
        return new ModelBase[1] { containerModel };
    }
    protected override void CreateComponent()
    {
        base.CreateComponent();

        _topPack.SetModeName("InterfaceName_Match");

        listQuick = new List<UIQuickItemPack>();
        containerModel = ModelManager.GetModel<ContainerModel>();
        scroll_view = UIUtils.FindComponentByChild<UIScrollView>(transform, "adapter/center/scroll_view");
        // Ten slots, item_0 to item_9, are found by formatted child path.
        for (int i = 0; 10 > i; ++i)
        {
            listQuick.Add(new UIQuickItemPack(UIUtils.FindComponentByChild<Transform>(transform, "adapter/center/scroll_view/wrapcontent/item_{0}", i)));
        }

        container = new UIPVPContainer(UIUtils.FindComponentByChild<Transform>(transform, "adapter/center/container/left/icon_container"));
        UIUtils.SetActive(container.transform, false);

        scroll_view.onDragStarted += onDragStartedAction;
    }

    protected override void OnShow(params object[] args)
    {
        base.OnShow(args);

        scroll_view.ResetPosition();
        // All slots are hidden, then the first min(10, rows) are filled: 7 rows show slots 0–6,
        // and 14 rows show only the first 10.
        foreach (UIQuickItemPack itemPack in listQuick)
            itemPack.SetState(false);
        listData = TableInit.pvpEntrance.GetAll();
        int minSize = Mathf.Min(listQuick.Count, listData.Count);
        for (int i = 0; minSize > i; ++i)
        {
            listQuick[i].SetState(true);
            listQuick[i].Show(listData[i]);
        }
        container.Show();
        // An optional first argument is passed as a string to ShowHandHint.
        if (args.Length > 0)
        {
            ShowHandHint(this.GetArgs<string>(0));
        }
    }

    protected override void OnOpenAnimFinish()
    {
        base.OnOpenAnimFinish();
        // The guide check waits for the open animation, so a step appears only once the panel is
        // in place.
        GuideStatic.checkOpenGuide();
        _topPack.ShowNotice();
    }

    protected override void PlayCloseTween()
    {
        _topPack.HideNotice();
        base.PlayCloseTween();
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        container.Refresh();
    }

    /// <summary>
    /// Only the first drag after a hint removes UIHandPanel; clearing the flag makes later drags do
    /// nothing.
    /// </summary>
    void onDragStartedAction()
    {
        if (bShowHandHint)
        {
            Singleton<GUIManager>.Instance.RemovePanel<UIHandPanel>();
            bShowHandHint = false;
        }
    }
}
