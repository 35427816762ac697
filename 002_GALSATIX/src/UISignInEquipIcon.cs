/*
 * One day cell in the sign-in grid, showing the day's first reward and the controls for that day.
 * Show stores the TableSignIn row and a one-shot callback, and shows the reward icon for item ids
 * above 100. It then calls Refresh, which hides every state element and shows again only those for
 * the state SignInModel reports for the row's _iTimes. The sign and re-sign buttons both call
 * SignInControl.SignInHandle with that day and OnSignInCall. On success, OnSignInCall redraws the
 * cell, may open the car panel for a newly added activity car, and runs the callback once.
 * OnUpdate disables the re-sign button while diamonds are short.
 */
using UnityEngine;
using System.Collections.Generic;

public class UISignInEquipIcon : UIEquipIconBase
{
    //补签 签到天数
    UILabel _label_day;
    UILabel _label_sign;
    UILabel _label_reSign;
    UIRichText _rich_reSignCost;
    GameObject _obj_mask;
    GameObject _obj_count;
    GameObject _obj_signed;
    UIButton btn_Sign; //签到按钮
    UIButton btn_ReSign; //补签按钮

    System.Action actionCall;

    SignInModel signInmodel;
    SignInControl signInControl;
    TableSignIn tableData;
    GameBagManagerModel bagModel;
    PlayerAttriModel playerModel;
    /// <summary>
    /// Cached by Refresh and read by OnUpdate, so Refresh must have run first.
    /// </summary>
    ESignInState state;             //签到状态
    public UISignInEquipIcon(Transform tranf)
        : base(tranf)
    {

    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();

        signInmodel = null;
        tableData = null;
        bagModel = null;
        actionCall = null;
    }

    protected override void OnInit()
    {
        base.OnInit();

        signInmodel = ModelManager.GetModel<SignInModel>();
        signInControl = ControlManager.GetControl<SignInControl>();
        bagModel = ModelManager.GetModel<GameBagManagerModel>();//背包
        playerModel = ModelManager.GetModel<PlayerAttriModel>();

        _label_day = UIUtils.FindComponentByChild<UILabel>(transform, "label_day");
        _label_sign = UIUtils.FindComponentByChild<UILabel>(transform, "sign/Label");
        _label_reSign = UIUtils.FindComponentByChild<UILabel>(transform, "reSign/Label");
        _rich_reSignCost = UIUtils.FindComponentByChild<UIRichText>(transform, "label_money");
        _obj_mask = UIUtils.FindGameObectByChild(transform, "icon_mask");
        _obj_count = UIUtils.FindGameObectByChild(transform, "count_bg");
        _obj_signed = UIUtils.FindGameObectByChild(transform, "icon_signed");

        btn_Sign = UIUtils.FindComponentByChild<UIButton>(transform, "sign");
        btn_ReSign = UIUtils.FindComponentByChild<UIButton>(transform, "reSign");

        UIUtils.SetData(_label_sign, "Activity_tip_sign");
        UIUtils.SetData(_label_reSign, "Activity_tip_reSign");

        UIEventListener.Get(btn_Sign.gameObject).onClick = OnSignInDay_Click;
        UIEventListener.Get(btn_ReSign.gameObject).onClick = OnSignIn_Click;

    }

    public void Show(TableSignIn data, System.Action action)
    {
        tableData = data;
        actionCall = action;

        // Only the first reward entry is shown, and ids of 100 or less get no icon here.
        if (tableData._iListJiangLi[0]._iItemTableId > 100)
        {
            ShowSmallIcon(tableData._iListJiangLi[0]._iItemTableId, 0, 16, false);
        }

        Refresh();
    }

    public void OnUpdate()
    {
        // Only retroactive cells are checked. This method only disables the button, and Refresh
        // enables it again.
        if (state != ESignInState.Retroactive)
            return;
        //判断是否可补签，主要是钻石是否足够
        int cost = signInmodel.GetBuQianCost();
        if (!playerModel.CheckMoney(EEconomic_Type.EconomicType_Diamond, cost))
        {
            btn_ReSign.isEnabled = false;
        }

    }

