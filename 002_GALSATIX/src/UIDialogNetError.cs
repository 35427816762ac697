/*
 * Shows a network error with a single OK button. OnShow fills the title and content from the first
 * two arguments and stores an optional callback from the third. OK hides the dialog immediately,
 * and OnHide clears UIPublicManager.isNetError before running the callback.
 */
using System;
using UnityEngine;

/// <summary>
/// 错误信息提示专用弹框
/// </summary>

public class UIDialogNetError : UITipBase
{
	UILabel label_title;
	UILabel label_content;
	UILabel label_btn_OK;

	EDialogOK _eDialog;
	Action _actionOK;

	protected override void CreateComponent()
	{
		base.CreateComponent();
		label_title = UIUtils.FindComponentByChild<UILabel>(mTransform, "adapter/frame/label_title");
		label_content = UIUtils.FindComponentByChild<UILabel>(mTransform, "adapter/frame/label_content");
		label_btn_OK = UIUtils.FindComponentByChild<UILabel>(mTransform, "adapter/frame/Btn_OK/label");
	}

	public override void ClearUIData()
	{
		base.ClearUIData();
		label_title = null;
		label_content = null;
		label_btn_OK = null;
	}

	protected override void OnShow(params object[] args)
	{
		base.OnShow(args);
		UIUtils.SetText(label_title, args[0].ToString());
		UIUtils.SetText(label_content, args[1].ToString());
		UIUtils.SetText(label_btn_OK, "CommonText_ensure");

		_actionOK = args[2] as Action;
	}

	protected override void OnClicked(GameObject go)
	{
		if (go.name == "Btn_OK")
		{
			base.ImmediateHide();
		}
	}

	protected override void OnHide()
	{
		base.OnHide();

		UIPublicManager.isNetError = false;

		// The callback is kept after it runs, so every hide of this instance calls it again until
		// the next show replaces it.
		if (_actionOK != null)
		{
			_actionOK();
		}
	}
}
