/*
 * Renders one selectable tab in an activity list, with a title, a description and markers for the
 * new or finished state. Selection is kept in static fields that every instance shares, so a
 * re-Show highlights again by stored id and only ClearDataComponent resets it. Show removes the
 * highlight, reselects by stored id (or id 0 when none is stored) and then calls Refresh to set
 * the markers from the activity status. A click goes through selectMe, which notifies onSelect.
 */
using UnityEngine;
using System;

class UIActivityRight_13Item : UIActivityRight_List_Item {
	/// <summary>
	///选中标签 
	/// </summary>
	public static int select = -1;
	/// <summary>
	/// Instance that is highlighted now, kept so selectMe can remove its highlight before
	/// highlighting another.
	/// </summary>
	static UIActivityRight_13Item selectItem;
	/// <summary>
	/// Called by selectMe with the newly selected item; nothing is called while no handler is
	/// assigned.
	/// </summary>
	public System.Action<UIActivityRight_13Item> onSelect;
	UILabel label_title;
	UILabel label_desc;
	GameObject selectObj;
	GameObject sprite_new, finish;
	public ActivityDataBase dataBase;
	public ActivityStyleBase styleBase;
	ActivityControl activityControl;
	
	public UIActivityRight_13Item(Transform tranf) : base(tranf) { }
	
	/// <summary>
	/// Also resets the static selection, so the next set of tabs starts again from id 0.
	/// </summary>
	public override void ClearDataComponent() {
		base.ClearDataComponent();
		selectItem=null;
		select=-1;
		dataBase=null;
		activityControl = null;
	}
	
	protected override void OnInit() {
		activityControl=ControlManager.GetControl<ActivityControl>();
		label_title = UIUtils.FindComponentByChild<UILabel>(transform, "label_title");
		label_desc = UIUtils.FindComponentByChild<UILabel>(transform, "label_desc");
		selectObj = UIUtils.FindGameObectByChild(transform, "select");
		sprite_new = UIUtils.FindGameObectByChild(transform, "sprite_new");
		finish = UIUtils.FindGameObectByChild(transform, "finish");
		UIEventListener.Get(gameObject).onClick =OnClick;
		UIUtils.SetActive(selectObj, false);		
	}
	public override void Show(ActivityDataBase dataBase, ActivityStyleBase styleBase) {
		base.Show(dataBase, styleBase);
		this.dataBase=dataBase;
		this.styleBase=styleBase;
		UIUtils.SetData(label_title, dataBase.tableData.sName, true);
		// Removes the highlight first; the tab stays highlighted only if one of the checks below
		// reselects it.
		unselectMe();
		// For example, with select at 2 only the item with id 2 reselects; with select at -1 the
		// item with id 0 does.
		if(select==-1) {
			if(id==0) {
				selectMe();
			}
		}else {
			if(select==id) {
				selectMe();
			}
		}
		Refresh();
	}
	
	public override void Refresh() {
		base.Refresh();
		UIUtils.SetActive(sprite_new, false);
		UIUtils.SetActive(finish, false);
		// Both markers were hidden above, so UnOpen shows neither, Open shows sprite_new, and
		// Finish and Delete show finish.
		switch(dataBase.status) {
			case ActivityStatus.UnOpen:
				break;
			case ActivityStatus.Open:
				UIUtils.SetActive(sprite_new, true);
				break;
			case ActivityStatus.Finish:
			case ActivityStatus.Delete:
				UIUtils.SetActive(finish, true);
				break;
		}
	}
	
	
	
	public override void OnClick(GameObject go) {
		base.OnClick(go);
		selectMe();
	}
	
	void unselectMe() {
		UIUtils.SetActive(selectObj, false);
		UIUtils.SetData(label_desc, string.Format("[a5e651]{0}[-]", Language.ValueForKey(dataBase.tableData.describe)));
	}
	/// <summary>
	/// Removes the previous tab's highlight, records this tab in both static fields, then calls
	/// onSelect.
	/// </summary>
	void selectMe() {
		if(selectItem!=null) {
			selectItem.unselectMe();
		}
		selectItem=this;
		UIUtils.SetActive(selectItem.selectObj, true);
		select=id;
		if(onSelect!=null) {
			onSelect(this);
		}
		UIUtils.SetData(label_desc, string.Format("[a5e651]{0}[-]", Language.ValueForKey(dataBase.tableData.describe)));
	}
	
	
}
