/*
 * Account login popup. On show it fills the placeholder texts, pre-fills the last saved account
 * and password if one exists, and ticks the agreement box. Btn_Login checks that the agreement is
 * ticked and both fields are non-empty, then passes the credentials to the logo panel's Login as a
 * channel player, and the callback closes the popup. Back closes the popup and returns to the
 * EnterHall state.
 */
using System.Collections.Generic;
using UnityEngine;
using AltaRix;

public class UILoginPop : UIPopBase
{

    public UIInput input_user;
    public UIInput input_pwd;

    UIToggle toggle_checkbox;
    public List<PlayerPrefsData.AccountPwd> hisNameList;                           //用户名列表

    public override void ClearUIData()
    {
        base.ClearUIData();
        hisNameList = null;
    }

    protected override void CreateComponent()
    {
        base.CreateComponent();
        input_user =    UIUtils.FindComponentByChild<UIInput>(transform, "adapter/frame/input_username");
        input_pwd = UIUtils.FindComponentByChild<UIInput>(transform, "adapter/frame/input_passward");
        toggle_checkbox = UIUtils.FindComponentByChild<UIToggle>(transform, "adapter/frame/select");
    }

    protected override void OnShow(params object[] args)
    {
        SetScrollText();
        PlayerPrefsData.AccountPwd info = Singleton<PlayerPrefsData>.Instance.GetLatestAccount();
        // A saved record with an empty account counts as no earlier login, so the fields stay as
        // they are.
        if (info != null && !string.IsNullOrEmpty(info.sAccount))
        {
            //上次有登录过
            ShowAccountAndPsw(info);
        }
        // The agreement box starts ticked on every show, so only the player unticking it blocks
        // login.
        UIUtils.SetToggle(toggle_checkbox, true);
    }

    protected override void OnClicked(GameObject go)
    {
        base.OnClicked(go);
        switch (go.name)
        {
            case "Btn_Login":           //登录
                OnLoginClick();
                break;
            default:
                break;
        }
    }

    protected override void OnBack_Click()
    {
        Singleton<GUIManager>.Instance.OnHideNotShow();
        UILogoPanel.Instance.ShowState(ELogoState.EnterHall);
    }

    void OnLoginCall(int operate)
    {
        //进入公共界面
        Singleton<GUIManager>.Instance.OnHideNotShow();
    }

    #region  点击按钮

    void OnLoginClick()
    {

        // The agreement check runs first, so an unticked box shows its own warning even when the
        // fields are empty.
        if (!toggle_checkbox.value)
        {
            UIPublicManager.OpenDialogWarnText("LoginPop_tip_AgreeDeal");
            return;
        }

        if (string.IsNullOrEmpty(input_user.value) || string.IsNullOrEmpty(input_pwd.value))
        {
            //用户名或密码为空
            UIPublicManager.OpenDialogWarnText("LoginPop_tip_CountOrPwdCantEmpty");
        }
        else
        {
			// Uses the Channel player type with eAppChannelSourceType.None. OnLoginCall only hides
			// the current UI and ignores the operate value.
			UILogoPanel.Instance.Login(input_user.value, input_pwd.value, LoginControl.PlayerType.Channel, eAppChannelSourceType.None, OnLoginCall);
        }
    }

    /// <summary>
    /// 设置文本滚动条
    /// </summary>
    void SetScrollText()
    {
        // Re-read on every show, so the placeholders follow the current language.
        input_user.defaultText = Language.ValueForKey("Login_tip_AccountContent");
        input_pwd.defaultText = Language.ValueForKey("Login_tip_Password");
    }

    /// <summary>
    /// 显示上次登录账户和密码
    /// </summary>
    void ShowAccountAndPsw(PlayerPrefsData.AccountPwd info)
    {
        UIUtils.SetValue(input_user, info.sAccount);
        UIUtils.SetValue(input_pwd, info.sPwd);
    }
    #endregion

}
