/*
 * Shows one recharge offer in the pay screen and passes clicks on it to a callback. Show binds a
 * Table_RechargeData row and first hides every optional badge. It then fills in either the
 * month-card layout (mType 0), with total diamonds and a mask that shows the card's time once it
 * passes the purchasable days, or the diamond-pack layout, with first-purchase or bonus labels.
 * RefreshDiamondBag checks those states again for the stored row, and a click hands the row to the
 * callback given to Show.
 */
using System;
using UnityEngine;

public class UIVipItem:ComponentBase
{
    UILabel _label_RMB;
    UILabel _label_add;
    UILabel _label_cardTime;
    UISprite _icon_item;
    UIRichText _label_totle;

    UIScrollText _text_name;
    UIScrollText _text_cardName;
    UIScrollText _text_monthWarn;
    UIScrollText _text_first;
    UIScrollText _text_hot;

    GameObject _obj_first;
    GameObject _obj_hot;
    GameObject _obj_mask;

    UILabel _label_exRate;

    UISprite _icon_name;
    UILabel _label_name;
    UILabel _label_suffix;

    int currentIndex;

    /// <summary>
    /// Row shown by this item; Show must set it before RefreshDiamondBag or a click use it.
    /// </summary>
    public Table_RechargeData data;

    Action<Table_RechargeData> _actionCall;

    PlayerAttriModel _model;

    /// <summary>
    /// Starts as this object's own UIPanel and is replaced by the panel passed to Show; badge text
    /// is drawn two above its depth.
    /// </summary>
    UIPanel _panel;
    public UIVipItem(Transform tranf)
        : base(tranf)
    {
    }

    protected override void OnInit()
    {
        _icon_item = UIUtils.FindComponentByChild<UISprite>(transform, "icon_item");
        _label_add = UIUtils.FindComponentByChild<UILabel>(transform, "label_add");
        _label_RMB = UIUtils.FindComponentByChild<UILabel>(transform, "bottom_bg/label_RMB");
        _label_cardTime = UIUtils.FindComponentByChild<UILabel>(transform, "mask/label_cardTime");
        _label_totle = UIUtils.FindComponentByChild<UIRichText>(transform, "icon_bg/label_total");

        _text_hot = UIUtils.FindComponentByChild<UIScrollText>(transform, "yellow/scroll_text");
        _text_name = UIUtils.FindComponentByChild<UIScrollText>(transform, "text_name");
        _text_first = UIUtils.FindComponentByChild<UIScrollText>(transform, "icon_first/text_first");
        _text_cardName = UIUtils.FindComponentByChild<UIScrollText>(transform, "text_cardName");
        _text_monthWarn = UIUtils.FindComponentByChild<UIScrollText>(transform, "text_notice");

        _label_exRate = UIUtils.FindComponentByChild<UILabel>(transform, "label_exRate");

        _obj_hot = UIUtils.FindGameObectByChild(transform, "yellow");
        _obj_mask = UIUtils.FindGameObectByChild(transform, "mask");
        _obj_first = UIUtils.FindGameObectByChild(transform, "icon_first");

        _panel = transform.GetComponent<UIPanel>();

        _icon_name = UIUtils.FindComponentByChild<UISprite>(transform,"icon_name");
        _label_name = UIUtils.FindComponentByChild<UILabel>(transform, "label_name");
        _label_suffix = UIUtils.FindComponentByChild<UILabel>(transform, "label_suffix");

        UIEventListener.Get(gameObject).onClick = OnDiamondBagClick;

        _model = ModelManager.GetModel<PlayerAttriModel>();
    }

