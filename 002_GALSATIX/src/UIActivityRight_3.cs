/*
 * Right-hand panel with a header and a scrolling list of exchange rows for one activity style. The
 * list is rebuilt from the style on the first show, on the first show after Hide, or when a
 * different style object is passed. Any other show only refreshes the rows already there, which
 * keeps the scroll position.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIActivityRight_3 : UIActivityRight_Base
{
    protected UIActivityRight_Top top;

    protected UIActivityRight_List list;

    private List<UIActivityRight_List_Item> _items;
    private bool first = true;

    public UIActivityRight_3(Transform tranf) : base(tranf)
    {
    }

    protected override void OnInit()
    {
        base.OnInit();
        top = new UIActivityRight_Top(UIUtils.FindComponentByChild<Transform>(transform, "top"));
        list = new UIActivityRight_List(UIUtils.FindComponentByChild<Transform>(transform, "center"));
        // Ten reusable row views are made up front, each a UIActivityRight_3Item.
        list.CreateItems(10, t => new UIActivityRight_3Item(t));
        list.autoResetPosition = false;
        list.keepWithScrollBar = true;
    }

    public override void Hide()
    {
        base.Hide();
        list.Hide();
        first = true;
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

        // The check compares references, so a new style object forces a full rebuild even if its
        // content is the same.
        if (list.styleBase != styleBase)
        {
            first = true;
        }

        if (first)
        {
            list.Show(styleBase, true);
            first = false;
        }
        else
        {
            list.Refresh();
        }
    }
}