    //补签
    void OnSignIn_Click(GameObject go)
    {
        // The cost is checked again at click time, so a warning is shown instead of sending the
        // request.
        int cost = signInmodel.GetBuQianCost();
        if (!playerModel.CheckMoney(EEconomic_Type.EconomicType_Diamond, cost))
        {
            UIPublicManager.OpenDialogWarnText(EErrorCode.ErrorCode_DiamondNotEnough.ToString());
            return;
        }
        // Re-sign passes 2 as the first argument, where a normal sign-in passes 0.
        signInControl.SignInHandle(2, tableData._iTimes, 0, OnSignInCall);
    }

    void OnSignInCall(ResponseBase response)
    {
        if (response.errorCode != EErrorCode.ErrorCode_Success)
        {
            //弹框玩家的信息，如果无法弹出提示就错误信息代号取出
            if (!UIPublicManager.OpenDialogOK(response.errorCode))
            {
                UIPublicManager.OpenDialogOK(response.errorCode.ToString());
            }
            return;
        }
        // The cell is redrawn from the model before the car panel and the callback run.
        Refresh();
        onShowCar();

        if (null != actionCall)
        {
            actionCall();
            actionCall = null;  //签到成功是调用回调，刷新界面，这是为了只调用一次
        }
    }

    //签到
    void OnSignInDay_Click(GameObject go)
    {
        ControlManager.GetControl<SignInControl>().SignInHandle(0, tableData._iTimes, 0, OnSignInCall);
    }

    public override void Refresh()
    {
        base.Refresh();
        // Every element is hidden first so that each state turns on only its own set.
        UIUtils.SetActive(_label_day, false);
        UIUtils.SetActive(_rich_reSignCost, false);
        UIUtils.SetActive(_obj_mask, false);
        UIUtils.SetActive(_obj_count, false);
        UIUtils.SetActive(_obj_signed, false);
        UIUtils.SetActive(btn_Sign, false);
        UIUtils.SetActive(btn_ReSign, false);
        //获得签到信息
        state = signInmodel.GetSignInState(tableData._iTimes);
        string desMoney = Language.ValueForKey("Activity_tip_rewardNum", tableData._iListJiangLi[0]._iNum);
        // Finish shows the mask, the signed mark and the day label. Retroactive shows the mask,
        // the re-sign button and the diamond cost. SignIn shows the sign button and the count.
        // UnSignIn shows the day label and the count. Any other state leaves everything hidden.
        switch (state)
        {
            case ESignInState.Finish: //是否签到过
                UIUtils.SetActive(_obj_mask, true);
                UIUtils.SetActive(_obj_signed, true);
                UIUtils.SetActive(_label_day, true);
                UIUtils.SetData(_label_day, Language.ValueForKey("Activity_tip_signDay", tableData._iTimes));
                break;
            case ESignInState.Retroactive: //是否补签
                // Enabled again here because OnUpdate may have disabled it.
                btn_ReSign.isEnabled = true;
                UIUtils.SetActive(_obj_mask, true);
                UIUtils.SetActive(btn_ReSign, true);
                UIUtils.SetActive(_rich_reSignCost, true);
                var tempStr = GlobalUI.MoneyIconAndColor(EEconomic_Type.EconomicType_Diamond, signInmodel.GetBuQianCost(), true);
                UIUtils.SetData(_rich_reSignCost, tempStr);
                break;
            case ESignInState.SignIn: //是否签到
                UIUtils.SetActive(btn_Sign, true);
                UIUtils.SetActive(_obj_count, true);
                break;
            case ESignInState.UnSignIn:
                UIUtils.SetActive(_label_day, true);
                UIUtils.SetActive(_obj_count, true);
                UIUtils.SetData(_label_day, Language.ValueForKey("Activity_tip_signDay", tableData._iTimes));
                break;
        }

    }


    protected void onShowCar()
    {
        List<int> tableIds = null;
        // Looks at cars added under the activity key and uses only the first table id. The panel
        // opens only if the player owns the car id that GetMinCarIdByTableId returns for that
        // table id.
        bagModel.dicAddNewCar.TryGetValue("activity", out tableIds);
        if (tableIds != null && tableIds.Count > 0)
        {
            int carId = TableInit.CarDataInfo.GetMinCarIdByTableId(tableIds[0])._iCarTableId;
            CarItem car = null; bagModel.TryGetPlayerByTableId(carId, out car);
            if (car != null)
            {
                Singleton<GUIManager>.Instance.ShowPanel<UICarAdvanced>(car, true);
            }
        }

    }
}