    public void Show(Table_RechargeData reChargeData, Action<Table_RechargeData> action, UIPanel panel)
    {
        data = reChargeData;
        _panel = panel;
        _actionCall = action;

        UIUtils.SetData(_icon_item, data.mPicture);
        // The name sprite uses the picture name with the letter a appended.
        UIUtils.SetSprite(_icon_name, data.mPicture + "a", true);

        UIUtils.SetText(_label_name, data.mPicture);
        UIUtils.SetText(_label_suffix, "PayFrame_tip_Diamond");

        UIUtils.SetData(_label_RMB, Language.ValueForKey("PayFrame_tip_RMBFormat", data.GetPrice()));

        // Every optional element is hidden first, so a reused item does not keep badges from the
        // previous row.
        UIUtils.SetActive(_obj_hot, false);
        UIUtils.SetActive(_obj_mask, false);
        UIUtils.SetActive(_obj_first, false);

        UIUtils.SetActive(_text_name, false);
        UIUtils.SetActive(_text_cardName, false);
        UIUtils.SetActive(_text_monthWarn, false);
        UIUtils.SetActive(_label_add, false);

        UIUtils.SetActive(_label_exRate, false);

        if (data.mType == 0)
        {
            // Month-card total is base plus bonus diamonds, so 300 and 60 would show 360.
            string str = Language.ValueForKey("PayFrame_tip_MonthCardTotly", GlobalArtResName.GetMoneySpriteName(EEconomic_Type.EconomicType_Diamond, false), 
                GlobalUI.MoneyColorControl(EEconomic_Type.EconomicType_Diamond, data.mDiamond + data.mAddDiamond));
            UIUtils.SetData(_label_totle, str);

            int mt = _model.GetMonthCardTime();
            int totalCanBuyTime = TableInit.ConstantData.GetIntConstantById(EConstant_ID.MonthCardCanBuyDays);
            // The mask appears only when the remaining card time is strictly greater than the
            // configured purchasable days; an equal value leaves it hidden.
            if (mt  > totalCanBuyTime)
            {
                UIUtils.SetActive(_obj_mask, true);
                UIUtils.SetData(_label_cardTime, Language.ValueForKey("PayFrame_tip_MonthCardTime", mt));
            }
        }
        else
        {
            UIUtils.SetText(_label_exRate, "PayFrame_tip_label_exRate");
            // The exchange-rate label is shown for only one app channel source type.
            UIUtils.SetActive(_label_exRate, ConfigData.eACSType == AltaRix.eAppChannelSourceType.UC);

            UIUtils.SetData(_text_name, Language.ValueForKey(data.mNamekey));

            string strTotle = Language.ValueForKey("PayFrame_tip_MonthCardDiamond", GlobalArtResName.GetMoneySpriteName(EEconomic_Type.EconomicType_Diamond, false),
                GlobalUI.MoneyColorControl(EEconomic_Type.EconomicType_Diamond, data.mDiamond));
            UIUtils.SetData(_label_totle, strTotle);

            // The first-purchase badge takes priority and keeps the bonus label hidden; otherwise
            // the bonus label is shown only when mAddDiamond is positive.
            if (_model.CheckDiamondIsFirstById(data.mTableID))
            {
                UIUtils.SetActive(_obj_first, true);
                UIUtils.SetDepth(_text_first, _panel.depth + 2);
                UIUtils.SetData(_text_first, Language.ValueForKey("PayFrame_tip_DoubleFirst"));
                UIUtils.SetActive(_label_add, false);
                UIUtils.SetData(_label_add, Language.ValueForKey("PayFrame_tip_MonthCardAddDiamond", data.mDiamond));
            }
            else
            {
                if (data.mAddDiamond > 0)
                {
                    UIUtils.SetActive(_label_add, true);
                    UIUtils.SetData(_label_add, Language.ValueForKey("PayFrame_tip_MonthCardAddDiamond", data.mAddDiamond));
                }
            }
        }
    }

    /// <summary>
    /// Needs a prior Show. For month cards it can only turn the mask on; for diamond packs it
    /// resets the first badge and bonus label, then applies the same rules as Show, and for
    /// hot-sale rows it also sets the hot-sale text.
    /// </summary>
    public void RefreshDiamondBag()
    {
        if (data.mType == 0)
        {
            int mt = _model.GetMonthCardTime();
            int totalCanBuyTime = TableInit.ConstantData.GetIntConstantById(EConstant_ID.MonthCardCanBuyDays);
            if (mt > totalCanBuyTime)
            {
                _obj_mask.gameObject.SetActive(true);
                _label_cardTime.text = Language.ValueForKey("PayFrame_tip_MonthCardTime", mt);
            }
        }
        else
        {
            _obj_first.SetActive(false);
            UIUtils.SetActive(_label_add, false);

            if (_model.CheckDiamondIsFirstById(data.mTableID))
            {
                _obj_first.SetActive(true);
                _text_first.SetDepth(_panel.depth + 2);
                UIUtils.SetData(_text_first, Language.ValueForKey("PayFrame_tip_DoubleFirst"));
                UIUtils.SetActive(_label_add, false);
                UIUtils.SetData(_label_add, Language.ValueForKey("PayFrame_tip_MonthCardAddDiamond", data.mDiamond));
            }
            else
            {
                if (data.mAddDiamond > 0)
                {
                    UIUtils.SetActive(_label_add, true);
                    UIUtils.SetData(_label_add, Language.ValueForKey("PayFrame_tip_MonthCardAddDiamond", data.mAddDiamond));
                }
            }

            if (data.mHotSale)
            {
                _text_hot.SetDepth(_panel.depth + 2);
                UIUtils.SetData(_text_hot, Language.ValueForKey("PayFrame_tip_HotSale"));
            }
        }
    }

    /// <summary>
    /// Does nothing when Show was given no callback.
    /// </summary>
    void OnDiamondBagClick(GameObject go)
    {
        if (_actionCall != null)
        {
            _actionCall(data);
        }
    }
}
