/*
 * Shows one shop slot. Show takes the item at an index from ShopManagerModel and resolves its
 * goods, item and shop-order rows. It then sets the discounted price, the sold-out mask, the
 * VIP-limit badge and the owned-count label, and draws the equipment icon. An item id below 1
 * hides the slot, and any exception thrown during Show is logged instead of propagated. Clicking
 * checks the VIP requirement and otherwise passes the item and index to the callback given to
 * Show.
 */
using System;
using UnityEngine;

public class UIShopItemPack : ComponentBase
{
    /// <summary> 状态为缺失时显示 </summary>
    protected GameObject _obj_mask;
    /// <summary> 购完显示文本 </summary>
    protected UILabel _label_mask_text;
    /// <summary> 正常显示 </summary>
    protected GameObject _obj_normal;
    protected UISprite _icon_money_normal;
    protected UILabel _label_money_num_normal;
    /// <summary> 打折显示 </summary>
    protected UILabel _label_discout;
    /// <summary> 装备显示 </summary>
    protected UIEquipIconBase _icon_Equip;
    /// <summary> 可装备提醒 </summary>
    protected GameObject _obj_apply;
    protected UIRichText _text_money;
    /// <summary> 默认位置 </summary>
    protected Vector3 _cachePos;
    protected UISprite _icon_vip;
    protected UILabel _label_vip;
    protected UILabel _label_has;
    protected UILabel _label_vip_forimg;

    #region 数据
    protected int _iRealIndex;
    protected stItemInfo _itemInfo;
    protected CGoodsData _goods;
    protected ItemBaseData _baseData;
    /// <summary>
    /// Click callback stored by Show. It receives the current item info and the real index.
    /// </summary>
    protected Action<stItemInfo, int> _actionCall;
    #endregion 数据

    protected ShopManagerModel shopModel;
    protected GameBagManagerModel bagModel;
    protected PlayerAttriModel playerModel;
    protected Table_GoodsShop _goodsShop;
    /// <summary>
    /// Final price after the discount, or 0 when free. Set by InitDiscoutState.
    /// </summary>
    protected int price;
    protected EShopType shopType;

