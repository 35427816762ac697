/*
 * Shows a popup that serves several input tasks, chosen by the EPopInput value in the first show
 * argument. The modes are renaming the player (with a diamond cost or a free random name),
 * redeeming an exchange code, and three generic modes that pass the arguments to a separate input
 * panel. OnShow hides every mode's root, then sets up and shows the one requested. OnOK_Click
 * sends the input to the matching handler. Server replies return through the callbacks at the end,
 * which show errors, fill the random name, open the reward dialog or advance the guide.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 弹stream输入框 自己写的一个版本 具体数据由外部控制和处理
/// </summary>
public enum EPopInput
{
    /// <summary>
    /// OnShow casts args[0] to this enum, so callers must pass one of these values.
    /// </summary>
    NickName = 0,
    ExchangeNum,
    SingleInput, //单输入框
    TwoInput, //双输入框
    DataTranslate, //数据转换界面
}

public class UIPopPlayerInput : UITipBase
{
    // 标题
    private UISprite icon_title;
    private UILabel label_title;

    // 输入
    private UIInput input;

    // 没改动
    private GameObject obj_dice;

    // 输错提示
    private UIRichText label_warn_text;

    // 输入类型 
    private EPopInput eInputType;
    private UIPanel panel;

    private PlayerAttriModel playerModel;
    private PlayerAttriControl playerControl;

    private UITextAuto label_OK, label_back;
    private GameObject btn_OK, btn_back;

    private GameObject obj_middle;
    private GameObject obj_single;
    private UIPlayerInput singleInput;
    private UIPlayerInputTwo twoInput;
    private UIPlayerInputDataTranslate dataTranslateInput;

    /// <summary>
    /// The generic panel used by the last three modes. OnOK_Click forwards to it only in those
    /// modes.
    /// </summary>
    private UIPlayerInput curInput;

    #region 身份证输入
    private GameObject goName;
    private GameObject goNameInput;
    private GameObject goNameCost;
    private UIInput inputName;
    private UIRichText labelCost;
    private UILabel name_title;
    private UILabel cost_title;
    #endregion
    string account = string.Empty;
    string psw = string.Empty;
    #region Create

    protected override void CreateComponent()
    {
        base.CreateComponent();
        playerControl = ControlManager.GetControl<PlayerAttriControl>();
        playerModel = ModelManager.GetModel<PlayerAttriModel>();

        goName = UIUtils.FindGameObectByChild(mTransform, "adapter/frame/middle/nameGo");
        goNameInput = UIUtils.FindGameObectByChild(mTransform, "adapter/frame/middle/nameGo/Input");
        goNameCost = UIUtils.FindGameObectByChild(mTransform, "adapter/frame/middle/nameGo/Cost");
        labelCost = UIUtils.FindComponentByChild<UIRichText>(mTransform, "adapter/frame/middle/nameGo/Cost/Label_cost");
        inputName = UIUtils.FindComponentByChild<UIInput>(mTransform, "adapter/frame/middle/nameGo/Input/input_Name");
        inputName.onChange.Add(new EventDelegate(OnInputChange));
        name_title = UIUtils.FindComponentByChild<UILabel>(mTransform, "adapter/frame/middle/nameGo/Input/name_title");
        cost_title = UIUtils.FindComponentByChild<UILabel>(mTransform, "adapter/frame/middle/nameGo/Cost/cost_title");


        icon_title = UIUtils.FindComponentByChild<UISprite>(mTransform, "adapter/frame/top/label_title/icon");
        label_title = UIUtils.FindComponentByChild<UILabel>(mTransform, "adapter/frame/top/label_title");

        input = UIUtils.FindComponentByChild<UIInput>(mTransform, "adapter/frame/middle/input");

        obj_dice = UIUtils.FindGameObectByChild(mTransform, "adapter/frame/middle/nameGo/Input/modify/Btn_random");

        label_warn_text = UIUtils.FindComponentByChild<UIRichText>(mTransform, "adapter/frame/middle/label_modify");

        panel = mTransform.GetComponent<UIPanel>();

        input.onChange.Add(new EventDelegate(OnInputChange));

        btn_OK = UIUtils.FindGameObectByChild(mTransform, "adapter/frame/down/Btn_OK");
        btn_back = UIUtils.FindGameObectByChild(mTransform, "adapter/frame/down/Btn_back");

        label_OK = UIUtils.FindComponentByChild<UITextAuto>(base.transform, "adapter/frame/down/Btn_OK/Label");
        label_back = UIUtils.FindComponentByChild<UITextAuto>(base.transform, "adapter/frame/down/Btn_back/Label");


        obj_middle = UIUtils.FindGameObectByChild(base.transform, "adapter/frame/middle");
        obj_single = UIUtils.FindGameObectByChild(base.transform, "adapter/frame/facebook");

        // Each generic mode wraps its own child transform. OnShow toggles their game objects.
        singleInput = new UIPlayerInput(UIUtils.FindComponentByChild<Transform>(base.transform, "adapter/frame/facebook"));
        twoInput = new UIPlayerInputTwo(UIUtils.FindComponentByChild<Transform>(base.transform, "adapter/frame/twoinput"));
        dataTranslateInput = new UIPlayerInputDataTranslate(UIUtils.FindComponentByChild<Transform>(base.transform, "adapter/frame/dataTranslateInput"));
    }

    public override void ClearUIData()
    {
        base.ClearUIData();

        input = null;
        label_title = null;
        obj_dice = null;
        label_warn_text = null;
        panel = null;

        btn_OK = null;
        btn_back = null;

        goName = null;
        goNameInput = null;
        goNameCost = null;
        labelCost = null;
        inputName = null;
        name_title = null;
        cost_title = null;

        if (singleInput != null)
            singleInput.ClearDataComponent();
        singleInput = null;

        label_back = null;
        label_OK = null;

        if (twoInput != null)
            twoInput.ClearDataComponent();
        twoInput = null;

        if (dataTranslateInput != null)
            dataTranslateInput.ClearDataComponent();
        dataTranslateInput = null;

        curInput = null;
    }
    #endregion

    protected override void OnShow(params object[] args)
    {
        // args[0] must be an EPopInput. InitInput also reads args[1] to args[3].
        eInputType = (EPopInput)args[0];

        // Every mode root is hidden first, so only the chosen mode's part is visible.
        UIUtils.SetActive(obj_middle, false);
        UIUtils.SetActive(obj_single, false);

        if (twoInput != null)
            UIUtils.SetActive(twoInput.gameObject, false);
        if (dataTranslateInput != null)
            UIUtils.SetActive(dataTranslateInput.gameObject, false);

        // The limit is eight by default. The exchange mode raises it to ten after its setup.
        input.characterLimit = 8;

        switch (eInputType)
        {
            case EPopInput.NickName:
                inputName.defaultText = Utils.TrimColor(Language.ValueForKey("playerInfo_NameLimit"));
                InitNickName();
                UIUtils.SetActive(obj_middle, true);
                break;
            case EPopInput.ExchangeNum:
                InitExchangeNo();
                input.characterLimit = 10;
                UIUtils.SetActive(obj_middle, true);
                break;
            case EPopInput.SingleInput:
                if (singleInput != null)
                {
                    UIUtils.SetActive(obj_single, true);
                    curInput = singleInput;
                    InitInput(args);
                }
                break;
            case EPopInput.TwoInput:
                if (twoInput != null)
                {
                    UIUtils.SetActive(twoInput.gameObject, true);
                    curInput = twoInput;
                    InitInput(args);
                }
                break;
            case EPopInput.DataTranslate:
                if (dataTranslateInput != null)
                {
                    UIUtils.SetActive(dataTranslateInput.gameObject, true);
                    curInput = dataTranslateInput;
                    InitInput(args);
                }
                break;
        }
    }

    /// <summary>
    /// Argument layout: [1] is the OK label, [2] the back label and [3] a language key for the
    /// title. The full array also goes to curInput.Show.
    /// </summary>
    private void InitInput(params object[] args)
    {
        if (curInput != null)
        {
            curInput.Show(args);
            label_OK.textL = args[1].ToString();
            label_back.textL = args[2].ToString();

            string title = Language.ValueForKey(args[3].ToString());

            // A "#" splits an optional sprite name from the title text. For "spr#Text", the last
            // "#" is at 3, so index becomes 4, the sprite is "spr" and the label is "Text". With
            // no "#", index becomes 0 and the whole title is shown. A "#" at position 0 or 1 sets
            // no sprite, and the label starts at that position.
            int index = title.LastIndexOf('#');
            if (index > 1)
            {
                index++;
                UIUtils.SetSprite(icon_title, title.Remove(index).Replace("#", string.Empty));
            }

            if (index == -1)
            {
                index = 0;
            }

            UIUtils.SetText(label_title, title.Substring(index));
        }
    }

    protected override void OnOpenAnimFinish()
    {
        base.OnOpenAnimFinish();
    }

    #region action

    protected override void OnClicked(GameObject go)
    {
        base.OnClicked(go);

        if (go.name == "Btn_random")
        {
            playerControl.RandomName(RefreshInputName);
        }
    }

    /// <summary>
    /// Back is ignored while a guide is running.
    /// </summary>
    protected override void OnBack_Click()
    {
        #region 向导
        if (GuideStatic.IsGuiding())
        {
            return;
        }
        #endregion
        base.OnBack_Click();
    }

    protected override void OnOK_Click()
    {
        switch (eInputType)
        {
            case (EPopInput.NickName):
                onClick_ModifyName();
                break;
            case (EPopInput.ExchangeNum):
                onClick_exChange();
                break;
            case EPopInput.SingleInput:
            case EPopInput.TwoInput:
            case EPopInput.DataTranslate:
                if (curInput != null)
                {
                    curInput.OnOKClick();
                }
                break;
        }
    }
    #endregion

    /// <summary>
    /// Only rename and exchange set themselves up again on reshow. The generic modes keep their
    /// state.
    /// </summary>
    protected override void OnReShow(params object[] args)
    {
        switch (eInputType)
        {
            case EPopInput.NickName:
                InitNickName();
                break;
            case EPopInput.ExchangeNum:
                InitExchangeNo();
                break;
        }
    }

    #region 兑换
    private void onClick_exChange()
    {
        string value = input.value;

        // Only null or empty text is rejected. Whitespace is sent as is.
        if (string.IsNullOrEmpty(value))
        {
            UIPublicManager.OpenDialogWarnText("ChangeHead_tip_CDKeyCantNon");
            return;
        }
        playerControl.Send_ExchangeKey(input.value, OnExchangeNoCall);
    }
    #endregion

    #region 改名
    private void onClick_ModifyName()
    {
        // The name is trimmed before every check and before it is sent.
        string newname = inputName.value.Trim();

        // 为空
        if (string.IsNullOrEmpty(newname))
        {
            input.value = string.Empty;
            UIPublicManager.OpenDialogWarnText("PlayerInput_tip_newNameCantNone");
            return;
        }

        // 含有特殊字符
        if (!RegexUtils.CheckLetterNumChinese(newname))
        {
            UIPublicManager.OpenDialogWarnText("PlayerInput_tip_haveSpecificSymbol");
            return;
        }

        if (WordFilter.IsSensitive(newname))
        {
            UIPublicManager.OpenDialogWarnText("PlayerInput_tip_haveSensitive");
            return;
        }

        // 金钱不足
        if (!playerModel.CheckMoney(EEconomic_Type.EconomicType_Diamond, playerModel.GetModifyNameCost()))
        {
            // 提示购买金币
            UIPublicManager.OpenDialogOK(EEconomic_Type.EconomicType_Diamond);
            Singleton<GUIManager>.Instance.RemovePanel<UIPopPlayerInput>();
            return;
        }

        // OnBack_Action finishes the rename once the server answers.
        playerControl.ChangeNickName(newname, OnBack_Action);
    }
    #endregion

    // 初始化 改名
    private void InitNickName()
    {
        UIUtils.SetActive(icon_title, false);
        UIUtils.SetActive(goName, true);
        UIUtils.SetActive(inputName, true);
        UIUtils.SetActive(input, false);
        UIUtils.SetActive(label_warn_text, false);

        // The code field is hidden in this mode and cleared, so no earlier code remains.
        input.value = null;
        input.defaultText = Language.ValueForKey("PlayerInput_tip_inputName");

        // 初始化需要的钱
        int needMoney = playerModel.GetModifyNameCost();

        // The cost row and back button appear only when renaming costs something. A free rename
        // offers no back button.
        UIUtils.SetActive(goNameCost, needMoney > 0);
        UIUtils.SetActive(btn_back, needMoney > 0);

        if (needMoney <= 0)   // 免费
        {
            // A free rename prefills a random name from the server and centres the name field.
            playerControl.RandomName(RefreshInputName);
            goNameInput.transform.localPosition = new Vector3(0, 0, 0);
        }
        else
        {
            // 设置花费
            UIUtils.SetText(labelCost, GlobalUI.MoneyIconAndColor(EEconomic_Type.EconomicType_Diamond, needMoney));
            // A paid rename moves the back button and lifts the name field to make room for the
            // cost row.
            btn_back.transform.localPosition = new Vector3(56, -148, 0);
            goNameInput.transform.localPosition = new Vector3(0, 35, 0);
        }

        UIUtils.SetText(label_title, "playerInfo_tip_GuideTips");

        UIUtils.SetActive(obj_dice, true);
        UIUtils.SetText(this.name_title, "playerInfo_GuideName");
        UIUtils.SetText(this.cost_title, "playerInfo_ChangeNameCost");
    }

    // 初始化 cdKey
    private void InitExchangeNo()
    {
        UIUtils.SetActive(label_warn_text, true);
        UIUtils.SetActive(icon_title, true);
        UIUtils.SetActive(inputName, false);
        UIUtils.SetActive(input, true);
        input.defaultText = Language.ValueForKey("PlayerInput_tip_inputKey");
        UIUtils.SetText(label_title, "PlayerInput_tip_titleKey");
        UIUtils.SetText(label_warn_text, "PlayerInput_tip_keyJustUseOnce");
        UIUtils.SetActive(obj_dice, false);
        UIUtils.SetActive(goName, false);
        UIUtils.SetActive(btn_OK, true);
        UIUtils.SetActive(btn_back, true);
        // Puts the back button back, since a paid rename may have moved it.
        btn_back.transform.localPosition = new Vector3(-291, -148, 0);
    }

    /// <summary>
    /// Removes each character of the code field that fails the letter, digit or Chinese check. For
    /// example, "ab!c" loses "!" and becomes "abc". Replace removes every copy of a character, so
    /// repeated bad characters are handled in one pass.
    /// </summary>
    public void OnInputChange()
    {
        string value = input.value;

        if (!string.IsNullOrEmpty(value))
        {
            // 包含非法字符
            if (!RegexUtils.CheckLetterNumChinese(value))
            {
                char[] chars = value.ToCharArray();

                List<char> errorChar = new List<char>();

                for (int i = 0; i < chars.Length; i++)
                {
                    if (!RegexUtils.CheckLetterNumChinese(chars[i].ToString()))
                    {
                        errorChar.Add(chars[i]);
                    }
                }

                if (errorChar.Count > 0)
                {
                    for (int i = 0; i < errorChar.Count; i++)
                    {
                        input.value = input.value.Replace(errorChar[i].ToString(), string.Empty);
                    }
                }
            }
        }
    }

    #region 响应
    // 获取随机点击响应
    private void RefreshInputName(ResponseBase response)
    {
        if (response.errorCode != EErrorCode.ErrorCode_Success)
        {
            UIPublicManager.OpenDialogOK(response.errorCode.ToString());
        }
        else
        {
            // 随机获取
            string name = playerModel.GetPlayerRandomName();
            if (!string.IsNullOrEmpty(name))
            {
                inputName.value = name;
            }
        }
    }

    // 兑换响应
    private void OnExchangeNoCall(ResponseBase response)
    {
        if (response.errorCode != EErrorCode.ErrorCode_Success)
        {
            UIPublicManager.OpenDialogOK(response.errorCode.ToString());
        }
        else
        {
            List<AddItemInfo> additemInfos = new List<AddItemInfo>();

            // The reply's "items" map goes from item table id to count. Both are parsed into the
            // reward list, and a missing map or an empty list stops with a log.
            RecvMessage goodsMSG = response.rmg.GetDataR("items");
            if (goodsMSG == null)
            {
                CAppLogPrint.ErrorFormat("兑换的物品为空");//添加有些物品配表原因导致的错误解析处理
                return;
            }
            Dictionary<string, string> fitItems = goodsMSG.GetDataA();
            if (fitItems == null)
            {
                CAppLogPrint.ErrorFormat("兑换的物品为空");//添加有些物品配表原因导致的错误解析处理
                return;
            }
            foreach (var item in fitItems)
            {
                AddItemInfo ai = new AddItemInfo();
                ai._iItemTableId = Utils.ToInt32(item.Key);
                ai._iNum = Utils.ToInt32(item.Value);
                additemInfos.Add(ai);
            }

            if (additemInfos.Count <= 0)
            {
                CAppLogPrint.ErrorFormat("兑换的物品为空");//添加有些物品配表原因导致的错误解析处理
                return;
            }

            // This popup is removed before the reward dialog opens.
            Singleton<GUIManager>.Instance.RemovePanel<UIPopPlayerInput>();
            UIPublicManager.OpenDialogItem(null, EDialogOK.ItemReward, "dialog_exchange_title", additemInfos);
        }
    }

    private void OnBack_Action(ResponseBase response)
    {
        if (response.errorCode != EErrorCode.ErrorCode_Success)
        {
            UIPublicManager.OpenDialogOK(response.errorCode.ToString());
        }
        else
        {
            // The base OK handling runs only after the server accepts the new name.
            base.OnOK_Click();
            #region 向导
            if (GuideStatic.IsGuiding())
            {
                Table_Guide curguide = GuideStatic.GetWantNextGuidInfo();
                // When the next guide step has iExtraMark 50, the guide is saved and the next step
                // is opened.
                if (curguide.iExtraMark == 50)
                {
                    GuideStatic.CallBackAfterSave();
                    GuideStatic.checkOpenGuide();
                }
            }
            #endregion
        }
    }
    #endregion
}
