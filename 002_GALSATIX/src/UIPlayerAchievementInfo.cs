/*
 * Player achievement tab: a scrolling list of achievement cells on the left and a detail pane on
 * the right. OnInit clones four row objects under an NGUI UIWrapContent. Each row is a
 * UIPlayerAchievementWrap holding one UIPlayerAchievementItem per child cell. As the wrap recycles
 * rows, OnInitItem tells each row which row number it now shows. The row then asks
 * GetAchievementByIndex for each cell's achievement and passes OnSelected as the cell's click
 * callback. Choosing a cell fills the right-hand displayer and text. The confirm button finishes a
 * reached achievement through AchievementControl and reselects it when the response arrives.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UIPlayerAchievementInfo : UIPlayerInfoRightBase 
{
	private GameObject prefab;
	private UIScrollView scrollview;
	private UIWrapContent wrap;
	/// <summary>
	/// Keyed by each row GameObject's instance id, because the wrap's callback passes only the
	/// GameObject.
	/// </summary>
	private Dictionary<int, UIPlayerAchievementWrap> dicAchiWrap;

	private List<Achievement> listAchi;
	private UIPlayerAchievementItem rightDisplayer;
	private UILabel label_content;
	private UILabel label_confirm;
	private UISprite icon_confirm;

	/// <summary>
	/// The achievement picked last; Confirm acts on it and does nothing while it is null.
	/// </summary>
	private Achievement curAchi;


	public UIPlayerAchievementInfo(Transform tranf):base(tranf)
	{
	}


	#region OVERRIDE
	protected override void OnInit ()
	{
		base.OnInit ();
		listAchi = new List<Achievement>();
		prefab = UIUtils.FindGameObectByChild (transform,"wrapitem");
		scrollview = UIUtils.FindComponentByChild<UIScrollView>(transform,"scrollview");
		wrap = UIUtils.FindComponentByChild<UIWrapContent>(transform,"scrollview/wrap");
		scrollview.onDragStarted = GlobalUI.PlayScrollViewDragSound;

		label_confirm = UIUtils.FindComponentByChild<UILabel>(this.transform,"right/Btn_confirm/label_confirm");
		label_content = UIUtils.FindComponentByChild<UILabel>(this.transform,"right/label_content");
		icon_confirm = UIUtils.FindComponentByChild<UISprite>(this.transform,"right/Btn_confirm");

		rightDisplayer = new UIPlayerAchievementItem(UIUtils.FindComponentByChild<Transform>(transform,"right/item"));

		// addItemChild uses prefab, wrap and scrollview, so it must run after those lookups.
		addItemChild ();
		// The template is hidden only after cloning; a Unity clone copies the source's active
		// state, so the four rows start active.
		UIUtils.SetActive (prefab, false);
	}

	public override void ClearDataComponent ()
	{
		base.ClearDataComponent ();

		prefab = null;
		scrollview = null;
		wrap = null;
		// An empty dictionary, not null, sends any later OnInitItem call down its hide-the-row
		// path.
		dicAchiWrap = new Dictionary<int, UIPlayerAchievementWrap>();
		listAchi = new List<Achievement>();
		rightDisplayer = null;
		label_confirm = null;
		label_content = null;
		icon_confirm = null;
		curAchi = null;
	}
	#endregion


	#region FUNCTION	
	private void addItemChild()
	{
		dicAchiWrap = new Dictionary<int, UIPlayerAchievementWrap>();
		GameObject obj = null;
		UIPlayerAchievementWrap script = null;
		// Only four row objects exist; the wrap repositions and reuses them as the list scrolls.
		for(int i=0 ;i<4;i++)
		{
			obj = NGUITools.AddChild(wrap.gameObject,prefab);
			script = new UIPlayerAchievementWrap(obj.transform);
			script.SetItemAction(this);
			dicAchiWrap.Add(obj.GetInstanceID() , script);
		}

		// The callback is set before SortAlphabetically, which lays the children out again and
		// fires it for each row.
		wrap.onInitializeItem = OnInitItem;
		wrap.SortAlphabetically();
		scrollview.ResetPosition();
	}

	private void OnInitItem(GameObject go, int wrapIndex, int realIndex)
	{
		if(dicAchiWrap == null || dicAchiWrap.Count <= 0)
		{
			UIUtils.SetActive(go,false);
			return;
		}

		// realIndex can be negative depending on scroll direction; the absolute value is the row
		// number, so -2 shows row 2.
		int index =Mathf.Abs(realIndex);
		dicAchiWrap[go.GetInstanceID()].Show(index);
	}

	public Achievement GetAchievementByIndex(int index)
	{
		// An index at or past Count yields null, and a null achievement makes its cell hide
		// itself.
		if(index < listAchi.Count)
		{
			return listAchi[index];
		}
		return null;
	}

	public override void OnClick (GameObject go)
	{
		base.OnClick (go);
		switch(go.name)
		{
		case "Btn_confirm":
			Confirm();
			break;
		}
	}

	private void Confirm()
	{
		if(curAchi == null)
		{
			return;
		}
		switch(curAchi._eStatus)
		{
		// Only the reached status acts on confirm; in-progress and finished achievements are
		// ignored.
		case ENUM_AchievementStatus.Process:
			break;
		case ENUM_AchievementStatus.Rearch:
			// A reached achievement's reward is taken.
			ControlManager.GetControl<AchievementControl>().Finish(curAchi, response => OnSelected(curAchi));
			break;
		case ENUM_AchievementStatus.Finish:
			break;
		}
	}

	public void OnSelected(Achievement achi)
	{
		if(achi == null)
		{
			return;
		}
		curAchi = achi;
		// The right-hand copy gets no action, so toggling it calls nothing.
		rightDisplayer.Show(achi,null);
		UIUtils.SetText(label_content,curAchi._tableData._sContent);
		switch(curAchi._eStatus)
		{
		case ENUM_AchievementStatus.Process:
			break;
		case ENUM_AchievementStatus.Rearch:
			break;
		case ENUM_AchievementStatus.Finish:
			break;
		}
	}


	#endregion


	#region IInitializeInfo implementation
	public override void Show (PlayerBaseInfo info, EPlayerInfoType eplayerType)
	{
		base.Show (info, eplayerType);
		// Anyone but the local player gets no confirm button.
		if(eplayerType != EPlayerInfoType.Show_Self)
		{
			UIUtils.SetActive(icon_confirm,false);
		}
		// The player's achievements fill the list.
		listAchi = new List<Achievement>(ModelManager.GetModel<AchievementModel>()._dicAllAchievement.Values);
		// Laying the wrap out again makes every row reread the new list through OnInitItem.
		wrap.SortAlphabetically();
	}
	#endregion

	#region TEST
	#endregion



	/// <summary>
	/// UIPlayerAchievementWrap
	/// </summary>
	public class UIPlayerAchievementWrap: ComponentBase
	{
		/// <summary>
		/// index is the row number from the wrap; ichildCount is how many cells the row holds.
		/// </summary>
		private int index;
		private int ichildCount;
		private UIPlayerAchievementInfo playerAchiInfo;
		private List<UIPlayerAchievementItem> listItem;

		public UIPlayerAchievementWrap(Transform tranf):base(tranf){}


		#region  OVERRIDE
		protected override void OnInit ()
		{
			Transform child = null;
			listItem = new List<UIPlayerAchievementInfo.UIPlayerAchievementItem>();
			// The row prefab's child count sets how many achievements one row shows.
			ichildCount = transform.childCount;
			UIPlayerAchievementItem item = null;
			for(int i =0 ;i<ichildCount;i++)
			{
				child = transform.GetChild(i);
				item = new UIPlayerAchievementItem(child);
				listItem.Add(item);
			}
		}

		public override void ClearDataComponent ()
		{
			base.ClearDataComponent ();
			for(int i=0;i<listItem.Count;i++)
			{
				listItem[i].ClearDataComponent();
				listItem[i] = null;
			}
			listItem.Clear();
			playerAchiInfo = null;
		}

		#endregion


		public void SetItemAction(UIPlayerAchievementInfo info)
		{
			playerAchiInfo = info;
		}
		public void Show(int index)
		{
			if(listItem == null)
			{return;}
			this.index = index;
			Refresh();
		}

		public override void Refresh ()
		{
			base.Refresh ();
			int initIndex = 0;
			Achievement achi = null;
			for(int i=0;i<listItem.Count;i++)
			{
				// Flat index = row × cells + cell: with 3 cells, row 2 shows achievements 6, 7 and
				// 8.
				initIndex = index * ichildCount + i;
				achi = playerAchiInfo.GetAchievementByIndex(initIndex);
				listItem[i].Show(achi,playerAchiInfo.OnSelected);
			}

			// A row is visible only if its first cell got an achievement, so rows past the list
			// end hide, while a partly filled last row stays. listItem must have at least one
			// cell.
			UIUtils.SetActive(gameObject,listItem[0].gameObject.activeSelf);
		}
	}//UIPlayerAchievementWrap




	public class UIPlayerAchievementItem: ComponentBase
	{
		private UISprite icon_getted;
		private UISprite icon_ungetted;
		private UIScrollText text_title;
		private UISprite icon_selected;
		private UILabel label_state;
		/// <summary>
		/// The toggle is on the cell's own GameObject; its onChange fires on every change of value.
		/// </summary>
		private UIToggle toggle;

		private System.Action<Achievement> curAction ;
		private Achievement curAchi;

		public UIPlayerAchievementItem(Transform tranf):base(tranf)
		{
		}

		#region OVERRIDE
		protected override void OnInit ()
		{
			icon_getted = UIUtils.FindComponentByChild<UISprite>(transform,"icon_getted");
			icon_ungetted = UIUtils.FindComponentByChild<UISprite>(transform,"icon_ungetted");
			icon_selected = UIUtils.FindComponentByChild<UISprite>(transform,"icon_selected");
			text_title = UIUtils.FindComponentByChild<UIScrollText>(transform,"text");
			label_state = UIUtils.FindComponentByChild<UILabel>(transform,"label_state");
			toggle = transform.GetComponent<UIToggle>();
			if(toggle != null)
			{
				// Clicks reach the outer class only through this delegate and the curAction passed
				// in Show.
				toggle.onChange.Add(new EventDelegate(OnToggleClick));
			}
		}

		public override void ClearDataComponent ()
		{
			base.ClearDataComponent ();
			curAchi = null;
		}
		#endregion

		#region FUNCITION
		public void Show(Achievement achi,System.Action<Achievement> action)
		{
			// A null achievement hides the cell but leaves its previous curAchi and curAction in
			// place.
			if(achi == null)
			{
				UIUtils.SetActive(transform,false);
				return;
			}
			UIUtils.SetActive(transform,true);
			curAction = action;
			curAchi = achi;
			Refresh();
		}

		public override void Refresh ()
		{
			base.Refresh ();
			if(curAchi != null)
			{
				// Both icons get the same sprite; the status only decides which of the two is
				// active.
				UIUtils.SetSprite(icon_getted,curAchi._tableData._sIcon,true);
				UIUtils.SetSprite(icon_ungetted,curAchi._tableData._sIcon,true);
				text_title.text = curAchi._tableData._sTitle;
				// In progress shows the unearned icon with a state text, reached shows the earned
				// icon with no text, and finished shows the earned icon with another state text.
				// Both texts use NGUI colour tags.
				switch(curAchi._eStatus)
				{
				case ENUM_AchievementStatus.Process:
					UIUtils.SetActive(icon_ungetted,true);
					UIUtils.SetActive(icon_getted,false);
					label_state.text = "[d9dde]未获得[-]";
					break;
				case ENUM_AchievementStatus.Rearch:
					UIUtils.SetActive(icon_ungetted,false);
					UIUtils.SetActive(icon_getted,true);
					label_state.text = string.Empty;
					break;
				case ENUM_AchievementStatus.Finish:
					UIUtils.SetActive(icon_ungetted,false);
					UIUtils.SetActive(icon_getted,true);
					label_state.text = "[2bfe44]使用中[-]";
					break;
				}
			}
		}
		#endregion // FUNCITION

		#region ONCLICK

		public void OnToggleClick()
		{
			// A cell that never received an achievement and action ignores toggles.
			if(curAction != null && curAchi != null)
			{
				curAction(curAchi);
			}
		}	
		#endregion
	}
}
