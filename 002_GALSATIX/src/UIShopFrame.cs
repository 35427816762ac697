/*
 * Shop panel with three tabs that share one UINormalShopPack. OnShow takes a shop type from its
 * first argument and switches on the matching tab. The tab handler maps the tab name to a type and
 * shows the pack again with it. Purchases and refreshes go to ShopManagerControl, and their
 * callbacks show an error or a reward and then refresh the pack. OnSelect opens UIBuyView with
 * OnBuyItem as its purchase callback, and OnUpdate passes every frame to the pack so its countdown
 * runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIShopFrame : UIPanelBase
{
    ShopManagerModel shopModel;
    EShopType shopType;
    UINormalShopPack normalShop;
    UIToggle[] arrToggle;
    /// <summary>
    /// Shop for the current tab, set on each tab change; OnSelect uses it to choose the buy button.
    /// </summary>
    GameShop gameShop;

    #region 父类方法

    public override ModelBase[] GetModelData()
    {
        return new ModelBase[] { shopModel };
    }

    public override void ClearUIData()
    {
        base.ClearUIData();
        // 清理数据
        shopModel = null;
        normalShop.ClearDataComponent();
        normalShop = null;
        arrToggle = null;
        gameShop = null;
    }

    protected override void CreateComponent()
    {
        base.CreateComponent();

        shopModel = ModelManager.GetModel<ShopManagerModel>();

        mTweenDuration = 0.13f;
        _topPack.SetModeName("InterfaceName_NormalShop");

        // Hidden until a tab is chosen in OnShow.
        normalShop = new UINormalShopPack(UIUtils.FindComponentByChild<Transform>(transform, "adapter/frame/normal"));
        normalShop.Hide();

        arrToggle = new UIToggle[3];

        // Tab_0, Tab_1 and Tab_2 correspond to WharfPoint, WharfExchange and Normal in both
        // OnToggleClick and GetIndexByShopType; a tab that is not found gets no handler.
        for (int i = 0; i < arrToggle.Length; i++)
        {
            arrToggle[i] = UIUtils.FindComponentByChild<UIToggle>(transform, "adapter/left/frame/Tab/Tab_{0}", i);
            if (arrToggle[i] != null)
            {
                arrToggle[i].onChange.Add(new EventDelegate(OnToggleClick));
            }
        }

        // 界面模式
        eViewType = EUIViewType.ViewUI;
    }

    protected override void OnShow(params object[] args)
    {
        base.OnShow(args);

        // A missing or null argument, or an argument that is not an EShopType, throws while
        // indexing or unboxing and falls back to Normal.
        try
        {
            shopType = (EShopType)args[0];
        }
        catch (Exception)
        {
            shopType = EShopType.Normal;
        }

        int indexbyShopType = GetIndexByShopType(shopType);
        // Setting a toggle that is already on raises no change event, so the handler is called
        // directly, with UIToggle.current set as an NGUI event would set it, and cleared
        // afterwards.
        if (arrToggle[indexbyShopType].value)
        {
            UIToggle.current = arrToggle[indexbyShopType];
            OnToggleClick();
            UIToggle.current = null;
        }
        else
        {
            // Turning the toggle on fires onChange, which runs OnToggleClick.
            arrToggle[indexbyShopType].value = true;
        }
    }

    void OnToggleClick()
    {
        UIToggle toggle = UIToggle.current;
        // 要激活的界面才刷新，防止复选界面状态乱掉
        if (toggle.value == false)
        {
            return;
        }

        // The pack is hidden before Show so the opening state and tween start again for the new
        // type.
        normalShop.Hide();

        // An unknown tab name leaves shopType as it was.
        switch (toggle.name)
        {
            case "Tab_1":
                shopType = EShopType.WharfExchange;
                break;
            case "Tab_0":
                shopType = EShopType.WharfPoint;
                break;
            case "Tab_2":
                shopType = EShopType.Normal;
                break;
        }
        normalShop.Show(shopType, this);
        gameShop =shopModel.GetShop(shopType);
    }

    /// <summary>
    /// Types without their own tab map to index 2. VIP, Prize or BlackMarket passed to OnShow
    /// therefore open the Normal tab, and the tab handler changes shopType to Normal.
    /// </summary>
    int GetIndexByShopType(EShopType type)
    {
        int index = 2;
        switch (type)
        {
            case EShopType.Normal:
                index = 2;
                break;
            case EShopType.VIP:
                break;
            case EShopType.Prize:
                break;
            case EShopType.BlackMarket:
                break;
            case EShopType.WharfPoint:
                index = 0;
                break;
            case EShopType.WharfExchange:
                index = 1;
                break;
            case EShopType.Max:
                break;
            default:
                break;
        }
        return index;
    }

    protected override void OnClicked(GameObject go)
    {
        base.OnClicked(go);
        switch (go.name)
        {
            case "Btn_Refresh":
                normalShop.CheckLastTimes();
                break;
            case "Btn_Pay":
                // The pay panel opens only when the VIP function is open.
                if (GlobalUI.CheckIsFuncOpen(EFuncOpen.VIP, true))
                {
                    Singleton<GUIManager>.Instance.ShowPanel<UIPayFrame>();
                }
                break;
            default:
                break;
        }
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        normalShop.Update();
    }

    protected override void OnOpenAnimFinish()
    {
        base.OnOpenAnimFinish();
        GuideStatic.checkOpenGuide();
    }

    protected override void PlayCloseTween()
    {
        base.PlayCloseTween();

        normalShop.PlayCloseTween();
    }

    public void Refresh()
    {
        normalShop.Refresh();
    }

    /// <summary>
    /// Updates the money display and the rows after a player attribute changes.
    /// </summary>
    protected override void OnPlayerAttrChange(ChangeAttributeParam mParam)
    {
        base.OnPlayerAttrChange(mParam);
        normalShop.RefreshMoney();
        normalShop.Refresh();
    }
    #endregion

    /// <summary>
    /// Purchase callback handed to UIBuyView; its three values go on in the same order to BuyItem,
    /// together with the current shop type.
    /// </summary>
    void OnBuyItem(int id, int iNum, int num)
    {
        ControlManager.GetControl<ShopManagerControl>().BuyItem(shopType, id, iNum, OnNetBuyItem, num);
    }

    /// <summary>
    /// On an error it first tries the dialog for the error code and, if that returns false, shows
    /// the code's name. On success it reports one purchase, shows any rewards, refreshes the pack
    /// and continues the guide.
    /// </summary>
    void OnNetBuyItem(ResponseBase response)
    {
        if (response.errorCode != EErrorCode.ErrorCode_Success)
        {
            if (!UIPublicManager.OpenDialogOK(response.errorCode))
            {
                UIPublicManager.OpenDialogOK(response.errorCode.ToString());
            }
            return;
        }

        EventManager.PostEvent(eEventDefine.EventType_BuyGoods, new TaskItemParam() {iAddParam =1 });
        List<AddItemInfo> listReward = (response as IShopResponse).listReward;

        if (listReward != null)
        {
            UIPublicManager.OpenDialogItem(null, EDialogOK.ItemReward, "Shop_title_Reward", listReward);
        }
        Refresh();
        GuideStatic.CallBackAfterSave();
        GuideStatic.checkOpenGuide();
    }

    /// <summary>
    /// Only diamond refreshes check the balance; the ticket path from CheckLastTimes passes false
    /// and goes straight to the request.
    /// </summary>
    public void OnRefreshAction(bool buseDiamond)
    {
        int refreshMoney = shopModel.GetRefreshPrice(shopType);
        if (buseDiamond && _playerModel.CheckMoney(EEconomic_Type.EconomicType_Diamond, refreshMoney) == false)
        {
            UIPublicManager.OpenDialogOK(EEconomic_Type.EconomicType_Diamond);
            return;
        }
        ControlManager.GetControl<ShopManagerControl>().PlayerRefresh(shopType, false, OnNetRefresh);
    }

    void OnNetRefresh(ResponseBase response)
    {
        if (response.errorCode != EErrorCode.ErrorCode_Success)
        {
            if (!UIPublicManager.OpenDialogOK(response.errorCode))
            {
                UIPublicManager.OpenDialogOK(response.errorCode.ToString());
            }
            return;
        }

        Refresh();
    }

    /// <summary>
    /// Items with a count of zero or less are ignored. The two Wharf shops get the buy-ten button,
    /// and any other shop, or a null gameShop, gets the plain buy button.
    /// </summary>
    public void OnSelect(stItemInfo itemInfo, int index)
    {
        if (itemInfo._iItemNum <= 0)
        {
            return;
        }

        EShowBtn_Type btn_type = EShowBtn_Type.Btn_Type_Buy;

        if (gameShop != null)
        {
            if (gameShop._eShopType == EShopType.WharfPoint || gameShop._eShopType == EShopType.WharfExchange)
            {
                btn_type = EShowBtn_Type.Btn_Type_BuyTen;
            }
        }

        Singleton<GUIManager>.Instance.ShowPanel<UIBuyView>(itemInfo, btn_type, index, new Action<int, int, int>(OnBuyItem), gameShop);
    }
}
