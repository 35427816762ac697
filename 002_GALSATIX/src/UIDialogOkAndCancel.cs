/*
 * Hosts the OK/cancel family of sub-dialogs keyed by EDialog2 and forwards events to whichever one
 * is shown. OnShow hides all sub-dialogs, sets the panel's render queue and reads the type, OK
 * callback, cancel callback and title from the first four arguments. It then passes the whole
 * array to the chosen sub-dialog and keeps it as dialogBase. Clicks, the end of the open
 * animation, per-frame updates and download progress go to that sub-dialog until OnDisable hides
 * it.
 */
using System;
using System.Collections.Generic;

public class UIDialogOkAndCancel : UITipBase
{
	//0通用Normal，1购买次数BuyCount，2来自双方的内容DoubleContent，
	//3购买汽油，4扫文件下载 5加de好友 6登录公告 7领取集装箱
	//8没有取消按钮的通用提示 9新手教程-无背景遮罩 10加载车辆 11升级、解锁天赋技能 12购买钢铁 13封禁
	//14评论界面
	//15带查看详情参考界面

	//顶部标题
	UIRichText label_title;

	private Dictionary<EDialog2, DialogBase> dicDialog;

	EDialog2 eDialog2;
	DialogBase dialogBase;

	System.Action actionOK;
	System.Action actionCancel;

	public override void ClearUIData()
	{
		base.ClearUIData();

		if (dicDialog != null)
		{
			dicDialog.Clear();
			dicDialog = null;
		}
	}

	protected override void CreateComponent()
	{
		base.CreateComponent();

		dicDialog = new Dictionary<EDialog2, DialogBase>();

		label_title = UIUtils.FindComponentByChild<UIRichText>(transform, "adapter/frame/label_title");

		// Normal and NewGuide wrap the same "adapter/frame/normal" node, while Normal and Money
		// use the UIDialog_Normal type on different nodes.
		dicDialog.Add(EDialog2.Normal, new UIDialog_Normal(transform.Find("adapter/frame/normal")));
		dicDialog.Add(EDialog2.BuyCount, new UIDialog_BuyCount(transform.Find("adapter/frame/buyCount")));
		dicDialog.Add(EDialog2.DoubleContent, new UIDialog_ExChange(transform.Find("adapter/frame/exchange")));
		dicDialog.Add(EDialog2.BuyMoney, new UIDialog_BuyGas(transform.Find("adapter/frame/buyGas")));
		dicDialog.Add(EDialog2.Download, new UIDialog_Download(transform.Find("adapter/frame/download")));
		dicDialog.Add(EDialog2.AddFriend, new UIDialog_AddFriend(transform.Find("adapter/frame/addFriend")));
		dicDialog.Add(EDialog2.LoginNotice, new UIDialog_LoginNotice(transform.Find("adapter/frame/loginNotice")));
		dicDialog.Add(EDialog2.Container, new UIDialogContainer(transform.Find("adapter/frame/container")));
		dicDialog.Add(EDialog2.Normal_nobackbtn, new UIDialog_Normal_nobackbtn(transform.Find("adapter/frame/normal_nobackbtn")));
		dicDialog.Add(EDialog2.NewGuide, new UIDialog_NewGuide(transform.Find("adapter/frame/normal")));
		dicDialog.Add(EDialog2.LoadCar, new UIDialog_LoadCar(transform.Find("adapter/frame/loadcar")));
		dicDialog.Add(EDialog2.Strengthen, new UIDialog_Strengthen(transform.Find("adapter/frame/strengthen")));
		dicDialog.Add(EDialog2.Money, new UIDialog_Normal(transform.Find("adapter/frame/money")));
		dicDialog.Add(EDialog2.Comment, new UIDialog_Comment(transform.Find("adapter/frame/comment")));
		dicDialog.Add(EDialog2.Normal_withBtnInfo, new UIDialog_Normal_withBtnInfo(transform.Find("adapter/frame/normal_withBtnInfo")));
	}

	protected override void OnShow(params object[] args)
	{
		base.OnShow(args);

		// Every sub-dialog must be hidden first, because two entries share one node and an earlier
		// one may still be visible.
		foreach (var item in dicDialog)
		{
			item.Value.Hide();
		}

		UIUtils.SetActive(objBlackMask, true);

		if (args.Length > 3)
		{
			eDialog2 = (EDialog2)args[0];
			// The guide variant draws above the regular 8100 queue. The queue is set before the
			// type check, so it changes even when the type is not registered.
			if (eDialog2 == EDialog2.NewGuide)
			{
				uiPanel.startingRenderQueue = 9100;
			}
			else
			{
				uiPanel.startingRenderQueue = 8100;
			}

			if (!dicDialog.ContainsKey(eDialog2))
			{
				CAppLogPrint.ErrorFormat("不存在该弹窗界面");
				return;
			}

			// These use "as", so a value of the wrong type becomes null instead of throwing. The
			// container sub-dialog also reads indices 4 and 5 of this same array.
			actionOK = args[1] as System.Action;
			actionCancel = args[2] as System.Action;
			UIUtils.SetText(label_title, args[3].ToString());

			dicDialog[eDialog2].Show(args);
			dialogBase = dicDialog[eDialog2];
		}
	}

	protected override void OnClicked(UnityEngine.GameObject go)
	{
		base.OnClicked(go);
		if (dialogBase != null)
		{
			dialogBase.OnClick(go);
		}
	}

	protected override void OnOpenAnimFinish()
	{
		base.OnOpenAnimFinish();
		if (dialogBase != null)
		{
			dialogBase.OnOpenAnimFinish();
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

	protected override void OnBack_Click()
	{
		base.OnBack_Click();

		if (actionCancel != null)
		{
			actionCancel();
			actionCancel = null;
		}
	}

	protected override void OnOK_Click()
	{
		base.OnOK_Click();

		if (actionOK != null)
		{
			actionOK();
			actionOK = null;
		}
	}

	protected override void OnUpdate()
	{
		base.OnUpdate();

		if (dialogBase != null)
		{
			dialogBase.Update();
		}
	}

	public void SetDownloadProgress(float loadProgress, string loadFilesDesc, string p)
	{
		// Progress is dropped unless the download sub-dialog is the one being shown.
		if (eDialog2 == EDialog2.Download)
		{
			UIDialog_Download dialog = dialogBase as UIDialog_Download;
			if (dialog != null)
			{
				dialog.SetDownloadProgress(loadProgress, loadFilesDesc, p);
			}
		}
	}
}
