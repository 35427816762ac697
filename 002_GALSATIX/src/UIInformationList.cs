/*
 * Displays one row of the gold exchange history: diamonds spent, gold received, and a strike badge
 * when the gold is 3, 5 or 10 times the base exchange value. Show looks the entry up in the
 * history model; if it is not cached, it hides the row and can ask the history control to fetch
 * it. Row 0 on a non-entry show plays a flow effect, a delayed text reveal and a tween, while
 * every other row appears at once. LoadEffect must run before such a show, and Hide cancels both
 * pending timers.
 */
using UnityEngine;
using System;

public class UIInformationList : ComponentBase
{
    private UIRichText _label_diamond_num;
    private UISprite _icon_strike;
    private GameObject _thisItem;
    /// <summary>
    /// History index of this row; Refresh looks the entry up again with it.
    /// </summary>
    private int index;
    private HistoryManagerModel _historyModel;
    private HistoryManagerControl _historyControl;
    private GameObject _obj_lg_ef;
    private UISprite icon_change_1;
    private UISprite icon_change_2;
    /// <summary>
    /// _handle_1 turns the flow effect off 0.5 s after a show; _handle_2 delays the text of row 0.
    /// </summary>
    private vp_Timer.Handle _handle_1;
    private vp_Timer.Handle _handle_2; 
    public UIInformationList(Transform tranf)
        : base(tranf)
    {        
    }
 
    protected override void OnInit()
    {
        _historyModel = ModelManager.GetModel<HistoryManagerModel>();
        _historyControl = ControlManager.GetControl<HistoryManagerControl>();
       _label_diamond_num = UIUtils.FindComponentByChild<UIRichText>(transform, "exchange/label_diamond_num");
        _icon_strike = UIUtils.FindComponentByChild<UISprite>(transform, "exchange/img_strike");
        _thisItem = UIUtils.FindGameObectByChild(transform, "exchange");
        icon_change_1 = UIUtils.FindComponentByChild<UISprite>(transform, "exchange/img_strike/img_strikea");
        icon_change_2 = UIUtils.FindComponentByChild<UISprite>(transform, "exchange/img_strike/img_strikeb");
    }
    /// <summary>
    /// _bInitNetDont decides whether a missing entry triggers a request through the history
    /// control, which receives the caller's action. When the entry exists, the text part stays
    /// hidden until ShowExchangeInfo activates it, either at once or after the 0.2 s delay.
    /// </summary>
    public void Show(int id ,bool _bInitNetDont , bool _bEnter, Action<ResponseBase> action)
    {
        index = id;
        GoldExchangeInfo goldExchangeInfo = _historyModel.GetHistory<GoldExchangeInfo>(EHistoryType.GoldExchange, id);
        if (goldExchangeInfo == null)
        {
            UIUtils.SetActive(this.gameObject, false);

            if (_bInitNetDont == true)
            {
                _historyControl.CheckSendNetHistory(EHistoryType.GoldExchange, id, action);
            }

            return;
        }
        UIUtils.SetActive(this.gameObject, true);
        UIUtils.SetActive(_thisItem.gameObject , false);
        ShowStrick(goldExchangeInfo, id , _bEnter);
    }

    private void ShowExchangeInfo(GoldExchangeInfo info)
    { 
        UIUtils.SetActive(_thisItem, true);

        string content = Language.ValueForKey("AddGoldView_tip_goldExchange", GlobalUI.MoneyIconAndColor(EEconomic_Type.EconomicType_Diamond, info.iUseDiamond), GlobalUI.MoneyIconAndColor(EEconomic_Type.EconomicType_GoldCoin, info.iGetGold));
        UIUtils.SetText(_label_diamond_num , content);
    }

