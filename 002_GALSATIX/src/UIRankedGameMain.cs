/*
 * Fills the ranked home page, a component inside a larger panel. Show checks the model chain,
 * calls CalcuteState on the model, then fills the start button, badge, result slots, selected car
 * and season rewards from RankedGameModel and PlayerAttriModel. Update, when called, advances the
 * model's timer and rebuilds the button only when IsCanEnter changes, using curState to spot the
 * change. ChangeCar can also be called alone when the car changes; it refreshes the car selector
 * and recomputes levelLimit. All widgets are bound once in OnInit, and ClearDataComponent releases
 * them.
 */
using UnityEngine;
using System;

/// <summary>
/// 进阶赛首页
/// </summary>
public class UIRankedGameMain : ComponentBase
{
    GameObject obj_badge;
    UISprite icon_badge;
    UISprite icon_progress;
    UISprite icon_name;
    UILabel label_score;
    UILabel label_play;
    GameObject obj_score;
    UILabel label_reward_title;
    UILabel label_reward_desc;
    UILabel label_reward_desc2;
    UIEquipIconBase[] arrEquip;
    UILevelSelectCarItem selectItem;
    LoadTextureUI loadLogo;
    UILabel label_reward_state;

    GameObject obj_promotion;
    UILabel label_promotion_title;
    UILabel label_promotion_desc;
    UISprite[] arrPromIcon;
    UILabel[] arrPromLabel;

    UIButton btn_start;
    UILabel label_btn_start;

    RankedGameModel rankedModel;
    PlayerAttriModel playerModel;

    CarItem carItem;

    /// <summary>
    /// Holds the last IsCanEnter value applied to the button; Update compares against it so
    /// UpdateBtn runs only on a change.
    /// </summary>
    bool curState = false;

    public UIRankedGameMain(Transform tranf) : base(tranf) { }

    /// <summary>
    /// Holds the CheckQulityLimit result for the current car and grade, set only by ChangeCar; it
    /// stays 0 until ChangeCar first runs.
    /// </summary>
    public int levelLimit { get; private set; }

    /// <summary>
    /// Child components with their own cleanup (reward icons, car selector, logo loader) are
    /// cleared before they are dropped; the sprite and label arrays are only emptied.
    /// </summary>
    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
        obj_badge = null;
        icon_badge = null;
        icon_progress = null;
        icon_name = null;
        label_score = null;
        label_play = null;
        rankedModel = null;
        label_reward_title = null;
        label_reward_desc = null;
        label_reward_desc2 = null;
        if (arrEquip != null)
        {
            for (int i = 0, imax = arrEquip.Length; i < imax; ++i)
            {
                arrEquip[i].ClearDataComponent();
                arrEquip[i] = null;
            }
            arrEquip = null;
        }
		if(selectItem != null){selectItem.ClearDataComponent();selectItem = null;}
        label_reward_state = null;
        if (loadLogo != null) { loadLogo.ClearDataComponent(); loadLogo = null; }

        label_promotion_title = null;
        label_promotion_desc = null;

        if (arrPromIcon != null)
        {
            for (int i = 0, imax = arrPromIcon.Length; i < imax; ++i) arrPromIcon[i] = null;
            arrPromIcon = null;
        }

