/*
 * Shows the item list, title and money display of the shop frame for one shop type at a time. The
 * owning UIShopFrame calls Show with a type. Show stores it, fills the header and money area
 * through ShowShop and OnRefresh, sizes the wrap content from the item count, and plays an opening
 * tween before it turns scrolling on. The wrap content reuses a fixed set of rows: OnWrapInit
 * hands each row its data index and the stored shop type, and selections go back to the frame's
 * OnSelect. For the Normal shop, Update recomputes the refresh countdown every frame, and
 * CheckLastTimes decides how a manual refresh is paid for.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UINormalShopPack : ComponentBase
{
    private GameObject obj_Enter;
    private UILabel label_title;
    private UILabel label_des;
    private UISprite sprite_icon;
    private UILabel label_time;
    private UILabel label_refresh;

    /// <summary>
    /// One pack per wrap row, in row order, so the wrapIndex that UIWrapContent passes to
    /// OnWrapInit picks the pack directly.
    /// </summary>
    List<UIWrapChildPack> listChildPack;

    GameObject obj_prefab;
    EShopType shopType;

    ShopManagerModel shopModel;
    int iMaxShowCount;
    GameShop gameShop;

    /// <summary>
    /// Refreshes still left, computed in CheckLastTimes as the allowed total minus those already
    /// used.
    /// </summary>
    int lastRefTimes;
    int iShowCount;


    /// <summary>
    /// Time left until the Normal shop's next refresh, in NetTime.uNetTime units; it is unsigned,
    /// so it is only computed by subtraction when the deadline lies ahead.
    /// </summary>
    uint uShopTime;
    PlayerAttriModel playerModel;

    /// <summary>
    /// Owning frame, set by Show; OnWrapInit and the refresh dialogs call into it, so Show must run
    /// before rows are initialized.
    /// </summary>
    UIShopFrame uishop;

    UIPlayTween uiPlayTween;

    UIRichText text_money;

    GameObject obj_left;

    UIScrollView _uiscrollview;
    UIWrapContent _uiwrap;

    public UINormalShopPack(Transform tranf)
        : base(tranf)
    {
    }

    protected override void OnInit()
    {
        listChildPack = new List<UIWrapChildPack>();
        shopModel = ModelManager.GetModel<ShopManagerModel>();
        playerModel = ModelManager.GetModel<PlayerAttriModel>();

        label_title = UIUtils.FindComponentByChild<UILabel>(transform, "left/top/title");
        label_des = UIUtils.FindComponentByChild<UILabel>(transform, "left/top/des");
        sprite_icon = UIUtils.FindComponentByChild<UISprite>(transform, "left/icon");
        label_time = UIUtils.FindComponentByChild<UILabel>(transform, "left/label_time");
        // GetComponentsInChildren includes the object's own UILabel at index 0, so index 1 is the
        // first UILabel below label_time; label_time needs at least one child label.
        label_refresh = label_time.GetComponentsInChildren<UILabel>()[1];

        uiPlayTween = UIUtils.GetCustomComponent<UIPlayTween>(transform);

        text_money = UIUtils.FindComponentByChild<UIRichText>(transform, "top/label_money");

        obj_left = UIUtils.FindGameObectByChild(transform, "left");

        _uiscrollview = UIUtils.FindComponentByChild<UIScrollView>(transform, "scrollview");
        _uiwrap = UIUtils.FindComponentByChild<UIWrapContent>(transform, "scrollview/grid");

        iShowCount = 0;

        // Runs after _uiwrap is found, because AddItemPack reads its child count and registers the
        // row callback on it.
        AddItemPack();
    }

    /// <summary>
    /// Builds one pack per wrap row. It wraps item_0's existing content, then gives every later row
    /// its own content by cloning the previous pack's object under it; with 6 rows the list ends
    /// with the original and 5 clones.
    /// </summary>
    void AddItemPack()
    {
        int iChildCount = _uiwrap.transform.childCount;
        UIWrapChildPack pack = null;

        GameObject obj = null;
        pack = new UIWrapChildPack(UIUtils.FindComponentByChild<Transform>(transform, "scrollview/grid/item_0/content"));
        listChildPack.Add(pack);
        for (int i = 1; i < iChildCount; i++)
        {
            obj = UIUtils.FindGameObectByChild(transform, "scrollview/grid/item_{0}", i);
            obj = NGUITools.AddChild(obj, pack.gameObject);
            // The clone is renamed so that every row's content object has the same name as the one
            // under item_0.
            obj.name = "content";
            pack = new UIWrapChildPack(obj.transform);
            listChildPack.Add(pack);
        }

        // Set with = after the list is full, so it replaces any earlier handler and no callback
        // can index a pack that does not exist yet.
        _uiwrap.onInitializeItem = OnWrapInit;
    }

    /// <summary>
    /// realIndex is the data position, between 0 and the maxIndex set in OnRefresh, while wrapIndex
    /// picks the row object being reused.
    /// </summary>
    void OnWrapInit(GameObject go, int wrapIndex, int realIndex)
    {
        int iPos = realIndex;
        listChildPack[wrapIndex].Show(iPos, shopType, uishop.OnSelect, 0);
    }

    /// <summary>
    /// After this listChildPack is null, so Refresh and PlayCloseTween must not be called again.
    /// </summary>
    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        label_title = null;
        label_des = null;
        sprite_icon = null;
        label_time = null;
        label_refresh = null;
        uiPlayTween = null;
        for (int i = 0; i < listChildPack.Count; i++)
        {
            listChildPack[i].ClearDataComponent();
            listChildPack[i] = null;
        }
        listChildPack = null;
        _uiscrollview = null;
        _uiwrap = null;
    }

    /// <summary>
    /// uishop and shopType are set before ShowShop because OnRefresh and the row callbacks read
    /// them.
    /// </summary>
    public void Show(EShopType shopType, UIShopFrame shop)
    {
        uishop = shop;
        this.shopType = shopType;
        UIUtils.SetText(label_refresh, "Shop_tip_refresh");
        ShowShop();

        // Scrolling, row recycling and spring motion stay off while the open tween plays, and
        // onOpenFinish turns them back on.
        _uiscrollview.enabled = false;
        _uiwrap.enabled = false;
        _uiscrollview.mShouldMove = false;
        _uiscrollview.DisableSpring();

        Action onOpenFinish = () =>
        {
            // Scrolling is needed only above this maxIndex. For example, 9 items give maxIndex 4:
            // scrolling stays off on a wide screen but turns on for a 4:3 screen.
            int iMinScrollCount = 4;
            if (GlobalUI.Is43Screen())
            {
                iMinScrollCount = 3;
            }
            _uiscrollview.enabled = _uiwrap.maxIndex > iMinScrollCount;
            _uiwrap.enabled = true;
        };

        // Tween group 3 is reset and its finish callback is added before it plays forward, so the
        // callback fires at the end of this opening.
        GlobalUI.OnResetUITweener(uiPlayTween.transform, 3);
        uiPlayTween.AddFinish(onOpenFinish);
        uiPlayTween.Play(3, true);

        SetState(true);
    }

    /// <summary>
    /// If the model has no shop for the type, it returns early, which leaves the previous title,
    /// money display and wrap range in place.
    /// </summary>
    void ShowShop()
    {
        gameShop = shopModel.GetShop(shopType);
        if (gameShop == null)
        {
            return;
        }

        // The same limited-shop title and description are used for every shop type.
        OnRefresh(Language.ValueForKey("Shop_tip_LimitedTitle"));
        UIUtils.SetText(label_des, "Shop_tip_LimitedDes");
    }

    /// <summary>
    /// Hides both money displays first, then lets RefreshMoney show only the one the current type
    /// needs, so switching tabs cannot leave the old display visible.
    /// </summary>
    void OnRefresh(string name)
    {
        int iItemNum = shopModel.GetItemTotalByType(shopType);
        UIUtils.SetData(label_title, name);
        OnResetTitleShow();

        UIUtils.SetActive(text_money, false);
        UIUtils.SetActive(obj_left, false);
        RefreshMoney();

        _uiwrap.minIndex = 0;
        // Two items per row, rounded up: 7 items gives CeilToInt(3.5)=4 rows, maxIndex 3; 0 items
        // gives maxIndex -1.
        _uiwrap.maxIndex = Mathf.CeilToInt(iItemNum / 2f) - 1;
        // Puts the rows back in name order and lays them out again, then scrolls to the start so
        // the new index range begins at row 0.
        _uiwrap.SortAlphabetically();
        _uiscrollview.ResetPosition();
    }

    /// <summary>
    /// Only activates displays and never hides them. Called alone from Refresh or after an
    /// attribute change, it updates the amount without changing which display is hidden.
    /// </summary>
    public void RefreshMoney()
    {
        switch (shopType)
        {
            case EShopType.Normal:
                UIUtils.SetActive(obj_left, true);
                break;
            case EShopType.WharfPoint:
                UIUtils.SetActive(text_money, true);
                UIUtils.SetText(text_money, "WharResult_tip_moneyPoint", playerModel.GetMoney(EEconomic_Type.EconomicType_Credits));
                break;
            case EShopType.WharfExchange:
                UIUtils.SetActive(text_money, true);
                UIUtils.SetText(text_money, "WharResult_tip_moneyEx", playerModel.GetMoney(EEconomic_Type.EconomicType_Coupons));
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Only Normal shops count down. If the deadline has passed, the shop schedules its next one
    /// and the remaining time is recomputed; if that is still not in the future, uShopTime keeps
    /// its old value. For example, a deadline of 1000 at time 940 gives 60, and the label is shown.
    /// </summary>
    void OnResetTitleShow()
    {
        if (gameShop == null)
        {
            return;
        }

        if (gameShop._eShopType != EShopType.Normal)
        {
            return;
        }

        if (gameShop._nextRefreshTime > NetTime.uNetTime)
        {
            uShopTime = gameShop._nextRefreshTime - NetTime.uNetTime;
        }
        else
        {
            gameShop.SetNextRefreshTime();
            if (gameShop._nextRefreshTime > NetTime.uNetTime)
            {
                uShopTime = gameShop._nextRefreshTime - NetTime.uNetTime;
            }
        }

        UIUtils.SetActive(label_time, uShopTime != 0);
    }

    /// <summary>
    /// Skipped while the panel is inactive; otherwise it updates the money, every row and the
    /// countdown.
    /// </summary>
    public override void Refresh()
    {
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        base.Refresh();
        RefreshMoney();

        foreach (var child in listChildPack)
        {
            child.Refresh();
        }
        OnResetTitleShow();
    }

    public void ResetScrollviewPos()
    {
        _uiscrollview.ResetPosition();
    }

    /// <summary>
    /// Called every frame through UIShopFrame.OnUpdate.
    /// </summary>
    public void Update()
    {
        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        if (shopType != EShopType.Normal)
        {
            return;
        }

        // uShopTime is unsigned, so it is only subtracted while the deadline has not passed;
        // afterwards it is set to zero.
        if (gameShop._nextRefreshTime >= NetTime.uNetTime)
        {
            uShopTime = gameShop._nextRefreshTime - NetTime.uNetTime;
        }
        else
        {
            uShopTime = 0;
        }

        /*----每日商店在线自动刷新----*/
        if (uShopTime <= 0)
        {
            // Once the countdown hits zero the shop schedules the next refresh; the label keeps
            // its old text this frame, and the next frame shows the new countdown.
            gameShop.SetNextRefreshTime();
            return;
        }

        if (uShopTime > 0)
        {
            UIUtils.SetData(label_time, Language.ValueForKey("Shop_BlackRefreshTime",Utils.ToTimeFormat2(uShopTime)));
        }
    }

    /// <summary>
    /// Called from the frame's close tween so each row plays its close effect.
    /// </summary>
    public void PlayCloseTween()
    {
        foreach (var child in listChildPack)
        {
            child.CloseEffect();
        }
    }

    /// <summary>
    /// A refresh ticket takes priority. If one is in the warehouse, the dialog offers to spend one,
    /// confirming calls OnRefreshAction(false) so no diamond check runs, and refresh counts are not
    /// looked at. Otherwise it works out the remaining paid refreshes: a positive number opens the
    /// diamond dialog, whose confirm calls OnRefreshAction(true), and zero or less shows a warning,
    /// for example when 5 of 5 are used.
    /// </summary>
    public void CheckLastTimes()
    {
        Table_ConsumeItemData data = TableInit.ConsumeItemData.GetByExtraType(EUseExtraType.UseExtraType_refreshShop);

        if (data != null)
        {
            var gameItem = ModelManager.GetModel<GameBagManagerModel>().GetItemByTableId(EGameBag_Type.EGameBagType_Warehouse, data._iId);

            if (gameItem != null && gameItem.OwnAmount > 0)
            {
                // Adding an int to this string concatenates, so the dialog gets the tag followed
                // by 1, and the tag followed by the owned amount.
                string key = "#Plus16_s#";
                // PadLeft(70) puts leading spaces before the ticket-count line until it is 70
                // characters long.
                UIPublicManager.OpenDialogOKAndCancel(
                    () => { uishop.OnRefreshAction(false); },
                    null, EDialog2.DoubleContent, "Dialog_title_refreshShop", string.Empty,
                    Language.ValueForKey("Dialog_Shop_ensureRefresh", (key + 1)),
                    Language.ValueForKey("Dialog_Shop_refreshTicketLeft", key + gameItem.OwnAmount).PadLeft(70));
                return;
            }
        }

        // 判断 可刷新总次数 与 已刷新次数
        int refreshAllTimes = shopModel.GetRefreshAllCounts(shopType);
        int haveRefreshTimes = shopModel.GetHaveRefreshCount(shopType);
        lastRefTimes = refreshAllTimes - haveRefreshTimes;

        // The dialog shows the next VIP level together with the refresh count that level would
        // give.
        int nextVipLevel = ModelManager.GetModel<PlayerAttriModel>().m_baseInfo.getNextVIPLevel();
        if (lastRefTimes > 0)
        {
            UIPublicManager.OpenDialogOKAndCancel(
                () => { uishop.OnRefreshAction(true); },
                null ,EDialog2.DoubleContent, "Dialog_title_refreshShop", string.Empty,
                Language.ValueForKey("Dialog_Shop_ensureRefresh", GlobalUI.MoneyIconAndColor(EEconomic_Type.EconomicType_Diamond, shopModel.GetRefreshPrice(shopType), true)),
                Language.ValueForKey("Dialog_Shop_vipRefreshTimes", lastRefTimes, nextVipLevel, shopModel.GetNextVIPRefreshTimes(shopType)));
        }
        else
        {
            UIPublicManager.OpenDialogWarnText("WarnText_RefreshTimesNotEnough");
        }
    }

    public override void Hide()
    {
        base.Hide();
    }
}
