/*
 * Activity page built from a top section and a list of six UIActivityRight_10Item rows under
 * center. OnShow overwrites the style's limitIcon with a fixed path, shows the top section, sorts
 * the style's entries by status and hands the style to the list. Clicking top/label_btn opens the
 * pay panel when the BuyDiamond function is open.
 */
using UnityEngine;

public class UIActivityRight_10 : UIActivityRight_Base
{
	protected UIActivityRight_Top top;
	protected UIActivityRight_List list;

	public UIActivityRight_10(Transform tranf)
		: base(tranf)
	{

	}

	protected override void OnInit()
	{
		base.OnInit();

		top = new UIActivityRight_Top(UIUtils.FindComponentByChild<Transform>(transform, "top"));
		list = new UIActivityRight_List(UIUtils.FindComponentByChild<Transform>(transform, "center"));


        
        UIEventListener.Get(UIUtils.FindGameObectByChild(transform, "top/label_btn")).onClick = openPay;

		list.CreateItems(6, t => new UIActivityRight_10Item(t));
        
    }

	public override void Hide()
	{
		base.Hide();

		list.Hide();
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
	    // Assigned before top.Show, which receives this same style object.
	    styleBase.activityData.limitIcon = "Picture/activity/ui-huodong-chongzhijifen07.png";

		top.Show(styleBase);

		// The entries are sorted before list.Show so that the rows are built in status order.
		styleBase.SortByStatus();
		list.Show(styleBase, true);
	}
    private void openPay(GameObject target)
    {
        if (GlobalUI.CheckIsFuncOpen(EFuncOpen.BuyDiamond, true))
        {
            Singleton<GUIManager>.Instance.ShowPanel<UIPayFrame>();
        }
    }
}
