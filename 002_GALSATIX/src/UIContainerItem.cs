/*
 * Drives one container slot in the task panel. Show hides both roots, then picks one state from
 * the container's status and expiry time: ready, counting down, locked or empty. While bUpdate is
 * set, Update ticks once per second to refresh the countdown text and diamond price, and it calls
 * Show again when a timer runs out. Clicks are routed by the same status checks to
 * ContainerControl requests, and OnResponse or OnRewardFromWeb handles the replies. During the
 * guide, the first container named in the constants table counts down on the local curTime instead
 * of the server clock.
 */
using System;
using UnityEngine;

public class UIContainerItem : ComponentBase
{
    /// <summary>
    /// The open and close roots are siblings, and Show enables at most one of them per call.
    /// </summary>
    private GameObject obj_open;//打开比赛状态
    private UISprite icon_btnBg;//按钮容器
    private UISprite icon_container;//container图片
    private UIRichText rich_unlock;//倒计时try多少钱解锁
    private UILabel label_time;//剩余时间
    private GameObject obj_time;//剩余时间框
    private UILabel label_open;//立即开放
     
    private GameObject obj_close;//锁屏幕状态
    private UISprite icon_lock;//加锁图片
    private UILabel label_closeName;//标签位置
    private UILabel label_go;//去竞技场赢取
    private UILabel label_gotime;//Container租凭时间

    private GameObject obj_info;

    /// <summary>
    /// The container currently bound by Show. It stays null until Show runs, and the clock, click
    /// and response code all return early or read through it.
    /// </summary>
    public GameContainer curContainer;//单个的container
    private ContainerControl containerControl;
    private ContainerModel containerModel;
    private PlayerAttriModel playerModel;
    /// <summary>
    /// Row from TableInit.container. It is set by OnShowCountDown, OnReady and the guide branch of
    /// OnResponse. It is not cleared by Show, so the price, pop-up and info code read the row from
    /// the last lookup.
    /// </summary>
    private Table_Container tableData;

    /// <summary>
    /// Starts at 1 so the first Update after bUpdate turns on refreshes at once instead of waiting
    /// a second.
    /// </summary>
    private float updateSpan = 1.0f;//时间Update间隔
    private bool bUpdate;//是否update计时
    /// <summary>
    /// Diamond price for opening immediately. UpdateOpenTime sets it for display, and the open
    /// action in OnOpenImmediate recomputes it at click time.
    /// </summary>
    private double iCurDiamond;//当前价格

    private Collider collider;//点击事件碰撞体
    private bool bGuideUpdate;//是否在引导流程中进行计时

    /// <summary>
    /// Guide-only countdown in seconds. OnResponse sets it, and UpdateOpenTime lowers it until it
    /// reaches -2 or below.
    /// </summary>
    private float curTime;

    private UITaskPanel uiTaskPanel;

    #region 构造函数

