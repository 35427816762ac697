/*
 * A popup that trades diamonds for gold coins, either one exchange at a time or a batch whose size
 * comes from a constant, and lists past exchanges in a recycled scroll list. Showing it resets the
 * batch state and requests the gold-exchange history, and OnHistoryCall then refreshes the
 * remaining-count labels and sizes the wrap content. Every purchase goes through
 * PlayerAttriControl.BuyGold with OnResponse as the callback. OnResponse refreshes the counts and
 * either shows a single result at once or starts a coroutine that inserts each new record into the
 * history model half a second apart. The fields index and newHisList record that coroutine's
 * progress, so OnDisable can insert the records it had not reached.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIAddGoldView : UIPopBase
{
    //绑定控件
    UIRichText label_diamond_num;                               //兑换金币花费
    UIRichText label_gold_num;                                  //总共能获得的金币数量
    UILabel label_today_num;                                    //今天兑换的次数                                      
    UILabel label_vip_num;                                      //VIP等级以及次数
    UILabel label_history;                                      //没有兑换记录时的表示
    UIButton btn_MoreTimesBuy;                                  //队换

    //历史记录滑动条
    GameObject obj_prefab;                                      //游戏资源
    UIScrollView scroll_view;                                   //滑动条
    UIWrapContent uiwrap;                                       //滚动记录
    List<UIInformationList> listItem;                           //滚动列表  
    UIWidget BtnDuiHuan;
    UIWidget BtnClose;
    int iDiamondNum;                                            //花费钻石数量
    int iGetGoldNum;                                            //获得金币数量
    int iTimes;
    /// <summary>
    /// Set true once the first history response succeeds, and passed to every list item in
    /// OnInitItem.
    /// </summary>
    bool bInitNetDont = false;
    /// <summary>
    /// Set only by refreshExchangeTimes, so until the first history response it stays 0 and a
    /// single purchase is refused with the not-enough warning.
    /// </summary>
    int iCurCanBuyTimes;                                        //今天剩余兑换次数 
    HistoryManagerModel historyModel;                                           
    HistoryManagerControl historyControl;
    PlayerAttriModel playerModel;
    /// <summary>
    /// Size of the pending purchase; OnResponse reads it to choose between the single-record and
    /// the batch result display.
    /// </summary>
    int iBuyTimes;
    /// <summary>
    /// Cleared by a successful purchase and restored once its new records are in the list; per the
    /// coroutine's comment, paging requests wait on it.
    /// </summary>
    bool bEnterShow;
    
    protected override void CreateComponent()
    {
        base.CreateComponent();
        historyModel = ModelManager.GetModel<HistoryManagerModel>();
        historyControl = ControlManager.GetControl<HistoryManagerControl>();
        playerModel = ModelManager.GetModel<PlayerAttriModel>();

        //绑定控件
        label_diamond_num = UIUtils.FindComponentByChild<UIRichText>(mTransform, "adapter/frame/content/ExChange/label_diamond_num");
        label_gold_num = UIUtils.FindComponentByChild<UIRichText>(mTransform, "adapter/frame/content/ExChange/label_gold_num");
        btn_MoreTimesBuy = UIUtils.FindComponentByChild<UIButton>(mTransform, "adapter/frame/content/Btn_ContinueBuy");
        label_today_num = UIUtils.FindComponentByChild<UILabel>(mTransform, "adapter/frame/title/label_today_num");
        label_vip_num = UIUtils.FindComponentByChild<UILabel>(mTransform, "adapter/frame/title/label_vipNum");

        BtnDuiHuan = UIUtils.FindComponentByChild<UIWidget>(this.transform, "adapter/frame/content/Btn_Buy");


        //滚动条绑定
        obj_prefab = UIUtils.FindGameObectByChild(mTransform, "adapter/frame/content/history/item");
        label_history = UIUtils.FindComponentByChild<UILabel>(mTransform, "adapter/frame/content/history/label_history");
        scroll_view = UIUtils.FindComponentByChild<UIScrollView>(mTransform, "adapter/frame/content/history/scroll_view");
        uiwrap = UIUtils.FindComponentByChild<UIWrapContent>(mTransform, "adapter/frame/content/history/scroll_view/uiwrap");
        // The seven recycled rows are built once per component creation, not on every show.
        addItemList();
        BtnDuiHuan._clickSoundName = SoundManager.sfx_menu_buy;
    }
    
    /// <summary>
    /// Position in newHisList that the coroutine has reached; OnDisable resumes from index + 1.
    /// </summary>
    int index = 0; 
    List<HistoryBaseInfo> newHisList = null;
    protected override void OnShow(params object[] args)
    {
        index = 0;
        newHisList = null;
        // Base gold for one exchange; the batch dialog shows iTimes * iGetGoldNum.
        iGetGoldNum = TableInit.ConstantData.GetIntConstantById(EConstant_ID.ConstantID_BuyGameCoin_BaseValue);     //默认获得金币数量

        UIUtils.SetText(label_gold_num, GlobalUI.MoneyIconAndColor(EEconomic_Type.EconomicType_GoldCoin, iGetGoldNum));
     

        bInitNetDont = false;
        bEnterShow = true;
        // OnHistoryCall runs when this returns and fills in the counts and list size.
        historyControl.RequestHistory(EHistoryType.GoldExchange, OnHistoryCall);

    }

    protected override void OnClicked(GameObject go)
    {
        base.OnClicked(go);
        switch (go.name)
        {
            case "Btn_ContinueBuy":
                iTimes = TableInit.ConstantData.GetIntConstantById(EConstant_ID.ExChangeGoldTimes);
                // A batch is all or nothing: with a constant of 10 and 3 exchanges left, only the
                // warning opens.
                if (iTimes > iCurCanBuyTimes)
                {
                    UIPublicManager.OpenDialogWarnText("WarnText_exchangeGoldNumNotEnough");
                    return;
                }
                // The batch price is computed once, so the dialog text and the BuyGold request use
                // the same figure.
                iDiamondNum = playerModel.GetBuyGameCoinPrice(iTimes);


                iBuyTimes = iTimes;

                // Only the OK delegate sends the purchase; cancel passes null. The gold line
                // shows, for example, 10 exchanges at 1000 base gold as 10000.
                UIPublicManager.OpenDialogOKAndCancel(
                                    delegate() 
                                    { 
                                        ControlManager.GetControl<PlayerAttriControl>().BuyGold(iTimes, iDiamondNum, OnResponse);
                                    },
                                    null, 
                                    EDialog2.DoubleContent, 
                                    "AddGoldView_tip_exchangeContinue", string.Empty,
                                    Language.ValueForKey("AddGoldView_tip_exchangeCostDiamond", GlobalUI.MoneyIconAndColor(EEconomic_Type.EconomicType_Diamond, iDiamondNum)),
                                    Language.ValueForKey("AddGoldView_tip_exchangeGetGold", GlobalUI.MoneyIconAndColor(EEconomic_Type.EconomicType_GoldCoin, iTimes * iGetGoldNum)));
                break;
            // A tap on the background collider closes the popup.
            case "Btn_collider":
                {
                    Singleton<GUIManager>.Instance.RemovePanel<UIAddGoldView>();
                }
                break;
        }
    }

    /// <summary>
    /// A single exchange is sent without a confirmation dialog, at the price of one exchange.
    /// </summary>
    protected override void OnBuy_Click()
    {
            iTimes =1;
            if (iTimes > iCurCanBuyTimes)
            {
                UIPublicManager.OpenDialogWarnText("WarnText_exchangeGoldNumNotEnough");
                return;
            }
            iBuyTimes = iTimes;
            iDiamondNum = playerModel.GetBuyGameCoinPrice(1);
            ControlManager.GetControl<PlayerAttriControl>().BuyGold(iTimes, iDiamondNum, OnResponse);
    }
    
    protected override void OnHide()
    {
        base.OnHide();

        UITaskPanel panel = Singleton<GUIManager>.Instance.GetPanel<UITaskPanel>();
        // The task panel is refreshed only if it exists and reports IsInitDont.
        if(panel != null &&  panel.IsInitDont)
        {
            panel.Refresh();
        }

    }

    protected override void OnDisable()
    {
        base.OnDisable();
        if (newHisList != null)
        {

            // Inserts the records the coroutine had not reached, reading from len - i to keep its
            // last-to-first order; with 5 records and index 2, i runs 3 and 4 and inserts
            // newHisList[1] and then newHisList[0].
            for (int i = index + 1; i < newHisList.Count; i++)
            {
                int len = newHisList.Count - 1;
                historyModel.InsertGoldExchangeHis(newHisList[(len - i)]);
                index = i;
            }

        }
    }

    //历史记录请求
    void OnHistoryCall(ResponseBase response)
    {
        // On failure only the error is shown, and bInitNetDont stays false.
        if (response.errorCode != EErrorCode.ErrorCode_Success)
        {
            UIPublicManager.OpenDialogOK(response.errorCode.ToString());
            return;
        }
        refreshExchangeTimes();
        calWrapcontent();
        bInitNetDont = true;
        // After the range changes, the rows are re-sorted and the view is scrolled back to the
        // start so the recycled items lay out again.
        uiwrap.SortAlphabetically();
        scroll_view.ResetPosition();
    }

    //创建滚动条Item
    void OnInitItem(GameObject go, int index, int realindex)
    {
        // calWrapcontent sets the range minIndex..0, so realindex is zero or negative and Abs
        // turns it into a record position counted from 0; index is the row slot in listItem.
        int tempIndex = Mathf.Abs(realindex);
        listItem[index].Show(tempIndex, bInitNetDont, bEnterShow, OnPageNet);
    }

    //创建滚动条网络回调
    void OnPageNet(ResponseBase response)
    {
        if (response.errorCode != EErrorCode.ErrorCode_Success)
        {
            UIPublicManager.OpenDialogOK(response.errorCode.ToString());
            return;
        }
        // A page of history has arrived, so the range is recalculated and every row redraws.
        calWrapcontent();
        foreach (var item in listItem)
        {
            item.Refresh();
        }
    }

    //金币兑换请求回调
    void OnResponse(ResponseBase response)
    {
        if (response.errorCode != EErrorCode.ErrorCode_Success)
        {
            // OpenDialogOK(errorCode) returns false when it shows nothing, and the raw code text
            // is shown instead.
            if (!UIPublicManager.OpenDialogOK(response.errorCode))
            {
                UIPublicManager.OpenDialogOK(response.errorCode.ToString());
            }
            return;
        }
        bEnterShow = false;
        refreshExchangeTimes();
        // Batches reveal their records one by one; a single exchange refreshes the list right away
        // and reports the record at position 0.
        if (iBuyTimes > 1)
        {
            StartCoroutine(ShowGoldExchangeInfo());
        }
        else
        {
            calWrapcontent();
            uiwrap.SortAlphabetically();
            scroll_view.ResetPosition();
            HistoryBaseInfo newHis = historyModel.GetHistory<HistoryBaseInfo>(EHistoryType.GoldExchange, 0);
            List<HistoryBaseInfo> latestHisList = new List<HistoryBaseInfo>();
            latestHisList.Add(newHis); 
            ShowGoldExchangeInfo(latestHisList);
            bEnterShow = true;
        }
    }

    //显示兑换信息,一次发一条
    IEnumerator ShowGoldExchangeInfo()
    {
        index = 0;
        // The whole batch is announced in one notice first, then each record is inserted from last
        // to first every 0.5 seconds, with the list resized and redrawn each time.
        newHisList = historyModel.GetNewGoldExchangeHis(iBuyTimes);
        ShowGoldExchangeInfo(newHisList);
        for (int i = 0; i < newHisList.Count; i++)
        {
            int len = newHisList.Count - 1;
            historyModel.InsertGoldExchangeHis(newHisList[(len - i)]);
            index = i;


            calWrapcontent();
            uiwrap.SortAlphabetically();
            scroll_view.ResetPosition();
            
            if (i == newHisList.Count - 1)// 新增数据传完后，可以开始请求分页数据
            {
                bEnterShow = true;
            }

            yield return new WaitForSeconds(0.5f);
        }
    }

    //显示兑换信息,一次全部显示
    void ShowGoldExchangeInfo(List<HistoryBaseInfo> listInfo)
    {
        List<string> listArgts = new List<string>();
        // Builds one formatted gold amount per entry, read from last to first; entries that are
        // not GoldExchangeInfo are skipped, and all amounts go out in one notice.
        for(int i = 0; i < listInfo.Count; i ++)
        {
            int len = listInfo.Count - 1;
            GoldExchangeInfo info = listInfo[(len - i)] as GoldExchangeInfo;
            if(info != null)
            {
                listArgts.Add(GlobalUI.MoneyIconAndColor(EEconomic_Type.EconomicType_GoldCoin, info.iGetGold));
            }
        }

        UIPublicManager.OpenDialogWarnText(NoticeMsgType.EmailEconomicMsg, listArgts);

      
    }

    //刷新兑换次数
    void refreshExchangeTimes()
    {
        int iAllCanBuyTimes = playerModel.GetBuyGameCoinAllCount();
        // Remaining = total - used; with a total of 20 and 5 used, the label shows 15 and 20.
        iCurCanBuyTimes = iAllCanBuyTimes - playerModel.GetHaveBuyGameCoinCount();
        UIUtils.SetText(label_today_num, "AddGoldView_tip_GoldTodayCount", iCurCanBuyTimes, iAllCanBuyTimes);
        // The VIP row is looked up by the player's level, and the VIP label is updated only when
        // that row exists.
        Table_VIPData dataVIP = TableInit.VIP[playerModel.GetPlayerVipLevel()];
        if (dataVIP != null)
        {
            UIUtils.SetText(label_vip_num, "AddGoldView_tip_vipCount", playerModel.GetPlayerVipLevel(), dataVIP.iMoney);
        }

        int diamondNum = playerModel.GetBuyGameCoinPrice(1);
        // The price of one exchange is shown, and a price of 0 shows the free text instead.
        if (diamondNum == 0)
        {
            UIUtils.SetText(label_diamond_num, "CommonText_free");
          
        }
        else
        {
            UIUtils.SetText(label_diamond_num, GlobalUI.MoneyIconAndColor(EEconomic_Type.EconomicType_Diamond, diamondNum));
        }
    }

    //滚动区域计算
    void calWrapcontent()
    {
        int hishighestnum = historyModel.GetHistoryCount(EHistoryType.GoldExchange);

        // maxIndex 0 and minIndex 1 - count give exactly count slots: 5 records give -4..0. With
        // no records the range is -1..0 and the empty-history label is shown.
        uiwrap.maxIndex = 0;
        if (hishighestnum >= 1)
        {
            uiwrap.minIndex = 1- hishighestnum;     // 显示几条记录
            UIUtils.SetActive(label_history, false);
        }
        else
        {
            uiwrap.minIndex = -1;
            UIUtils.SetActive(label_history, true);
            
        }
    }

    //创建滚动条
    void addItemList()
    {
        // The template row is hidden so that only its clones appear in the list.
        obj_prefab.SetActive(false);
        listItem = new List<UIInformationList>();
        GameObject inObject = null;
        for (int i = 0; i < 7; i++)
        {
            inObject = NGUITools.AddChild(uiwrap.gameObject, obj_prefab);
            // Two-digit names make SortAlphabetically order the rows item_00 to item_06.
            inObject.name = "item_" + i.ToString("00");
            UIInformationList uiinList = new UIInformationList(inObject.transform);
            uiinList.LoadEffect();
            listItem.Add(uiinList);
        }
        // Hooked up only after all rows exist, because OnInitItem indexes listItem.
        uiwrap.onInitializeItem = OnInitItem;
    }
    
    
}
