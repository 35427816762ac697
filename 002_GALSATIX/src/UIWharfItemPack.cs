/*
 * Drives one entry in a list of lottery chests, or a limited-shop entry instead. Show fills the
 * text, price and icons from a ChouJiang's table data and calls Refresh. Refresh chooses a
 * free-now, waiting-for-free or paid state from the free counts and the next free time. ShowShop
 * switches the same widgets to shop text. bIsShop, set by whichever of the two ran last, decides
 * what Update counts down and which panel OnClick opens. Update is throttled to roughly once per
 * second of accumulated frame time.
 */
using UnityEngine;



public class UIWharfItemPack : ComponentBase
{
    //该对象对应的数据

    ChouJiang chouJiang;

    #region Control
    private UILabel label_name;

    private UILabel label_titleDes;

    private UILabel label_des;

    private UIRichText rich_money;

    private UILabel label_refreshTime;

    private GameObject obj_buy;

    private UISprite icon_nameBg;

    private UISprite icon_container;

    private UISprite icon_buy;


    private GameObject obj_free;

    private GameObject obj_time;

    private UILabel label_times;

    private UILabel label_time;

    private UILabel label_buy;
    #endregion


    /// <summary>
    /// 开始计时
    /// </summary>
    /// <value><c>true</c> if b start timer; otherwise, <c>false</c>.</value>
    public bool bStartTimer { get; private set; }


    /// <summary>
    /// Holds the view that is current when Show runs; Refresh tells it to refresh when it is a
    /// UIWharfDetails and a free open becomes available.
    /// </summary>
    private UIPanelBase panel;

    //数据
    private Table_ContainerShop curData;

    //模型
    private ChouJiangModel chouJiangModel;

    //锁定状态
    GameObject obj_closed;

    /// <summary>
    /// True after ShowShop and false after Show; Update and OnClick branch on it, and the shop path
    /// never reads chouJiang.
    /// </summary>
    public bool bIsShop { get; private set; }

    private GameShop _shop;
    public UIWharfItemPack(Transform tranf) : base(tranf)
    {
    }

    protected override void OnInit()
    {
        chouJiangModel = ModelManager.GetModel<ChouJiangModel>();
        label_name = UIUtils.FindComponentByChild<UILabel>(transform, "label_title");
        label_titleDes = UIUtils.FindComponentByChild<UILabel>(transform, "label_titleDes");
        label_des = UIUtils.FindComponentByChild<UILabel>(transform, "label_des");
        rich_money = UIUtils.FindComponentByChild<UIRichText>(transform, "label_money");
        label_refreshTime = UIUtils.FindComponentByChild<UILabel>(transform, "label_money");
        obj_buy = UIUtils.FindGameObectByChild(transform, "btn_buy");
        icon_nameBg = UIUtils.FindComponentByChild<UISprite>(transform, "name_bg");
        icon_container = UIUtils.FindComponentByChild<UISprite>(transform, "icon");
        obj_free = UIUtils.FindGameObectByChild(transform, "obj_free");
        obj_time = UIUtils.FindGameObectByChild(transform, "obj_time");
        label_times = UIUtils.FindComponentByChild<UILabel>(transform, "obj_time/label_times");
        label_time = UIUtils.FindComponentByChild<UILabel>(transform, "obj_time/label_time");
        label_buy = UIUtils.FindComponentByChild<UILabel>(transform, "btn_buy/Label");
        obj_closed = UIUtils.FindGameObectByChild(transform, "Btn_NotOpen");
        icon_buy = UIUtils.FindComponentByChild<UISprite>(transform, "btn_buy/Background");



        if (obj_buy != null)
        {
            // The click handler is bound only when the buy button exists.
            UIEventListener.Get(obj_buy).onClick = OnClick;
        }

        UIUtils.SetActive(obj_free, false);
        UIUtils.SetActive(obj_time, false);
    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();

        label_name = null;
        label_titleDes = null;
        label_des = null;
        rich_money = null;
        label_refreshTime = null;
        obj_buy = null;
        obj_free = null;
        obj_time = null;
        label_times = null;
        label_time = null;
        label_buy = null;
        obj_closed = null;
        icon_buy = null;
    }

