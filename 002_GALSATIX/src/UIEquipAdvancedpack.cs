/*
 * Drives the equipment advancement pane. It shows two required materials, four selectable boost
 * tabs, the success chance and the cost, and it enables the advance button only when materials,
 * gold and diamonds all suffice. OnInit binds the child widgets and fills the static tab text.
 * Show and Refresh then run onShow or initAdvanced, which look up the advancement table for the
 * current equipment, refresh the material slots, compute the chance and finally set the button.
 * The fields _bCanAdvancedMater, _sWarnMsg and _code hold the shared result: initAdvanced resets
 * the flag to true, and each later check can only clear it and record why.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIEquipAdvancedpack : ComponentBase
{
    #region 成员


    // 材料数组
    private stUIItemMaterial[] arrMaterials;

    // 道具数组
    private stAdvanceItem[] arrAdvItem;

    // 进阶按钮
    public UIButton btn_advaned;

    // 进阶按钮上的钱
    private UIRichText rich_money;

    // 进阶比率
    private UILabel label_ratio;

    // 传入的装备
    private EquipItem equipItem;

    // 对应装备类型的进阶数据
    private Table_ItemAdvancedData advancedData;

    private PlayerAttriModel playerModel;
    /// <summary>
    /// Besides owning this pane, the strengthen panel supplies the talent bonus that
    /// calAdvancedRatio adds to the success chance.
    /// </summary>
    private UIEquipStrengthenPanel equipPanel;
    #endregion

    public UIEquipAdvancedpack(Transform tranf, UIEquipStrengthenPanel panel)
        :base(tranf)
    {
        equipPanel = panel;
    }

    protected override void OnInit()
    {
        playerModel = ModelManager.GetModel<PlayerAttriModel>();

        arrMaterials = new stUIItemMaterial[2];
        for (int i = 0; i < 2; i++)
        {
            arrMaterials[i] = new stUIItemMaterial(UIUtils.FindComponentByChild<Transform>(transform, "leftBottom/frame/item/item_" + i));
        }

        // Tab i is bound to GlobalParams.AdvancedItemId[i]. Every toggle reports to the same
        // onSelect, which tells the tabs apart by object name.
        arrAdvItem = new stAdvanceItem[4];
        for (int i = 0; i < 4; i++)
        {
            arrAdvItem[i] = new stAdvanceItem();
            arrAdvItem[i].toggle = UIUtils.FindComponentByChild<UIToggle>(transform, "rightBottom/frame/Tab/Tab_" + i);
            arrAdvItem[i].label_name = UIUtils.FindComponentByChild<UILabel>(transform, "rightBottom/frame/Tab/Tab_" + i + "/content/label_num");
            arrAdvItem[i].label_ratio = UIUtils.FindComponentByChild<UILabel>(transform, "rightBottom/frame/Tab/Tab_" + i + "/content/label_ratio");
            arrAdvItem[i].label_des = UIUtils.FindComponentByChild<UIRichText>(transform, "rightBottom/frame/Tab/Tab_" + i + "/content/label_money");
            arrAdvItem[i].toggle.onChange.Add(new EventDelegate(onSelect));
        }
        btn_advaned = UIUtils.FindComponentByChild<UIButton>(transform, "rightBottom/frame/Btn_advance");
        rich_money = UIUtils.FindComponentByChild<UIRichText>(transform, "rightBottom/frame/Btn_advance/label_money");
        label_ratio = UIUtils.FindComponentByChild<UILabel>(transform, "rightBottom/frame/curPercent/label_percent");
        // Tab text depends only on table data, so it is filled once here rather than on every
        // show.
        initAdvancedItem();

        // The pane starts hidden; onShow activates it through SetState.
        gameObject.SetActive(false);
    }

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();

        if(arrMaterials != null)
        {
            for(int i =0; i< arrMaterials.Length; i++)
            {
                arrMaterials[i].ClearDataComponent();
            }
            arrMaterials = null;
        }
        if(arrAdvItem != null)
        {
            for(int i = 0; i < arrAdvItem.Length; i++)
            {
                arrAdvItem[i] = null;
            }
            arrAdvItem = null;
        }
        btn_advaned = null;
        rich_money = null;

        equipItem = null;
        advancedData = null;

        equipPanel = null;
    }

    #region 显示
    /// <summary>
    /// These are public results of the last rebuild: _sWarnMsg is the warning key stored by
    /// setWarnMsg, and _code is the last money shortfall found.
    /// </summary>
    public string _sWarnMsg;
    public EErrorCode _code;
    /// <summary>
    /// Loads the item and plays open tween group 8. OnOpenAnimFinish runs when that tween ends.
    /// </summary>
    public void Show( EquipItem equip)
    {
        _sWarnMsg = string.Empty;
        equipItem = equip;
        onShow();
        UIPlayTween playTween = UIUtils.GetCustomComponent<UIPlayTween>(gameObject);
        playTween.AddFinish(OnOpenAnimFinish);
        playTween.Play(8, true);
    }

    /// <summary>
    /// Works like the one-argument Show, but also resets _code to success and, 0.31 seconds later,
    /// tells the bottom pack to hide with its own tween.
    /// </summary>
    public void Show(EquipItem equip, UIStrengthenBottomPack pack)
    {
        _sWarnMsg = string.Empty;
        _code = EErrorCode.ErrorCode_Success;
        equipItem = equip;
        onShow();
        UIPlayTween playTween = UIUtils.GetCustomComponent<UIPlayTween>(gameObject);
        playTween.AddFinish(OnOpenAnimFinish);
        playTween.Play(8, true);
        vp_Timer.In(0.31f, delegate
        {
            pack.hideAndTween();
        });
    }


    /// <summary>
    /// Index of the selected tab, set by onShow from the item's stored boost id and by onSelect. If
    /// no id matches in onShow, it keeps its previous value.
    /// </summary>
    public int _index;
    public stAdvanceItem GetAdvancedItem()
    {
        return arrAdvItem[_index];
    }

    // 播放动画结束
    protected void OnOpenAnimFinish()
    {
        GuideStatic.checkOpenGuide();
        TweenUtils.End(transform, 8, false);
        // Material effects stay hidden from onShow until the opening tween has ended.
        for (int i = 0; i < arrMaterials.Length; i++)
        {
            arrMaterials[i].ShowEffect();
        }
        Singleton<GUIManager>.Instance.SetCurViewCollider(true);
    }


    // 关闭UITween
    public void CloseUITween()
    {
        foreach (stUIItemMaterial mat in arrMaterials)
        {
            mat.CloseEffect();
        }
        // Plays close tween group 9; the pane deactivates itself only when that tween finishes.
        UIPlayTween playTween = UIUtils.GetCustomComponent<UIPlayTween>(gameObject);
        playTween.AddFinish(() =>
        {
            this.SetState(false);

        });
        playTween.Play(9, true);
    }

    public override void Refresh()
    {
        base.Refresh();

        // 刷新装备
        equipItem = ModelManager.GetModel<GameBagManagerModel>().GetItemByUniqueID(equipItem.UniqueID) as EquipItem;
        // For an item at top level, the materials, chance and button are not rebuilt.
        if (!equipItem.IsTopLevel)
        {
            initAdvanced();
        }
    }

    private void onShow()
    {
        SetState(true);

        // All child tweeners are disabled first; Show starts the open tween after onShow returns.
        UITweener[] tweens = transform.GetComponentsInChildren<UITweener>();
        if (tweens != null)
        {
            foreach (UITweener one in tweens)
            {
                one.enabled = false;
            }
        }
        _sWarnMsg = null;
        // Selects the tab whose boost id equals the item's stored _iAdvancedUseItemId. Turning a
        // toggle on raises its onChange, which runs onSelect and rebuilds the display once more
        // before the initAdvanced call below.
        for (int i = 0, count = arrAdvItem.Length; i < count; i++)
        {
            if (equipItem._iAdvancedUseItemId == GlobalParams.AdvancedItemId[i])
            {
                _index = i;
                // 这里要保证不重复 调tween
                if (!arrAdvItem[i].toggle.value)
                {
                    arrAdvItem[i].toggle.value = true;
                }
                break;
            }
        }

        initAdvanced();

        for (int i = 0; i < arrMaterials.Length; i++)
        {
            arrMaterials[i].HideEffect();
        }
    }

    // 按钮勾选
    private void onSelect()
    {
        // A toggle group also reports the tab being turned off, so only the newly selected tab is
        // handled.
        if (!UIToggle.current.value)
        {
            return;
        }

        // Tab_i maps to AdvancedItemId[i]. Any other name leaves _index and the item unchanged,
        // but the display is still rebuilt below.
        switch (UIToggle.current.name)
        {
            case "Tab_0":
                _index = 0;
                equipItem._iAdvancedUseItemId = GlobalParams.AdvancedItemId[0];
                break;

            case "Tab_1":
                _index = 1;
                equipItem._iAdvancedUseItemId = GlobalParams.AdvancedItemId[1];
                break;

            case "Tab_2":
                _index = 2;
                equipItem._iAdvancedUseItemId = GlobalParams.AdvancedItemId[2];
                break;

            case "Tab_3":
                _index = 3;
                equipItem._iAdvancedUseItemId = GlobalParams.AdvancedItemId[3];
                break;
        }

        // The chosen boost id is written onto the item before UpateExtraData and the rebuild, so
        // the chance reflects the new choice.
        equipItem.UpateExtraData();

        initAdvanced();
    }

    // 初始化进阶材料
    private void initAdvanced()
    {
        // 获取进阶数据   
        advancedData = TableInit.ItemAdvancedInfo[equipItem.GetItemTableId()];

        // The flag is reset before the checks. setWarnMsg, calAdvancedRatio and UpdateBtnAdvanced
        // can each only turn it off, so the button is enabled only when all of them pass.
        _bCanAdvancedMater = true;
        // 初始化材料
        List<stItemInfo> listInfo = advancedData._listNeedInfo;
        // Each needed material gets one slot, so the list must fit the two slots created in
        // OnInit. A slot that reports a shortage disables the button through setWarnMsg.
        for (int i = 0, count = listInfo.Count; i < count; i++)
        {
            if (!arrMaterials[i].Show(listInfo[i]))
            {
                // 材料不足
                setWarnMsg("WarnText_AdMaterialsNotEnough");
            }
        }

        // 计算概率
        calAdvancedRatio();

        // This must run after calAdvancedRatio, because the diamond check there also clears
        // _bCanAdvancedMater and the button reads the flag here.
        UpdateBtnAdvanced();

    }

    // 更新了进阶按钮
    private void UpdateBtnAdvanced()
    {       
        // Checks the advancement's own fee. When both fees fall short, _code ends as the gold
        // error, since this check runs last.
        if (!playerModel.CheckMoney(advancedData._eMoneyType, advancedData._iMoneyNum))
        {
            _code = EErrorCode.ErrorCode_GoldNotEnough;
            _bCanAdvancedMater = false;
        }
        btn_advaned.defaultColor = Color.white;
        btn_advaned.isEnabled = _bCanAdvancedMater;
    }

    // 计算成功率
    private void calAdvancedRatio()
    {
        float ratio = 0f;
        int price = 0;
        // With boost id 0, the boost adds no chance and has no diamond price.
        if (equipItem._iAdvancedUseItemId != 0)
        {
            // 计算道具加成概率
            CGoodsData good = TableInit.GoodsInfo[equipItem._iAdvancedUseItemId];
            ItemBaseData item = TableInit.ItemsInfo[good._iItemId];
            ratio = item._ExtraValue;
            price = good._iPrice;
        }

        // 道具+材料+天赋
        ratio = (ratio + advancedData._iRate) / 10000f + equipPanel.GetAdvancdRatio();

        ratio = Mathf.Clamp01(ratio);

        UIUtils.SetData(rich_money, GlobalUI.MoneyIconAndColor(advancedData._eMoneyType, advancedData._iMoneyNum, true));
        // The chance is shown as a whole percent, so 0.255 is displayed as 26.
        UIUtils.SetData(label_ratio, SetRatioColor(Mathf.RoundToInt(ratio * 100)));

        // 钻石不足时
        if (!playerModel.CheckMoney(EEconomic_Type.EconomicType_Diamond, price))
        {

            _code = EErrorCode.ErrorCode_DiamondNotEnough;
            _bCanAdvancedMater = false;
        }
    }

    // 初始化进阶道具的成功率 数量 图标
    private void initAdvancedItem()
    {
        // Tab 0 is filled from fixed language keys only. Tabs 1 to 3 read the goods and item
        // tables through AdvancedItemId.
        stAdvanceItem item = null;
        float ratio = 0f;
        arrAdvItem[0].label_ratio.text = "+0%";
        UIUtils.SetData(arrAdvItem[0].label_des, "EquipStrength_tip_02", true);
        UIUtils.SetData(arrAdvItem[0].label_name, "EquipStrength_tip_successPercent", true);

        for(int i =1,count = arrAdvItem.Length; i < count; i++)
        {
            item = arrAdvItem[i];
            CGoodsData good = TableInit.GoodsInfo[GlobalParams.AdvancedItemId[i]];
            ItemBaseData goods = TableInit.ItemsInfo[good._iItemId];
            UIUtils.SetText(item.label_name, Language.ValueForKey("EquipStrength_tip_successPercent"));

            // 做成功率处理
            if (goods._eExtraType == EExtraType.Ratio)
            {
                ratio = goods._ExtraValue / 10000f;
            }
            else
            {
                ratio = 0;
            }
            ratio = Mathf.Clamp01(ratio);

            item.label_ratio.text = Language.ValueForKey("EquipStrength_tip_addPercent", Mathf.RoundToInt(ratio * 100));


            // 做钱的处理
            item.label_des.text = GlobalUI.MoneyIconAndColor(good._eMoneyType, good._iPrice, true);
        }
    }

    // 设置成功显示的比率颜色
    private string SetRatioColor(int ratio)
    {
        string sRatio = string.Empty;
        // Three bands apply: above 70, 31 to 70, and 30 or below, each with its own color markup.
        // For example, 70 falls into the middle band.
        if (ratio > 70)
        {
            sRatio = Language.ValueForKey("[d9ff41]{0}%[-]", ratio);
        }
        else if (ratio > 30)
        {
            sRatio = Language.ValueForKey("[ffb422]{0}%[-]", ratio);
        }
        else
        {
            sRatio = Language.ValueForKey("[ff5858]{0}%[-]", ratio);
        }
        return sRatio;
    }

    #endregion

    #region 变量

    public bool _bCanAdvancedMater;


    #endregion

    /// <summary>
    /// A null or empty key is ignored. Otherwise the button is disabled, and a later key replaces
    /// any earlier one.
    /// </summary>
    private void setWarnMsg(string msg)
    {
        if (!string.IsNullOrEmpty(msg))
        {
            _bCanAdvancedMater = false;
            _sWarnMsg = msg;
        }
    }
}

#region 下面的item

// 进阶道具的ITEM
public class stAdvanceItem
{
    // 勾选
    public UIToggle toggle;

    //名称
    public UILabel label_name;

    // 增益率
    public UILabel label_ratio;

    // 进阶花费的钱
    public UIRichText label_des;

    public stAdvanceItem()
    {

    }

    public void ClearComponent()
    {
        toggle = null;
        label_name = null;
        label_ratio = null;
        label_des = null;
    }
}
#endregion