        if (arrPromLabel != null)
        {
            for (int i = 0, imax = arrPromLabel.Length; i < imax; ++i) arrPromLabel[i] = null;
            arrPromLabel = null;
        }
        btn_start = null;
        label_btn_start = null;
    }

    protected override void OnInit()
    {
        rankedModel = ModelManager.GetModel<RankedGameModel>();
        playerModel = ModelManager.GetModel<PlayerAttriModel>();
        arrEquip = new UIEquipIconBase[3];
        arrPromIcon = new UISprite[3];
        arrPromLabel = new UILabel[3];
        obj_badge = UIUtils.FindGameObectByChild(transform, "left/badge");
        icon_badge = UIUtils.FindComponentByChild<UISprite>(transform, "left/badge/Btn_badge");
        icon_name = UIUtils.FindComponentByChild<UISprite>(transform, "left/badge/icon_name");
        icon_progress = UIUtils.FindComponentByChild<UISprite>(transform, "left/badge/icon_progress");
        label_score = UIUtils.FindComponentByChild<UILabel>(transform, "left/badge/score/label");
        label_play = UIUtils.FindComponentByChild<UILabel>(transform, "left/badge/play/label");
        obj_score = UIUtils.FindGameObectByChild(transform, "left/badge/score");
        label_reward_title = UIUtils.FindComponentByChild<UILabel>(transform, "left/label_reward_title");
        label_reward_desc = UIUtils.FindComponentByChild<UILabel>(transform, "left/label_reward_desc1");
        label_reward_desc2 = UIUtils.FindComponentByChild<UILabel>(transform, "left/label_reward_desc2");
        loadLogo = new LoadTextureUI(UIUtils.FindComponentByChild<Transform>(transform, "right/logo"));
        // Reward icons use the child names item_0 to item_2, while the promotion slots below use
        // item_01 to item_03, hence i here and i + 1 there.
        for (int i = 0; i < 3; i++)
        {
            arrEquip[i] = new UIEquipIconBase(UIUtils.FindComponentByChild<Transform>(transform, "left/item_{0}", i));
            arrEquip[i].SetShowDetails(true);
        }

        selectItem =new UILevelSelectCarItem(UIUtils.FindComponentByChild<Transform>(transform, "right/Btn_selectcar"));
        label_reward_state = UIUtils.FindComponentByChild<UILabel>(transform, "left/label_state");

        obj_promotion = UIUtils.FindGameObectByChild(transform, "right/Promotion");
        label_promotion_title = UIUtils.FindComponentByChild<UILabel>(transform, "right/Promotion/label_title");
        label_promotion_desc = UIUtils.FindComponentByChild<UILabel>(transform, "right/Promotion/label_desc");

        for (int i = 0; i < 3; i++)
        {
            arrPromIcon[i] = UIUtils.FindComponentByChild<UISprite>(transform, ("right/Promotion/item_0{0}/Background"), i + 1);
            arrPromLabel[i] = UIUtils.FindComponentByChild<UILabel>(transform, ("right/Promotion/item_0{0}/label"), i + 1);
        }
        btn_start = UIUtils.FindComponentByChild<UIButton>(transform, "right/Btn_Start");
        label_btn_start = UIUtils.FindComponentByChild<UILabel>(transform, "right/Btn_Start/Label");
    }

    public void Show()
    {
        // Each check logs and returns before anything is drawn, so a missing model, game or grade
        // leaves the page as it was.
        if (rankedModel == null)
        {
            CAppLogPrint.ErrorFormat("rankedModel 为空");
            return;
        }
        if (rankedModel.rankedGame == null)
        {
            CAppLogPrint.ErrorFormat("rankedModel.rankedGame 为空");
            return;
        }
        if (rankedModel.rankedGame.rankedGrade == null)
        {
            CAppLogPrint.ErrorFormat("rankedModel.rankedGame.rankedGrade 为空");
            return;
        }

        //计算状态
        rankedModel.rankedGame.CalcuteState();
        // CalcuteState runs before UpdateBtn, which reads IsCanEnter and rankedState right after
        // it.
        UpdateBtn();

        InitBadge();
        InitPromotion();
        // The car selector starts from the player's current car; a later pick goes through
        // ChangeCar directly.
        ChangeCar(playerModel.GetCurCarItem());
        InitReward();
    }

    /// <summary>
    /// 切车
    /// </summary>
    public void ChangeCar(CarItem carItem)
    {
        // The car is stored so levelLimit matches the car on display; the selector and
        // CheckQulityLimit both use the current grade's dicLimit.
        this.carItem = carItem;
        selectItem.Show(carItem.GetCarMinTableId(),
            carItem.GetZHScorePoint(),
            ECarType.MySelf,
            rankedModel.rankedGame.rankedGrade.dicLimit);
        levelLimit = TableInit.LevelData.CheckQulityLimit(rankedModel.rankedGame.rankedGrade.dicLimit, this.carItem);
    }

    public void Update()
    {
        rankedModel.rankedGame.UpdateTime();
        // The button is rebuilt only when IsCanEnter differs from the value stored in curState.
        if (curState != rankedModel.rankedGame.IsCanEnter) UpdateBtn();
    }

    void UpdateBtn()
    {
        // Stored first, so Update stops calling this until IsCanEnter changes again.
        curState = rankedModel.rankedGame.IsCanEnter;
        if (rankedModel.rankedGame.IsCanEnter)
        {
            btn_start.isEnabled = true;
            UIUtils.SetText(label_btn_start, "rankedGame_btn_start");
        }
        else
        {
            btn_start.isEnabled = false;

            // When entry is closed, a rankedState at or after Start in enum order shows the startF
            // text; earlier states show the daily window. startTime and endTime are read as
            // seconds: 73800 gives hours 20 and minutes 30, padded as "20" and "30". Only the
            // Hours part of the day is shown, so 90000 seconds shows hour 01.
            if (rankedModel.rankedGame.rankedState >= ERankedState.Start)
            {
                UIUtils.SetText(label_btn_start, "rankedGame_btn_startF");
            }
            else
            {
                TimeSpan startSpan = TimeSpan.FromSeconds(rankedModel.rankedGame.startTime);
                TimeSpan endSpan = TimeSpan.FromSeconds(rankedModel.rankedGame.endTime);

                UIUtils.SetText(label_btn_start, "rankedGame_btn_startD",
                    startSpan.Hours.ToString("00"), startSpan.Minutes.ToString("00"), endSpan.Hours.ToString("00"), endSpan.Minutes.ToString("00"));
            }
        }

        // 正常赛季
        if (rankedModel.rankedGame.rankedType > ERankedType.Promotion)
        {
            // The score line is hidden for types after Promotion in the enum order and shown for
            // Promotion and the types before it.
            UIUtils.SetActive(obj_score, false);
        }
        else
        {
            UIUtils.SetActive(obj_score, true);
        }
    }

    void InitBadge()
    {
        // In a placement match the whole badge block is hidden; the season logo is loaded in both
        // cases.
        if (rankedModel.rankedGame.IsPositionMatch())
        {
            UIUtils.SetActive(obj_badge, false);
        }
        else
        {
            UIUtils.SetActive(obj_badge, true);
            icon_progress.fillAmount = rankedModel.rankedGame.GetBadgeProgress();
            UIUtils.SetSprite(icon_badge, rankedModel.rankedGame.rankedGrade.gradeIcon);
            UIUtils.SetSprite(icon_name, rankedModel.rankedGame.rankedGrade.nameIcon);
            if (!TableInit.rankedGrade.IsMax(rankedModel.rankedGame.rankedGrade))
            {
                // Below the top grade the text uses GetSplurScore; at the top grade it shows
                // curScore itself with the score20 key.
                UIUtils.SetText(label_score, "rankedGame_badge_score", rankedModel.rankedGame.GetSplurScore());
            }
            else
            {
                UIUtils.SetText(label_score, "rankedGame_badge_score20", rankedModel.rankedGame.curScore);
            }
            UIUtils.SetText(label_play, "rankedGame_badge_play", rankedModel.rankedGame.playTimes, rankedModel.rankedGame.firstTimes);
        }

        loadLogo.Show(rankedModel.rankedGame.rankedSeason.logoPath);
    }

    /// <summary>
    /// 晋升
    /// </summary>
    void InitPromotion()
    {
        // The slots are shown only for types after Normal. limit is the success cut-off given to
        // GetPromotionColor: riseRanking for Promotion, declineRanking for Decline, and a fixed 10
        // for any other type, the same values the result screen uses.
        if (rankedModel.rankedGame.rankedType > ERankedType.Normal)
        {
            UIUtils.SetActive(obj_promotion, true);
            int limit = 0;

            if (rankedModel.rankedGame.rankedType == ERankedType.Promotion)
            {
                UIUtils.SetText(label_promotion_title, "rankedGame_promotion_title");
                UIUtils.SetText(label_promotion_desc, "rankedGame_promotion_desc",
                      rankedModel.rankedGame.rankedGrade.riseTime,
                      rankedModel.rankedGame.rankedGrade.riseReachTimes,
                      rankedModel.rankedGame.rankedGrade.riseRanking);

                limit = rankedModel.rankedGame.rankedGrade.riseRanking;
            }
            else if (rankedModel.rankedGame.rankedType == ERankedType.Decline)
            {
                UIUtils.SetText(label_promotion_title, "rankedGame_decline_title");
                UIUtils.SetText(label_promotion_desc, "rankedGame_decline_desc",
                                    rankedModel.rankedGame.rankedGrade.declineTime,
                                    rankedModel.rankedGame.rankedGrade.declineReachTimes,
                                    rankedModel.rankedGame.rankedGrade.declineRanking);

                limit = rankedModel.rankedGame.rankedGrade.declineRanking;
            }
            else
            {
                UIUtils.SetText(label_promotion_title, "rankedGame_location_title");
                UIUtils.SetText(label_promotion_desc, "rankedGame_location_desc");
                limit = 10;
            }

            // Slots past the end of arrPromotionRank are not touched, so they keep their earlier
            // color and text.
            for (int i = 0, imax = Mathf.Min(rankedModel.rankedGame.arrPromotionRank.Length, arrPromIcon.Length); i < imax; ++i)
            {
                arrPromIcon[i].color = rankedModel.rankedGame.GetPromotionColor(rankedModel.rankedGame.arrPromotionRank[i], limit);
                UIUtils.SetText(arrPromLabel[i], rankedModel.rankedGame.GetPromotionRank(rankedModel.rankedGame.arrPromotionRank[i]));
            }
        }
        else
        {
            UIUtils.SetActive(obj_promotion, false);
        }
    }

    void InitReward()
    {

        // Season texts mark line breaks with '&', which is turned into a newline after lookup:
        // "a&b" shows as two lines.
        string rewardDesc = Language.ValueForKey(rankedModel.rankedGame.rankedSeason.desc).Replace('&', '\n');
        UIUtils.SetText(label_reward_desc, rewardDesc);

        string rewardDesc2 = Language.ValueForKey(rankedModel.rankedGame.rankedSeason.desc2).Replace('&', '\n');
        UIUtils.SetText(label_reward_desc2, rewardDesc2);

        Table_ItemGift giftTable = null;
        var gifDic = rankedModel.rankedGame.rankedSeason.dicRewardGift;
        // Only the first gift key in the dictionary is used. An empty dictionary leaves giftTable
        // null, which hides the slot.
        foreach (var gift in gifDic)
        {
            giftTable = TableInit.Gift[gift.Key];
            break;
        }
        // Slot 0 shows the first item of the season gift. The state label appears only when
        // curScore is strictly above rewardParam and at least one match has been played: with
        // rewardParam 1000, 1000 points are not enough and 1001 are.
        if (giftTable != null && giftTable.listItem.Count > 0)
        {
            arrEquip[0].ShowSmallIcon(giftTable.listItem[0]._iItemId, giftTable.listItem[0]._iItemNum);
            if (rankedModel.rankedGame.curScore > rankedModel.rankedGame.rankedSeason.rewardParam && rankedModel.rankedGame.playTimes > 0)
            {
                UIUtils.SetText(label_reward_state, "rankedGame_reward_00123");
                UIUtils.SetActive(label_reward_state, true);
            }
            else
            {
                UIUtils.SetText(label_reward_state, string.Empty);
                UIUtils.SetActive(label_reward_state, false);
            }
        }
        else
        {
            arrEquip[0].SetState(false);
            UIUtils.SetText(label_reward_state, string.Empty);
            UIUtils.SetActive(label_reward_state, false);
        }

        giftTable = null;
        // Slots 1 and 2 show the first two items of the grade's first rise gift. With no gift or
        // an empty one, slot 1 is hidden and label_reward_desc2, filled above, is blanked.
        gifDic = rankedModel.rankedGame.rankedGrade.riseGift;
        foreach (var gift in gifDic)
        {
            giftTable = TableInit.Gift[gift.Key];
            break;
        }
        if (giftTable != null && giftTable.listItem.Count > 0)
        {
            arrEquip[1].ShowSmallIcon(giftTable.listItem[0]._iItemId, giftTable.listItem[0]._iItemNum);
        }
        else
        {
            arrEquip[1].SetState(false);
            UIUtils.SetText(label_reward_desc2, string.Empty);
        }
        // A rise gift with only one item fills slot 1 and hides slot 2.
        if (giftTable != null && giftTable.listItem.Count > 1)
        {
            arrEquip[2].ShowSmallIcon(giftTable.listItem[1]._iItemId, giftTable.listItem[1]._iItemNum);
        }
        else
        {
            arrEquip[2].SetState(false);
        }
    }
}
