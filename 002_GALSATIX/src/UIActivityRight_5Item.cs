/*
 * One wrap-list row holding two shop cells. Show reads the entries at indexes id*2 and id*2+1 of
 * the style's child ids, so a value of 2 shows entries 4 and 5. A cell whose index runs past the
 * end of the list is hidden. Both cells report purchases to clickBuy, which shows a dialog unless
 * the status is Open or None and otherwise asks the control to buy.
 */
using UnityEngine;

class UIActivityRight_5Item : UIActivityRight_List_Item
{
    private UIActivityRight_5ItemCell cell0, cell1;
    protected ActivityModel activityModel;

    private ActivityControl activityControl;

    private ActivityDataBase buyActivity;

    public UIActivityRight_5Item(Transform tranf) : base(tranf)
    {

    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();

        cell0.ClearDataComponent();
        cell1.ClearDataComponent();

        cell0 = null;
        cell1 = null;
    }

    public void Show(ActivityStyleBase style)
    {
        int index = id * 2;
        int count = style.listChildId.Count;

        if (index >= count)
        {
            cell0.SetState(false);
            return;
        }

        cell0.SetState(true);
        int tableID = style.listChildId[index];
        ActivityDataBase actData = activityModel.GetData(tableID);
        cell0.Show(actData, style);
        // Moves to the second entry of this row.
        index++;

        if (index >= count)
        {
            cell1.SetState(false);
            return;
        }
        cell1.SetState(true);
        tableID = style.listChildId[index];
        actData = activityModel.GetData(tableID);
        cell1.Show(actData, style);


    }

    protected override void OnInit()
    {
        activityModel = ModelManager.GetModel<ActivityModel>();
        cell0 = new UIActivityRight_5ItemCell(UIUtils.FindComponentByChild<Transform>(transform, "cell0"));
        cell1 = new UIActivityRight_5ItemCell(UIUtils.FindComponentByChild<Transform>(transform, "cell1"));
        cell0.onClick = clickBuy;
        cell1.onClick = clickBuy;

        activityControl = ControlManager.GetControl<ActivityControl>();
    }

    private void clickBuy(ActivityDataBase data)
    {
        buyActivity = data;
        // Only Open and None count as buyable; any other status shows the activity_90 message.
        if (data.status != ActivityStatus.Open && data.status != ActivityStatus.None)
        {
            UIPublicManager.OpenDialogOK(Language.ValueForKey("activity_90"));
            return;
        }
        activityControl.Buy(data.iTableId);
    }
}
