/*
 * Shows and re-rolls ("baptizes") the main attribute and the secondary attributes of one facade
 * slot of a car. OnShow reads the slot's saved values, draws them, prices the next roll and loads
 * them into the slot machine. A baptize click sends a MakeGameItem request, and its reply (iType
 * 1) spins the slot machine. When the spin ends, onAnimCall draws the rolled values against the
 * saved ones and allows saving. A save click sends MakeGameItemConfirm, and its reply (iType 2)
 * makes the rolled values the new saved baseline. oldMainAttr/oldSecondList hold the saved values,
 * mainAttr/listSecond hold the comparison baseline during a pending roll, and sParam holds that
 * roll.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIAppearCarBaptize : UIPopBase
{
    /// <summary>
    /// 主属性的属于效果
    /// </summary>
    UIScrollText _rich_main_attr;
    /// <summary>
    /// 品级属性效果
    /// </summary>
    UIScrollText _rich_maxSpeed;
    /// <summary>
    /// 副属性文本
    /// </summary>
    UIScrollText _rich_second_attr;
    /// <summary>
    /// 保存按钮提示label
    /// </summary>
    UILabel _label_btn_save;
    /// <summary>
    /// 调试按钮文本
    /// </summary>
    UILabel _label_btn_baptize;
    /// <summary>
    /// 洗练消耗
    /// </summary>
    UIRichText _label_btn_money;
    /// <summary>
    /// 加成
    /// </summary>
    UILabel _label_main_add;
    /// <summary>
    /// 主属性图片
    /// </summary>
    UISprite _icon_main_attr;
    /// <summary>
    /// 部位图片
    /// </summary>
    UISprite _icon_equipSlot;
    /// <summary>
    /// 天光
    /// </summary>
    UITexture _texture_light;
    /// <summary>
    /// 保存按钮
    /// </summary>
    GameObject _obj_btn_save;
    /// <summary>
    /// 车身的六个属性
    /// </summary>
    List<SecondAttrUI> _listCarAttr;

    /// <summary>
    /// Enabled or disabled by calXILianCost, depending on whether the player's gold covers the
    /// current roll cost.
    /// </summary>
    UIButton _btn_Baptize;

    /// <summary>
    /// Widgets of one row in the right-hand list. Row 0 shows the main attribute and rows 1 to 3
    /// the secondary ones; initSecondAttr fills only indexes 0 to 3, so rows 4 and 5 stay hidden
    /// after hideCarAttr.
    /// </summary>
    public class SecondAttrUI
    {
        public GameObject root;
        public UISprite icon_attr;
        public UIScrollText rich_desc;
        public UILabel label_value;
        public UILabel label_add_value;
        public UISprite icon_tag;

        /// <summary>
        /// Drops every widget reference so the row holds no scene objects once ClearUIData has run.
        /// </summary>
        public void ClearComponent()
        {
            root = null;
            icon_tag = null;
            icon_attr = null;
            rich_desc = null;
            label_value = null;
            label_add_value = null;
        }
    }

    /// <summary>
    /// Slot machine result labels; each shows one rolled secondary value as a percentage and is
    /// blanked before a spin.
    /// </summary>
    List<UILabel> _listLabel;
    /// <summary>
    /// 副属性老虎机
    /// </summary>
    SlotMachine _slotMachine;

    /// <summary>
    /// Car and slot being edited, both taken from OnShow's arguments and used by every request and
    /// cost lookup.
    /// </summary>
    CarItem _curCarItem;
    EEquipFacade_Slot _eFacade_Slot;

    /// <summary>
    /// 主属性原始属性
    /// </summary>
    CarAttriInfo mainAttr;
    /// <summary>
    /// 副属性原始属性
    /// </summary>
    List<CarSecondProperty> listSecond;
    /// <summary>
    /// 主属性老的属性
    /// </summary>
    CarAttriInfo oldMainAttr;
    /// <summary>
    /// 副属性老的属性
    /// </summary>
    List<CarSecondProperty> oldSecondList;

    /// <summary>
    /// Cost row chosen by calXILianCost and read by onClick_Baptize, so calXILianCost must run
    /// before a baptize click can work (OnShow does this).
    /// </summary>
    TableXiLian xiLian;

    PlayerAttriModel playerModel;

    /// <summary>
    /// Looks every widget up by its path in the prefab hierarchy; a renamed or moved node makes the
    /// lookup return nothing.
    /// </summary>
    protected override void CreateComponent()
    {
        base.CreateComponent();
        playerModel = ModelManager.GetModel<PlayerAttriModel>();

        _listLabel = new List<UILabel>();
        _listCarAttr = new List<SecondAttrUI>();
        _rich_main_attr = UIUtils.FindComponentByChild<UIScrollText>(mTransform, "adapter/frame/left/title_bg/text_title");
        _rich_maxSpeed = UIUtils.FindComponentByChild<UIScrollText>(mTransform, "adapter/frame/left/mainAttr/text_des");
        _label_main_add = UIUtils.FindComponentByChild<UILabel>(mTransform, "adapter/frame/left/mainAttr/label_add");
        _rich_second_attr = UIUtils.FindComponentByChild<UIScrollText>(mTransform, "adapter/frame/left/center_bg/text_title2");
        _label_btn_save = UIUtils.FindComponentByChild<UILabel>(mTransform, "adapter/frame/bottom/Btn_save/label");
        _label_btn_baptize = UIUtils.FindComponentByChild<UILabel>(mTransform, "adapter/frame/bottom/Btn_baptize/label_text");
        _label_btn_money = UIUtils.FindComponentByChild<UIRichText>(mTransform, "adapter/frame/bottom/Btn_baptize/label_money");
        _btn_Baptize = UIUtils.FindComponentByChild<UIButton>(mTransform, "adapter/frame/bottom/Btn_baptize");
        _slotMachine = UIUtils.FindComponentByChild<SlotMachine>(mTransform, "adapter/frame/left/secondAttr/panel/SlotMachine");
        _icon_main_attr = UIUtils.FindComponentByChild<UISprite>(mTransform, "adapter/frame/left/mainAttr/icon");
        _icon_equipSlot = UIUtils.FindComponentByChild<UISprite>(mTransform, "adapter/frame/left/title_bg/icon");
        _texture_light = UIUtils.FindComponentByChild<UITexture>(mTransform, "adapter/frame/right/texture_bg");

        _obj_btn_save = UIUtils.FindGameObectByChild(mTransform, "adapter/frame/bottom/Btn_save");

        // Six rows item_0 to item_5 are collected in order, so a list index equals the row number
        // used by initItemAttr.
        for (int i = 0; i < 6; i++)
        {
            SecondAttrUI ui = new SecondAttrUI();
            ui.root = UIUtils.FindGameObectByChild(mTransform, "adapter/frame/right/item_" + i);
            ui.icon_attr = UIUtils.FindComponentByChild<UISprite>(mTransform, "adapter/frame/right/item_" + i + "/icon");
            ui.rich_desc = UIUtils.FindComponentByChild<UIScrollText>(mTransform, "adapter/frame/right/item_" + i + "/text_des");
            ui.label_value = UIUtils.FindComponentByChild<UILabel>(mTransform, "adapter/frame/right/item_" + i + "/label_value");
            ui.label_add_value = UIUtils.FindComponentByChild<UILabel>(mTransform, "adapter/frame/right/item_" + i + "/label_add");
            ui.icon_tag = UIUtils.FindComponentByChild<UISprite>(mTransform, "adapter/frame/right/item_" + i + "/state");
            _listCarAttr.Add(ui);
        }
        // Three slot machine labels; initSecondAttr indexes shownSecondList by this count, so a slot
        // must always supply at least three secondary stats.
        for (int j = 0; j < 3; ++j)
        {
            _listLabel.Add(UIUtils.FindComponentByChild<UILabel>(mTransform, "adapter/frame/left/secondAttr/panel/label_" + j));
        }
    }

    /// <summary>
    /// Releases widget and model references. The attribute fields and sParam are cleared in
    /// OnDisable, not here.
    /// </summary>
    public override void ClearUIData()
    {
        base.ClearUIData();
        _rich_main_attr = null;
        _rich_maxSpeed = null;
        _rich_second_attr = null;
        _label_btn_save = null;
        _label_btn_baptize = null;
        _label_btn_money = null;
        _label_main_add = null;
        _icon_main_attr = null;
        _texture_light = null;
        _obj_btn_save = null;
        if (_listCarAttr != null)
        {
            for (int i = 0; i < _listCarAttr.Count; i++)
            {
                _listCarAttr[i].ClearComponent();
            }
            _listCarAttr = null;
        }
        _btn_Baptize = null;

        if (_listLabel != null)
        {
            for (int i = 0; i < _listLabel.Count; ++i)
            {
                _listLabel[i] = null;
            }
            _listLabel = null;
        }

        xiLian = null;
        _slotMachine = null;
        _curCarItem = null;
        playerModel = null;
    }

    protected override void OnShow(params object[] args)
    {
        // args[0] must be the CarItem and args[1] the slot enum; the unboxing cast of args[1]
        // throws if it is missing or of another type.
        _curCarItem = args[0] as CarItem;
        _eFacade_Slot = (EEquipFacade_Slot)args[1];
        // Saving stays blocked until a roll's spin animation has finished.
        bCanSaveData = false;//默认false
        onLanguage();
        // Every row is hidden first, so rows that initSecondAttr does not fill stay hidden.
        hideCarAttr();
        // The spin-finished callback is set again on each show.
        _slotMachine.actionCall = onAnimCall;

        CarAttriInfo slotMainAttr = _curCarItem.GetMainAttriByFacadeSolt(_eFacade_Slot);
        List<CarSecondProperty> slotSecondList = _curCarItem.GetDeputAttriByFacadeSolt(_eFacade_Slot);

        // bChange false draws the plain values with no difference column, so mainAttr and
        // listSecond are not read yet.
        initSecondAttr(slotMainAttr, slotSecondList, false);

        calXILianCost();

        // The shown values become the baseline that the next roll is compared against.
        oldMainAttr = slotMainAttr;
        oldSecondList = slotSecondList;

        _slotMachine.Init(slotSecondList);

        UIUtils.SetActive(_obj_btn_save, false);//开始隐藏保存按钮
        UIUtils.SetData(_icon_equipSlot, GlobalArtResName.GetCarSlotEquipIcon(_eFacade_Slot));
        GlobalUI.LoadUITexture(_texture_light, "item_window_midlight01");
    }

    protected override void OnOpenAnimFinish()
    {
        // The guide check runs only on a first show, not when the popup is shown again.
        if (!_bReShow)
        {
            GuideStatic.checkOpenGuide();
        }
    }

    protected override void OnClicked(GameObject go)
    {
        base.OnClicked(go);
        switch (go.name)
        {
            case "Btn_save":
                onClick_Save();
                break;
            case "Btn_baptize":
                onClick_Baptize();
                break;
            default:
                break;
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Server replies are handled only while the popup is enabled; OnDisable removes the
        // registration.
        EventManager.RegisterEvent(eEventDefine.EventType_ItemMakeGameItem, this);
    }
    protected override void OnDisable()
    {
        base.OnDisable();
        EventManager.UnRegisterEvent(eEventDefine.EventType_ItemMakeGameItem, this);
        // A pending roll and its baselines are dropped so a stale roll cannot be drawn when the
        // popup opens again.
        mainAttr = null;
        oldMainAttr = null;
        listSecond = null;
        oldSecondList = null;
        sParam = null;
    }

    /// <summary>
    /// Pending roll reply. It is set by an iType 1 reply, read by onAnimCall, and cleared by an
    /// iType 2 reply or OnDisable.
    /// </summary>
    MarkItemParam sParam;
    public override void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param)
    {
        base.ProcessEvent(evt, param);
        if (evt == eEventDefine.EventType_ItemMakeGameItem)
        {
            MarkItemParam p = param as MarkItemParam;
            // A failing reply of either type shows its error code text and changes nothing else.
            if (p.iRetCode != EErrorCode.ErrorCode_Success)
            {
                UIPublicManager.OpenDialogOK(p.iRetCode.ToString());
                return;
            }

            //记录修改的数值
            if (p.iRecipeTableid == TableRecipeData.Recipe_INSTALL_Sophistication && p.iType == 1)
            {
                // Roll result: blank the labels, set the values the reels stop on, spin, and block
                // input until onAnimCall restores it. The save button appears now, but
                // bCanSaveData stays false until the spin ends.
                sParam = p;
                hideSlotMachineLabel();
                _slotMachine.OnSetStopShow(p.listDecuChangeValue);//设置stop标签显示
                _slotMachine.DoSpin();
                Singleton<GUIManager>.Instance.SetCurViewCollider(false);//设置不可点击
                UIUtils.SetActive(_obj_btn_save, true);//显示保存按钮
            }


            //保存数值
            if (p.iRecipeTableid == TableRecipeData.Recipe_INSTALL_Sophistication && p.iType == 2)
            {
                // Save confirmed. The reply's values become the saved baseline. Clearing
                // mainAttr/listSecond first does no harm because bChange false never reads them.
                mainAttr = null;
                listSecond = null;
                initSecondAttr(p.carMainInfo, p.listDecuChangeValue, false);
                oldMainAttr = p.carMainInfo;
                oldSecondList = p.listDecuChangeValue;
                sParam = null;
                bCanSaveData = false;//调试完成之后，不能继续保存了
                UIPublicManager.OpenDialogWarnText("CarBaptize_002");
                UIUtils.SetActive(_obj_btn_save, false);//点击之后隐藏保存按钮
                GuideStatic.CallBackAfterSave();
                GuideStatic.checkOpenGuide();
            }
        }
    }

    bool bCanSaveData;
    /// <summary>
    /// 动画回调
    /// </summary>
    void onAnimCall()
    {
        // Compares the rolled values in sParam against the values saved before the roll. It needs
        // sParam, so it only works after an iType 1 reply. The cost is then recomputed from the
        // slot's current roll count.
        mainAttr = oldMainAttr;
        listSecond = oldSecondList;
        initSecondAttr(sParam.carMainInfo, sParam.listDecuChangeValue, true);
        calXILianCost();
        bCanSaveData = true;
        Singleton<GUIManager>.Instance.SetCurViewCollider(true);//设置可以点击
        GuideStatic.CallBackAfterSave();
        GuideStatic.checkOpenGuide();
    }

    /// <summary>
    /// Only allowed after a roll's spin has ended. The reply comes back through ProcessEvent as
    /// iType 2.
    /// </summary>
    void onClick_Save()
    {
        if (bCanSaveData == false)
        {
            UIPublicManager.OpenDialogWarnText("CarBaptize_003");
            return;
        }

        SophisticationParam param = new SophisticationParam();
        param.eSlot = _eFacade_Slot;

        ControlManager.GetControl<GameBagManagerControl>().MakeGameItemConfirm(TableRecipeData.Recipe_INSTALL_Sophistication, _curCarItem.UniqueID, param);
    }

    /// <summary>
    /// The gold check repeats the one in calXILianCost. The roll is paid only in gold, with a
    /// diamond cost of 0, at the xiLian row's price.
    /// </summary>
    void onClick_Baptize()
    {
        //开始调试
        //发送数据

        if (!playerModel.CheckMoney(EEconomic_Type.EconomicType_GoldCoin, xiLian._iCostGoldCoin))
        {
            UIPublicManager.OpenDialogOK(EEconomic_Type.EconomicType_GoldCoin);
            return;
        }

        SophisticationParam param = new SophisticationParam();
        param.eSlot = _eFacade_Slot;
        param.ilCostDiamond = 0;
        param.ilCostGoldCoin = xiLian._iCostGoldCoin;

        ControlManager.GetControl<GameBagManagerControl>().MakeGameItem(TableRecipeData.Recipe_INSTALL_Sophistication, _curCarItem.UniqueID, param, "NetConnect_18");
    }
    /// <summary>
    /// 设置init的属性
    /// </summary>
    /// <param name="shownMainAttr"></param>
    /// <param name="shownSecondList"></param>
    void initSecondAttr(CarAttriInfo shownMainAttr, List<CarSecondProperty> shownSecondList,bool bChange)
    {
        // When either input is null, it logs and returns, leaving the previous display as it was.
        if (shownMainAttr == null || shownSecondList == null)
        {
            CAppLogPrint.ErrorFormat("主属性或者副属性出现错误");
            return;
        }
        string icon = string.Empty;
        string desc = string.Empty;
        string value = string.Empty;
        string values = string.Empty;
        string icon_tag = string.Empty;

        icon = GlobalArtResName.GetCarAttrIcon(shownMainAttr.eCarAttri);
        desc = Language.ValueForKey(shownMainAttr.eCarAttri.ToString());

        if (bChange)
        {
            // If the roll changed the main attribute's type, the baseline is shown as 0. The check
            // below then needs equal types, so the add text and tag stay empty.
            if (shownMainAttr.eCarAttri != mainAttr.eCarAttri)//说明是新的属性
            {
                value = "0";
            }
            else
            {
                value = GlobalUI.GetEquipAttrInt(mainAttr.fValue, mainAttr.eCarAttri).ToString();
            }
        }
        else
        {
            value = GlobalUI.GetEquipAttrInt(shownMainAttr.fValue, shownMainAttr.eCarAttri).ToString();
        }

        // The change uses the integer display values. For example, rolled 120 against baseline 115
        // gives "+5" with the up tag. Different raw values that round to the same integer show "0"
        // with no tag.
        if (bChange && shownMainAttr.eCarAttri == mainAttr.eCarAttri && shownMainAttr.fValue != mainAttr.fValue)
        {
            int mainAttrDiff = GlobalUI.GetEquipAttrInt(shownMainAttr.fValue, shownMainAttr.eCarAttri) - GlobalUI.GetEquipAttrInt(mainAttr.fValue, mainAttr.eCarAttri);
            if (mainAttrDiff > 0)
            {
                icon_tag = "gear_modify_icon14";
                values = Language.ValueForKey("[c1e3f0]+{0}[-]", mainAttrDiff);
            }
            else if (mainAttrDiff < 0)
            {
                icon_tag = "gear_modify_icon15";
                values = Language.ValueForKey("[ff0000]{0}[-]", mainAttrDiff);
            }
            else
            {
                values = "[c1e3f0]0[-]";
            }
        }

        UIUtils.SetData(_icon_main_attr, GlobalArtResName.GetCarAttrIcon(shownMainAttr.eCarAttri));
        _label_main_add.text = Language.ValueForKey("[b4ff00]+{0}[-]", GlobalUI.GetEquipAttrInt(shownMainAttr.fValue, shownMainAttr.eCarAttri));
        _rich_maxSpeed.text = Language.ValueForKey("[add6e4]{0}[-]", desc);

        initItemAttr(0, icon, desc, value, values, icon_tag);

        // Loops once per slot label (three), so shownSecondList needs at least that many entries.
        for (int i = 0, count = _listLabel.Count; i < count; ++i)
        {
            values = string.Empty;
            icon_tag = string.Empty;
            float fAddValue = 0.0f;

            icon = GlobalArtResName.GetCarProperty(shownSecondList[i].eCarSecondProperty);
            desc = Language.ValueForKey("CarBaptize_SecondProperty_" + (int)shownSecondList[i].eCarSecondProperty);

            if (bChange)
            {
                // Finds the baseline entry of the same property type; the first match wins.
                CarSecondProperty csp = getCarSecondAttr(shownSecondList[i].eCarSecondProperty);
                if (csp == null)//新属性
                {
                    // For a new property type the baseline is 0%, and the change is the whole
                    // rolled value. For example, 0.0234 becomes 23 thousandths, then 2.3, shown as
                    // "+2.3%".
                    value = Language.ValueForKey("0%");
                    fAddValue = getIntToFloat(shownSecondList[i].fValue);
                }
                else
                {
                    value = Language.ValueForKey("{0}%", getIntToFloat(csp.fValue));
                    // The difference is taken in rounded thousandths, the same way getIntToFloat
                    // rounds. For example, 0.0234 against 0.0150 gives 23 - 15 = 8, which is 0.8%.
                    int secondAttrDiff = Mathf.RoundToInt(shownSecondList[i].fValue * 1000) - Mathf.RoundToInt(csp.fValue * 1000);
                    fAddValue = ((float)secondAttrDiff) / 10.0f;
                }

                // A zero change shows "0" with no tag.
                if (fAddValue != 0)
                {
                    if (fAddValue > 0)
                    {
                        icon_tag = "gear_modify_icon14";
                        values = Language.ValueForKey("[c1e3f0]+{0}%[-]", fAddValue);
                    }
                    else
                    {
                        icon_tag = "gear_modify_icon15";
                        values = Language.ValueForKey("[ff0000]{0}%[-]", fAddValue);
                    }
                }
                else
                {
                    values = "[c1e3f0]0[-]";
                }
            }
            else
            {
                value = Language.ValueForKey("{0}%", getIntToFloat(shownSecondList[i].fValue));
            }
            initItemAttr(i + 1, icon, desc, value, values, icon_tag);

            // The slot label always shows the rolled value, whatever bChange is.
            _listLabel[i].text = Language.ValueForKey("[00f6ff]{0}%[-]", getIntToFloat(shownSecondList[i].fValue));
        }
    }

    /// <summary>
    /// Turns a fraction into a percentage with one decimal place by rounding to thousandths, then
    /// dividing by 10. For example, 0.1256 becomes 125.6, rounds to 126, and gives 12.6.
    /// </summary>
    float getIntToFloat(float fValue)
    {
        int nValue = Mathf.RoundToInt(fValue * 1000);
        float value = ((float)nValue) / 10.0f;
        return value;
    }

    /// <summary>
    /// Linear search in the baseline list. It returns null when the list is null or holds no entry
    /// of that type.
    /// </summary>
    CarSecondProperty getCarSecondAttr(ECarSecondProperty eCarType)
    {
        if (listSecond == null)
        {
            return null;
        }

        foreach (CarSecondProperty csp in listSecond)
        {
            if (csp.eCarSecondProperty == eCarType)
            {
                return csp;
            }
        }

        return null;
    }
    /// <summary>
    /// Activates the row and fills it. Row 0 uses its own colours and a coloured description, while
    /// secondary rows show the description text unchanged. An empty tag hides the tag icon, and any
    /// other tag is used as its sprite name.
    /// </summary>
    void initItemAttr(int index, string iconName, string desc, string value, string addValue, string tag)
    {
        _listCarAttr[index].root.SetActive(true);

        if (index == 0)
        {
            UIUtils.SetData(_listCarAttr[index].icon_attr, iconName);
            UIUtils.SetData(_listCarAttr[index].rich_desc, Language.ValueForKey("[c7effe]{0}[-]", desc));
            UIUtils.SetData(_listCarAttr[index].label_value, Language.ValueForKey("[b4ff00]{0}[-]", value));
        }
        else
        {
            UIUtils.SetData(_listCarAttr[index].icon_attr, iconName);
            UIUtils.SetData(_listCarAttr[index].rich_desc, desc);
            UIUtils.SetData(_listCarAttr[index].label_value, Language.ValueForKey("[67e4ff]{0}[-]", value));
        }

        UIUtils.SetData(_listCarAttr[index].label_add_value, addValue);

        if (string.IsNullOrEmpty(tag))
        {
            _listCarAttr[index].icon_tag.gameObject.SetActive(false);
        }
        else
        {
            _listCarAttr[index].icon_tag.gameObject.SetActive(true);
            _listCarAttr[index].icon_tag.spriteName = tag;
        }
    }

    /// <summary>
    /// 多语言
    /// </summary>
    void onLanguage()
    {
        //显示主属性，次属性文本
        _rich_main_attr.SetDepth(uiPanel.depth + 1);
        _rich_second_attr.SetDepth(uiPanel.depth + 1);
        _rich_maxSpeed.SetDepth(uiPanel.depth + 1);
        // Title keys end with "_0" followed by the slot's integer value; for example, slot 2 gives
        // "CarBaptize_mainAttri_02".
        _rich_main_attr.text = Language.ValueForKey("CarBaptize_mainAttri_0" + (int)_eFacade_Slot);
        _rich_second_attr.text = Language.ValueForKey("CarBaptize_secondAttri_0" + (int)_eFacade_Slot);
        _label_btn_save.text = Language.ValueForKey("CarBaptize_btn_BaoCunBenChiTiaoShi");
        _label_btn_baptize.text = Language.ValueForKey("CarBaptize_btn_KaiShiTiaoShi");
    }
    /// <summary>
    /// 车子参数隐藏
    /// </summary>
    void hideCarAttr()
    {
        // Hides every row and blanks the slot labels; descriptions are drawn one depth above the
        // panel.
        foreach (SecondAttrUI attr in _listCarAttr)
        {
            attr.rich_desc.SetDepth(uiPanel.depth + 1);
            attr.root.SetActive(false);
        }
        foreach (UILabel l in _listLabel)
        {
            l.text = string.Empty;
        }
    }

    void calXILianCost()
    {
        // The cost row is the slot's roll count plus one, capped at 100. For example, 0 earlier
        // rolls reads row 1, and 150 rolls reads row 100.
        int xilianTimes = _curCarItem.GetXiLianCountByFacadeSolt(_eFacade_Slot) + 1;
        if (xilianTimes > 100)
        {
            xilianTimes = 100;
        }
        xiLian = TableInit.XiLian[xilianTimes];
        _label_btn_money.text = GlobalUI.MoneyIconAndColor(EEconomic_Type.EconomicType_GoldCoin, xiLian._iCostGoldCoin);
        if (playerModel.CheckMoney(EEconomic_Type.EconomicType_GoldCoin, xiLian._iCostGoldCoin))
        {
            _btn_Baptize.isEnabled = true;
        }
        else
        {
            _btn_Baptize.isEnabled = false;
        }
    }

    /// <summary>
    /// Blanked before a spin so values from the earlier roll do not show while the reels turn.
    /// </summary>
    void hideSlotMachineLabel()
    {
        foreach (UILabel l in _listLabel)
        {
            UIUtils.SetData(l, string.Empty);
        }
    }
}