    public UIContainerItem(Transform tranf) : base(tranf) { }
    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        obj_open = null;
        icon_btnBg = null;
        rich_unlock = null;
        label_time = null;
        obj_close = null;
        label_closeName = null;
        label_go = null;
        obj_time = null;
        tableData = null;
        icon_container = null;
        obj_info = null;
        uiTaskPanel = null;
    }
    /// <summary>
    /// Must run before Show, because every widget field is resolved here from fixed child paths
    /// under this item's transform.
    /// </summary>
    protected override void OnInit()
    {
        containerControl = ControlManager.GetControl<ContainerControl>();
        containerModel = ModelManager.GetModel<ContainerModel>();
        playerModel = ModelManager.GetModel<PlayerAttriModel>();
        //未解锁完成状态transform
        obj_open = transform.FindGameObectByChild("open");
        icon_btnBg = transform.FindComponentByChild<UISprite>("open/icon_btnbg");
        icon_container = transform.FindComponentByChild<UISprite>("open/icon_bg");

        rich_unlock = transform.FindComponentByChild<UIRichText>("open/unlockState/label_unlock");
        obj_time = transform.FindGameObectByChild("open/unlockState/time");
        label_time = transform.FindComponentByChild<UILabel>("open/unlockState/time/label_time");
        label_open = transform.FindComponentByChild<UILabel>("open/label_open");
        //已上锁界面
        obj_close = transform.FindGameObectByChild("close");
        icon_lock = transform.FindComponentByChild<UISprite>("close/icon_add");
        label_closeName = transform.FindComponentByChild<UILabel>("close/label_name");
        label_go = transform.FindComponentByChild<UILabel>("close/label_go");
        label_gotime = transform.FindComponentByChild<UILabel>("close/label_time");
        //点击事件
        UIEventListener.Get(gameObject).onClick = OnItemClick;
        collider = transform.GetCustomComponent<Collider>();
        obj_info = transform.FindGameObectByChild("open/btn_info");
        // The info button is optional; without it ShowWharfInfo is never wired.
        if (obj_info)
        {
            UIEventListener.Get(obj_info).onClick = ShowWharfInfo;
        }
        // Cached once and used by the click code to register ShowContainerPop before reward and
        // open requests.
        uiTaskPanel = Singleton<GUIManager>.Instance.GetPanel<UITaskPanel>();
    }
    #endregion

    #region 显示Container状态
    /// <summary>
    /// 显示单个的Container状态以及时间
    /// </summary>
    /// <param name="container"></param>
    public void Show(GameContainer container)
    {
        // Clears the timer flag and hides both roots first, so a null container leaves an empty
        // slot, and each branch starts from a blank view.
        bUpdate = false;
        curContainer = container;
        UIUtils.SetActive(obj_open, false);
        UIUtils.SetActive(obj_close, false);
        if (curContainer == null)
            return;
        // A status above 2 is read as an end timestamp. Without an active countdown it still
        // counts as ready. This test comes before the locked and empty tests, so a timestamped
        // container is never shown as locked. For example, status 2 with an expiry time that has
        // already passed falls through to OnShowLock.
        if (container.status == (long)(ulong)EContainerStatus.EContainerStatus_Ready || container.status > 2 && !curContainer.GetIsCountingDown())//准备状态(ready)
        {
            OnReady();
        }
        else if (container.status > 2)//下载中(downloading)
        {
            OnShowCountDown();
        }
        else if (container.status == (long)(ulong)EContainerStatus.EContainerStatus_Locked || container.iExistTime > 0 && container.iExistTime <= NetTime.uNetTime)//上锁(lock)
        {
            OnShowLock();
        }
        else if (container.status == (long)(ulong)EContainerStatus.EContainerStatus_Empty)//空（empty）
        {
            OnEmpty();
        }
        //是否需要引导计时
        bGuideUpdate = GuideStatic.IsGuiding() && curContainer.iItemId.Equals(TableInit.ConstantData.GetIntConstantById(EConstant_ID.EConstant_FirstContainer));
    }

    /// <summary>
    /// 更新时间状态
    /// </summary>
    public void Update()
    {
        // Time.deltaTime is added up and the rest of the method runs once the sum reaches a
        // second, after which the sum goes back to zero.
        if (bUpdate == false) return;
        if (curContainer == null) return;
        updateSpan += Time.deltaTime;
        if (updateSpan < 1.0f) return;
        UpdateOpenTime();
        updateSpan = 0.0f;
        // While the open countdown still has time left, the rent timer is not checked on that
        // tick.
        if (iTime > 0)
        {
            return;
        }
        UpdateLockTime();
    }

    private int iTime;
    private bool bReShowed = false;
    private int iTime2;
    /// <summary>
    /// 更新打开等待时间
    /// </summary>
    private void UpdateOpenTime()
    {
        // Remaining seconds until the timestamp in status, clamped at 0. For example, status = now
        // + 125 gives iTime 125; the label then shows 124, and with iBuyUnlockTime 60 the price is
        // ceil(124 / 60) = 3 diamonds.
        iTime = curContainer.status > NetTime.uNetTime ? (int)(curContainer.status - NetTime.uNetTime) : 0;
        //引导相关调用
        if (bGuideUpdate)
        {
            // In the guide, the server time is replaced. Each tick subtracts the elapsed span
            // (about 1) from curTime until it drops to -2 or below, and the truncated value
            // becomes iTime.
            if (curTime > -2)
            {
                curTime -= updateSpan;
            }
            iTime = (int)curTime;
        }


        if (iTime > 0)
        {
            UIUtils.SetText(label_time, "[ebd980]{0}[-]", Utils.ToTimeFormat2(iTime - 1));
            if (tableData != null)
            {
                iCurDiamond = Math.Ceiling((double)(iTime - 1) / tableData.iBuyUnlockTime);
                string iCurDiamondColorStr = GlobalUI.MoneyIconAndColor(EEconomic_Type.EconomicType_Diamond, (int)iCurDiamond);
                UIUtils.SetText(rich_unlock, "Task_tip_OpenImmediate", iCurDiamondColorStr);
            }
            bReShowed = false;
        }
        else if (bReShowed == false)
        {
            Show(curContainer);
            UITaskPanel taskPanel = Singleton<GUIManager>.Instance.GetPanel<UITaskPanel>();
            if (taskPanel != null)
            {
                taskPanel.SetRedDot();
            }
            bReShowed = true;
        }
    }

    /// <summary>
    /// 更新锁屏后的时间显示
    /// </summary>
    private void UpdateLockTime()
    {
        // Nothing to do once the rent has already expired. Show handles that case through its lock
        // test.
        if (curContainer.iExistTime <= NetTime.uNetTime)
        {
            return;
        }
        // Remaining rent time, cut short by 10 seconds. For example, 15 s left gives iTime2 = 5,
        // and 10 s or less takes the else branch.
        iTime2 = (int)(curContainer.iExistTime > NetTime.uNetTime ? curContainer.iExistTime - NetTime.uNetTime - 10 : 0);
        if (iTime2 > 0)
        {
            // The label's position marks whether it is already in the rent-time layout. Only the
            // first switch destroys label_go's child objects and sets the rent text.
            if (label_go.transform.localPosition != new Vector3(0, -63.5f, 0))
            {
                label_go.transform.localPosition = new Vector3(0, -63.5f, 0);
                label_go.fontSize = 18;
                for (int i = 0; i < label_go.transform.childCount; i++)
                {
                    UIUtils.Destory(label_go.transform.GetChild(i).gameObject);
                }
                UIUtils.SetText(label_go, "Task_tip_rentTime");
            }
            UIUtils.SetText(label_gotime, TimeFormat(iTime2));
        }
        else
        {
            // When the rent runs out, the label is reset. An empty container is locked through
            // LockContainer, then Show redraws the slot.
            UIUtils.SetText(label_gotime, string.Empty);
            label_go.transform.localPosition = new Vector3(0, -63.5f, 0);
            if (curContainer.status == (long)(ulong)EContainerStatus.EContainerStatus_Empty)//锁
            {
                curContainer.LockContainer();
            }
            Show(curContainer);
        }
    }

    /// <summary>
    /// Whole days are folded into the hours. For example, 90061 s gives 1 day, 1 h, 1 m and 1 s,
    /// shown as "25:01:01".
    /// </summary>
    private string TimeFormat(int time)
    {
        var dt = new TimeSpan(0, 0, time);
        return string.Format("{0}:{1}:{2}", dt.Hours + 24 * dt.Days, dt.Minutes.ToString("00"), dt.Seconds.ToString("00"));
    }

    /// <summary>
    /// (打开) 下载中(downloading)
    /// </summary>
    private void OnShowCountDown()
    {
        UIUtils.SetActive(obj_open, true);
        tableData = TableInit.container[curContainer.iItemId];
        if (tableData != null)
        {
            UIUtils.SetSprite(icon_container, tableData.sIcon, false);
        }
        // 时间到，出现打开按钮
        if (curContainer.status <= NetTime.uNetTime)
        {
            bUpdate = false;
            UIUtils.SetText(label_open, "Task_tip_openContainer");
            UIUtils.SetSprite(icon_btnBg, "ui-jiangli-xiang01b", true);
            UIUtils.SetText(rich_unlock, string.Empty);
            UIUtils.SetActive(obj_time, false);
        }
        else
        {
            // In the guide, the open button also appears once curTime has gone below zero, even if
            // the server time has not reached the end.
            if (bGuideUpdate && curTime < 0)
            {
                bUpdate = false;
                UIUtils.SetText(label_open, "Task_tip_openContainer");
                UIUtils.SetSprite(icon_btnBg, "ui-jiangli-xiang01b", true);
                UIUtils.SetText(rich_unlock, string.Empty);
                UIUtils.SetActive(obj_time, false);
                return;
            }
            // Otherwise the countdown box is shown and bUpdate turns on, so UpdateOpenTime drives
            // the label.
            bUpdate = true;
            UIUtils.SetActive(obj_time, true);
            UIUtils.SetText(label_open, string.Empty);
            UIUtils.SetSprite(icon_btnBg, "ui-jiangli-xiang01d", true);
        }

    }
    /// <summary>
    /// (打开)准备状态(ready)
    /// </summary>
    /// 
    private void OnReady()
    {
        UIUtils.SetActive(obj_open, true);
        UIUtils.SetText(label_open, string.Empty);
        UIUtils.SetData(icon_btnBg, "ui-jiangli-xiang01c");
        tableData = TableInit.container[curContainer.iItemId];
        if (tableData != null)
        {
            // Shows status minus startTime as a duration. This text is set only when the
            // container's table row exists.
            UIUtils.SetText(label_time, "[ebd980]{0}[-]", Utils.ToTimeFormat2(curContainer.status - curContainer.startTime));
            UIUtils.SetSprite(icon_container, tableData.sIcon, false);
        }
        UIUtils.SetText(rich_unlock, "Task_tip_unLockContainer");
    }
    /// <summary>
    /// (上锁)空（empty）
    /// </summary>
    private void OnEmpty()
    {
        UIUtils.SetActive(obj_close, true);
        UIUtils.SetSprite(icon_lock, "ui-renwu-jia01", true);
        UIUtils.SetText(label_closeName, "Task_tip_containerPosition");
        // An unexpired rental enables Update so that UpdateLockTime counts it down with the
        // smaller rent font. Otherwise the larger "get container" prompt is shown and the timer
        // stays off.
        if (curContainer.iExistTime > NetTime.uNetTime)
        {
            bUpdate = true;
            label_go.fontSize = 18;
            UIUtils.SetText(label_go, "Task_tip_rentTime");
        }
        else
        {
            bUpdate = false;
            label_go.fontSize = 28;
            UIUtils.SetText(label_go, "Task_tip_getContainer");
        }
    }
    /// <summary>
    /// (上锁)上锁(lock)
    /// </summary>
    private void OnShowLock()
    {
        int iResetCost = 0;
        EEconomic_Type eecotype = EEconomic_Type.EconomicType_Diamond;
        // This local row from the position table hides the field of the same name. The first cost
        // entry gives the unlock currency and amount, and 0 diamonds is used when the row is
        // missing.
        Table_ContainerPosition tableData = TableInit.containerPosition[curContainer.tableData.iTableId];
        if (tableData != null)
        {
            iResetCost = tableData.listCost[0]._iItemNum;
            eecotype = (EEconomic_Type)tableData.listCost[0]._iItemId;
        }
        // Plain label text and time are cleared first, so the rich-text component on label_go
        // alone shows the cost icon and the unlock prompt.
        UIRichText lockLabel = UIUtils.GetCustomComponent<UIRichText>(label_go.gameObject);
        UIUtils.SetActive(obj_close, true);
        UIUtils.SetSprite(icon_lock, "ui-renwu-suo01", true);
        UIUtils.SetText(label_closeName, "Task_tip_containerPosition");
        UIUtils.SetText(label_gotime, string.Empty);
        label_go.text = string.Empty;
        label_go.fontSize = 28;
        lockLabel.text = string.Empty;
        lockLabel.text = GlobalUI.MoneyIconAndColor(eecotype, iResetCost) + " " + Language.ValueForKey("Task_tip_unLockPostion");
    }

    /// <summary>
    /// 整个Container显示状态的点击事件
    /// </summary>
    /// <param name="go"></param>
    private void OnItemClick(GameObject go)
    {
        if (curContainer == null) return;
        //下载状态点击
        if (curContainer.status > (long)EContainerStatus.EContainerStatus_Ready)
        {
            if (GuideStatic.IsGuiding())
            {
                // In the guide, the first container is claimed at once, whatever time is left.
                if (curContainer.iItemId.Equals(TableInit.ConstantData.GetIntConstantById(EConstant_ID.EConstant_FirstContainer)))
                {
                    uiTaskPanel.RegisterShowContainerPop(ShowContainerPop);
                    containerControl.OnRewardContainer(OnRewardFromWeb, curContainer.tableData.iTableId);
                    return;
                }
            }
            // ShowContainerPop is registered with the task panel before each reward request is
            // sent.
            if (curContainer.status <= NetTime.uNetTime)
            {
                uiTaskPanel.RegisterShowContainerPop(ShowContainerPop);
                //领取
                containerControl.OnRewardContainer(OnRewardFromWeb, curContainer.tableData.iTableId);
            }
            else//立刻开放
                OnOpenImmediate();
        }
        else if (curContainer.status == (long)EContainerStatus.EContainerStatus_Ready)//准备状态：开启倒计时
        {
            // Only while fewer crates count down than T_ContaineRcountDown allows.
            if (containerModel.CheckCanOpenCountDown())
            {
                // OnResponse handles the reply.
                containerControl.OnClickStartCountDown(OnResponse, curContainer.tableData.iTableId);
            }
        }
        else if (curContainer.status == (long)EContainerStatus.EContainerStatus_Locked || curContainer.iExistTime > 0 && curContainer.iExistTime <= NetTime.uNetTime)//上锁状态
        {
            // Locked slots and slots whose rent has expired both land here. A shortfall in the
            // first cost currency opens that currency's dialog. Otherwise a confirm dialog sends
            // the unlock request on OK, with the cost item id and amount appended to the content
            // key after '|' separators.
            Table_ContainerPosition tableData = TableInit.containerPosition[curContainer.tableData.iTableId];
            if (tableData == null) return;
            if (!playerModel.CheckMoney((EEconomic_Type)(tableData.listCost[0]._iItemId), tableData.listCost[0]._iItemNum))
            {
                UIPublicManager.OpenDialogOK((EEconomic_Type)(tableData.listCost[0]._iItemId));
                return;
            }
            UIPublicManager.OpenDialogOKAndCancel(delegate()
            {
                //解锁
                containerControl.OnUnlockContainer(OnResponse, curContainer.tableData.iTableId);
            }, null, EDialog2.Container, Language.ValueForKey("Task_tip_unlockPosition"), Language.ValueForKey("Task_tip_unlockPositionContent") + "|" + tableData.listCost[0]._iItemId + "|" + tableData.listCost[0]._iItemNum, false);
        }
        else if (curContainer.status == (long)EContainerStatus.EContainerStatus_Empty //空状态
            && GlobalUI.CheckIsFuncOpen(EFuncOpen.KuaiSuPVP))//快速挑战
        {
            // An empty slot opens the quick-challenge panel only when that function is open.
            Singleton<GUIManager>.Instance.ShowPanel<UIQuickPanel>();
        }
    }

    /// <summary>
    /// 立即开放，出现摆按钮，
    /// </summary>
    private void OnOpenImmediate()
    {
        //摆脱
        Action action_sell = () =>
        {
            // Sell request for this slot. OnResponse handles the reply.
            containerControl.OnSellContainer(OnResponse, curContainer.tableData.iTableId);
        };

        //立即开启
        Action action_open = () =>
        {
            // The price is recomputed when the choice is made. A container that is not counting
            // down uses its full duration. Otherwise the seconds left are used: for example, 200 s
            // with iBuyUnlockTime 60 gives ceil(3.33) = 4.
            if (curContainer.status == (long)EContainerStatus.EContainerStatus_Ready || !curContainer.GetIsCountingDown())
            {
                if (tableData != null)
                {
                    iCurDiamond = Mathf.CeilToInt((float)(curContainer.status - curContainer.startTime) / tableData.iBuyUnlockTime);
                }
            }
            else
            {
                int iTime = (int)(curContainer.status - NetTime.uNetTime);
                if (iTime > 0)
                {
                    if (tableData != null)
                    {
                        iCurDiamond = Mathf.CeilToInt((float)iTime / tableData.iBuyUnlockTime);
                    }
                }
                else
                {
                    iCurDiamond = 0;
                }
            }
            // A positive price needs enough diamonds and sends an open request. A price of zero
            // sends a free reward request instead.
            if (iCurDiamond > 0)
            {
                if (!playerModel.CheckMoney(EEconomic_Type.EconomicType_Diamond, (int)iCurDiamond))
                {
                    UIPublicManager.OpenDialogOK(EEconomic_Type.EconomicType_Diamond);
                    return;
                }
                uiTaskPanel.RegisterShowContainerPop(ShowContainerPop);
                containerControl.OnOpenContainer(OnRewardFromWeb, curContainer.tableData.iTableId);
            }
            else
            {
                uiTaskPanel.RegisterShowContainerPop(ShowContainerPop);
                //时间到，免费领取
                containerControl.OnRewardContainer(OnRewardFromWeb, curContainer.tableData.iTableId);
            }
        };

        //弹出选择摆脱还是立即领取
        Action<int, int, int> doSucceed = (index, count, v) =>
        {
            // UIBuyView reports the chosen button as index: 0 opens and 1 sells. Any other index
            // does nothing.
            if (index == 0)
            {
                action_open();
            }
            else if (index == 1)
            {
                action_sell();
            }
        };

        Singleton<GUIManager>.Instance.ShowPanel<UIBuyView>(curContainer, EShowBtn_Type.Btn_Type_Container, 0, doSucceed);

    }

    /// <summary>
    /// 返回点击信息
    /// </summary>
    /// <param name="response"></param>
    private void OnResponse(ResponseBase response)
    {
        // Any error other than SynDataSame shows the error code's name in a dialog and stops.
        if (response.errorCode != EErrorCode.ErrorCode_Success && response.errorCode != EErrorCode.SynDataSame)
        {
            UIPublicManager.OpenDialogOK(response.errorCode.ToString());
            return;
        }
        //数据同步失败 需要强制服务器数据同步【这里不同状态强制同步只会影响一个位置】
        if (response.errorCode == EErrorCode.SynDataSame)
        {
            UITaskPanel taskpanel = Singleton<GUIManager>.Instance.GetPanel<UITaskPanel>();
            if (taskpanel)
            {
                taskpanel.Refresh();
            }
            return;
        }
        UITaskPanel logicUITask = Singleton<GUIManager>.Instance.GetPanel<UITaskPanel>();
        //加速成功需要刷新界面
        if (logicUITask != null && logicUITask.IsInitDont)
        {
            logicUITask.Refresh();
        }
        // In the guide, the local countdown restarts at iUnlockTime + 1. For example, iUnlockTime
        // 5 gives curTime 6, and the ticks then show 5, 4, and so on.
        if (bGuideUpdate)
        {
            tableData = TableInit.container[curContainer.iItemId];
            curTime = tableData.iUnlockTime + 1;
        }
        GuideStatic.CallBackAfterSave();
        GuideStatic.checkOpenGuide();
    }

    /// <summary>
    /// 正常操作返回结果--点击开启后
    /// </summary>
    /// <param name="response"></param>
    private void OnRewardFromWeb(ResponseBase response)
    {
        if (response.errorCode != EErrorCode.ErrorCode_Success && response.errorCode != EErrorCode.SynDataSame)
        {
            UIPublicManager.OpenDialogOK(response.errorCode.ToString());
            return;
        }
        //数据同步失败 需要强制服务器数据同步【这里不同状态强制同步只会影响一个位置】
        if (response.errorCode == EErrorCode.SynDataSame)
        {
            UITaskPanel taskpanel = Singleton<GUIManager>.Instance.GetPanel<UITaskPanel>();
            if (taskpanel)
            {
                taskpanel.Refresh();
            }
            return;
        }
        // A successful claim or open marks the slot empty locally and redraws it without waiting
        // for a panel refresh.
        curContainer.SetEmpty();
        Show(curContainer);
        //设置获取奖励后的红点
        ModelManager.GetModel<TaskManagerModel>().CheckFuncNews();
        GuideStatic.CallBackAfterSave();
    }

    /// <summary>
    /// 打开后弹出的动画
    /// </summary>
    /// <param name="proto"></param>
    private void ShowContainerPop(ChouJiangProto proto)
    {
        if (proto == null)
        {
            return;
        }
        // The pop-up colour comes from the field tableData, so it reflects the last row looked up.
        // Silver maps to green, gold to blue and purple to yellow, and any other type stays blue.
        UIContainerPop.ContainerType t = UIContainerPop.ContainerType.Blue;
        switch (tableData.iContainerType)
        {
            //Container类型:银、金、紫
            case (int)EContainer_Type.ECT_Silver:
                t = UIContainerPop.ContainerType.Green;
                break;
            case (int)EContainer_Type.ECT_Gold:
                t = UIContainerPop.ContainerType.Blue;
                break;
            case (int)EContainer_Type.ECT_Purple:
                t = UIContainerPop.ContainerType.Yellow;
                break;
        }
        Singleton<GUIManager>.Instance.ShowPanel<UIContainerPop>(tableData.sName, proto.listItem, t);
    }

    /// <summary>
    /// 档次奖励查看
    /// </summary>
    private void ShowWharfInfo(GameObject go)
    {
        // The info panel opens only after a container row has been loaded by an open, ready or
        // guide path.
        if (tableData != null)
        {
            Singleton<GUIManager>.Instance.ShowPanel<UIWharfInfo>(tableData);
        }
    }
    #endregion
}
