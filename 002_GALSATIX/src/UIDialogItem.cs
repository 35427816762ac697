/*
 * Shows reward or item entries with a title, an OK button and a callback, and picks the layout by
 * count. Up to four entries go into a fixed grid of four icons; more go into a wrapped scroll list
 * that reuses seven icons through OnInitItem. OnShow reads the title, item list, OK callback and
 * dialog kind. Resolver then sets the button text and, for reward kinds, loads a particle effect
 * that OnHide destroys. The OK callback runs at most once per show.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIDialogItem : UITipBase
{
	private UIRichText label_title;

	private UIGrid uiGrid;
	private List<UIEquipIconBase> listCount;

	private UIScrollView scroll_view;
	private UIWrapContent wrapContent;
	private List<UIEquipIconBase> listCount2;

	private UILabel label_btn_OK;
	List<AddItemInfo> listItem;
	System.Action actionOK;
	EDialogOK eDialog;

	private GameObject obj_lg_ef;
	private GameObject obj_btn_eff;

	//---奖励获取前
	GameObject obj_lock;
	GameObject obj_mask;

	public override void ClearUIData()
	{
		base.ClearUIData();

		label_title = null;
		uiGrid = null;
		label_btn_OK = null;
		if (listItem != null)
		{
			listItem = null;
		}
		actionOK = null;

		if (listCount != null)
		{
			for (int i = 0; i < listCount.Count; i++)
			{
				listCount[i].ClearDataComponent();
			}
			listCount = null;
		}

		scroll_view = null;
		wrapContent = null;
		if (listCount2 != null)
		{
			for (int i = 0; i < listCount2.Count; i++)
			{
				listCount2[i].ClearDataComponent();
			}
			listCount2 = null;
		}
	}

	protected override void CreateComponent()
	{
		base.CreateComponent();

		// This is set before the icons are built because each icon's style takes this render
		// queue.
		uiPanel.startingRenderQueue = 7300;

		listCount = new List<UIEquipIconBase>();
		listCount2 = new List<UIEquipIconBase>();

		label_title = UIUtils.FindComponentByChild<UIRichText>(transform, "adapter/frame/label_title");
		uiGrid = UIUtils.FindComponentByChild<UIGrid>(transform, "adapter/frame/center/grid");
		label_btn_OK = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/frame/Btn_OK/label");

		UIEquipIconBase icon = null;
		//UIGrid
		for (int i = 0; i < 4; i++)
		{
			icon = new UIEquipIconBase(UIUtils.FindComponentByChild<Transform>(transform, "adapter/frame/center/grid/item_{0}", i));
			icon.SetStyle(EEquipStyle.Normal, uiPanel.startingRenderQueue, 1f);
			listCount.Add(icon);
		}

		scroll_view = UIUtils.FindComponentByChild<UIScrollView>(mTransform, "adapter/frame/center/scroll_view");
		wrapContent = UIUtils.FindComponentByChild<UIWrapContent>(mTransform, "adapter/frame/center/scroll_view/wrapcontent");
		// Seven reusable cells back the scroll list. OnInitItem indexes this list by wrapIndex, so
		// the wrap content must not have more than seven children.
		for (int i = 0, count = 7; i < count; i++)
		{
			icon = new UIEquipIconBase(UIUtils.FindComponentByChild<Transform>(transform, "adapter/frame/center/scroll_view/wrapcontent/item_{0}", i));
			icon.SetStyle(EEquipStyle.Normal, uiPanel.startingRenderQueue, 1f);
			listCount2.Add(icon);
		}

		//奖励获取前
		obj_lock = UIUtils.FindGameObectByChild(transform, "adapter/frame/center/grid/item_4");
		obj_mask = UIUtils.FindGameObectByChild(transform, "adapter/frame/center/grid/obj_mask");

		// UIWrapContent calls this whenever it moves a cell to a new position, so cells are
		// refilled from listItem only as they scroll into place.
		wrapContent.onInitializeItem = OnInitItem;

		UIUtils.SetActive(obj_lock, false);
		UIUtils.SetActive(obj_mask, false);
	}

	protected override void OnShow(params object[] args)
	{
		UIUtils.SetText(label_title, args[0]);

		listItem = args[1] as List<AddItemInfo>;
		actionOK = args[2] as System.Action;
		eDialog = (EDialogOK)args[3];

		Resolver();

		// Both layouts start hidden, so a null list shows only the title and the button.
		UIUtils.SetActive(uiGrid.gameObject, false);
		UIUtils.SetActive(scroll_view.gameObject, false);

		if (listItem == null)
		{
			return;
		}
		if (listItem.Count <= 4)
		{
			UIUtils.SetActive(uiGrid.gameObject, true);
			// Turning every slot off first hides icons left over from a longer earlier list; with
			// 2 items, slots 2 and 3 stay off.
			foreach (var item in listCount)
			{
				item.SetState(false);
			}
			int count = Mathf.Min(listCount.Count, listItem.Count);
			for (int i = 0; i < count; i++)
			{
				listCount[i].SetState(true);
				listCount[i].ShowBigBK(listItem[i]._iItemTableId, listItem[i]._iNum);
			}
			//体力匹配底部奖励
			if (eDialog == EDialogOK.StaminaMatchReward)
			{
				UIUtils.SetActive(obj_lock, true);
			}
			else if (eDialog == EDialogOK.StaminaMatchPectReward)
			{
				// The mask is parented under the last shown icon and offset locally so that it
				// covers that entry.
				Utils.AddChild(listCount[count - 1].gameObject, obj_mask);
				obj_mask.transform.localPosition = new Vector3(125, -158, 0);
				UIUtils.SetActive(obj_mask, true);
			}
			uiGrid.Reposition();
		}
		else
		{
			UIUtils.SetActive(scroll_view.gameObject, true);

			// The index range spans the whole list, so 10 items give 0..9. SortAlphabetically and
			// ResetPosition then lay the cells out again from the start.
			wrapContent.minIndex = 0;
			wrapContent.maxIndex = listItem.Count - 1;
			wrapContent.SortAlphabetically();
			scroll_view.ResetPosition();
		}
	}

	protected override void OnOpenAnimFinish()
	{
		base.OnOpenAnimFinish();
		GuideStatic.checkOpenGuide();
	}

	protected override void OnHide()
	{
		base.OnHide();

		UIUtils.Destory(obj_lg_ef);
		UIUtils.Destory(obj_btn_eff);
	}

	protected override void OnBack_Click()
	{
		base.OnBack_Click();

		// For stamina match rewards, closing with back still delivers the OK callback, so the
		// reward handling runs either way. Nulling it afterwards prevents a second call.
		if (eDialog == EDialogOK.StaminaMatchReward || eDialog == EDialogOK.StaminaMatchPectReward)
		{
			if (actionOK != null)
			{
				actionOK.Invoke();
				actionOK = null;
			}
		}
	}

	protected override void OnOK_Click()
	{
		base.OnOK_Click();

		if (actionOK != null)
		{
			actionOK.Invoke();
			actionOK = null;
		}
	}

	/// <summary>
	/// 货币滚动列表
	/// </summary>
	/// <param name="go"></param>
	/// <param name="wrapIndex"></param>
	/// <param name="realIndex"></param>
	void OnInitItem(GameObject go, int wrapIndex, int realIndex)
	{
		// realIndex can be negative as cells scroll, and Abs maps -3 to listItem[3]. An index past
		// the end of the list hides the cell.
		int index = Mathf.Abs(realIndex);
		if (listItem == null || listItem.Count <= index)
		{
			UIUtils.SetActive(go, false);
			return;
		}
		UIUtils.SetActive(go, true);
		listCount2[wrapIndex].ShowBigBK(listItem[index]._iItemTableId, listItem[index]._iNum);
	}

	void Resolver()
	{
		// Only the listed kinds set the text and the effect; any other kind keeps the previous
		// button text.
		switch (eDialog)
		{
			case EDialogOK.ItemLook:
				UIUtils.SetText(label_btn_OK, "CommonText_ensure");
				break;
			case EDialogOK.ItemReward:
				LoadBgEff();
				UIUtils.SetText(label_btn_OK, "Task_btn_reward");
				break;
			case EDialogOK.EmailReward:
			case EDialogOK.StaminaMatchReward:
            case EDialogOK.StaminaMatchPectReward:
                LoadBgEff();
				UIUtils.SetText(label_btn_OK, "CommonText_ensure");
				break;
		}
	}

	void LoadBgEff()
	{
		// A fresh effect instance is loaded on each show and destroyed in OnHide.
		obj_lg_ef = GlobalUI.LoadUIFX(gameObject, "lizi-lingqu01");
		UIUtils.SetActive(obj_lg_ef, true);
	}
}
