/*
 * Hosts several OK-style sub-dialogs under one title and shows the one selected by an EDialogOK
 * key. OnShow expects the type, OK callback, cancel callback and title as its first four
 * arguments, then passes the full argument array to the matching sub-dialog. OnDisable hides that
 * sub-dialog and drops the reference. Each callback is invoked at most once per show and then
 * cleared.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIDialogNormalOK : UITipBase
{
	public EDialogOK eType { get; private set; }

	private UIRichText label_title;

	//0通用Normal，1更新公告Version，2定时器Timer
	private Dictionary<EDialogOK, DialogBase> dicDialog;
	private System.Action actionOK;
	private System.Action actionCancel;
	private DialogBase dialogBase;

	public override void ClearUIData()
	{
		base.ClearUIData();
		if (dicDialog != null)
		{
			foreach (var item in dicDialog)
			{
				item.Value.ClearDataComponent();
			}
			dicDialog.Clear();
			dicDialog = null;
		}
		actionCancel = null;
		actionOK = null;
		dialogBase = null;
	}

	protected override void CreateComponent()
	{
		base.CreateComponent();

		dicDialog = new Dictionary<EDialogOK, DialogBase>();

		label_title = UIUtils.FindComponentByChild<UIRichText>(transform, "adapter/frame/label_title");

		dicDialog.Add(EDialogOK.Normal, new UIDialog_Normal(UIUtils.FindComponentByChild<Transform>(transform, "adapter/frame/normal")));
		dicDialog.Add(EDialogOK.Version, new UIDialog_Version(UIUtils.FindComponentByChild<Transform>(transform, "adapter/frame/version")));
		dicDialog.Add(EDialogOK.Timer, new UIDialog_Timer(UIUtils.FindComponentByChild<Transform>(transform, "adapter/frame/timer")));
		dicDialog.Add(EDialogOK.RankedLevelUp, new UIDialog_RankedUp(UIUtils.FindComponentByChild<Transform>(transform, "adapter/frame/rankedUp")));
		dicDialog.Add(EDialogOK.RankedLevelUp2, new UIDialog_RankedUp2(UIUtils.FindComponentByChild<Transform>(transform, "adapter/frame/rankedUp2")));
		dicDialog.Add(EDialogOK.RankedTip, new UIDialog_RankedTip(UIUtils.FindComponentByChild<Transform>(transform, "adapter/frame/rankedTip")));
	}

	protected override void OnShow(params object[] args)
	{
		base.OnShow(args);
		if (args.Length > 3)
		{
			// With fewer than four arguments or an unregistered type, the previous content stays
			// as it was. args[1] and args[2] use direct casts, so a value that is not an Action
			// throws, while null is accepted.
			eType = (EDialogOK)args[0];
			if (!dicDialog.ContainsKey(eType))
			{
				CAppLogPrint.ErrorFormat("该类型的UI还未存在");
				return;
			}
			dialogBase = dicDialog[eType];
			actionOK = (System.Action)args[1];
			actionCancel = (System.Action)args[2];
			UIUtils.SetText(label_title, args[3].ToString());

			dialogBase.Show(args);
		}
	}

	protected override void OnDisable()
	{
		base.OnDisable();

		if (dialogBase != null)
		{
			dialogBase.Hide();
			dialogBase = null;
		}
	}

	protected override void OnOK_Click()
	{
		base.OnOK_Click();
		if (eType == EDialogOK.Version)
		{
			//如果是更新公告，点击确定不是关闭Dialog，而是退出登录退到登录界面
			Singleton<GUIManager>.Instance.OnHideNotShow(false);
		}

		if (actionOK != null)
		{
			actionOK();
			actionOK = null;
		}
	}

	protected override void OnBack_Click()
	{
		// Version notices ignore back entirely: there is no base handling and no cancel callback.
		if (eType == EDialogOK.Version)
		{
			return;
		}
		base.OnBack_Click();

		if (actionCancel != null)
		{
			actionCancel();
			actionCancel = null;
		}
	}

	public bool Update_1Sceond()
	{
		// With no active sub-dialog this returns true; otherwise the sub-dialog's Update_1Sceond
		// result is returned.
		if (dialogBase == null)
		{
			return true;
		}

		return dialogBase.Update_1Sceond();
	}
}
