/*
 * Shows a single-field text input popup whose wording depends on a type passed in at open time,
 * and hands the entered text to a callback. The callback is called at most once and only for
 * non-empty input. An empty field keeps the popup open with a warning.
 */
using System;
using UnityEngine;


public class UIInputPop : UIPopBase
{
	private UIRichText richText;
	private UIInput input_username;
	private Action<string> actionCall;
	private int iType;


	//加入房间
	public const int ROOMPASSWORG = 0;

	public override void ClearUIData ()
	{
		base.ClearUIData ();
		actionCall = null;
	}

	protected override void CreateComponent ()
	{
		base.CreateComponent ();
		richText = UIUtils.FindComponentByChild<UIRichText> (this.transform, "adapter/frame/label_title");
		input_username = UIUtils.FindComponentByChild<UIInput> (this.transform, "adapter/frame/input_username");

	}
		
	protected override void OnShow (params object[] args)
	{
		base.OnShow (args);
		// args[0] must be an int type code and args[1] the Action<string> to receive the text.
		iType = (int)args [0];
		if (iType == ROOMPASSWORG) {
			UIUtils.SetData (richText, "custom_114");
			input_username.defaultText = Language.ValueForKey ("custom_115");
			// Limits the room password input to 6 characters.
			input_username.characterLimit =  6;
		}
		actionCall = args [1] as Action<string>;
	}

	protected override void OnOK_Click ()
	{
		if (string.IsNullOrEmpty (input_username.value)) {
			UIPublicManager.OpenDialogWarnText ("custom_110");
			return;
		}
		base.OnOK_Click ();
		if (actionCall != null) {
			actionCall (input_username.value);
			// Cleared after the call so that a second OK press cannot deliver the text again.
			actionCall = null;
		}
	} 
}
