/*
 * Shows the recharge screen. A header gives the player's VIP level, progress toward the next level
 * and the amount still needed, above a scrolling list of recharge offers. The list recycles six
 * row objects through a wrap content, mapping each row to a recharge table entry as it scrolls
 * into view. Tapping an offer checks the pay switch constant and asks PlayerAttriControl for a
 * purchase order. While the screen is shown, month-card and diamond purchase events refresh the
 * matching row and the header; OnDisable unregisters them.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class UIPayFrame : UIPanelBase
{
    UISlider _slider_exp;
    UILabel _label_exp;
    UIRichText _label_diamond_num;
    UIScrollText _text_title;
    /// <summary>
    /// Six pooled row wrappers, indexed by the wrap content's wrapIndex.
    /// </summary>
    List<UIVipItem> _list_vipGroup;
    UIWrapContent _uiWrap;
    UIScrollView _scroll_view;
    UIPanel _panel;
    GameObject _obj_prefab;
    UILabel _label_VIP;
    Transform topTranf;

    PlayerAttriModel _model;
    PlayerAttriControl _control;
    int CurrentVipLevel;
    /// <summary>
    /// Recharge table ids in display order, reloaded on every show; a row's real index points into
    /// this list.
    /// </summary>
    List<int> listId;


    private UISprite _icon_reddot;

    public UIPayFrame()
    {

    }
    /// <summary>
    /// The row pool and its init callback are built once here, so the wrap content is ready before
    /// OnShow sets its range.
    /// </summary>
    protected override void CreateComponent()
    {
        base.CreateComponent();

        eColliderMode = UIWindowColliderMode.WithBg;
        _topPack.SetModeName("InterfaceName_Main_TopUp");
        topTranf = UIUtils.FindComponentByChild<Transform>(mTransform, "top_2"); 
        _slider_exp = UIUtils.FindComponentByChild<UISlider>(mTransform, "top_2/center/Bar");
        _label_exp = UIUtils.FindComponentByChild<UILabel>(mTransform, "top_2/center/Bar/label");
        _text_title = UIUtils.FindComponentByChild<UIScrollText>(mTransform, "top_2/center/Btn_recharge/text_vip"); 
        _icon_reddot = UIUtils.FindComponentByChild<UISprite>(mTransform,"top_2/center/Btn_recharge/icon_reddot");
        _label_diamond_num = UIUtils.FindComponentByChild<UIRichText>(mTransform, "top_2/center/label_diamond_num");
        _scroll_view = UIUtils.FindComponentByChild<UIScrollView>(mTransform, "background/scroll_view");
        _uiWrap = UIUtils.FindComponentByChild<UIWrapContent>(mTransform, "background/scroll_view/uiwrap");
        _panel = UIUtils.FindComponentByChild<UIPanel>(mTransform, "background/scroll_view");
        _obj_prefab = UIUtils.FindGameObectByChild(mTransform, "background/item");

        _label_VIP = UIUtils.FindComponentByChild<UILabel>(mTransform, "top_2/center/icon_vip/Label");

        _model = ModelManager.GetModel<PlayerAttriModel>();
        _control = ControlManager.GetControl<PlayerAttriControl>();
        addItem();



    }
    /// <summary>
    /// Reloads the offer ids, sets the wrap range to 0..Count-1 and snaps the list back to its
    /// start, then fills the header. Both events are registered on each show and removed in
    /// OnDisable.
    /// </summary>
    protected override void OnShow(params object[] args)
    {
        base.OnShow(args);
        listId = TableInit.Recharge.GetAll();
        if (listId == null || listId.Count < 0)
        {

            return;
        }
        _uiWrap.minIndex = 0;
        // With 8 offers the wrap allows real indices 0 to 7.
        _uiWrap.maxIndex = listId.Count - 1;
        _scroll_view.ResetPosition();
        _uiWrap.SortAlphabetically();
        // Keeps the current vertical offset but moves the list back to x = 0.
        _scroll_view.transform.localPosition = new Vector3(0, _scroll_view.transform.localPosition.y, 0);
        SetScrollText();
        this.Refresh();
        EventManager.RegisterEvent(eEventDefine.EventType_MonthCard , this);
        EventManager.RegisterEvent(eEventDefine.EventType_BuyDiamond , this);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        EventManager.UnRegisterEvent(eEventDefine.EventType_MonthCard, this);
        EventManager.UnRegisterEvent(eEventDefine.EventType_BuyDiamond , this);
    }



    protected override void OnClicked(GameObject go)
    {
        base.OnClicked(go);
        switch (go.name)//按钮名字
        {
            case "Btn_recharge":
                Singleton<GUIManager>.Instance.ShowPanel<UIVIPFrame>();
                break;
        }
    }

    /// <summary>
    /// Both events carry a TaskItemParam whose iAddParam is a recharge table id. The pooled row
    /// currently showing that id refreshes its diamond bag, and the header is redrawn for the new
    /// recharge total. Other parameter types and unknown ids are ignored.
    /// </summary>
    public override void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param)
    {
        base.ProcessEvent(evt, param);
        if (evt == eEventDefine.EventType_MonthCard || evt == eEventDefine.EventType_BuyDiamond)
        {
            TaskItemParam buyModel = param as TaskItemParam;
            if (buyModel == null)
            {
                return;
            }
            Table_RechargeData data = TableInit.Recharge[buyModel.iAddParam];
            if (data == null)
            {
                return;
            }

            for (int i = 0; i < _list_vipGroup.Count; ++i)
            {
                if (_list_vipGroup[i].data.mTableID == data.mTableID)
                {
                    _list_vipGroup[i].RefreshDiamondBag();
                }
            }
            this.Refresh();
        }
    }

    /// <summary>
    /// Progress is the recharge total over the next level's iDiamond threshold: 30 recharged
    /// against a next threshold of 100 gives slider 0.3, label 30/100 and 70.00 still needed. At
    /// the top level the bar is full, the label uses the current level's threshold and the hint is
    /// cleared.
    /// </summary>
    private void Refresh()
    {
        ///Vip 数据显示  
        CurrentVipLevel = _playerModel.m_baseInfo._vipLevel;
        _label_VIP.text = Language.ValueForKey("[f5cc70]{0}[-]", CurrentVipLevel);

        float rechargeNum = _model.GetRechargeNum();
        int maxVipLevel = TableInit.VIP.GetVipMaxLevel;
        float maxVipDiamont = TableInit.VIP[maxVipLevel].iDiamond;
        float curVipDiamont = TableInit.VIP[CurrentVipLevel].iDiamond;
        if (CurrentVipLevel == maxVipLevel)
        {
            _slider_exp.value = 1;
            _label_exp.text = string.Format("{0}/{1}", rechargeNum, curVipDiamont);
            _label_diamond_num.text = string.Empty;
        }
        else
        {
            float diamont = TableInit.VIP[CurrentVipLevel + 1].iDiamond;
            _label_exp.text = string.Format("{0}/{1}", rechargeNum, diamont);
            _slider_exp.value = rechargeNum / diamont;
            _label_diamond_num.text = Language.ValueForKey("VIP_tip_moreConsume",
                GlobalUI.MoneyIconAndColor(EEconomic_Type.EconomicType_RMB, (diamont - rechargeNum).ToString("F2")),
                Language.ValueForKey("VIP_tip_VipLevel", CurrentVipLevel + 1));

        }
        GlobalUI.CheckFuncNewsState(EFuncOpen.VIP, _icon_reddot);
    }

    /// <summary>
    /// Called by the wrap content as rows scroll. realIndex can be negative, so its absolute value
    /// selects the offer, and wrapIndex picks one of the six pooled rows. For example, realIndex -3
    /// shows listId[3], while an index past the list or a missing table row hides the row.
    /// </summary>
    void OnInitItem(GameObject go, int wrapIndex, int realIndex)
    {
        int rIdx = Mathf.Abs(realIndex);
        if (rIdx >= listId.Count)
        {
            UIUtils.SetActive(go, false);
           
            return;
        }
        else
        {
            Table_RechargeData data = TableInit.Recharge[listId[rIdx]];
            if (data == null)
            {
                UIUtils.SetActive(go, false);
                return;
            }

            UIUtils.SetActive(go, true);
            _list_vipGroup[wrapIndex].Show(data, OnSelect, _panel);
        }
    }
    private void initAdapter(int iwidth)
    {
        float height = Screen.height / GlobalUI.CustomScreen.y;
        float fwidth = Screen.width / (GlobalUI.CustomScreen.x * height);
        int myWidth = (int)(fwidth * GlobalUI.CustomScreen.x);

        float dgt = ((float)myWidth) / 2f - iwidth;

        _panel.baseClipRegion = new Vector4(_panel.baseClipRegion.x, _panel.baseClipRegion.y, myWidth, _panel.baseClipRegion.w);
        _uiWrap.transform.localPosition = new Vector3(-dgt, _uiWrap.transform.localPosition.y, _uiWrap.transform.localPosition.z);

    }
    /// <summary>
    /// Hides the template prefab and wraps the children item_00 to item_05. Each must exist,
    /// because go.transform is read without a check.
    /// </summary>
    private void addItem()
    {
        _obj_prefab.SetActive(false);

        GameObject go = null;
        _list_vipGroup = new List<UIVipItem>();
        for (int i = 0; i < 6; ++i)
        {
            go = UIUtils.FindGameObectByChild(this.transform, "background/scroll_view/uiwrap/item_0" + i.ToString());
            _list_vipGroup.Add(new UIVipItem(go.transform));
        }
        _uiWrap.onInitializeItem = OnInitItem;


    }
    /// <summary>
    /// Sets the title's depth two above the scroll panel's before giving it its localized text.
    /// </summary>
    private void SetScrollText()
    {
        _text_title.SetDepth(_panel.depth + 2);
        _text_title.text = Language.ValueForKey("PayFrame_tip_vipPre");
    }

    private void OnSelect(Table_RechargeData data)
    {
        // A Pay_OnOff constant of 0 blocks every purchase with a warning, before data is even
        // checked.
        int switch_OnOff = TableInit.ConstantData.GetIntConstantById(EConstant_ID.Pay_OnOff);
        if (switch_OnOff == 0)
        {
            //Pay_OnOff  官方充值开关 0:关闭 1：开启
            UIPublicManager.OpenDialogWarnText(Language.ValueForKey("UILockedTip01"));
            return;
        }
        if (data == null)
        {
            return;
        }
        CAppLogPrint.InfoFormat("--------------------------------> 请求购买商品:{0}", data.mTableID.ToString());
        // The id is held in an anti-cheat ObscuredString before being logged as a pay event.
        ObscuredString _idString = data.mTableID.ToString();
        Singleton<JingfenMgr>.Instance.LogJingFen4Para1(EJingfenType.Pay,_idString);
        if (_control != null)
        {
            // Requests an order id for the selected recharge row; nothing here waits for the
            // result.
            _control.SendGetBuyOrderId(data, 0);
        }
        else
        {
            CAppLogPrint.ErrorFormat("UIPayFrame:: PlayerAttriControl is  null..");
        }
    }
}