    public void Show(ChouJiang chouJiang1)
    {
        panel = Singleton<GUIManager>.Instance.GetCurView();

        bIsShop = false;

        chouJiang = chouJiang1;
        // With null data the entry keeps its previous text and icons, with bIsShop already reset
        // to false.
        if (chouJiang1 == null)
        {
            CAppLogPrint.ErrorFormat("抽奖数据为空");
            return;
        }
        curData = chouJiang1.tableData;

        //标题
        UIUtils.SetText(label_name, curData.sTitle);
        UIUtils.SetText(label_titleDes, curData.sTitleDes);
        UIUtils.SetText(label_des, curData.sDescribe);

        CGoodsData goodsData = TableInit.GoodsInfo[curData.iGoodsId];
        // The price line is written only when goods data is found for the table's goods id;
        // Refresh may overwrite it with the free text.
        if (goodsData != null)
        {
            string str = Language.ValueForKey("Task_tip_openBuyDiamond", GlobalUI.MoneyIconAndColor(goodsData._eMoneyType, goodsData._iPrice));
            UIUtils.SetData(rich_money, str);

        }

        UIUtils.SetSprite(icon_nameBg, curData.sNameIcon, true);

        Table_Container container = TableInit.container[curData.iTableId];


        if (container != null)
        {
            UIUtils.SetData(icon_container, container.sIcon);
   
        }

        // Both markers are reset so that Refresh alone decides which one appears.
        UIUtils.SetActive(obj_free, false);
        UIUtils.SetActive(obj_time, false);
        Refresh();

        // The lock overlay shows when the lottery is not open; Refresh also swaps the button text
        // for that case.
        UIUtils.SetActive(obj_closed, !chouJiang.GetOpenState());
    }

    public void ShowShop(GameShop shop)
    {
        bIsShop = true;

        UIUtils.SetText(label_name, "Shop_tip_LimitedTitle");
        UIUtils.SetText(label_titleDes, "Shop_tip_LimitedDes");
        UIUtils.SetText(label_des, "Shop_tip_LimitedDesContent");
        UIUtils.SetText(label_buy, "Shop_tip_LimitedGoBtn");
        _shop = shop;
        // Computes the shop's next refresh time at once, so Update has a target to count down to.
        _shop.SetNextRefreshTime();
    }

    /// <summary>
    /// Starts at 1 so the first Update call does its work at once; after that deltaTime accumulates
    /// until it reaches 1 again, e.g. at 0.02 s per frame about 50 frames pass between updates.
    /// </summary>
    float updateTime = 1;
    public void Update()
    {
        if (updateTime < 1)
        {
            updateTime += Time.deltaTime;
            return;
        }
        updateTime = 0;
        if (bIsShop) 
        {
            if (_shop != null) 
            {
                // While the refresh time lies ahead, the remaining seconds are formatted into the
                // label; once it has passed, the shop recomputes its next refresh time and the
                // label updates on the next tick.
                if (_shop._nextRefreshTime > NetTime.uNetTime)
                {
                    UIUtils.SetData(label_refreshTime, Language.ValueForKey("Shop_tip_refreshTime",Utils.ToTimeFormat2(_shop._nextRefreshTime - NetTime.uNetTime)));
                }
                else
                {
                    _shop.SetNextRefreshTime();
                }
            }
            return;
        }

        // In lottery mode nothing ticks unless Refresh has entered the waiting-for-free state.
        if (!bStartTimer)
        {
            return;
        }

        if (chouJiang.iNextTime > NetTime.uNetTime)
        {
            //剩余时间
            UIUtils.SetText(label_time,
                Language.ValueForKey("Whar_tip_leftTime",
                    Utils.ToTimeFormat2((chouJiang.iNextTime - NetTime.uNetTime))));
        }
        else
        {
            // When the wait ends, Refresh runs with nextFreeTime no longer ahead, so it stops the
            // timer and shows either the free state or the paid state.
            Refresh();
        }
    }

