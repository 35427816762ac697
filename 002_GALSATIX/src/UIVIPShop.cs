/*
 * Lists the VIP shop's limited items in a recycled NGUI scroll list and runs their purchase.
 * UIVIPShop wraps one UIVIPShopItem per child slot of the wrap, sets the index range from the VIP
 * shop in Show, and binds each slot to its shop index as the wrap recycles it. A buy click goes
 * through UIVIPShopItem's VIP-level check to OnSelect, which opens UIBuyView; its confirm goes
 * through ShopManagerControl.BuyItem, and a successful reply shows the rewards and refreshes every
 * slot.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Random = UnityEngine.Random;

/// <summary>
/// VIP商店物品
/// </summary>

public class UIVIPShop : ComponentBase
{
    private UIScrollView scrollview;
    private UIWrapContent uiwrap;

    private UIVIPShopItem[] arrItem;

    private ShopManagerControl shopCtrl;
    private ShopManagerModel shopModel;

    private GameShop shop;

    public UIVIPShop(Transform tranf) : base(tranf) { }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        arrItem = null;
        scrollview = null;
        uiwrap = null;
        shopCtrl = null;
        shopModel = null;
        shop = null;
    }

    protected override void OnInit()
    {
        shopCtrl = ControlManager.GetControl<ShopManagerControl>();
        shopModel = ModelManager.GetModel<ShopManagerModel>();

        scrollview = UIUtils.FindComponentByChild<UIScrollView>(transform, "shop/scrollview");
        uiwrap = UIUtils.FindComponentByChild<UIWrapContent>(transform, "shop/scrollview/wrap");

        // One wrapper per child slot; child i must be named item{i}.
        int slotCount = uiwrap.transform.childCount;
        arrItem = new UIVIPShopItem[slotCount];
        for (int i = 0; i < slotCount; i++)
        {
            arrItem[i] = new UIVIPShopItem(UIUtils.FindComponentByChild<Transform>(transform, "shop/scrollview/wrap/item{0}", i));
        }
        uiwrap.onInitializeItem += OnInitItem;
    }

    public void Show()
    {
        shop = shopModel.GetShop(EShopType.VIP);
        SetState(true);

        // Example: 5 limited items give the range 0..4. With none, maxIndex is -1, so OnInitItem
        // hides every slot.
        int iCount = shop.GetItemLimited().Count;
        uiwrap.minIndex = 0;
        uiwrap.maxIndex = iCount -1;
        uiwrap.SortAlphabetically();
        scrollview.ResetPosition();
    }

    public override void Refresh()
    {
        base.Refresh();

        // Hidden lists are skipped; the next Show rebinds the slots through the wrap.
        if (!gameObject.activeInHierarchy) return;

        if (arrItem != null)
        {
            for (int i = 0; i < arrItem.Length; i++)
            {
                arrItem[i].Refresh();
            }
        }
    }

    private void OnInitItem(GameObject go, int wrapIndex, int realIndex)
    {
        if (arrItem == null || arrItem.Length < 1) return;

        // Slots past the range are hidden, which covers lists shorter than the slot count.
        if (realIndex > uiwrap.maxIndex || realIndex < uiwrap.minIndex)
        {
            UIUtils.SetActive(go, false);
            return;
        }
        UIUtils.SetActive(go, true);
        // realIndex lies in 0..maxIndex here, so Abs leaves it unchanged.
        int iItemIndex = Mathf.Abs(realIndex);
        arrItem[wrapIndex].Show(EShopType.VIP, iItemIndex, OnSelect);
    }

    private void OnSelect(stItemInfo info,int index)
    {
        // Items with no remaining count don't open the buy view.
        if (info._iItemNum <= 0) return;

        //打开购买框
        Singleton<GUIManager>.Instance.ShowPanel<UIBuyView>(info, EShowBtn_Type.Btn_Type_Buy, index, OnBuyItem, shop);
    }

    private void OnBuyItem(int id, int iNum,int num)
    {

        // The shop type comes from the shop fetched in Show; the last count is passed through as
        // given.
        shopCtrl.BuyItem(shop._eShopType, id, iNum, OnNetBuyItem, num);
    }

    private void OnNetBuyItem(ResponseBase response)
    {
        if (response.errorCode != 0)
        {
            // The first call returns false when it has no dialog for the code, and the raw number
            // is shown instead.
            if (!UIPublicManager.OpenDialogOK(response.errorCode))
                UIPublicManager.OpenDialogOK(response.errorCode.ToString());
            return;
        }

        //开启获奖对话框
        List<AddItemInfo> resultList = ((IShopResponse)response).listReward;
        if (resultList != null)
            UIPublicManager.OpenDialogItem(null, EDialogOK.ItemReward, "Shop_title_Reward", resultList);

        Refresh();
    }

}





public class UIVIPShopItem : ComponentBase
{
    private UILabel label_vip;
    private UILabel label_title;
    private UISprite icon_discount;             //打折图标
    private UILabel label_discount;            //打折
    private UIEquipIconBase equip;          //物品图标
    private UILabel label_buy;              //购买按钮上的字
    private UILabel label_oriText;          //原价
    private UIRichText text_oriNum;           //原价内容
    private UILabel label_nowText;          //现价
    private UIRichText text_nowNum;           //现价内容
    private UIButton btn_buy;         //购买按钮
    private UISprite icon_reddot;
    private UISprite icon_title;

    private UILabel label_des;  //描述文本

    /// <summary>
    /// iRealIndex is this slot's shop index from the wrap, and itemInfo holds the remaining count
    /// that OnClick, OnSelect and InitState check.
    /// </summary>
    private int iRealIndex;
    private stItemInfo itemInfo;
    private CGoodsData goods;
    private ItemBaseData baseData;
    private Action<stItemInfo, int> actionCall;
    
    private ShopManagerModel shopModel;
    private GameBagManagerModel bagModel;

    /// <summary>
    /// The shop row for this slot's order, supplying the VIP requirement, discount, buy-limit flag
    /// and description.
    /// </summary>
    private Table_GoodsShop goodsShop;
    private EShopType eType;

    public UIVIPShopItem(Transform tranf) : base(tranf) { }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        label_vip = null;
        label_title = null;
        icon_discount = null;
        label_discount = null;
        equip = null;
        label_buy = null;
        label_oriText = null;
        text_oriNum = null;
        label_nowText = null;
        text_nowNum = null;
        goods = null;
        baseData = null;
        actionCall = null;
        shopModel = null;
        bagModel = null;
        goodsShop = null;
        btn_buy = null;
        icon_reddot = null;
        icon_title = null;
        label_des = null;

    }

    protected override void OnInit()
    {

        shopModel = ModelManager.GetModel<ShopManagerModel>();
        bagModel = ModelManager.GetModel<GameBagManagerModel>();

        label_vip = UIUtils.FindComponentByChild<UILabel>(transform, "label_vip");
        label_title = UIUtils.FindComponentByChild<UILabel>(transform, "label_title");
        icon_discount = UIUtils.FindComponentByChild<UISprite>(transform, "icon_discount");
        label_discount = UIUtils.FindComponentByChild<UILabel>(transform, "label_discount");
        equip = new UIEquipIconBase(UIUtils.FindComponentByChild<Transform>(transform, "equip"));
        label_buy = UIUtils.FindComponentByChild<UILabel>(transform, "Btn_buy/label_buy");
        btn_buy = UIUtils.FindComponentByChild<UIButton>(transform, "Btn_buy");
        label_oriText = UIUtils.FindComponentByChild<UILabel>(transform, "label_original");
        text_oriNum = UIUtils.FindComponentByChild<UIRichText>(transform, "label_original/label_num");
        label_nowText = UIUtils.FindComponentByChild<UILabel>(transform, "label_now");
        text_nowNum = UIUtils.FindComponentByChild<UIRichText>(transform, "label_now/label_num");


        btn_buy.onClick.Add(new EventDelegate(OnClick));
        btn_buy.pixelSnap = false;
        // A zero tween duration makes the button's state colours switch at once.
        btn_buy.duration = 0.0f;
        
        equip.SetStyle(EEquipStyle.Normal, 3100, 1);
        equip.SetShowDetails(true);
        icon_reddot = UIUtils.FindComponentByChild<UISprite>(transform, "Btn_buy/icon_reddot");

        icon_title = UIUtils.FindComponentByChild<UISprite>(transform, "icon_title");
        label_des = UIUtils.FindComponentByChild<UILabel>(transform, "label_des");

    }


    private void OnClick()
    {
        // The VIP level gates the purchase only when _bBuyLimit is set; below _iBuyLimit a warning
        // shows and no callback runs.
        if (goodsShop._bBuyLimit && ModelManager.GetModel<PlayerAttriModel>().GetPlayerVipLevel() < goodsShop._iBuyLimit)
        {
            UIPublicManager.OpenDialogWarnText(NoticeMsgType.FunctionMsg, Language.ValueForKey("VIP_tip_curLevelNotEnough"));
            return;
        }
        if (actionCall != null)
            actionCall(itemInfo, iRealIndex);
    }

    public void Show(EShopType type, int index,Action<stItemInfo,int> buyAction)
    {

        try
        {
            this.eType = type;
            this.iRealIndex = index;
            // The item info gives the goods row, and the goods row gives the item row. goodsShop
            // is looked up by shop id and 1-based order, so index 0 reads order 1.
            this.itemInfo = shopModel.GetItemByIndex(type, index);
            this.goods = TableInit.GoodsInfo[itemInfo._iItemId];
            this.baseData = TableInit.ItemsInfo[goods._iItemId];
            int shopId = shopModel.GetShop(type).GetShopId();
            goodsShop = TableInit.goodsShop.GetByOrder(shopId, index + 1);//商店物品排序
            this.actionCall = buyAction;

            InitBaseInfo();
                
        }
        catch (Exception e)
        {
            // On failure the error is logged; fields assigned before the failing step keep their
            // new values and the rest keep the old ones.
            CAppLogPrint.ErrorFormat(e.Message);
        }
    }

    public override void Refresh()
    {
        base.Refresh();

        // Only itemInfo is re-read, so the remaining count updates while goods and goodsShop stay
        // as set by the last Show.
        this.itemInfo = shopModel.GetItemByIndex(eType, iRealIndex);
        InitBaseInfo();
    }

    private void InitBaseInfo()
    {
        // goods is null when Show never resolved it, and then nothing is drawn.
        if (goods == null) return;
        
        equip.ShowBigBK(goods._iItemId, goods._iItemNum);
        InitDiscoutState();//打折态初始化
        InitVIP();
        // InitState runs after InitDiscoutState, so its sold-out text replaces the free or buy
        // label.
        InitState();

        UIUtils.SetSprite(icon_title, GlobalArtResName.GetVipPreBG(goodsShop._iBuyLimit));
        UIUtils.SetText(label_des, goodsShop._sGoodsDes);
    }
    
    private void InitVIP()
    {
        UIUtils.SetText(label_vip, "VIP_tip_VipLevel", goodsShop._iBuyLimit);
        UIUtils.SetText(label_title, "VIP_tip_limited");
    }

    private void InitDiscoutState()
    {
        // Integer division: 8000 gives 80, counts as a discount and shows 80/10 = 8; 10000 gives
        // 100, which shows none; 9950 gives 99 and shows 9.
        int discount = goodsShop._iDiscount /100;
        UIUtils.SetText(label_oriText, "VIP_tip_OriginPrice");
        UIUtils.SetText(label_nowText, "VIP_tip_NowPrice");
        if (discount < 100)//discount < 100认为有折扣，反之不显示
        {
            UIUtils.SetText(label_discount, "Shop_tip_Discost", discount/10);

            string strOriPrice = Language.ValueForKey(Language.ValueForKey("[92999A][s]{0}[/s][-]", goods._iPrice));//原价加字体颜色
            UIUtils.SetText(text_oriNum, strOriPrice);

            UIUtils.SetActive(label_discount, true);
            UIUtils.SetActive(icon_discount, true);
            UIUtils.SetActive(label_oriText, true);
            UIUtils.SetActive(text_oriNum, true);
        }
        else//更新显示状态
        {
            UIUtils.SetActive(label_discount, false);
            UIUtils.SetActive(icon_discount, false);
            UIUtils.SetActive(label_oriText, false);
            UIUtils.SetActive(text_oriNum, false);
        }
        //价格无论是否打折都显示
        int price = goodsShop.GetPriceAfterDiscount(goods._iPrice);
        UIUtils.SetText(text_nowNum, GlobalUI.MoneyIconAndColor(goods._eMoneyType, " " + price,true));
        UIUtils.SetText(label_buy, price <= 0 ? "Vip_tip_free" : "Vip_tip_buy");
        // The red dot shows only for a free item that still has purchases left.
        UIUtils.SetActive(icon_reddot, price <= 0 && itemInfo._iItemNum > 0);
        //更新显示状态
        if (discount == 0)
        {
            UIUtils.SetActive(label_discount, false);
            UIUtils.SetActive(icon_discount, false);
        }
        UIUtils.SetActive(label_discount, false);
        UIUtils.SetActive(icon_discount, false);
    }

    /// <summary>
    /// 更新按钮状态(剩余购买次数为0时不可再点击)
    /// </summary>
    private void InitState()
    {
        // A cell is re-enabled in the else branch because cells are reused for other items.
        if (itemInfo._iItemNum <= 0)
        {
            btn_buy.isEnabled = false;
            btn_buy.SetState(UIButtonColor.State.Disabled, true);
            UIUtils.SetText(label_buy, "VIP_tip_haveBuy");
        }
        else
        {
            btn_buy.isEnabled = true;
            btn_buy.SetState(UIButtonColor.State.Normal, true);
            CheckItemApply();
        }
    }

    private void CheckItemApply()
    {
    }
}
