/*
 * Shop-style panel: a header plus a wrap list whose rows each hold two purchasable entries, so the
 * row count is half the child ids, rounded up. On the first show since creation or Hide, it asks
 * the activity control to sync shop data for the child ids, at most once every ten seconds per
 * activity table id. The list is rebuilt when that sync handler runs. onItemUpdate fills each row
 * from the current style.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UIActivityRight_5 : UIActivityRight_Base
{
    protected UIActivityRight_Top top;

    protected UIActivityWrapList list;

    /// <summary>
    /// Maps an activity table id to the time before which another shop sync is skipped.
    /// </summary>
    private Dictionary<int, DateTime> syncDict = new Dictionary<int, DateTime>();

    private bool firstShow = true;

    public UIActivityRight_5(Transform tranf) : base(tranf)
    {

    }

    protected override void OnInit()
    {
        base.OnInit();
        top = new UIActivityRight_Top(UIUtils.FindComponentByChild<Transform>(transform, "top"));
        list = new UIActivityWrapList(UIUtils.FindComponentByChild<Transform>(transform, "center"), 100);
        list.onItemUpdate = onItemUpdate;
        list.autoResetPosition = false;
        list.CreateItems(8, (t) => { return new UIActivityRight_5Item(t); });
    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        top.ClearDataComponent();
        top = null;
        list.ClearDataComponent();
        list = null;
    }
    protected override void OnShow()
    {
        base.OnShow();
        top.Show(styleBase);
        // Two entries per row: 5 child ids give CeilToInt(2.5) = 3 rows.
        int counts = Mathf.CeilToInt(styleBase.activityData.listChildId.Count * 0.5f);
        list.Config(counts, true, 0);

        bool isSync = true;
        // syncDict survives Hide, so reopening the same activity within ten seconds skips the sync
        // even though firstShow is true again.
        if (syncDict.ContainsKey(styleBase.activityData.iTableId) && NetTime.GetCurTime() < syncDict[styleBase.activityData.iTableId])
        {
            isSync = false;
        }
        if (isSync && firstShow)
        {
            // The cooldown is set when the request is sent, not when the reply arrives.
            syncDict[styleBase.activityData.iTableId] = NetTime.GetCurTime().AddSeconds(10);
            ControlManager.GetControl<ActivityControl>().SyncShopData(styleBase.activityData.listChildId, syncDataHandler);
        }
        firstShow = false;
    }

    void syncDataHandler()
    {
        int counts = Mathf.CeilToInt(styleBase.activityData.listChildId.Count * 0.5f);
        list.Config(counts, true, 0);
    }

    void onItemUpdate(UIActivityRight_List_Item item)
    {
        UIActivityRight_5Item t = item as UIActivityRight_5Item;
        t.Show(styleBase);
    }

    public override void Hide()
    {
        base.Hide();
        list.Hide();
        // Reset so that the next show may sync again.
        firstShow = true;
    }
}
