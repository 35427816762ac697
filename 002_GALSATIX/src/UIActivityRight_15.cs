/*
 * Builds a purchase page of one-time offers with no quantity controls, made of a header and a
 * six-row list of UIActivityRight_15Item. Each row shows a picture, a description and a name that
 * may be split over two labels. Depending on status, a row shows either a buy button with an RMB
 * price or an exchange button with a days-claimed counter. A click on the buy button sends Buy,
 * and a click on the exchange button sends a reward claim only while the row is Open.
 */
using UnityEngine;
using System;

/// <summary>
/// UIActivityRight_15.cs
/// 创建不带数量增减的,全一次性的多个物品购买页面
/// </summary>

public class UIActivityRight_15 : UIActivityRight_Base {
	protected UIActivityRight_Top top;
	protected UIActivityRight_List list;
	public UIActivityRight_15(Transform tranf) : base(tranf) { }
	
	protected override void OnInit() {
		base.OnInit();
		top = new UIActivityRight_Top(UIUtils.FindComponentByChild<Transform>(transform, "top"));
		list = new UIActivityRight_List(UIUtils.FindComponentByChild<Transform>(transform, "center"));
		list.CreateItems(6, (t)=>new UIActivityRight_15Item(t));
	}
	public override void Hide() {
		base.Hide();
		list.Hide();
	}
	public override void ClearDataComponent() {
		base.ClearDataComponent();
		top.ClearDataComponent();
		top=null;
		list.ClearDataComponent();
		list=null;
	}
	/// <summary>
	/// Unlike the pages that call SortByStatus, this one shows the activities in their given order.
	/// </summary>
	protected override void OnShow() {
		base.OnShow();
		top.Show(styleBase);
		list.Show(styleBase, false);
	}
}

class UIActivityRight_15Item : UIActivityRight_List_Item {
	
	UILabel label_des;
	UILabel label_name;
	UILabel label_name1;
	UILabel label_count;
	/// <summary>
	/// Both buttons share OnClick, which tells them apart by the clicked object.
	/// </summary>
	UIButton buyBtn,exchangeBtn;
	UILabel label_btn;

	UIRichText label_money;
    GameObject select;
	ActivityDataBase dataBase;
	ActivityStyleBase styleBase;
	ActivityControl activityControl;
    private LoadTextureUI loadUI;
	public UIActivityRight_15Item(Transform tranf) : base(tranf) { }
	
	public override void ClearDataComponent() {
		base.ClearDataComponent();
		dataBase=null;
		activityControl=null;
	}
	
	protected override void OnInit() {
        loadUI = new LoadTextureUI(UIUtils.FindComponentByChild<Transform>(transform, "con/loadUI"));
		activityControl=ControlManager.GetControl<ActivityControl>();
		label_des = UIUtils.FindComponentByChild<UILabel>(transform, "con/des/label_des");
		label_name = UIUtils.FindComponentByChild<UILabel>(transform, "con/label_name");
		label_name1 = UIUtils.FindComponentByChild<UILabel>(transform, "con/label_name1");
		label_count = UIUtils.FindComponentByChild<UILabel>(transform, "con/right/exchangeBtn/label_count");
		label_btn = UIUtils.FindComponentByChild<UILabel>(transform, "con/right/exchangeBtn/label_reward");
		label_money = UIUtils.FindComponentByChild<UIRichText>(transform, "con/right/buyBtn/label_money");
		buyBtn = UIUtils.FindComponentByChild<UIButton>(transform, "con/right/buyBtn");
		exchangeBtn = UIUtils.FindComponentByChild<UIButton>(transform, "con/right/exchangeBtn");
        select = UIUtils.FindGameObectByChild(transform, "con/select");
		UIEventListener.Get(exchangeBtn.gameObject).onClick = this.OnClick;
		UIEventListener.Get(buyBtn.gameObject).onClick = this.OnClick;
	}
	
