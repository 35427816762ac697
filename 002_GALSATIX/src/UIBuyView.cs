/*
 * Shows a detail popup for one item and lets the player buy it once, choose between one and ten,
 * buy an activity offer, or open or sell a container, depending on the mode passed to OnShow.
 * OnShow reads a fixed argument layout and hides every action widget. It then hands off to one
 * per-mode method that shows only its own widgets, prices them and disables the buttons the player
 * cannot afford. The click handlers read the mode, index and item info stored in fields and report
 * a purchase through the stored callback as (index, item count, quantity). In container mode a
 * nested component redraws its countdown about once a second from OnUpdate.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Each buy mode first calls the base OnShow(itemId, count) and stops early if baseData is still
/// null afterwards.
/// </summary>
public class UIBuyView : UIEquipDetailBase
{
    private UIButton btn_Ok;
    private UIButton btn_Buy;
    private UIButton btn_Close;
    private UIScrollText btn_label_buy;
    private UIRichText rich_money;
    private UILabel label_count;
    /// <summary>
    /// Set only when args[0] is a value type, so a container show leaves the previous value in
    /// place.
    /// </summary>
    private stItemInfo itemInfo;
    /// <summary>
    /// Zero-based slot index from args[2]. Shop lookups add one to it, and it is the first value
    /// passed back through actionCall.
    /// </summary>
    private int index;
    private CGoodsData goodData;
    /// <summary>
    /// Purchase callback from args[3]. It is invoked as (index, item count, quantity) with quantity
    /// 1 or 10, or as (0,0,0) to open and (1,0,0) to sell in container mode.
    /// </summary>
    private Action<int, int, int> actionCall;
    private PlayerAttriModel playerModel;
    private EShowBtn_Type showbtnType;
    /// <summary>
    /// Shop row found by shop id and one-based order; it supplies the discount applied to
    /// goodData's price.
    /// </summary>
    private Table_GoodsShop goodsShop;

    //临时添加
    private UIButton btn_buyone;
    private UIButton btn_buyten;
    private GameObject obj_buyten;
    private UIRichText rich_one;
    private UIRichText rich_ten;

    /// <summary>
    /// Used only in container mode. OnShow hides it on every show, so other modes never display it.
    /// </summary>
    private BuyContainerComponent container;
    private GameBagManagerModel bagModel;


    public UIBuyView()
        : base()
    {

    }

    protected override void CreateComponent()
    {
        base.CreateComponent();

        // Models are cached once here; the price checks and owned-count lookups read them on every
        // show.
        playerModel = ModelManager.GetModel<PlayerAttriModel>();
        this.bagModel = ModelManager.GetModel<GameBagManagerModel>();
        btn_Ok = UIUtils.FindComponentByChild<UIButton>(base.transform, "adapter/frame/center/Btn_Cancel");
        btn_Buy = UIUtils.FindComponentByChild<UIButton>(base.transform, "adapter/frame/center/Btn_Buy");
        btn_Close = UIUtils.FindComponentByChild<UIButton>(base.transform, "adapter/frame/center/top/Btn_back");

        btn_label_buy = UIUtils.FindComponentByChild<UIScrollText>(base.transform, "adapter/frame/center/Btn_Buy/text");
        rich_money = UIUtils.FindComponentByChild<UIRichText>(base.transform, "adapter/frame/center/Btn_Buy/label_money");

        // 默认显示
        this.iconBase.SetStyle(EEquipStyle.Normal, 6510, 1f, true);

        btn_Buy._clickSoundName = SoundManager.sfx_menu_buy;
        btn_Close._clickSoundName = SoundManager.sfx_menu_denied;

        // The buy-one/buy-ten group is looked up like the other widgets, but the sound setup below
        // checks each of its buttons before touching it.
        btn_buyone = UIUtils.FindComponentByChild<UIButton>(base.transform, "adapter/frame/center/BuyTen/Btn_Buy");
        btn_buyten = UIUtils.FindComponentByChild<UIButton>(base.transform, "adapter/frame/center/BuyTen/Btn_BuyTen");
        obj_buyten = UIUtils.FindGameObectByChild(base.transform, "adapter/frame/center/BuyTen");
        if (btn_buyone)
        {
            btn_buyone._clickSoundName = SoundManager.sfx_menu_buy;
        }
        if (btn_buyten)
        {
            btn_buyten._clickSoundName = SoundManager.sfx_menu_buy;
        }
        rich_one = UIUtils.FindComponentByChild<UIRichText>(base.transform, "adapter/frame/center/BuyTen/Btn_Buy/label_money");
        rich_ten = UIUtils.FindComponentByChild<UIRichText>(base.transform, "adapter/frame/center/BuyTen/Btn_BuyTen/label_money");
        label_count = UIUtils.FindComponentByChild<UILabel>(base.transform, "adapter/frame/center/label_count");

        // The container panel is built around its own child transform; its widgets are looked up
        // by its OnInit.
        container = new BuyContainerComponent(UIUtils.FindComponentByChild<Transform>(base.transform, "adapter/frame/center/container"));
    }
    /// <summary>
    /// Plain info mode: only the OK button is shown, and the base view gets the item id with a
    /// count of 0.
    /// </summary>
    private void OnTypeOKShow()
    {
        UIUtils.SetActive(btn_Ok, true);
        base.OnShow(itemInfo._iItemId, 0);
        if (baseData == null)
        {
            return;
        }
    }
    /// <summary>
    /// Single-purchase mode. The goods table is keyed by itemInfo's id, and that goods row then
    /// supplies the item id and count for the base view. args[4] must be the GameShop. If it is
    /// missing, or baseData is null, the method stops with the buy button visible but unpriced.
    /// </summary>
    private void OnTypeBuyShow(params object[] args)
    {
        UIUtils.SetActive(btn_Buy, true);

        goodData = TableInit.GoodsInfo[itemInfo._iItemId];
        base.OnShow(goodData._iItemId, goodData._iItemNum);
        if (baseData == null)
        {
            return;
        }
        GameShop shop = args[4] as GameShop;
        if (shop == null)
        {
            return;
        }
        UIUtils.SetData(btn_label_buy, "BuyView_btn_buy", true);
        // index is zero-based while the shop order starts at 1, so slot 0 maps to order 1.
        this.goodsShop = TableInit.goodsShop.GetByOrder(shop.GetShopId(), this.index + 1);
     
        // The same discounted value feeds both the shown price and the affordability check below.
        int price = this.goodsShop.GetPriceAfterDiscount(goodData._iPrice);
        string str = GlobalUI.MoneyIconAndColor(goodData._eMoneyType, price);

        bool isEnough = playerModel.CheckMoney(goodData._eMoneyType, price);
        // When the player cannot afford it, the button is disabled and the price is wrapped in red
        // colour tags. OnBuy_Click later treats the disabled button as a money shortfall and opens
        // the currency dialog instead of buying.
        if (!isEnough)
        {
          
            this.btn_Buy.isEnabled = false;
            UIUtils.SetData(rich_money , "[ff0000]" + str + "[-]");
        }
        else
        {
            this.btn_Buy.isEnabled = true;
            UIUtils.SetData(rich_money ,str);
        }
        // ShowOwnNum reads goodData, which was set at the top of this method.
        this.ShowOwnNum();
    }

    /// <summary>
    /// Fills label_count with how many of the item the player already holds. It is called only from
    /// the two shop modes, which set goodData first. VIP gifts return early, leaving the label
    /// hidden as OnShow left it.
    /// </summary>
    private void ShowOwnNum()
    {
        if (this.baseData._ItemSort == EItem_Sort.EItem_Sort_VipGift) 
        {
            //VIP没个数限制
            return;
        }
        // Economic items with ids below 11 are read from the player's money by casting the item id
        // to EEconomic_Type; every other item is counted in the warehouse bag.
        if (baseData._ItemSort == (EItem_Sort.EItem_Sort_Economic) && this.baseData._ItemId < 11)
        {
            int ownNum = this.playerModel.GetMoney((EEconomic_Type)this.baseData._ItemId);
            UIUtils.SetText(label_count, "buyview_hasCount", ownNum);
            UIUtils.SetActive(label_count, true);
        }
        else
        {
          
            int ownNum = 0;
            // A missing bag entry counts as 0 owned.
            GameItem _gameItem = bagModel.GetItemByTableId(EGameBag_Type.EGameBagType_Warehouse, this.goodData._iItemId);
            if (_gameItem != null)
            {
                ownNum = _gameItem.OwnAmount;
            }
            // baseData is replaced with the ItemsInfo row for the goods item, so the debris check
            // below uses the item table.
            baseData = TableInit.ItemsInfo[this.goodData._iItemId];
            UIUtils.SetText(label_count, "buyview_hasCount", ownNum);
            if (baseData.IsCarDebris())
            {
                // For car debris the label is rewritten with a second count. A value of -1 from
                // the bag model is shown as the localized buyview_hasDebrisCountTop text instead
                // of a number.
                int debrisOwnNum = bagModel.GetNeedMaterialNumbyDebirsTableId(this.goodData._iItemId);
                UIUtils.SetText(label_count, "buyview_hasDebrisCount", ownNum, debrisOwnNum == -1 ? Language.ValueForKey("buyview_hasDebrisCountTop") : debrisOwnNum.ToString());
            }
            UIUtils.SetActive(label_count, true);
        }
    }
    /// <summary>
    /// Time-limited activity mode. args[4] is the activity id and is unboxed with a cast, so it
    /// must be an int. The base view uses itemInfo's own id and count rather than a goods row.
    /// </summary>
    private void OnTypeActivityShow(params object[] args)
    {
        UIUtils.SetActive(btn_Buy, true);
        int id = (int)args[4];
        base.OnShow(itemInfo._iItemId, itemInfo._iItemNum);
        Table_ActivityTimeLimitData tableData = TableInit.activityTimeLimit[id];

        if (tableData == null)
        {
            return;
        }
        UIUtils.SetData(btn_label_buy, "BuyView_btn_buy", true);
        ActivityControl ctrl = ControlManager.GetControl<ActivityControl>();
        string str = ctrl.getBuyLabelText(id);
        // Real-money offers are always enabled; for any other offer, each currency in deductType
        // is checked against the player's balance.
        if (!ctrl.GetBuyIsRMB(id))
        {
            this.btn_Buy.isEnabled = true;
            // The button starts enabled and any unaffordable currency disables it for the rest of
            // the loop. The label colour, however, is rewritten on each pass. For example, with a
            // first entry the player is short on and a second entry that is covered, the button
            // ends disabled and the label ends uncoloured.
            foreach (KeyValuePair<int, int> pair in tableData.deductType)
            {

                bool isEnough = playerModel.CheckMoney((EEconomic_Type)pair.Key, pair.Value);
                if (!isEnough)
                {
                    this.btn_Buy.isEnabled = false;
                    UIUtils.SetData(rich_money,"[ff0000]" + str + "[-]");
                }
                else
                {
                    UIUtils.SetData(rich_money , str);
                }
            }
        }
        else
        {
            this.btn_Buy.isEnabled = true;
            UIUtils.SetData(rich_money,str);
        }
    }
    /// <summary>
    /// Buy-one/buy-ten mode. It uses the same lookups as OnTypeBuyShow but prices two buttons in
    /// the BuyTen group. The ten-pack price is ten times the discounted unit price (unit 45 gives
    /// 450), and each button is disabled on its own when its price is unaffordable.
    /// </summary>
    private void OnTypeBuyTenShow(params object[] args)
    {
        UIUtils.SetActive(obj_buyten, true);

        this.goodData = TableInit.GoodsInfo[itemInfo._iItemId];
        base.OnShow(goodData._iItemId, goodData._iItemNum);
        if (this.baseData == null)
        {
            return;
        }
        GameShop shop = args[4] as GameShop;
        if (shop == null)
        {
            return;
        }
        this.goodsShop = TableInit.goodsShop.GetByOrder(shop.GetShopId(), this.index + 1);
        int price = this.goodsShop.GetPriceAfterDiscount(goodData._iPrice);
        string str = GlobalUI.MoneyIconAndColor(goodData._eMoneyType, price);

        bool isEnough = playerModel.CheckMoney(goodData._eMoneyType, price);
        if (!isEnough)
        {
         
            this.btn_buyone.isEnabled = false;
            UIUtils.SetData(rich_one, "[ff0000]" + str + "[-]");
        }
        else
        {
            this.btn_buyone.isEnabled = true;
            UIUtils.SetData(rich_one, str);
        }

        // str is reused for the ten-item price now that the single-item label has been set.
        str = GlobalUI.MoneyIconAndColor(goodData._eMoneyType, price * 10);

        isEnough = playerModel.CheckMoney(goodData._eMoneyType, price * 10);
        if (!isEnough)
        {
      
            this.btn_buyten.isEnabled = false;
            UIUtils.SetData(rich_ten, "[ff0000]" + str + "[-]");
        }
        else
        {
            this.btn_buyten.isEnabled = true;
            UIUtils.SetData(rich_ten, str);
        }
        this.ShowOwnNum();
    }

    /// <summary>
    /// Container mode: args[0] is a GameContainer rather than stItemInfo. The item icon is hidden
    /// and the description cleared, so only the container panel shows.
    /// </summary>
    private void OnTypeContainerShow(params object[] args)
    {
        var  item = args[0] as GameContainer;
        if (item != null && this.container != null)
        {
            this.iconBase.Hide();
            this.container.Show(item);

            UIUtils.SetText(this.label_des ,"");
        }
    }

    /// <summary>
    /// Expected args: [0] stItemInfo, or a GameContainer in container mode; [1] EShowBtn_Type; [2]
    /// int index; [3] Action&lt;int,int,int&gt;; [4] GameShop for the shop modes or an int activity
    /// id. args[1] and args[2] are unboxed directly, so they must be present with those types.
    /// </summary>
    protected override void OnShow(params object[] args)
    {
        // Only a value-type argument is taken as stItemInfo, so a container object reaches
        // OnTypeContainerShow without an invalid cast.
        if (args[0].GetType().IsValueType)
        {
            itemInfo = (stItemInfo)args[0]; 
        }


        showbtnType = (EShowBtn_Type)args[1];
        index = (int)args[2];
        actionCall = args[3] as Action<int, int, int>;
        // 默认隐藏
        UIUtils.SetActive(btn_Ok, false);
        UIUtils.SetActive(btn_Buy, false);
        UIUtils.SetActive(obj_buyten, false);

        UIUtils.SetActive(label_count, false);
 
        this.iconBase.SetState(true);

        if (container != null)
        {
            container.Hide();
        }

        // A mode without a case shows nothing beyond the reset state above.
        switch (showbtnType)
        {
            case EShowBtn_Type.Btn_Type_OK:
                OnTypeOKShow();
                break;
            case EShowBtn_Type.Btn_Type_Buy:
                OnTypeBuyShow(args);
                break;
            case EShowBtn_Type.Btn_Type_BuyTen:
                OnTypeBuyTenShow(args);
                break;
            case EShowBtn_Type.Btn_Type_Activity:
                OnTypeActivityShow(args);
                break;
            case EShowBtn_Type.Btn_Type_Container:
                OnTypeContainerShow(args);
                break;
        }
    }
    protected override void OnOpenAnimFinish()
    {
        base.OnOpenAnimFinish();
        // The guide check runs only on a first open, not when the panel is shown again.
        if (_bReShow == false)
        {
            GuideStatic.checkOpenGuide();
        }
    }

    /// <summary>
    /// Single-buy and activity modes test btn_Buy, while buy-ten mode tests btn_buyone, because
    /// that mode keeps btn_Buy hidden. A disabled button means the price check failed, so the
    /// currency dialog opens and no purchase is reported.
    /// </summary>
    protected override void OnBuy_Click()
    {
        if (showbtnType != EShowBtn_Type.Btn_Type_BuyTen && btn_Buy.isEnabled == false)
        {
            if (showbtnType == EShowBtn_Type.Btn_Type_Activity)
            {
                int id = GetArgs<int>(4);
                Table_ActivityTimeLimitData tableData = TableInit.activityTimeLimit[id];
                if (tableData == null)
                {
                    return;
                }
                // For activity offers, one dialog is opened for each currency in deductType,
                // including those the player can afford.
                foreach (KeyValuePair<int, int> pair in tableData.deductType)
                {
                    UIPublicManager.OpenDialogOK((EEconomic_Type)pair.Key);
                }
            }
            else
            {
                UIPublicManager.OpenDialogOK(goodData._eMoneyType);
            }
            return;
        }
        if (showbtnType == EShowBtn_Type.Btn_Type_BuyTen && this.btn_buyone.isEnabled == false)
        {
            UIPublicManager.OpenDialogOK(goodData._eMoneyType);
            return;
        }
        // On success the base click runs first, and then the callback reports quantity 1.
        base.OnBuy_Click();
        if (actionCall != null)
        {
            actionCall.Invoke(index, itemInfo._iItemNum, 1);
        }
    }
    /// <summary>
    /// Reached from OnClicked through the Btn_BuyTen object name. It reports quantity 10 with the
    /// same index and item count as a single buy.
    /// </summary>
    protected void OnBuyTen_Click()
    {
        if (btn_buyten.isEnabled == false)
        {
            UIPublicManager.OpenDialogOK(goodData._eMoneyType);
            return;
        }
        base.OnBuy_Click();
        if (actionCall != null)
        {
            actionCall.Invoke(index, itemInfo._iItemNum, 10);
        }
    }

    protected override void OnClicked(GameObject go)
    {
        base.OnClicked(go);
        // Buttons are routed by GameObject name, so renaming these prefab objects stops their
        // cases from matching.
        switch (go.name)
        {
            case "Btn_BuyTen":
                this.OnBuyTen_Click();
                break;
            case "Btn_Sell":
                this.OnSell_Click();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// In container mode, OK means open and is reported as (0,0,0). actionCall is called without a
    /// null check here, so container mode needs a callback.
    /// </summary>
    protected override void OnOK_Click()
    {
        base.OnOK_Click();
        if (this.showbtnType == EShowBtn_Type.Btn_Type_Container)
        {
            this.actionCall(0, 0, 0);
        }
    }

    /// <summary>
    /// Selling is reported as (1,0,0), and then the GUI manager steps back. Outside container mode
    /// the click does nothing.
    /// </summary>
    protected void OnSell_Click()
    {
        if (this.showbtnType == EShowBtn_Type.Btn_Type_Container)
        {
            this.actionCall(1, 0, 0);
            Singleton<GUIManager>.Instance.OnBack();
        }
    }

    protected override void PlayCloseTween()
    {
        base.PlayCloseTween();
        if (iconBase != null)
        {
        }
    }

    protected override  void OnUpdate()
    {
        base.OnUpdate();
        OnContainerUpdate();
    }

    /// <summary>
    /// Called every frame, but the container component throttles its own redraw to about once per
    /// second.
    /// </summary>
    private void OnContainerUpdate()
    {
        if (this.showbtnType == EShowBtn_Type.Btn_Type_Container && this.container != null)
        {
            this.container.Refresh();
        }
    }

    /// <summary>
    /// Container panel. Show binds a GameContainer and its table row and fills the fixed texts.
    /// OnShow computes the time and diamond cost, and Refresh repeats that roughly each second
    /// while status is above 2.
    /// </summary>
    private class BuyContainerComponent : ComponentBase
    {
        private UISprite icon_bg;

        private UILabel label_title;

        private UILabel label_time;

        private UIRichText rich_cost;

        private UILabel label_confirm;

        private UIScrollText text_sell;

        private UIRichText rich_sell;

        private GameContainer curContainer = null;

        private Table_Container tableData = null;

        /// <summary>
        /// Starts at 1, so the first Refresh after creation redraws at once instead of waiting a
        /// second.
        /// </summary>
        private float RefreshTime = 1;

        public BuyContainerComponent(Transform tranf)
            : base(tranf)
        { 
        }

        /// <summary>
        /// Drops every widget, data and model reference, including the model cached in OnInit.
        /// </summary>
        public override void ClearDataComponent()
        {
            base.ClearDataComponent();

            icon_bg = null;
            label_title = null;
            label_confirm = null;
            label_time = null;

            rich_cost = null;
            text_sell = null;
            rich_sell = null;

            curContainer = null;
            tableData = null;
            containerModel = null;
        }

        private ContainerModel containerModel;

        protected override void OnInit()
        {
            containerModel = ModelManager.GetModel<ContainerModel>();

            icon_bg = UIUtils.FindComponentByChild<UISprite>(transform, "icon_bg");
            label_title = UIUtils.FindComponentByChild<UILabel>(transform, "label_title");
            label_time = UIUtils.FindComponentByChild<UILabel>(transform, "label_time");
            rich_cost = UIUtils.FindComponentByChild<UIRichText>(transform, "label_cost");
            label_confirm = UIUtils.FindComponentByChild<UILabel>(transform, "label_confirm");
            text_sell = UIUtils.FindComponentByChild<UIScrollText>(transform, "Btn_Sell/text");
            rich_sell = UIUtils.FindComponentByChild<UIRichText>(transform, "Btn_Sell/label_money");

        }

        /// <summary>
        /// A null container is ignored and leaves the panel as it was.
        /// </summary>
        public void Show(GameContainer container)
        {
            if (container == null)
            {
                return;
            }

            this.SetState(true);
            this.curContainer = container;
            this.tableData = TableInit.container[container.iItemId];

     
            // The title is the localized container name followed by a localized suffix.
            UIUtils.SetText(label_title , Language.ValueForKey(tableData.sName) + Language.ValueForKey("Task_tip_container"));
            UIUtils.SetText(label_confirm , "Task_tip_dialog_open_confirm");
            UIUtils.SetSprite(icon_bg, tableData.sIcon);
            UIUtils.SetText(text_sell, "Task_tip_dialog_sell");
            // The sell price is shown with a leading plus sign in the container's sell currency.
            UIUtils.SetText(rich_sell , GlobalUI.MoneyIconAndColor(this.tableData.eSellEconomic_Type, "+" + this.tableData.iSellPrice));

            this.OnShow();
        }

        private void OnShow()
        {

            if (this.curContainer == null || tableData == null)
            {
                return;
            }

            // With status above 2 and a running countdown, status is compared with
            // NetTime.uNetTime as an end time, and an end time already passed is clamped to 0
            // seconds.
            if (this.curContainer.status > 2 && this.curContainer.GetIsCountingDown())
            {
                int timeInterval = (int)(this.curContainer.status - NetTime.uNetTime);
                if (timeInterval <= 0)
                {
                    timeInterval = 0;
                }
       
                // One diamond per started iBuyUnlockTime block, rounded up: 250 seconds left with
                // iBuyUnlockTime 60 gives ceil(4.17) = 5, and 0 seconds gives 0.
                int diamondCost =  Mathf.CeilToInt((float)timeInterval / (float)this.tableData.iBuyUnlockTime);
                
                UIUtils.SetText(this.label_time , "Task_tip_dialogOpenContainer" , Utils.ToTimeFormat2(timeInterval));
                UIUtils.SetText(this.rich_cost ,"Task_tip_dialog_cost" , GlobalUI.MoneyIconAndColor(EEconomic_Type.EconomicType_Diamond, diamondCost));

            }
            else
            {
                // Otherwise the whole span from startTime to status is shown and priced the same
                // way; a span of 120 with iBuyUnlockTime 60 costs 2.
                float interval = this.curContainer.status - this.curContainer.startTime;
                int diamondCost = Mathf.CeilToInt(interval / tableData.iBuyUnlockTime);
                UIUtils.SetText(this.label_time, "Task_tip_dialogOpenContainer", Utils.ToTimeFormat2(interval));
           
                UIUtils.SetText(this.rich_cost, "Task_tip_dialog_cost", GlobalUI.MoneyIconAndColor(EEconomic_Type.EconomicType_Diamond, diamondCost));

            }
        }


        public override void Refresh()
        {
            base.Refresh();
            if (this.curContainer == null || tableData == null)
            {
                return;
            }

            // Adds frame time until a second has passed. The counter is reset to 0 after each
            // redraw, so the text updates about once per second.
            if (this.RefreshTime < 1)
            {

                this.RefreshTime += Time.deltaTime;
                return;
            }
            this.RefreshTime = 0;
            // Only containers with status above 2 are redrawn; the others keep the text set by
            // Show.
            if (this.curContainer.status > 2)
            {
                this.OnShow();
            }
        }
    }

}
