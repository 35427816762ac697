/*
 * Base for trophy cup detail packs. Show stores the cup and the player's current car. It then lays
 * out up to two level limits with stars, a grade icon or a brand logo, and shows the ticket cost,
 * disabling the start button when the player cannot pay. Subclasses add their own content through
 * OnShow. While the pack is active it listens for player attribute changes so the cost and button
 * follow the ticket balance. OnStartGame checks cup state, tickets and limits in that order before
 * it records the cup and sets up a TorphyPVP battle.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UITorphyPackBase : ComponentBase, EventManager.EventProcessInterface
{
    protected UILabel[] arrLevelLimit;
    protected UISprite icon_carLogo;
    protected UISprite icon_trie;
    protected GameObject obj_star;
    protected UISprite[] arr_level_limit_star;

    /// <summary>
    /// Subclasses read these fields after base OnInit. gameCup is null until the first Show.
    /// </summary>
    protected UIButton btn_open;
    protected UIRichText label_open_money;

    protected PlayerAttriModel playerModel;
    protected bool isLevelLimit;
    protected string sWarnText;

    public UITorphyPackBase(Transform tranf) : base(tranf) { }

    protected GameCup gameCup;
    protected CarItem carItem;
    protected CupMatchModel cupModel;
    protected UIPlayTween playTween;

    /// <summary>
    /// The arrays keep their length, and only their entries are cleared.
    /// </summary>
    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        if (arrLevelLimit != null)
        {
            for (int i = 0, count = arrLevelLimit.Length; i < count; i++)
            {
                arrLevelLimit[i] = null;
            }
        }
        if (arr_level_limit_star != null)
        {
            for (int i = 0, count = arr_level_limit_star.Length; i < count; i++)
            {
                arr_level_limit_star[i] = null;    
            }
        }
        icon_carLogo = null;
        icon_trie = null;
        obj_star = null;
        btn_open = null;
        label_open_money = null;
        playerModel = null;
        gameCup = null;
        carItem = null;
        cupModel = null;
        playTween = null;
    }


    protected override void OnInit()
    {
        arrLevelLimit = new UILabel[2];
        // Two label slots for limits and seven star sprites, matching the loops below.
        arr_level_limit_star = new UISprite[7];
        playerModel = ModelManager.GetModel<PlayerAttriModel>();
        cupModel = ModelManager.GetModel<CupMatchModel>();
        // The tween is taken from the parent object and retargeted to this pack on every Show.
        playTween = UIUtils.GetCustomComponent<UIPlayTween>(transform.parent.gameObject);
   
        btn_open = UIUtils.FindComponentByChild<UIButton>(transform, "Btn_open");
        label_open_money = UIUtils.FindComponentByChild<UIRichText>(transform, "Btn_open/label_gas");

        icon_carLogo = UIUtils.FindComponentByChild<UISprite>(transform, "icon_carlogo");
        icon_trie = UIUtils.FindComponentByChild<UISprite>(transform, "icon_trie");
        obj_star = UIUtils.FindGameObectByChild(transform, "level_star");
        for (int i = 0; i < 2; i++)
        {
            arrLevelLimit[i] = UIUtils.FindComponentByChild<UILabel>(transform, "label_limit_{0}", i);
        }

        for (int i = 0; i < 7; i++)
        {
            arr_level_limit_star[i] = UIUtils.FindComponentByChild<UISprite>(transform, "level_star/star{0}", i);
        }

        // The pack starts hidden until Show plays its tween.
        UIUtils.SetActive(gameObject, false);
    }

    public override void OnClick(GameObject go)
    {
        base.OnClick(go);
        if (go.name == "Btn_open")
        {
            OnStartGame();
        }
    }

    public override void SetState(bool state)
    {
        base.SetState(state);
        if (transform == null)
        {
            return;
        }
        // Child tweeners are disabled on every state change, before the event registration is
        // switched.
        UITweener[] tw = transform.GetComponentsInChildren<UITweener>();
        if (tw != null)
        {
            foreach (var t in tw)
            {
                t.enabled = false;
            }
        }

        // The listener is registered only while the pack is active, and ProcessEvent depends on
        // that registration.
        if (state)
        {    
            EventManager.RegisterEvent(
                eEventDefine.EventType_PlayerAttributeChange, 
                this);
        }
        else
        {
            EventManager.UnRegisterEvent(
                eEventDefine.EventType_PlayerAttributeChange, 
                this);
        }
    }

    public void Show(GameCup gameCup)
    {
        playTween.tweenTarget = this.gameObject;
        // The tween plays before the data is filled in.
        playTween.Play(3, true);

        this.gameCup = gameCup;
        this.carItem = playerModel.GetCurCarItem();

        CalLevelLimit();

        // If the player cannot pay, the cost is wrapped in a red color tag and the button is
        // disabled. OnStartGame checks the balance again because the balance can change after
        // Show.
        if (playerModel.CheckMoney(EEconomic_Type.EconomicType_Ticket, gameCup.GetConsume()))
        {
            btn_open.isEnabled = true;
            UIUtils.SetText(label_open_money,
                GlobalUI.MoneyIconAndColor(
                    EEconomic_Type.EconomicType_Ticket,
                    gameCup.GetConsume(), true));
        }
        else
        {
            btn_open.isEnabled = false;
            UIUtils.SetText(label_open_money,
                GlobalUI.MoneyIconAndColor(
                    EEconomic_Type.EconomicType_Ticket,
                    "[ff0000]" + gameCup.GetConsume() + "[-]", true));
        }

        // The hook runs last, so subclasses can rely on gameCup and carItem being set.
        OnShow();
    }

    protected virtual void OnShow() { }

    /// <summary> 开启比赛 </summary>
    protected void OnStartGame()
    {
        // The checks run in a fixed order: cup not open, then too few tickets, then an unmet
        // limit. Only the first failing check produces a dialog.
        if (gameCup.eCupState != ECupState.Process)
        {   
            UIPublicManager.OpenDialogWarnText("WarnText_Torphy_NoOpen");
            return;
        }
        if (!playerModel.CheckMoney(EEconomic_Type.EconomicType_Ticket, gameCup.GetConsume()))
        {
            UIPublicManager.OpenDialogOK(EEconomic_Type.EconomicType_Ticket);
            return;
        }
        if (!isLevelLimit)
        {
            UIPublicManager.OpenDialogWarnText(sWarnText);
            return;
        }

        // The chosen cup is stored in the model before the battle scene is set up.
        cupModel.curTorphy = gameCup;

        Singleton<SceneManager>.Instance.InitBattleSceneData(0, EGameMatchType.TorphyPVP);
    }

    /// <summary>
    /// 车辆是否符合等级限制
    /// </summary>
    protected void CalLevelLimit()
    {
        // All limit UI is reset and the flag is set to true. Only a SetLevelLimit call for an
        // unmet limit clears the flag.
        isLevelLimit = true;
        foreach (var iLevel in arrLevelLimit)
        {
            UIUtils.SetText(iLevel, string.Empty);
        }
        UIUtils.SetActive(obj_star, false);
        UIUtils.SetActive(icon_carLogo, false);
        UIUtils.SetActive(icon_trie, false);

        List<LevelLimit> listLevelLimit = TableInit.LevelData.CheckLevelLimit(
            gameCup.torphyData._dicLimit, carItem);

        if (listLevelLimit == null || listLevelLimit.Count < 1)
        {
            return;
        }

        // Only the first two limits are laid out. Any further limits are neither shown nor
        // checked.
        if (listLevelLimit.Count == 1)
        {
            SetLevelLimit(0, listLevelLimit[0]);
        }
        if (listLevelLimit.Count >= 2)
        {
            // A quality limit listed first goes to slot 1. For example, [Quality, Country] puts
            // Country in slot 0 and Quality in slot 1, which moves the star row to the lower
            // position.
            if (listLevelLimit[0].type == ELevelLimitType.QulityLimit)
            {
                SetLevelLimit(1, listLevelLimit[0]);
                SetLevelLimit(0, listLevelLimit[1]);
            }
            else
            {
                SetLevelLimit(0, listLevelLimit[0]);
                SetLevelLimit(1, listLevelLimit[1]);
            }
        }
    }

    private void SetLevelLimit(int index, LevelLimit levelLimit)
    {
        // A met limit shows its type key. An unmet limit clears isLevelLimit, picks the warning
        // that OnStartGame will show, and shows the localized type in pink.
        if (levelLimit.bCan)
        {
            UIUtils.SetText(arrLevelLimit[index], levelLimit.type.ToString());
        }
        else
        {
            this.isLevelLimit = false;
            switch (levelLimit.type)
            {
                case ELevelLimitType.QulityLimit: this.sWarnText = Language.ValueForKey("WarnText_CarQualityNotEnough"); break;
                case ELevelLimitType.CountryLimit: this.sWarnText = Language.ValueForKey("WarnText_CarCountryNotEnough"); break;
                case ELevelLimitType.GradeLimit: this.sWarnText = Language.ValueForKey("WarnText_GradeLimitNotEnough"); break;
                case ELevelLimitType.CarLimit: this.sWarnText = Language.ValueForKey("WarnText_CarLimitNotEnough"); break;
            }
            UIUtils.SetText(arrLevelLimit[index], "[fb7e9e]{0}[-]",
                Language.ValueForKey(levelLimit.type.ToString()));
        }


        // This second pass adds a type-specific visual. For CarLimit it replaces the label with
        // text formatted with the car name.
        switch (levelLimit.type)
        {
            case ELevelLimitType.CarLimit:
                if (levelLimit.bCan)
                {
                    UIUtils.SetText(arrLevelLimit[index],
                        Language.ValueForKey(levelLimit.type.ToString(), levelLimit.name));
                }
                else
                {
                    UIUtils.SetText(arrLevelLimit[index], "[fb7e9e] {0}[-]",
                        Language.ValueForKey(levelLimit.type.ToString(), levelLimit.name));
                }
                break;
            case ELevelLimitType.QulityLimit:
                if (index == 0)
                {
                    // The star row's y position follows the slot: -228 for slot 0 and -260 for
                    // slot 1.
                    obj_star.transform.localPosition = new Vector3(-190f, -228f, 0f);
                }
                else
                {
                    obj_star.transform.localPosition = new Vector3(-190f, -260f, 0f);
                }
                UIUtils.SetActive(obj_star, true);
                // Shows iValue + 1 stars (for example, 2 shows star0 to star2). Stars shown by an
                // earlier cup are hidden first. An iValue of 7 or
                // more would run past the seven sprites.
                foreach (var star in arr_level_limit_star)
                {
                    UIUtils.SetActive(star, false);
                }
                for (int j = 0; j <= levelLimit.iValue; j++)
                {
                    UIUtils.SetActive(arr_level_limit_star[j], true);
                }
                break;
            case ELevelLimitType.GradeLimit:
                UIUtils.SetActive(icon_trie, true);
                // For a grade limit, levelLimit.name is used as the sprite name.
                UIUtils.SetSprite(icon_trie, levelLimit.name);
                break;
            case ELevelLimitType.BrandLimit:
                // For a brand limit, iValue is the key into the car firm table, and its icon
                // becomes the logo.
                TableCarFirmData firmData = TableInit.CarFirmInfo[levelLimit.iValue];
                UIUtils.SetData(icon_carLogo, firmData._strCarFirmIcon);
                UIUtils.SetActive(icon_carLogo, true);
                break;
        }
    }

    public void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param)
    {
        if (evt == eEventDefine.EventType_PlayerAttributeChange)
        {
            // Events that arrive before the first Show are ignored.
            if (playerModel == null || gameCup == null)
            {
                return;
            }

            // This uses the same affordability rule as Show.
            if (playerModel.CheckMoney(EEconomic_Type.EconomicType_Ticket, gameCup.GetConsume()))
            {
                btn_open.isEnabled = true;
                UIUtils.SetText(label_open_money,
                    GlobalUI.MoneyIconAndColor(
                        EEconomic_Type.EconomicType_Ticket,
                        gameCup.GetConsume(), true));
            }
            else
            {
                btn_open.isEnabled = false;
                UIUtils.SetText(label_open_money,
                    GlobalUI.MoneyIconAndColor(
                        EEconomic_Type.EconomicType_Ticket,
                        "[ff0000]" + gameCup.GetConsume() + "[-]", true));
            }
        }
    }
}
