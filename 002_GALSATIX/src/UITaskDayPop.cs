/*
 * Shows the daily-task popup: a row of four activity-point milestones above a recycled, scrolling
 * list of daily tasks. OnInit binds the four milestone buttons and five reusable task rows, and
 * Show then draws the milestones and sizes the list's index range. Clicking a milestone either
 * claims its gift through the task control or opens a preview dialog of its rewards. A successful
 * claim re-draws the milestones, refreshes the panel's red dot and logs an analytics event.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class UITaskDayPop : UITaskPopBase {

	private UILabel label_active;
	/// <summary>
	/// Exactly four milestones, filled in bar order from btn_dot_0 to btn_dot_3 and paired with the
	/// first four gift ids in ShowActive.
	/// </summary>
	private ActivePoint[] arrPoint;
	/// <summary>
	/// Last milestone clicked; OnGetGiftResponse reads its gift id after the server replies.
	/// </summary>
	private ActivePoint curPoint;
	private int iCurActivePoint;
	private UITaskPanel panel;

	public UITaskDayPop(Transform tranf)
		: base(tranf) {
	}

	protected override void OnInit() {
		base.OnInit();
		label_active = UIUtils.FindComponentByChild<UILabel>(this.transform, "top/active/icon_bg/label_active");
		arrPoint = new ActivePoint[4];
		ActivePoint point = null;
		for (int i = 0; i < 4; i++) {
			point = new ActivePoint();
			point.obj_parent = UIUtils.FindGameObectByChild(this.transform, "top/active/icon_lineBg/btn_dot_{0}", i);
			point.obj_dot = UIUtils.FindGameObectByChild(this.transform, "top/active/icon_lineBg/btn_dot_{0}/dot_content", i);
			point.obj_icon_dot = UIUtils.FindGameObectByChild(this.transform, "top/active/icon_lineBg/btn_dot_{0}/dot_content/icon_dot", i);
			point.obj_icon_clicked = UIUtils.FindGameObectByChild(this.transform, "top/active/icon_lineBg/btn_dot_{0}/dot_content/icon_clicked", i);
			point.label_progress = UIUtils.FindComponentByChild<UILabel>(this.transform, "top/active/icon_lineBg/btn_dot_{0}/label_percent", i);
			point.obj_normal = UIUtils.FindGameObectByChild(this.transform, "top/active/icon_lineBg/btn_dot_{0}/icon_normal", i);
			UIEventListener.Get(point.obj_parent).onClick = OnActivePointClick;
			arrPoint[i] = point;
		}
		this.listItem = new List<UITaskItem>();
		UITaskItem item = null;
		// Only five rows exist; the wrap content recycles them, and OnInitializeItem addresses
		// them by wrapIndex.
		for (int i = 0; i < 5; i++) {
			item = new UITaskItem(UIUtils.FindComponentByChild<Transform>(this.transform, "bottom/scroll_view/uiwrap/item_{0}", i));
			listItem.Add(item);
		}
		panel = Singleton<GUIManager>.Instance.GetPanel<UITaskPanel>();
	}

	/// <summary>
	/// 释放该组件使用的资源引用
	/// </summary>
	public override void ClearDataComponent() {
		base.ClearDataComponent();
		label_active = null;
		for (int i = 0; i < arrPoint.Length; i++) {
			arrPoint[i].obj_dot = null;
			arrPoint[i].label_progress = null;
		}
		arrPoint = null;
		for (int i = 0; i < listItem.Count; i++) {
			listItem[i].ClearDataComponent();
		}
		listItem = null;
	}

	/// <summary>
	/// 显示活动状态下界面
	/// </summary>
	public override void Show() {
		ShowActive();
		int taskCount = taskModel.GetTaskCountByType(false);
		uiWrap.maxIndex = 0;
		// Real indexes run from 1 - taskCount up to 0, so they are zero or negative. For example,
		// 7 tasks give the range -6..0, and OnInitializeItem maps these back to 6..0 with
		// Mathf.Abs. Fewer than two tasks still gives -1..0.
		uiWrap.minIndex = Mathf.Min(-1, 1 - taskCount); ;
		uiWrap.SortAlphabetically();
		scroll_view.ResetPosition();

		base.Show();
	}

	public override void OnInitializeItem(GameObject go, int wrapIndex, int realIndex) {
		base.OnInitializeItem(go, wrapIndex, realIndex);
		int absRealIndex = Mathf.Abs(realIndex);
		Table_TaskData data = taskModel.GetTaskDataByIndex(absRealIndex, false);
		// Rows whose lookup returns null, such as the extra row when there are fewer than two
		// tasks, are hidden rather than shown empty.
		if (data == null) {
			UIUtils.SetActive(go, false);
			return;
		}
		UIUtils.SetActive(go, true);
		listItem[wrapIndex].Show(data, OnReward_Click);
	}
	/// <summary>
	/// 显示活跃点
	/// </summary>
	public void ShowActive() {
		iCurActivePoint = taskModel.GetCurActivePoint();
		// The current total is wrapped in an NGUI colour tag.
		UIUtils.SetText(label_active, string.Format("[fcff88]{0}[-]", iCurActivePoint));
		List<int> list = TableInit.activeGift.GetAllGiftId();
		if (list == null || list.Count <= 0) {
			CAppLogPrint.DebugFormat("活跃度礼包表错误");
			return;
		}
		for (int i = 0; i < arrPoint.Length; i++) {
			Table_ActivityGift gift = TableInit.activeGift[list[i]];
			if (gift == null) { CAppLogPrint.DebugFormat("活跃度礼包表错误"); }
			arrPoint[i].gift = gift;
			UIUtils.SetText(arrPoint[i].label_progress, gift.iActivePoint);
			UIUtils.SetActive(arrPoint[i].obj_normal, true);
			// A milestone counts as reached once the current points equal or exceed its threshold.
			// A reached milestone then shows either the claimed icon or the unclaimed dot,
			// depending on CheckActiveGift.
			if (iCurActivePoint >= gift.iActivePoint) {
				UIUtils.SetActive(arrPoint[i].obj_normal, false);
				UIUtils.SetText(arrPoint[i].label_progress, Language.ValueForKey("[3dceff]{0}/{1}[-]", iCurActivePoint, gift.iActivePoint));
				if (taskModel.CheckActiveGift(arrPoint[i].gift.iTableId)) {
					UIUtils.SetActive(arrPoint[i].obj_icon_dot, false);
					UIUtils.SetActive(arrPoint[i].obj_icon_clicked, true);
					UIUtils.SetActive(arrPoint[i].obj_dot, true);
				} else {
					UIUtils.SetActive(arrPoint[i].obj_icon_dot, true);
					UIUtils.SetActive(arrPoint[i].obj_icon_clicked, false);
					UIUtils.SetActive(arrPoint[i].obj_dot, true);
					LoadEff();
				}
			} else {
				// Unreached milestones hide the dot group and show progress in a different colour
				// tag.
				UIUtils.SetActive(arrPoint[i].obj_dot, false);
				UIUtils.SetText(arrPoint[i].label_progress, Language.ValueForKey("[7B8B9B]{0}/{1}[-]", iCurActivePoint, gift.iActivePoint));
			}
		}
	}

	/// <summary>
	/// 活跃点特效
	/// </summary>
	public void CloseEff() {
	}

	private void LoadEff() {
	}

	private void OnActivePointClick(GameObject go) {
		for (int i = 0; i < arrPoint.Length; i++) {
			// Buttons are matched by GameObject name, so each btn_dot_N must have a distinct name.
			if (arrPoint[i].obj_parent.name.Equals(go.name)) {
				curPoint = arrPoint[i];
				break;
			}
		}
		if (curPoint != null) {
			if (taskModel.CheckActiveGift(curPoint.gift.iTableId)) {
				return;//已经领取过
			}
			EDialogOK iType = EDialogOK.Normal;
			Action actionOK = null;
			int iActivity = curPoint.gift.iActivePoint;
			// With enough points the claim goes to the server; otherwise a dialog lists the
			// required points and the gift's rewards.
			if (iCurActivePoint >= iActivity) {
				taskControl.OnRewardActivePoint(curPoint.gift.iTableId, OnGetGiftResponse);
			} else {
				iType = EDialogOK.ItemLook;
				actionOK = null;
				string content = Language.ValueForKey("Task_tip_activeRewardPoint", curPoint.gift.iActivePoint);
				UIPublicManager.OpenDialogItem(actionOK, iType, content, curPoint.gift.listReward);
			}
		}
	}

	private void OnGetGiftResponse(ResponseBase response) {
		// On failure only the error code name is shown, and the milestone view stays unchanged.
		if (response.errorCode != EErrorCode.ErrorCode_Success) {
			UIPublicManager.OpenDialogOK(response.errorCode.ToString());
		} else {
			CloseEff();
			ShowActive();
			if (panel != null) {
				panel.SetRedDot();
			}

			Dictionary<string, string> _args = new Dictionary<string, string>();
			_args.Add(EDoSDKParam.type_id.ToString(), "6");
			_args.Add(EDoSDKParam.event_id.ToString(), curPoint.gift.iTableId.ToString());
			_args.Add("reward_level", ModelManager.GetModel<PlayerAttriModel>().GetPlayerGrade() + "");
			DoSDKLog.Instance.Log_Custom(_args, EDoModule.dayTask.ToString());
		}
	}
}
/// <summary>
/// Holds the scene references for one milestone button, plus the gift row that ShowActive assigned
/// to it.
/// </summary>
public class ActivePoint {
	public GameObject obj_parent;
	public GameObject obj_dot;
	public GameObject obj_icon_dot;
	public GameObject obj_icon_clicked;
	public UILabel label_progress;
	public Table_ActivityGift gift;
	public GameObject obj_normal;
}
