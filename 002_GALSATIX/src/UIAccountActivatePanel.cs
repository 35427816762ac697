/*
 * Popup that asks for an activation key when an account is not yet activated. OnShow takes the
 * account and password as its first two arguments, keeps them, clears the input and shows a
 * localized warning. On Btn_OK with a non-empty key, the key and the kept credentials are handed
 * to UILogoPanel.Instance.Register.
 */
using System;
using UnityEngine;


public class UIAccountActivatePanel : UIPopBase
{
    public UIAccountActivatePanel() : base() { }
    #region Component
    private UIInput input_code;
    private UILabel label_content;
    #endregion
    #region Logna
    private EErrorCode errorCode;
    private string strAccount;
    private string strPassWord;
    /// <summary>
    /// Drops the widget references and the cached account and password so nothing outlives the
    /// popup.
    /// </summary>
    public override void ClearUIData()
    {
        base.ClearUIData();
        input_code = null;
        label_content = null;
        strAccount = null;
        strPassWord = null;
    }
    protected override void CreateComponent()
    {
        base.CreateComponent();
        //声明界面组件
        input_code = UIUtils.FindComponentByChild<UIInput>(mTransform, "frame/content/input");
        label_content = UIUtils.FindComponentByChild<UILabel>(mTransform, "frame/content/label_content");
    }
    protected override void OnShow(params object[] args)
    {
        base.OnShow(args);

        errorCode = EErrorCode.AccountNotActivate;

        // Needs at least two arguments, and neither may be null, since ToString is called on both
        // without checks.
        strAccount = args[0].ToString();
        strPassWord = args[1].ToString();

        // Clears any key left from an earlier showing and sets the placeholder text.
        input_code.value = string.Empty;
        input_code.defaultText = Language.ValueForKey("Activate_tip_defaultText");
        string Str1 = Language.ValueForKey("Activate_tip_warn");
        //换行符是&
        Str1 = Str1.Replace('&', '\n');
        UIUtils.SetText(label_content, Str1);
    }
    protected override void OnClicked(GameObject go)
    {
        base.OnClicked(go);
        if (go.name == "Btn_OK")
        {
            // An empty key only shows a warning and returns, so Register never receives an empty
            // activation code.
            if (string.IsNullOrEmpty(input_code.value))
            {
                UIPublicManager.OpenDialogWarnText("Activate_tip_jiHuoKeyCantNon");
                return;
            }
            // The account and password are the ones cached in OnShow, so OnShow must have run
            // first.
            UILogoPanel.Instance.Register(input_code.value, strAccount, strPassWord);
        }
    }
    #endregion
}