	public override void Show(ActivityDataBase dataBase, ActivityStyleBase styleBase) {
		base.Show(dataBase, styleBase);
		this.dataBase=dataBase;
		this.styleBase=styleBase;
		// Each & in the localized description becomes a line break.
		UIUtils.SetText(label_des, Language.ValueForKey(dataBase.tableData.describe).Replace("&","\n"));
        // label_money is first set here; Refresh then overwrites it for the UnOpen and TimesOut
        // states.
        UIUtils.SetData(label_money, activityControl.getBuyLabelText(dataBase.tableData.iTableId));
		int itemId = 0;
		int itemNum = 0;
		ItemBaseData data=null;
		foreach(var pair in dataBase.tableData.prizeItem) {
            itemId = pair.Key;
            itemNum = pair.Value;
		}
		// The localized name is split on |. For example, A|B puts A in label_name and B in
		// label_name1; a name without | passes sName to label_name with SetData's true flag and
		// clears label_name1.
		string[] str = Language.ValueForKey(dataBase.tableData.sName).Split("|"[0]);
        if (str.Length > 1) {
            UIUtils.SetData(label_name, str[0]);
            UIUtils.SetData(label_name1, str[1]);
        } else {
            UIUtils.SetData(label_name, dataBase.tableData.sName, true);
            UIUtils.SetData(label_name1, string.Empty);
        }

        // The description's collider stays enabled only when the enclosing scroll panel is not
        // taller than the text; a taller panel disables it.
        UIScrollView scrollview = label_des.GetComponentInParent<UIScrollView>();
        if (scrollview != null && label_des.GetComponent<BoxCollider>() != null) {
            label_des.GetComponent<BoxCollider>().enabled = true;
            UIPanel p = scrollview.GetComponent<UIPanel>();
            if (p != null && p.height > label_des.height) {
                label_des.GetComponent<BoxCollider>().enabled = false;

            }
        }


		Refresh();
	}

    public override void Refresh() {
		base.Refresh();
        // Every control is reset first, so each branch below turns on only what its state needs.
        UIUtils.SetActive(label_count, false);
        UIUtils.SetActive(buyBtn, false);
        UIUtils.SetActive(exchangeBtn, false);
        UIUtils.SetData(exchangeBtn, true);
		UIUtils.SetActive(select, false);
        ActivityDataBase activity = dataBase;
        // iLogicnum2[0] is divided by 86400 seconds into whole days; for example, 259200 gives 3,
        // and the counter appears only when this is more than 1.
        int totalDays = (int)activity.tableData.iLogicnum2[0] / (24 * 60 * 60);
        string str = string.Empty;
        // UnOpen and TimesOut show the buy button, priced from the recharge entry named by
        // iLogicnum1[0]; a missing entry leaves the price empty.
        if (activity.status == ActivityStatus.UnOpen || activity.status == ActivityStatus.TimesOut) {
			UIUtils.SetActive(buyBtn, true);
            int index = (int)dataBase.tableData.iLogicnum1[0];
            Table_RechargeData data = TableInit.Recharge[index];
            if (data != null) {
                str = GlobalUI.MoneyIconAndColor(EEconomic_Type.EconomicType_RMB, data.GetPrice());
            }
            UIUtils.SetData(label_money, str);
        }else if (activity.status == ActivityStatus.Open) {
        	UIUtils.SetActive(select, true);
            UIUtils.SetActive(exchangeBtn, true);
            str = Language.ValueForKey("activity_67");
            str = string.Empty;
            UIUtils.SetData(label_btn, str);
            if (totalDays > 1) {
                UIUtils.SetActive(label_count, true);
                // The counter shows the days remaining against the total; for example, 3 days with
                // rewardCount 1 passes 2 and 3 to activity_81.
                UIUtils.SetText(label_count, "activity_81", totalDays - activity.rewardCount,totalDays);
            }
        } else if (activity.status == ActivityStatus.Finish) {
            UIUtils.SetActive(exchangeBtn, true);
            UIUtils.SetData(label_btn, Language.ValueForKey("activity_09"));
            // Finish shows the exchange button with the activity_09 text but passes false to it,
            // where the start of Refresh passed true.
            UIUtils.SetData(exchangeBtn, false);
            if (totalDays > 1) {
                UIUtils.SetActive(label_count, true);
                UIUtils.SetText(label_count, "activity_81", totalDays - activity.rewardCount, totalDays);
            }
        } else if (activity.status == ActivityStatus.TimesOut) {
            UIUtils.SetActive(buyBtn, true);
        }
        loadUI.Show(activity.tableData.activityPic, true, false);
    }
	
	bool canReward() {
		return dataBase.status==ActivityStatus.Open;
	}
	
	/// <summary>
	/// The buy button always sends Buy; any other click claims only while the row is Open, and
	/// passes no reply callback.
	/// </summary>
	public void OnClick(GameObject go) {
		base.OnClick(go);
		if(go==buyBtn.gameObject) {
			activityControl.Buy(dataBase.iTableId);
		}else {
        	if(canReward()==false) {
        		return;
        	}
			activityControl.Send_RewardItem(null, dataBase.iTableId);
		}
	}
}