    /// <summary>
    /// 刷新
    /// </summary>
    public override void Refresh()
    {
        //今日免费次数
        int maxFreeTime = chouJiang.iMaxFreeTime;

        //剩余免费次数
        int freeTime = maxFreeTime - chouJiang.iFreeTimes;

        //下次时间
        int nextFreeTime = chouJiang.iNextTime;
        // icon_buy is re-enabled first because the waiting and not-open branches below hide it;
        // Unity's object truth test skips it when it is missing or destroyed.
        if (icon_buy)
        {
            icon_buy.enabled = true;
        }
        // freeTime is the daily free count minus iFreeTimes; e.g. a maximum of 3 with iFreeTimes 1
        // gives 2, so a free branch applies, while 3 and 3 give 0 and fall to the paid state.
        if (freeTime > 0)
        {
            if (nextFreeTime <= NetTime.uNetTime)//已到免费时间
            {
                // The free marker and the free price text replace the countdown, and the timer
                // stops.
                UIUtils.SetActive(obj_free, true);
                UIUtils.SetActive(obj_time, false);

                UIUtils.SetData(rich_money, Language.ValueForKey("Lottery_tip_free"));
                UIUtils.SetText(label_buy, "Lottery_tip_Open");

                bStartTimer = false;

                //名字从右上角到左上角
                if(CheckCanSetPosition())
                label_name.transform.localPosition = new Vector3(-27f, 94, 0);

                //刷新图标添加事件
                if (panel is UIWharfDetails)
                {
                    (panel as UIWharfDetails).Refresh();
                }
            }
            else //未到免费时间
            {
				if(icon_buy)
				{
					icon_buy.enabled= false;
				}
              
                UIUtils.SetActive(obj_time, true);
                // Shows freeTime out of maxFreeTime as today's remaining free opens, while Update
                // fills label_time with the countdown.
                UIUtils.SetText(label_times, Language.ValueForKey("Lottery_tip_TodayFreeTimes"),freeTime,maxFreeTime);


                UIUtils.SetText(label_buy, "");
                bStartTimer = true;

                //名字从右上角到左上角
                if (CheckCanSetPosition())
                    label_name.transform.localPosition = new Vector3(-65, 94, 0);
            }
        }
        else
        {
            UIUtils.SetText(label_buy, "Lottery_tip_Open");

            bStartTimer = false;

            //名字从右上角到左上角
            if (CheckCanSetPosition())
                label_name.transform.localPosition = new Vector3(-65, 94, 0);
        }

         
        // Runs last, so a closed lottery overrides whatever button text and icon state the
        // branches above set.
        if (!chouJiang.GetOpenState())
        {
			if(icon_buy)
			{
				icon_buy.enabled= false;
			}
            UIUtils.SetText(label_buy, "WharfPanel_btn_notOpen");

        }

    }

    public override void OnClick(GameObject go)
    {
        base.OnClick(go);



        //打开抽奖面板
        if (bIsShop)
        {
            // Shop mode passes this entry's GameObject; lottery mode passes the container table
            // id.
            Singleton<GUIManager>.Instance.ShowPanel<UIShopFrame>(gameObject);
        }
        else
        {
            Singleton<GUIManager>.Instance.ShowPanel<UIWharfDetails>(chouJiang.tableData.iTableId);

        }
    }

    /// <summary>
    /// 判断是否要设置位置
    /// </summary>
    /// <returns><c>true</c>, if can set position was checked, <c>false</c> otherwise.</returns>
    bool CheckCanSetPosition()
    {
        if (chouJiang.tableData.iContainerType != 3 && !(Singleton<GUIManager>.Instance.GetCurView() is UIWharfDetails)) { }
        return false;
    }

}
