/*
 * Drives the VIP panel. It finds a header, three tabs and three content views (gift, shop and
 * privilege) under fixed child paths, shows the header for the player's VIP level, and switches
 * content as the tabs toggle. OnShow picks the starting tab from its first argument, and
 * OnTabClick hides every view and then shows the one named by the active tab. A gift purchase runs
 * from the gift view's callback through BuyGift, a confirm dialog and ShopManagerControl to
 * BuyGiftFromWrb, and _bIsBuy and curVIPData carry state across that round trip. Red dots on the
 * first two tabs refresh on show and on each function-tip event received while the panel is
 * enabled.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// VIP界面
/// </summary>

public class UIVIPFrame : UIPanelBase
{
    #region 变量

    private UIVIPFrameUp  _vipUp;

    private Transform topTranf;
    /// <summary>
    /// Indexed by tab number 0..2 and filled in CreateComponent from the children Tab0..Tab2, the
    /// same names OnTabClick switches on.
    /// </summary>
    private UIToggle[] arrTab;                              // Tab组件
    /// <summary>
    /// The toggle most recently turned on; its GameObject name selects which content view is shown.
    /// </summary>
    private UIToggle preTab;                                //预制Tab
    private UISprite[] arrIconTab;
    private UISprite[] arrReddot;
    private UIVIPGift gift;                              //VIP礼包
    private UIVIPPrivilege privilege;                       //vip特权
    private UIVIPShop shop;                                 //VIP商店
    private int _playerVipLevel;                            //玩家vip等级


    /// <summary>
    /// Set to the gift's level when the player confirms a gift purchase.
    /// </summary>
    private int _curLevel;
    /// <summary>
    /// True from the moment a gift purchase request is sent until BuyGiftFromWrb runs, so a second
    /// request can't start meanwhile.
    /// </summary>
    private bool _bIsBuy;
    private GameBagManagerModel bagModel;
    /// <summary>
    /// Set by BuyGift and read later by the confirm action and by BuyGiftFromWrb for the request id
    /// and the analytics fields.
    /// </summary>
    private Table_VIPData curVIPData;

    private ShopManagerModel shopModel;
    private GameObject obj_frame;
    #endregion
    #region SelfFunc

    public override ModelBase[] GetModelData()
    {
        // The array holds shopModel, which is null until CreateComponent assigns it.
        return new ModelBase[]
        {
            shopModel
        };
    }

    public override void ClearUIData()
    {
        // Each sub-view is cleared before its reference is dropped; the null checks let this run
        // even if CreateComponent never did.
        base.ClearUIData();
        _vipUp = null;
        topTranf = null;
        _playerVipLevel = 0; 
        _curLevel = 0;
        bagModel = null;
        if (gift != null) gift.ClearDataComponent();
        gift = null;
        if (privilege != null)
            privilege.ClearDataComponent();
        privilege = null;        
        if (shop != null)
            shop.ClearDataComponent();
        shop = null;
        shopModel = null;
        obj_frame = null;
    }

    /// <summary>
    /// UI初始化
    /// </summary>
    protected override void CreateComponent()
    {
        base.CreateComponent();
        _topPack.SetModeName("InterfaceName_VIP");
        bagModel = ModelManager.GetModel<GameBagManagerModel>();
        shopModel = ModelManager.GetModel<ShopManagerModel>();

        _vipUp = new UIVIPFrameUp(UIUtils.FindComponentByChild<Transform>(transform, "top_2/top"));

        topTranf = UIUtils.FindComponentByChild<Transform>(transform, "top_2");

        // Three tabs, matching the paths Tab0..Tab2 and the case names in OnTabClick.
        int iTabNum = 3;
        arrTab = new UIToggle[iTabNum];
        arrIconTab = new UISprite[iTabNum];
        arrReddot = new UISprite[iTabNum];
        for (int i = 0; i < iTabNum; i++)
        {
            arrTab[i] = UIUtils.FindComponentByChild<UIToggle>(transform,"frame/Tabs/Container/Tab{0}", i);
            arrIconTab[i] = UIUtils.FindComponentByChild<UISprite>(transform, "frame/Tabs/Container/Tab{0}/bg", i);
            arrReddot[i] = UIUtils.FindComponentByChild<UISprite>(transform, "frame/Tabs/Container/Tab{0}/icon_reddot", i);
            // Red dots start hidden; ResetReddot later sets only the first two.
            UIUtils.SetActive(arrReddot[i], false);
            // OnTabClick is attached only when the tab's bg sprite exists; without it that tab
            // never switches content.
            if (arrIconTab[i] != null)
            {
                arrTab[i].onChange.Add(new EventDelegate(OnTabClick));
            }
        }

        gift = new UIVIPGift(UIUtils.FindComponentByChild<Transform>(transform, "frame/right/gift"));
        // The gift view reports the level of the gift to buy through this callback into BuyGift.
        if (gift != null)
            gift.SetAction(BuyGift);
        UIUtils.SetActive(gift.gameObject, false);

        privilege = new UIVIPPrivilege(UIUtils.FindComponentByChild<Transform>(transform, "frame/right/UIVIPPrivilege"));
        if (privilege != null)
            UIUtils.SetActive(privilege.gameObject, false);
        
        shop = new UIVIPShop(UIUtils.FindComponentByChild<Transform>(transform, "frame/right/UIVIPShop"));
        if (shop != null)
            UIUtils.SetActive(shop.gameObject, false);

        obj_frame = UIUtils.FindGameObectByChild(transform, "frame/right");
    }
    protected override void OnShow(params object[] args)
    {
        base.OnShow(args);
        // Browsing starts at the player's own level.
        _playerVipLevel = _playerModel.GetPlayerVipLevel();
        _curLevel = _playerVipLevel;

        _vipUp.Show(_playerVipLevel);

        // args[0] must be a boxed int; any other type fails the cast and falls back to tab 0. The
        // value must also lie in 0..2 to index arrTab.
        int iTabIndex = 0;
        if (args != null && args.Length > 0)
        {
            try
            {
                iTabIndex = (int)args[0];
            }
            catch
            {
                iTabIndex = 0;
            }
        }
        // Setting an NGUI toggle that is already on to true fires no change, so current is set by
        // hand and OnTabClick is called directly, then current is cleared so later reads don't see
        // this toggle.
        if (arrTab[iTabIndex].value == true)
        {
            UIToggle.current = arrTab[iTabIndex];
            OnTabClick();
            UIToggle.current = null;
        }
        else
        {
            // Turning the toggle on fires its onChange, which runs OnTabClick.
            arrTab[iTabIndex].value = true;
        }

        _playerModel.CheckFuncNews();
        ResetReddot();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Registration here is paired with the removal in OnDisable, so ProcessEvent only receives
        // FuncTip while the panel is enabled.
        EventManager.RegisterEvent(eEventDefine.EventType_FuncTip, this);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        EventManager.UnRegisterEvent(eEventDefine.EventType_FuncTip, this);
    }

    private void OnTabClick()
    {
        // onChange also fires for the toggle being turned off; returning here lets only the newly
        // active tab drive the content.
        if (UIToggle.current.value == false) { return; }
        preTab = UIToggle.current;
        // All tab backgrounds are shown first and only the selected tab's is hidden below, so
        // exactly the active tab lacks its bg sprite.
        for (int i = 0; i < arrIconTab.Length; i++)
        {
            UIUtils.SetActive(arrIconTab[i], true);
        }

        if (gift!= null)
            UIUtils.SetActive(gift.gameObject, false);

        if (privilege != null)
            UIUtils.SetActive(privilege.gameObject, false);

        if (shop != null)
            UIUtils.SetActive(shop.gameObject, false);

        // A tab name other than Tab0..Tab2 leaves all three views hidden.
        switch (preTab.name)
        {
            case "Tab0":
                gift.Show(_playerVipLevel);
                UIUtils.SetActive(arrIconTab[0], false);
                break;
            case "Tab1":
                shop.Show();
                UIUtils.SetActive(arrIconTab[1], false);
                break;
            case "Tab2":
                privilege.Show(_playerVipLevel);
                UIUtils.SetActive(arrIconTab[2], false);
                break;
        }
    }

    protected override void OnClicked(GameObject go)
    {
        base.OnClicked(go);
        switch (go.name)
        {
            case "Btn_cZhi":
                // The pay panel opens only when the buy-diamond function is open; otherwise the
                // click does nothing here.
                if (GlobalUI.CheckIsFuncOpen(EFuncOpen.BuyDiamond))
                    Singleton<GUIManager>.Instance.ShowPanel<UIPayFrame>();
                break;

            default:
                break;
        }

    }

    private void BuyGiftFromWrb(ResponseBase response)
    {
        // Cleared before the error check, so a failed reply also lets the player try again.
        _bIsBuy = false;
        if (response.errorCode == 0)
        {
            // On success the gift view refreshes, and an analytics record is built from
            // curVIPData's gift id and discounted price plus the gift table's type and item list.
            gift.Refresh();

            //运营统计
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add(EDoSDKParam.type_id.ToString(), "7");
            param.Add(EDoSDKParam.event_id.ToString(), curVIPData.iGiftId.ToString());

            Table_ItemGift dat = TableInit.Gift[curVIPData.iGiftId];
            if (dat != null)
            {
                param.Add("gift_type", dat.iType.ToString());
                param.Add("gift_item", dat.GetItemJson());
            }
            else
            {
                param.Add("gift_type", "-9");                   //未知类型
                param.Add("gift_item", "-9");                   //未知物品奖励
            }
            param.Add("gift_cost", curVIPData.iGiftDisPrice.ToString());
            DoSDKLog.Instance.Log_Custom(param, EDoModule.recharge_page.ToString());
        }
        else
            UIPublicManager.OpenDialogOK(response.errorCode.ToString());
    }

    #region 新车展示
    /// <summary>
    /// Takes the first table id stored under the "gacha" key, maps it to a car id through
    /// GetMinCarIdByTableId, and opens UICarAdvanced only if the player owns that car; it returns
    /// true only in that case.
    /// </summary>
    private bool isShowNewCar()
    {
        List<int> listCarTab = null;
        bagModel.dicAddNewCar.TryGetValue("gacha", out listCarTab);
        if(listCarTab != null && listCarTab.Count > 0)
        {
            int iCarId = TableInit.CarDataInfo.GetMinCarIdByTableId(listCarTab[0])._iCarTableId;
            CarItem carData = null;
            bagModel.TryGetPlayerByTableId(iCarId, out carData);
            if (carData != null)
            {
                Singleton<GUIManager>.Instance.ShowPanel<UICarAdvanced>(carData, true);
                return true;
            }
        }
        return false;
    }
    #endregion

    /// <summary>
    /// 购买礼包
    /// </summary>
    /// <param name="iLevel"></param>
    private void BuyGift(int iLevel)
    {

        // The level check comes before the pending check, so a player below the gift's level gets
        // the warning even while a purchase is pending.
        if (_playerVipLevel < iLevel)
        {
            UIPublicManager.OpenDialogWarnText("VIP_tip_curLevelNotEnough");
            return;
        }
        if (_bIsBuy) { return; }

        // Kept in a field because the confirm action and the reply handler read it after this
        // method returns.
        curVIPData = TableInit.VIP[iLevel];
        if (curVIPData == null) { return; }

        if (_playerModel.CheckHadBuyVipGift(curVIPData.iGiftId))
        {
            UIPublicManager.OpenDialogWarnText("当前礼包已购买！");
            return;
        }

        // The price string, with icon and colour, is inserted with the level into the confirm
        // notice.
        string diamond = GlobalUI.MoneyIconAndColor(EEconomic_Type.EconomicType_Diamond, curVIPData.iGiftDisPrice);//价格前加图标和颜色
        System.Action OKAction = delegate()
        {
            // Diamonds are checked when the player confirms, not when the dialog opens; if they
            // are short, a currency dialog opens and nothing is sent.
            if (!ModelManager.GetModel<PlayerAttriModel>().CheckMoney(EEconomic_Type.EconomicType_Diamond, curVIPData.iGiftDisPrice))
            {
                UIPublicManager.OpenDialogOK(EEconomic_Type.EconomicType_Diamond);
                return;
            }
            _curLevel = iLevel;
            ControlManager.GetControl<ShopManagerControl>().BuyVipGift(curVIPData.iGiftId, BuyGiftFromWrb);
            // Set after the request is issued; BuyGiftFromWrb clears it.
            _bIsBuy = true;
        };

        UIPublicManager.OpenDialogOKAndCancel(OKAction, null, EDialog2.Normal,"VIP_tip_buyGift",
            Language.ValueForKey("VIP_tip_buyGiftNotice",diamond,iLevel));
    }

    /// <summary>
    /// Builds one AddItemInfo per gift entry with its item id and count; no dialog opens when the
    /// VIP row, its gift or the gift's item list is missing or empty.
    /// </summary>
    private void ShowRewardInfo(int iTableId)
    {
        Table_VIPData vip = TableInit.VIP[iTableId];
        if (vip == null) { return; }
        Table_ItemGift gift = TableInit.Gift[vip.iGiftId];
        if (gift == null) { return; }
        var _listItem = gift.listItem;
        List<AddItemInfo> listInfo = new List<AddItemInfo>();
        AddItemInfo info = null;
        if (_listItem != null && _listItem.Count > 0)
        {
            for (int i = 0; i < _listItem.Count; i++)
            {
                info = new AddItemInfo();
                info._iItemTableId = _listItem[i]._iItemId;
                info._iNum = _listItem[i]._iItemNum;
                listInfo.Add(info);
            }
            UIPublicManager.OpenDialogItem(null, EDialogOK.EmailReward, "Email_btn_getRewardItem", listInfo, string.Empty);
        }
    }

    #endregion
    public override void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param)
    {
        base.ProcessEvent(evt, param);
        if (evt == eEventDefine.EventType_FuncTip)
        {
            ResetReddot();
        }
    }

    private void ResetReddot()
    {
        // Only tabs 0 and 1 get a red-dot state; tab 2's dot stays hidden from CreateComponent.
        GlobalUI.CheckFuncNewsState(EFuncOpen.BuyDiamond, arrReddot[0]);
        GlobalUI.CheckFuncNewsState(EFuncOpen.VipShop, arrReddot[1]);
    }
}
