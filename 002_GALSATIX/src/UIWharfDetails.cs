/*
 * Shows the detail view of one draw entry from ChouJiangModel: a left item pack and ad pack for
 * the entry, two price buttons, and a wrap list of five icons that keeps scrolling through the
 * drops of a second, paired entry. OnShow takes an id from args[0] and maps it to the entry kept
 * in chouJiang. It then derives the paired id kept in tenChouJiang and fills prices, free markers
 * and the sorted preview list that OnInitItem reads. The buy buttons check money and free status
 * with CheckIsFree and send the draw through ChouJiangControl.OnDraw. OnDrawResponse opens
 * UIWharfResultTen with the returned items, and OnUpdate scrolls the list only after
 * OnOpenAnimFinish has set isOpenFinish.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 宝箱详细信息面板
/// </summary>
public class UIWharfDetails : UIPanelBase
{
    private UIWharfItemPack itemPack;
    private UILabel label_des;
    private UIRichText rich_money;
    private UIScrollView scroll_view;
    private UIPanel clipPanel;
    private UIWrapContent uiwrap;
    //五个奖励道具图片
    private UIEquipIconBase[] arrEquipIcon;
    private ChouJiangModel chouJiangModel;
    private PlayerAttriModel playerModel;
    private ChouJiangControl chouJiangControl;
    private ChouJiang chouJiang;
    private ChouJiang tenChouJiang;
    private CGoodsData goodData;
    private CGoodsData tenGoodData;
    private GameObject obj_bg;
    private GameObject obj_mask;
    private GameObject obj_bg2;
    private GameObject obj_frame;
    private GameObject obj_frame43;

    /// <summary>
    /// 秒滚动距离
    /// </summary>
    public float speed = 2f;

    /// <summary>
    /// Drop item ids of tenChouJiang, sorted by SortDropPreview; OnInitItem indexes it modulo its
    /// count, so the five icons cycle through the whole list.
    /// </summary>
    private List<int> listDropPreview;
    private ChouJiangProto proto;
    /// <summary>
    /// Set false on each OnShow and true in OnOpenAnimFinish; OnUpdate scrolls only while it is
    /// true.
    /// </summary>
    private bool isOpenFinish;
    private UIRichText rich_money_t;
    private UIRichText text_money;
    private UISprite icon_reddot;            //单抽免费
    private UISprite icon_reddot_ten;        //十连抽免费
    private UISprite icon_recharge;          //活动
    private UISprite icon_half;              //首冲半价
    private UIRichText text_half;            //首冲半价
    private bool bHalf = false;               //首冲半价
    private UIWharfADPack adPack;
    private UILabel label_awarddes;

    public override ModelBase[] GetModelData()
    {
        return new ModelBase[] { chouJiangModel };
    }

    public override void ClearUIData()
    {
        base.ClearUIData();
        itemPack.ClearDataComponent();
        itemPack = null;
        label_des = null;
        rich_money = null;
        scroll_view = null;
        clipPanel = null;
        uiwrap = null;

        for (int i = 0; i < arrEquipIcon.Length; i++)
        {
            arrEquipIcon[i].ClearDataComponent();
            arrEquipIcon[i] = null;
        }
        arrEquipIcon = null;
        rich_money_t = null;
        text_money = null;
        tenChouJiang = null;
        icon_recharge = null;
        icon_half = null;
        text_half = null;
        
        icon_reddot = null;
        icon_reddot_ten = null;
        adPack.ClearDataComponent();
        adPack = null;
        label_awarddes = null;

    }

    protected override void CreateComponent()
    {
        base.CreateComponent();
        // Placeholder title; OnShow replaces it with the shown entry's sTitle.
        _topPack.SetModeName("EItemSource_NormalShop");

        chouJiangModel = ModelManager.GetModel<ChouJiangModel>();
        chouJiangControl = ControlManager.GetControl<ChouJiangControl>();
        playerModel = ModelManager.GetModel<PlayerAttriModel>();

        obj_frame = UIUtils.FindGameObectByChild(this.transform, "adapter/frame");
        obj_frame43 = UIUtils.FindGameObectByChild(this.transform, "adapter/frame43");

        // On 4:3 screens the two frames swap names, so every later lookup under "adapter/frame"
        // resolves to the 4:3 layout; the renames must come before those lookups below.
        if (GlobalUI.Is43Screen())
        {
            UIUtils.SetActive(obj_frame, false);
            UIUtils.SetActive(obj_frame43, true);
            obj_frame.name = "frame_";
            obj_frame43.name = "frame";

        }
        else
        {
            UIUtils.SetActive(obj_frame, true);
            UIUtils.SetActive(obj_frame43, false);
        }

        text_money = UIUtils.FindComponentByChild<UIRichText>(this.transform, "adapter/frame/right/label_money");
        obj_bg = UIUtils.FindGameObectByChild(this.transform, "adapter/frame/backGround");
        obj_mask = UIUtils.FindGameObectByChild(this.transform, "adapter/frame/left/bg/icon_black");
        obj_bg2 = UIUtils.FindGameObectByChild(this.transform, "adapter/frame/bg1");
        
        itemPack = new UIWharfItemPack(UIUtils.FindComponentByChild<Transform>(mTransform, "adapter/frame/left"));
        label_des = UIUtils.FindComponentByChild<UILabel>(mTransform, "adapter/frame/right/label_des");
        rich_money = UIUtils.FindComponentByChild<UIRichText>(mTransform, "adapter/frame/right/Btn_buy/label_money");
        rich_money_t = UIUtils.FindComponentByChild<UIRichText>(mTransform, "adapter/frame/right/Btn_buyten/label_money");
        scroll_view = UIUtils.FindComponentByChild<UIScrollView>(mTransform, "adapter/frame/right/scroll_view");
        uiwrap = UIUtils.FindComponentByChild<UIWrapContent>(mTransform, "adapter/frame/right/scroll_view/uiwrap");
        clipPanel = UIUtils.FindComponentByChild<UIPanel>(mTransform, "adapter/frame/right/scroll_view");

        // Fixed at five to match item_0 to item_4 under uiwrap; OnInitItem indexes this array by
        // wrapIndex.
        arrEquipIcon = new UIEquipIconBase[5];
        for (int i = 0; i < 5; i++)
        {
            arrEquipIcon[i] = new UIEquipIconBase(UIUtils.FindComponentByChild<Transform>(mTransform, "adapter/frame/right/scroll_view/uiwrap/item_{0}", i));
            arrEquipIcon[i].SetShowDetails(true);
            arrEquipIcon[i].SetStyle(EEquipStyle.Normal, 3100, 1f, true);
        }

        // UIWrapContent calls OnInitItem when it repositions a child, so the icons are refilled
        // from listDropPreview as they wrap around.
        uiwrap.onInitializeItem = OnInitItem;
        
        icon_recharge = UIUtils.FindComponentByChild<UISprite>(this.transform, "adapter/frame/right/icon_recharge");
        icon_half = UIUtils.FindComponentByChild<UISprite>(this.transform, "adapter/frame/right/icon_half");
        text_half = UIUtils.FindComponentByChild<UIRichText>(this.transform, "adapter/frame/right/icon_half/label_des1");
        icon_reddot = UIUtils.FindComponentByChild<UISprite>(this.transform, "adapter/frame/right/Btn_buy/icon_reddot");
        icon_reddot_ten = UIUtils.FindComponentByChild<UISprite>(this.transform, "adapter/frame/right/Btn_buyten/icon_reddot");

        adPack = new UIWharfADPack(UIUtils.FindComponentByChild<Transform>(this.transform, "adapter/frame/left/ADtype"));
        label_awarddes = UIUtils.FindComponentByChild<UILabel>(this.transform, "adapter/frame/right/label_awarddes");

    }

    protected override void OnShow(params object[] args)
    {
        base.OnShow(args);
        // Reset so that the list stays still until the open animation of this showing finishes.
        isOpenFinish = false;
        int id = (int)args[0];
        // 1801004, 1801003 and 1801001 become 1801006, 1801005 and 1801002, so opening with either
        // id of a pair shows the same entry as chouJiang; any other id passes through unchanged.
        switch (id)
        {
            case 1801004:
                id = 1801006;
                break;
            case 1801003:
                id = 1801005;
                break;
            case 1801001:
                id = 1801002;
                break;
            default:
                break;
        }
        chouJiang = chouJiangModel.GetChouJiangById(id);
        // A missing entry logs an error and skips all the filling below.
        if (chouJiang == null)
        {
            CAppLogPrint.ErrorFormat("抽奖的信息为空!");
            return;
        }
        ShowMoney();
        itemPack.Show(chouJiang);
        goodData = TableInit.GoodsInfo[chouJiang.tableData.iGoodsId];

        // The paired id defaults to the mapped id minus 2; the switch sets the three known ids
        // explicitly, e.g. 1801002 would give 1801000 by subtraction but is set to 1801001.
        int tenDrawId = id - 2;
        switch (id)
        {
            case 1801006:
                tenDrawId = 1801004;
                break;
            case 1801005:
                tenDrawId = 1801003;
                break;
            case 1801002:
                tenDrawId = 1801001;
                break;
        }
        tenChouJiang = chouJiangModel.GetChouJiangById(tenDrawId);

        // The preview shows the paired entry's drops, not chouJiang's, in the order that
        // SortDropPreview gives.
        listDropPreview = chouJiangModel.GetDropItemByChouJiangType(tenChouJiang);
        listDropPreview.Sort(SortDropPreview);

        //单抽免费状态
        UIUtils.SetActive(icon_reddot, false);

        tenGoodData = TableInit.GoodsInfo[tenChouJiang.tableData.iGoodsId];

        // Price text for Btn_buy; when CheckIsFree returns 1 the red dot shows and the price is
        // replaced by the localized free text inside the same money format.
        if (goodData != null)
        {
            string str = Language.ValueForKey("Task_tip_openBuyDiamond", GlobalUI.MoneyIconAndColor(goodData._eMoneyType, goodData._iPrice));
            if (CheckIsFree(chouJiang).Equals(1))
            {
                UIUtils.SetActive(icon_reddot,true);
                str = Language.ValueForKey("Task_tip_openBuyDiamond", GlobalUI.MoneyIconAndColor(goodData._eMoneyType,Language.ValueForKey("Lottery_tip_free")));
            }

            UIUtils.SetData(rich_money, str);
        }

        if (tenGoodData != null)
        {
            string str = Language.ValueForKey("Task_tip_openBuyDiamond", GlobalUI.MoneyIconAndColor(tenGoodData._eMoneyType, tenGoodData._iPrice));
            if (CheckIsFree(tenChouJiang).Equals(1))
            {
                UIUtils.SetActive(icon_reddot_ten, true);
                str = Language.ValueForKey("Task_tip_openBuyDiamond", GlobalUI.MoneyIconAndColor(goodData._eMoneyType, Language.ValueForKey("Lottery_tip_free")));
            }

            UIUtils.SetData(rich_money_t, str);
        }

        string value = Language.ValueForKey("Wharf_Tip_Des" + id);
        // A result equal to the key itself counts as no description and becomes an empty string.
        UIUtils.SetText(label_des, value.Equals("Wharf_Tip_Des" + id) ? string.Empty : value);
        UIUtils.SetActive(label_des, false);
        // Re-laying out the wrap children and resetting the scroll position makes OnInitItem
        // refill the icons from the new listDropPreview.
        uiwrap.SortAlphabetically();
        scroll_view.ResetPosition();
        // While browsing, obj_mask is shown and obj_bg is hidden; OnDrawResponse and OnBack flip
        // both.
        UIUtils.SetActive(obj_bg, false);
        UIUtils.SetActive(obj_mask, true);
        UIUtils.SetActive(obj_bg2, false);
        CheckShouChong();
        adPack.Show(chouJiang);
        _topPack.SetModeName(chouJiang.tableData.sTitle);

        // The key is built from the mapped id, so the text follows which of the three entries is
        // shown.
        UIUtils.SetText(label_awarddes, "ContainerShop_Award_" + id);
    }

    private void CheckShouChong()
    {

    }

    /// <summary>
    /// Rewrites only the Btn_buy price; a free entry gets the plain CommonText_free text instead of
    /// the formatted price.
    /// </summary>
    public void Refresh()
    {
        if (goodData != null)
        {
            string str = Language.ValueForKey("Task_tip_openBuyDiamond", GlobalUI.MoneyIconAndColor(goodData._eMoneyType, goodData._iPrice));
            if (CheckIsFree(chouJiang).Equals(1))
            {
                str = Language.ValueForKey("CommonText_free");
            }
            UIUtils.SetData(rich_money, str);
        }
    }

    protected override void OnClicked(GameObject go)
    {
        base.OnClicked(go);

        switch (go.name)
        {
            case "Btn_buy":
                // During the guide's draw step, no draw request is sent: the result panel opens
                // with fixed items, namely the first item parsed from the Guide_PvpItemId constant
                // plus 20 of item table id 9.
                if (GuideStatic.IsGuiding() && GuideStatic.IsDrawGroup())
                {
                    List<AddItemInfo> startItems = Utils.ToListItem(TableInit.ConstantData.GetStringConstantById(EConstant_ID.Guide_PvpItemId));
                    List<AddItemInfo> items = new List<AddItemInfo>();
                    items.Add(startItems[0]);

                    AddItemInfo defaultInfo = new AddItemInfo();
                    defaultInfo._iItemTableId = 9;
                    defaultInfo._iNum = 20;
                    items.Add(defaultInfo);

                    GUIManager.Instance.ShowPanel<UIWharfResultTen>(items, EChouJiangType.Diamond);
                    GuideStatic.CallBackAfterSave();
                }
                else
                {
                    OnBtnBuyClick();
                }

                break;
            case "Btn_buyten":
                OnBtnBuyTenClick();

                break;

            case "Btn_shop":
                // obj_bg2 stays shown behind the shop frame until the next OnShow hides it.
                UIUtils.SetActive(obj_bg2, true);
                GUIManager.Instance.ShowPanel<UIShopFrame>(EShopType.WharfPoint);
                break;
            case "Btn_BuyDiamond":

                // The first-recharge panel is queued to open only after the main view's open
                // animation has finished.
                GUIManager.Instance.ShowPanel<UIMainView>();
                UIMainView mainView = GUIManager.Instance.GetPanel<UIMainView>();
                if (mainView)
                {
                    mainView.AddOnOpenAnimFinishAction(() => { GUIManager.Instance.ShowPanel<UIFirstRechargePanel>(); });
                }
                break;
            case "Btn_Info":
                GUIManager.Instance.ShowPanel<UIWharfInfo>(chouJiang);
                break;
            default:

                break;
        }
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        if (isOpenFinish)
        {
            // The step is speed times the frame time, so the scroll rate does not depend on frame
            // rate; UIWrapContent keeps the five icons looping.
            scroll_view.Scroll(speed * Time.deltaTime);
        }

        // The null checks cover frames after ClearUIData has nulled the packs.
        if (itemPack != null)
            itemPack.Update();

        if (adPack != null)
            adPack.Update();
    }

    protected override void OnOpenAnimFinish()
    {
        base.OnOpenAnimFinish();
        isOpenFinish = true;

        GuideStatic.checkOpenGuide();
    }

    protected override void PlayCloseTween()
    {
        base.PlayCloseTween();
        for (int i = 0; i < arrEquipIcon.Length; i++)
        {
            arrEquipIcon[i].closeEffect();
        }
    }




    private void OnBtnBuyClick()
    {
        if (goodData == null)
        {
            return;
        }

        // Too little money blocks the draw only when CheckIsFree returns 2; a free draw goes ahead
        // whatever the balance.
        if (!playerModel.CheckMoney(goodData._eMoneyType, goodData._iPrice))
        {
            if (CheckIsFree(chouJiang).Equals(2))
            {
                UIPublicManager.OpenDialogOK(goodData._eMoneyType);
                return;
            }
        }

        chouJiangModel.GetPlayerCarTableId();
        // The CheckIsFree result, 1 or 2, is sent along with the entry's table id; OnDrawResponse
        // handles the reply.
        chouJiangControl.OnDraw(OnDrawResponse, chouJiang.tableData.iTableId, CheckIsFree(chouJiang));
    }

    private void OnBtnBuyTenClick()
    {
        if (tenGoodData == null)
        {
            return;
        }

        int price = tenGoodData._iPrice;
        if (!playerModel.CheckMoney(tenGoodData._eMoneyType, price))
        {
            if (CheckIsFree(tenChouJiang).Equals(2))
            {
                UIPublicManager.OpenDialogOK(tenGoodData._eMoneyType);
                return;
            }
        }

        chouJiangModel.GetPlayerCarTableId();
        // Same flow as OnBtnBuyClick, using tenGoodData's price and the paired entry tenChouJiang.
        chouJiangControl.OnDraw(OnDrawResponse, tenChouJiang.tableData.iTableId, CheckIsFree(tenChouJiang));
    }

    /// <summary>
    /// 是否是免费,1为免费,2为不免费
    /// </summary>
    /// <returns></returns>
    private int CheckIsFree(ChouJiang cj)
    {
        // Free only while used free times are below the maximum and the server time has reached
        // iNextTime; e.g. iFreeTimes 0, iMaxFreeTime 1 and a passed iNextTime give 1, and once
        // iFreeTimes is 1 the result is 2 whatever the time.
        if ((cj.iFreeTimes < cj.iMaxFreeTime) && ((long)NetTime.uNetTime >= cj.iNextTime))
        {
            return 1;
        }
        return 2;
    }

    /// <summary>
    /// 抽奖后的回应
    /// </summary>
    /// <param name="response"></param>
    private void OnDrawResponse(ResponseBase response)
    {
        // An error code is shown in a dialog, and the mask and background are left unchanged.
        if (response.errorCode != EErrorCode.ErrorCode_Success)
        {
            UIPublicManager.OpenDialogOK(response.errorCode);
            return;
        }

        ChouJiangProto drawProto = response as ChouJiangProto;
        if (drawProto != null)
        {
            // The result type comes from goodData's money type: Diamond when it is diamonds,
            // Normal otherwise.
            EChouJiangType type = EChouJiangType.Normal;
            if (goodData._eMoneyType == EEconomic_Type.EconomicType_Diamond)
            {
                type = EChouJiangType.Diamond;
            }
            // Hides obj_mask and shows obj_bg behind the result panel, reversing what OnShow set.
            UIUtils.SetActive(obj_mask, false);
            UIUtils.SetActive(obj_bg, true);
            GUIManager.Instance.ShowPanel<UIWharfResultTen>(drawProto.listItem, type);
        }
    }

    /// <summary>
    /// 设定奖励要展示的东西
    /// </summary>
    /// <param name="go"></param>
    /// <param name="wrapIndex"></param>
    /// <param name="realIndex"></param>
    void OnInitItem(GameObject go, int wrapIndex, int realIndex)
    {
        // Mathf.Abs folds negative realIndex values onto positive ones before wrapping; e.g. with
        // 7 preview ids, realIndex -9 gives 9 % 7 = 2.
        int dropIndex = Mathf.Abs(realIndex);

        // With no preview ids the slot is hidden rather than indexed, which also avoids a modulo
        // by zero.
        if (listDropPreview == null || listDropPreview.Count <= 0)
        {
            UIUtils.SetActive(go, false);
            return;
        }
        else
            UIUtils.SetActive(go, true);

        dropIndex %= listDropPreview.Count;
        int dropId = listDropPreview[dropIndex];
        // wrapIndex picks the icon object, so it must stay below arrEquipIcon's length of five.
        arrEquipIcon[wrapIndex].ShowBigBK(dropId);
    }

    void ShowMoney()
    {
        // Credits padded to 15 characters and coupons padded to 5 fill the localized format, and
        // each & in the result becomes a line break.
        UIUtils.SetText(text_money, Language.ValueForKey("WharDetail_tip_money", playerModel.GetMoney(EEconomic_Type.EconomicType_Credits).ToString().PadRight(15),
        playerModel.GetMoney(EEconomic_Type.EconomicType_Coupons).ToString().PadRight(5)).Replace("&", "\n"));
    }

    protected override void OnPlayerAttrChange(ChangeAttributeParam mParam)
    {
        base.OnPlayerAttrChange(mParam);
    }

    protected override void OnBack()
    {
        // Restores obj_bg and hides obj_mask before the base back handling runs.
        UIUtils.SetActive(obj_mask, false);
        UIUtils.SetActive(obj_bg, true);

        base.OnBack();
    }

    /// <summary>
    /// Order: economic items, then cars, then blueprints, then everything else. Cars and blueprints
    /// go by tier, higher first; other items go by quality, higher first; ties go by id. Within
    /// economic items ids go up, and in the other groups they go down. The function returns 0
    /// only when both ids are the same.
    /// </summary>
    private int SortDropPreview(int a, int b)
    {
        if (a == b)
        {
            return 0;
        }
        ItemBaseData aItem = TableInit.ItemsInfo[a];
        ItemBaseData bItem = TableInit.ItemsInfo[b];
        if (aItem._ItemSort == bItem._ItemSort)
        {
            if (aItem._ItemSort == EItem_Sort.EItem_Sort_Economic)
            {
                if (aItem._ItemId < bItem._ItemId)
                {
                    return -1;
                }
                else
                {
                    return 1;
                }
            }
            else if (aItem._ItemSort == EItem_Sort.EItem_Sort_Car || aItem._ItemSort == EItem_Sort.EItem_Sort_CarBlueprint)
            {
                // e.g. two cars of tiers 3 and 5: the tier-5 car gets -1 and sorts first.
                if (aItem._iTire < bItem._iTire)
                {
                    return 1;
                }
                else if (aItem._iTire > bItem._iTire)
                {
                    return -1;
                }
                else
                {
                    return aItem._ItemId > bItem._ItemId ? -1 : 1;
                }
            }
            else
            {
                if (aItem._Quality > bItem._Quality)
                {
                    return -1;
                }
                else if (aItem._Quality < bItem._Quality)
                {
                    return 1;
                }
                else
                {
                    return aItem._ItemId > bItem._ItemId ? -1 : 1;
                }
            }
        }
        else
        {
            // Different groups: an economic a always comes first; for any other a, the checks on
            // b's group below give the order economic, car, blueprint, rest.
            if (aItem._ItemSort == EItem_Sort.EItem_Sort_Economic)
            {
                return -1;
            }
            else if (aItem._ItemSort == EItem_Sort.EItem_Sort_Car)
            {
                if (bItem._ItemSort == EItem_Sort.EItem_Sort_Economic)
                {
                    return 1;
                }
                else if (bItem._ItemSort == EItem_Sort.EItem_Sort_Car)
                {
                    return aItem._ItemId > bItem._ItemId ? -1 : 1;
                }
                else
                {
                    return -1;
                }
            }
            else if (aItem._ItemSort == EItem_Sort.EItem_Sort_CarBlueprint)
            {
                if (bItem._ItemSort == EItem_Sort.EItem_Sort_Economic || bItem._ItemSort == EItem_Sort.EItem_Sort_Car)
                {
                    return 1;
                }
                else if (bItem._ItemSort == EItem_Sort.EItem_Sort_CarBlueprint)
                {
                    return aItem._ItemId > bItem._ItemId ? -1 : 1;
                }
                else
                {
                    return -1;
                }
            }
            else
            {
                if (bItem._ItemSort == EItem_Sort.EItem_Sort_Economic || bItem._ItemSort == EItem_Sort.EItem_Sort_Car || bItem._ItemSort == EItem_Sort.EItem_Sort_CarBlueprint)
                {
                    return 1;
                }
                else
                {
                    // e.g. quality 4 sorts before quality 2; equal quality falls back to the
                    // larger id first.
                    if (aItem._Quality != bItem._Quality)
                    {
                        return aItem._Quality > bItem._Quality ? -1 : 1;
                    }
                    return aItem._ItemId > bItem._ItemId ? -1 : 1;
                }
            }
        }
    }
}