    public UIShopItemPack(Transform tranf) : base(tranf) { }
    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        _icon_Equip.ClearDataComponent();
        _icon_Equip = null;
        _goods = null;
        _baseData = null;
        _actionCall = null;
        shopModel = null;
        bagModel = null;
        _goodsShop = null;
        _label_has = null;
        _label_vip_forimg = null;
    }

    protected override void OnInit()
    {
        shopModel = ModelManager.GetModel<ShopManagerModel>();
        bagModel = ModelManager.GetModel<GameBagManagerModel>();
        playerModel = ModelManager.GetModel<PlayerAttriModel>();

        // The equipment icon is a nested component, so its own ClearDataComponent is called from
        // this class's cleanup.
        _icon_Equip = new UIEquipIconBase(transform.FindComponentByChild<Transform>("icon_equip"));
        _obj_mask = transform.FindGameObectByChild("bottom/icon_mask");
        _label_mask_text = transform.FindComponentByChild<UILabel>("bottom/icon_mask/label");
        _obj_normal = transform.FindGameObectByChild("bottom/normal");
        _icon_money_normal = transform.FindComponentByChild<UISprite>("bottom/normal/icon");
        _label_money_num_normal = transform.FindComponentByChild<UILabel>("bottom/normal/label");
        _label_discout = transform.FindComponentByChild<UILabel>("bottom/label_discount");
        _obj_apply = transform.FindGameObectByChild("bottom/label_apply/logo");
        // The price text's starting local position is cached as the anchor that InitDiscoutState
        // offsets from.
        _text_money = _obj_normal.GetCustomComponent<UIRichText>();
        if (_text_money != null)
        {
            _cachePos = _text_money.transform.localPosition;
        }
        _icon_vip = transform.FindComponentByChild<UISprite>("bottom/icon_vip");
        _label_vip = transform.FindComponentByChild<UILabel>("bottom/icon_vip/label_vip");
        _label_has = transform.FindComponentByChild<UILabel>("label_has");
        _label_vip_forimg = transform.FindComponentByChild<UILabel>("vip/Label");

        // The icon renders at queue 3100. The badges, mask and mask text use higher queues (3138,
        // 3139, 3141), so they draw over it in that order.
        _icon_Equip.SetStyle(EEquipStyle.Normal, 3100, 1f, true);

        GlobalUI.AddUIRenderQueue(_obj_apply, 3138);
        GlobalUI.AddUIRenderQueue(_label_vip_forimg, 3138);
        GlobalUI.AddUIRenderQueue(_label_vip_forimg.transform.parent, 3138);
        GlobalUI.AddUIRenderQueue(_label_has, 3138);

        GlobalUI.AddUIRenderQueue(_obj_mask, 3139);
        GlobalUI.AddUIRenderQueue(_label_mask_text, 3141);
        UIEventListener.Get(gameObject).onClick = OnClick;
    }

    /// <param name="realIndex"> index值，以_iRealIndex为index基础 </param>
    public virtual void Show(int realIndex, EShopType shopType, Action<stItemInfo, int> action, int times)
    {
        try
        {
            this.shopType = shopType;
            _itemInfo = shopModel.GetItemByIndex(shopType, realIndex);
            // The order table is one-based, so the lookup below uses realIndex + 1. For example,
            // realIndex 0 reads order 1.
            int iIndex = shopModel.GetShop(shopType).GetShopId();
            // An empty slot (item id below 1) is switched off through SetState(false) and keeps
            // its previous data.
            if (_itemInfo._iItemId < 1)
            {
                SetState(false);
                return;
            }
            SetState(true);
            _actionCall = action;
            _iRealIndex = realIndex;
            _goods = TableInit.GoodsInfo[_itemInfo._iItemId];
            _baseData = TableInit.ItemsInfo[_goods._iItemId];
            _goodsShop = TableInit.goodsShop.GetByOrder(iIndex, realIndex + 1);
            // The discount step runs first because it sets price before the state and count labels
            // are drawn.
            InitDiscoutState();
            InitState();
            ShowNum();
            _icon_Equip.ClearEffect();
            _icon_Equip.ShowBigBK(_goods._iItemId, _goods._iItemNum);
            UIUtils.SetText(_label_mask_text, "Shop_tip_soldout");
        }
        catch (Exception ex)
        {
            CAppLogPrint.ErrorFormat(ex.StackTrace);
        }
    }
    public void CloseEffect()
    {
        if (_icon_Equip == null)
        {
            return;
        }
        _icon_Equip.closeEffect();
    }

    /// <summary> 计算背包的易碎碎片是否可以替换，可替换显示logo </summary>
    protected void checkItemApply()
    {
        bool isCanBuy = ModelManager.GetModel<PlayerAttriModel>().CheckMoney(_goods._eMoneyType, price);
        // Any positive count from CheckShopItemIsCanApply shows the apply marker.
        if (bagModel.CheckShopItemIsCanApply(_baseData._ItemId, shopType) > 0)
        {
            UIUtils.SetActive(_obj_apply, true);
        }
        else
        {
            UIUtils.SetActive(_obj_apply, false);
        }
    }

    protected void InitDiscoutState()
    {
        // _iDiscount is in ten-thousandths. For example, 10000 means full price. 8000 means 0.8,
        // and the badge shows 8000 / 1000 = 8. 0 means free.
        var discount = ((float)(_goodsShop._iDiscount) / 10000.0f);
        if (discount == 1.0f)
        {
            UIUtils.SetActive(_label_discout, false);
            UIUtils.SetData(_label_money_num_normal, GlobalUI.MoneyColorControl(_goods._eMoneyType, _goods._iPrice));
            UIUtils.SetData(_text_money, GlobalUI.MoneyIconAndColor(_goods._eMoneyType, _goods._iPrice));
            // The price text is shifted right from the cached anchor by (93 - width) * 0.625. For
            // example, a width of 53 moves it 25 units.
            UIUtils.SetLocalPosition(_text_money.transform, _cachePos + Vector3.right * (93 - _text_money.GetWidth()) * 0.625f);
            this.price = _goods._iPrice;
        }
        else
        {
            var disInt = _goodsShop._iDiscount / 1000;
            UIUtils.SetActive(_label_discout, true);
            UIUtils.SetData(_label_discout, Language.ValueForKey("Shop_tip_Discost", disInt));
            UIUtils.SetData(_label_money_num_normal, GlobalUI.MoneyColorControl(_goods._eMoneyType, _goodsShop.GetPriceAfterDiscount(_goods._iPrice)));
            UIUtils.SetData(_text_money, GlobalUI.MoneyIconAndColor(_goods._eMoneyType, _goodsShop.GetPriceAfterDiscount(_goods._iPrice)));
            // Discounted text wider than 130 stays at the anchor instead of being shifted.
            if (_text_money.GetWidth() > 130)
            {
                UIUtils.SetLocalPosition(_text_money.transform, _cachePos);
            }
            else
            {
                UIUtils.SetLocalPosition(_text_money.transform, _cachePos + Vector3.right * (93 - _text_money.GetWidth()) * 0.625f);
            }
            this.price = _goodsShop.GetPriceAfterDiscount(_goods._iPrice);
        }
        // Checked after the branches above, so a zero discount replaces the price with the free
        // text and sets price to 0.
        if (discount == 0.0f)
        {
            UIUtils.SetActive(_label_discout, false);
            UIUtils.SetText(_text_money, "Lottery_tip_free");
            UIUtils.SetLocalPosition(_text_money.transform, _cachePos + Vector3.right * (93 - _text_money.GetWidth()) * 0.625f);
            this.price = 0;
        }
    }
    protected virtual void InitState()
    {
        // Stock of zero or less shows the sold-out mask and hides the apply marker. Otherwise the
        // apply check decides the marker.
        if (_itemInfo._iItemNum <= 0)
        {
            UIUtils.SetActive(_obj_mask, true);
            UIUtils.SetActive(_obj_apply, false);
        }
        else
        {
            UIUtils.SetActive(_obj_mask, false);
            checkItemApply();
        }
        UIUtils.SetData(_icon_money_normal, GlobalArtResName.GetMoneySpriteName(_goods._eMoneyType));
        // The VIP icon is always hidden here. The VIP-limit badge is the parent of
        // _label_vip_forimg and appears only when _bBuyLimit is set.
        UIUtils.SetActive(_icon_vip, false);
        UIUtils.SetText(_label_vip, "VIP{0}", _goodsShop._iBuyLimit);
        UIUtils.SetText(_label_vip_forimg, _goodsShop._iBuyLimit);
        UIUtils.SetActive(_label_vip_forimg.transform.parent, _goodsShop._bBuyLimit);
    }

    protected virtual void ShowNum()
    {
        // The owned-count label starts hidden. VIP gifts leave it hidden.
        UIUtils.SetActive(_label_has, false);
        if (_baseData._ItemSort == EItem_Sort.EItem_Sort_VipGift)
        {
            return;
        }
        // 若为经济类型，显示拥有数量
        if (_baseData._ItemSort == EItem_Sort.EItem_Sort_Economic && _baseData._ItemId < 11)
        {
            UIUtils.SetText(_label_has, "buyview_hasCount", playerModel.GetMoney((EEconomic_Type)(_baseData._ItemId)));
            UIUtils.SetActive(_label_has, true);
            UIUtils.SetActive(_obj_apply, false);
            return;
        }

        int ownAmount = 0;
        // The owned amount comes from the warehouse bag and is 0 when the item is absent there.
        GameItem debrisItem = bagModel.GetItemByTableId(EGameBag_Type.EGameBagType_Warehouse, _goods._iItemId);
        if (debrisItem != null)
        {
            ownAmount = debrisItem.OwnAmount;
        }
        _baseData = TableInit.ItemsInfo[_goods._iItemId];
        // Both branches show owned and usable counts, with the "top" text when the usable count is
        // 0 or less. Both also hide the apply marker that InitState may have shown.
        if (_baseData.IsCarDebris())
        {
            int canUseAmount = bagModel.GetNeedMaterialNumbyDebirsTableId(_goods._iItemId);
            UIUtils.SetText(_label_has, "Shop_tip_hasDebrisCount", ownAmount, canUseAmount <= 0 ? Language.ValueForKey("Shop_tip_hasDebrisCountTop") : canUseAmount.ToString());
            UIUtils.SetActive(_label_has, true);
            UIUtils.SetActive(_obj_apply, false);
        }
        else
        {
            //易碎商店物品可使用碎片数量
            int canUseAmount = bagModel.CheckShopItemIsCanApply(_goods._iItemId, EShopType.Normal);
            UIUtils.SetText(_label_has, "Shop_tip_hasDebrisCount", ownAmount, canUseAmount <= 0 ? Language.ValueForKey("Shop_tip_hasDebrisCountTop") : canUseAmount.ToString());
            UIUtils.SetActive(_label_has, true);
            UIUtils.SetActive(_obj_apply, false);
        }
    }

    public override void OnClick(GameObject go)
    {
        // A buy limit above the player's VIP level opens a dialog offering the pay panel instead
        // of calling the callback.
        if (_goodsShop._bBuyLimit && ModelManager.GetModel<PlayerAttriModel>().GetPlayerVipLevel() < _goodsShop._iBuyLimit)
        {
            UIPublicManager.OpenDialogOKAndCancel(() => { Singleton<GUIManager>.Instance.ShowPanel<UIPayFrame>(); }, null, EDialog2.Normal, "vip_notenough_title", "vip_notenough_content", null, "vip_notenough_go");
        }
        else if (_actionCall != null)
        {
            _actionCall(_itemInfo, _iRealIndex);
        }
    }

    public void SetStyle(EEquipStyle style, int renderQueue, float scale, bool isRemove = false)
    {
        _icon_Equip.SetStyle(style, renderQueue, scale, isRemove);
    }
}
