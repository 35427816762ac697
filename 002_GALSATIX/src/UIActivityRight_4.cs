/*
 * Panel with a header and exactly two fixed item views, found at center/con/item0 and
 * center/con/item1. On show, the header's time label is overwritten with the activity's name
 * description. Each of the two views then gets the data for the first two child ids of the style,
 * looked up in the activity model.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIActivityRight_4 : UIActivityRight_Base
{
    protected UIActivityRight_Top top;

    protected UIActivityRight_List list;

    private List<UIActivityRight_4Item> items;

    public UIActivityRight_4(Transform tranf) : base(tranf)
    {
        
    }

    protected override void OnInit()
    {
        base.OnInit();
        top = new UIActivityRight_Top(UIUtils.FindComponentByChild<Transform>(transform, "top"));
        items = new List<UIActivityRight_4Item>();
        for (int i = 0; i < 2; i++)
        {
            items.Add(new UIActivityRight_4Item(UIUtils.FindComponentByChild<Transform>(transform, string.Format("center/con/item{0}", i))));
        }
    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();

        top.ClearDataComponent();
        top = null;

        int iChildCount = items.Count;
        // The two views are released from last to first before the list is dropped.
        while (iChildCount-- > 0)
        {
            items[iChildCount].ClearDataComponent();
        }
        items = null;
    }

    protected override void OnShow()
    {
        base.OnShow();
        top.Show(styleBase);
        UIUtils.SetData(top.label_time, styleBase.activityData.activityNameDes);
        for (int i = 0; i < 2; i++)
        {
            // listChildId needs at least two entries; index i pairs with view i.
            int id = styleBase.listChildId[i];
            ActivityDataBase db = afy.GetData(id);
            items[i].Show(db, styleBase);
        }
    }
}