    private void ShowStrick(GoldExchangeInfo info , int id , bool _bEnter)
    {
        // Row 0 outside the initial entry gets the animated reveal. This path uses _obj_lg_ef
        // directly, so LoadEffect has to have been called first.
        if (id == 0 && !_bEnter)
        {
            _obj_lg_ef.SetActive(true);
            _handle_2 = GlobalUI.OpenTimer(0.2f, () =>
            {
                ShowExchangeInfo(info);

            });
        }
        else
        {
            ShowExchangeInfo(info);
        }
        
        // Gold received divided by the base constant picks the badge, using integer division. With
        // a base of 1000, either 3000 or 3500 gives 3 and 5000 gives 5, and any ratio other than
        // 3, 5 or 10 hides the badge.
        int bacGold = TableInit.ConstantData.GetIntConstantById(EConstant_ID.ConstantID_BuyGameCoin_BaseValue);

        switch (info.iGetGold / bacGold)
        {
            case 1:
                UIUtils.SetActive(_icon_strike, false);
                break;
            case 3:
                UIUtils.SetActive(_icon_strike, true);
                UIUtils.SetSprite(_icon_strike , "exchange_icon04");
                UIUtils.SetSprite(icon_change_1, "exchange_icon04");
                UIUtils.SetSprite(icon_change_2, "exchange_icon04");
          
                // The sound plays only the first time an entry is shown, because hasRead is set to
                // true right after this switch.
                if (info.hasRead == false)
                {
                  
                    EventManager.PostEvent(eEventDefine.EventType_TriggerSoundEffect, new SoundTriggerParam("3倍暴击", 58, true));
                }
                break;
            case 5:
                UIUtils.SetActive(_icon_strike, true);
                UIUtils.SetSprite(_icon_strike , "exchange_icon03");
                UIUtils.SetSprite(icon_change_1 , "exchange_icon03");
                UIUtils.SetSprite(icon_change_2 , "exchange_icon03");
                if (info.hasRead == false)
                {
                    EventManager.PostEvent(eEventDefine.EventType_TriggerSoundEffect, new SoundTriggerParam("5倍暴击", 59, true));
                }
                break;
            case 10:
                UIUtils.SetActive(_icon_strike, true);
                UIUtils.SetSprite(_icon_strike, "exchange_icon02");
                UIUtils.SetSprite(icon_change_1, "exchange_icon02");
                UIUtils.SetSprite(icon_change_2, "exchange_icon02");
                if (info.hasRead == false)
                {
                    EventManager.PostEvent(eEventDefine.EventType_TriggerSoundEffect, new SoundTriggerParam("10倍暴击", 60, true));
                }
                break;
            default:
                UIUtils.SetActive(_icon_strike , false);
                break;
        }
        info.hasRead = true;

        // The animated row plays its tween. Other rows are put straight into the end state: a
        // full-size badge and transparent change icons.
        if (id == 0 && !_bEnter)
        {
            UIPlayTween play = UIUtils.GetCustomComponent<UIPlayTween>(_thisItem);
            if (play != null)
            {
                play.Play(1, true);
            }
        }
        else
        {
            _icon_strike.transform.localScale = Vector3.one;
            icon_change_1.alpha = 0;
            icon_change_2.alpha = 0;
        }
        // On either path, the flow effect is switched off after half a second.
        _handle_1 = GlobalUI.OpenTimer(0.5f, () =>
            {
                SetEffectState(false);
            });
    }
    /// <summary>
    /// Loads the flow effect under this row and starts it hidden; ShowStrick turns it on for row 0.
    /// </summary>
    public void LoadEffect()
    {
        _obj_lg_ef = GlobalUI.LoadUIFX(this.gameObject, "fx_duihuan-liuguang01");
        SetEffectState(false);
    }

    private void SetEffectState(bool state)
    {
        UIUtils.SetActive(_obj_lg_ef, state);
    }

    /// <summary>
    /// Re-reads the entry at the stored index and rewrites only the text. The badge and effects
    /// keep their state, and a missing entry leaves the row unchanged.
    /// </summary>
    public override void Refresh()
    {
        base.Refresh();
        GoldExchangeInfo goldExchangeInfo = _historyModel.GetHistory<GoldExchangeInfo>(EHistoryType.GoldExchange, index);
        if (goldExchangeInfo != null)
        {
            this.gameObject.SetActive(true);
            string content = Language.ValueForKey("AddGoldView_tip_goldExchange", GlobalUI.MoneyIconAndColor(EEconomic_Type.EconomicType_Diamond, goldExchangeInfo.iUseDiamond), GlobalUI.MoneyIconAndColor(EEconomic_Type.EconomicType_GoldCoin, goldExchangeInfo.iGetGold));
            UIUtils.SetText(_label_diamond_num , content);
        }
    }
    /// <summary>
    /// Closing both timers stops a pending reveal or effect switch-off from acting on a hidden row.
    /// </summary>
    public override void Hide()
    {
        base.Hide();
        GlobalUI.CloseTimer(_handle_1);
        GlobalUI.CloseTimer(_handle_2);
    }
}
