/*
 * Shows a purchase dialog in one of two modes, chosen by a flag read through GetArgs(5, 0). In
 * update mode it tracks a game container: each frame OnUpdate recomputes the unlock time and its
 * diamond cost and rewrites both labels, and the sell button appears only when a sell callback is
 * passed. In text mode it parses a fixed message string once and hides the sell button.
 */
using UnityEngine;

public class UIDialogContainer : DialogBase
{//购买
	private UILabel label_content;
	private UIRichText label_cost;

	private GameContainer container;
	private Table_Container tableData;
	/// <summary>
	/// True while OnUpdate must keep refreshing; it is cleared once a running countdown reaches
	/// zero.
	/// </summary>
	private bool bUpdate;
	private int iCurDiamond; //当前需要的钻石数量

	private System.Action sellContainer;
	private GameObject obj_sell;

	public UIDialogContainer(Transform tranf)
		: base(tranf)
	{

	}

	public override void ClearDataComponent()
	{
		base.ClearDataComponent();

		label_content = null;
		bUpdate = false;
	}

	protected override void OnInit()
	{
		base.OnInit();
		label_content = UIUtils.FindComponentByChild<UILabel>(transform, "label_content");
		label_cost = UIUtils.FindComponentByChild<UIRichText>(transform, "label_cost");
		obj_sell = UIUtils.FindGameObectByChild(transform, "Btn_sell");
	}

	protected override void OnShow(params object[] args)
	{
		base.OnShow(args);
		// Both modes need at least six arguments; with fewer, nothing is set.
		if (args.Length > 5)
		{
			bUpdate = (bool)GetArgs(5, 0);
			if (bUpdate == true)
			{
				container = GetArgs(5, 1) as GameContainer;
				if (container != null)
				{
					tableData = TableInit.container[container.iItemId];
				}
				bUpdate = true;

				sellContainer = GetArgs(5, 2) as System.Action;
				UIUtils.SetActive(obj_sell, sellContainer != null);
			}
			else
			{
				// args[4] holds content, currency type and amount separated by '|', with '&'
				// marking line breaks. For example, "Open?&Sure|2|50" gives two lines of text and
				// a cost of 50 in currency type 2.
				string src = args[4].ToString().Replace('&', '\n');
				string[] strs = src.Split('|');
				if (strs.Length >= 3)
				{
					UIUtils.SetText(label_content, strs[0]);
					UIUtils.SetText(label_cost, "Task_tip_dialog_cost", GlobalUI.MoneyIconAndColor((EEconomic_Type)Utils.ToInt32(strs[1]), Utils.ToInt32(strs[2])));
				}

				UIUtils.SetActive(obj_sell, false);
			}
		}
	}

	protected override void OnUpdate()
	{
		base.OnUpdate();

		if (bUpdate == false)
		{
			return;
		}

		if (container != null && tableData != null)
		{
			// A status above 2 is read as the end time of a running unlock. With 125 units left
			// and iBuyUnlockTime 60, CeilToInt(125/60f) = 3 diamonds; at zero the cost is 0 and
			// refreshing stops.
			if (container.status > 2)
			{
				int time = (int)(container.status - NetTime.uNetTime);
				if (time <= 0)
				{
					time = 0;
					bUpdate = false;
				}

				iCurDiamond = Mathf.CeilToInt(time / (float)tableData.iBuyUnlockTime);
				UIUtils.SetText(label_content, "Task_tip_dialogOpenContainer", Utils.ToTimeFormat2(time));
				UIUtils.SetText(label_cost, "Task_tip_dialog_cost", GlobalUI.MoneyIconAndColor(EEconomic_Type.EconomicType_Diamond, iCurDiamond));
			}
			else
			{
				// Before unlocking starts, the full time scaled by the container-open buff is
				// priced, so 3600 × 0.5 = 1800 over 600 gives 3. bUpdate stays set, so this is
				// recomputed every frame.
				float time = tableData.iUnlockTime;
				time *= TimeBuffEffect.GetEffectScale(TimeBuffEffectTarget.ContainerOpen);
				iCurDiamond = Mathf.CeilToInt(time / tableData.iBuyUnlockTime);
				UIUtils.SetText(label_content, "Task_tip_dialogOpenContainer", Utils.ToTimeFormat2(time));
				UIUtils.SetText(label_cost, "Task_tip_dialog_cost", GlobalUI.MoneyIconAndColor(EEconomic_Type.EconomicType_Diamond, iCurDiamond));
			}
		}
	}

	public override void OnClick(GameObject go)
	{
		base.OnClick(go);
		switch (go.name)
		{
			case "Btn_sell":
				if (sellContainer != null)
				{
					sellContainer();
				}
				break;
		}
	}
}
