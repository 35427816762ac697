/*
 * Shows one reward row on the limited-time gift page: item icons, a background sized to the number
 * of icons, and one of three state panels chosen by the activity status. Show hides every icon,
 * turns on one per prize entry, widens sprite_bg and then calls Refresh. A click on the exchange
 * button opens the pay panel while the row is UnOpen, and otherwise asks ActivityControl for the
 * reward. The reply callback refreshes the row when the claim succeeds.
 */
using UnityEngine;
using System.Collections.Generic;

class UIActivityRight_14Item : UIActivityRight_List_Item {
	UILabel state0_label_condition, state0_label_state, state1_label_condition, state2_label_condition;
    GameObject state1_btn_exchange;
	ActivityDataBase dataBase;
	ActivityStyleBase styleBase;
	ActivityControl activityControl;
	/// <summary>
	/// Two icon slots, built in OnInit from the children left/item0 and left/item1.
	/// </summary>
	private List<UIEquipIconBase> iconlist;
    private UISprite sprite_bg;
	public UIActivityRight_14Item(Transform tranf) : base(tranf) { }

	public override void ClearDataComponent() {
		base.ClearDataComponent();
		// Releases each icon before the list is dropped.
		for (int i = iconlist.Count - 1; i >= 0; --i) {
			iconlist[i].ClearDataComponent();
        }
        iconlist = null;
		dataBase=null;
		activityControl=null;
	}

	protected override void OnInit() {
		activityControl=ControlManager.GetControl<ActivityControl>();
        sprite_bg = UIUtils.FindComponentByChild<UISprite>(transform, "left/bg");
        state1_btn_exchange = UIUtils.FindGameObectByChild(transform, "left/state1/obj_Exchange");
        state2_label_condition = UIUtils.FindComponentByChild<UILabel>(transform, "left/state2/condLabel");
		state0_label_condition = UIUtils.FindComponentByChild<UILabel>(transform, "left/state0/condLabel");
        state1_label_condition = UIUtils.FindComponentByChild<UILabel>(transform, "left/state1/condLabel");
        state0_label_state = UIUtils.FindComponentByChild<UILabel>(transform, "left/state0/stateLabel");

        UIEventListener.Get(state1_btn_exchange).onClick = this.OnClick;

        iconlist = new List<UIEquipIconBase>();
		for(int i = 0; i < 2; i++) {
			iconlist.Add(new UIEquipIconBase(UIUtils.FindComponentByChild<Transform>(transform,"left/item{0}", i)));
		}
	}

	public override void Show(ActivityDataBase dataBase, ActivityStyleBase styleBase) {
		base.Show(dataBase, styleBase);
		this.dataBase=dataBase;
		this.styleBase=styleBase;

        // Every slot is hidden first, so slots used by an earlier Show with more prizes do not
        // stay visible.
        int index = iconlist.Count;
        while (index-- > 0) {
			UIUtils.SetActive(iconlist[index].gameObject, false);
		}

        index = 0;

        //显示物品
		foreach(var pair in dataBase.tableData.prizeItem) {
			int itemId = pair.Key;
			var icon = iconlist[index++];
			if(icon == null) {
				continue;
			}
			UIUtils.SetActive(icon.gameObject, true);
			icon.ShowSmallIcon(pair.Key,pair.Value, 0, false);
			icon.SetShowDetails(true);
		}

        // The background grows by 100 per shown icon: one prize gives a width of 160 and two give
        // 260.
        sprite_bg.width = 60 + index * 100;
		Refresh();
	}

	public override void Refresh() {
		base.Refresh();
		//默认不显示按钮
		UIUtils.SetActive(state0_label_condition.transform.parent, false);
		UIUtils.SetActive(state1_label_condition.transform.parent, false);
		UIUtils.SetActive(state2_label_condition.transform.parent, false);


		switch(dataBase.status) {
			case ActivityStatus.UnOpen:
                string condition = string.Empty;
                // When prizeTimes is positive, the state text is rewardCount over iLogicnum2[0],
                // for example 1/3; otherwise it stays empty.
                if (dataBase.tableData.prizeTimes > 0) {
                    condition = string.Format("{0}/{1}",dataBase.rewardCount, dataBase.tableData.iLogicnum2[0]);
                }
				UIUtils.SetActive(state0_label_condition.transform.parent, true);
                UIUtils.SetText(state0_label_condition, dataBase.tableData.sName);
                UIUtils.SetText(state0_label_state, condition);
				break;
			case ActivityStatus.Open:
				UIUtils.SetActive(state1_label_condition.transform.parent, true);
                UIUtils.SetText(state1_label_condition, "activity_89");
				break;
			case ActivityStatus.Finish:
			case ActivityStatus.Delete:
				UIUtils.SetActive(state2_label_condition.transform.parent, true);
                UIUtils.SetText(state2_label_condition, "activity_53");
				break;
		}
	}



	public override void OnClick(GameObject go) {
		base.OnClick(go);
        // While the row is UnOpen, a click sends the player to the pay panel and does not claim.
        if (dataBase.status == ActivityStatus.UnOpen) {
            Singleton<GUIManager>.Instance.ShowPanel<UIPayFrame>();
            return;
        }
		// IsCanReward is given the parent activity's table id, while the claim sends this row's
		// own iTableId.
		if(!dataBase.IsCanReward(styleBase.activityData.iTableId)) {
			return;
		}
		activityControl.Send_RewardItem(OnResult_Reward, dataBase.iTableId);
	}

	private void OnResult_Reward(ResponseBase response) {

		// A failed claim shows the error code name in an OK dialog and leaves the row unchanged.
		if(response.errorCode != EErrorCode.ErrorCode_Success) {
			UIPublicManager.OpenDialogOK(response.errorCode.ToString());
			return;
		}
		Refresh();
	}
}
