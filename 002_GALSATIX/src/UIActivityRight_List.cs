/*
 * Drives a list of activity rows through UIActivityWrapList. Show sets the row count to the
 * style's child count, and updateItem, registered as onItemUpdate, maps each row's id to a child
 * id and shows that child's data. UIActivityRight_List_Item is the row base class; its Show
 * methods do nothing unless a subclass overrides them.
 */
using System;
using UnityEngine;

public class UIActivityRight_List : UIActivityWrapList
{
    public ActivityStyleBase styleBase;
    public ActivityModel activityModel;

    public UIActivityRight_List(Transform tranf) : base(tranf, 100)
    {
        activityModel = ModelManager.GetModel<ActivityModel>();
        onItemUpdate = updateItem;
    }

    public void Show(ActivityStyleBase style, bool ccw = true)
    {
        styleBase = style;

        if (styleBase == null)
        {
            return;
        }
        // Returns while the base has no list; ccw is passed on to Config unchanged.
        if (list == null)
        {
            return;
        }

        Config(styleBase.listChildId.Count, ccw);
    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        activityModel = null;
        styleBase = null;
    }

    private void updateItem(UIActivityRight_List_Item item)
    {
        // item.id must be a valid index into listChildId; it starts at -1.
        int childId = styleBase.listChildId[item.id];
        var childData = activityModel.GetData(childId);
        item.Show(childData, styleBase);
    }
}

public class UIActivityRight_List_Item : ComponentBase
{
    public int id = -1;

    public UIActivityRight_List_Item(Transform tranf) : base(tranf)
    {
    }

    public virtual void Show(ActivityDataBase dataBase, ActivityStyleBase styleBase)
    {

    }

    public virtual void Show()
    {

    }

    protected override void OnInit()
    {
    }
}
