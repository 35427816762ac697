/*
 * Shows the result screen after a ranked match: the win or lose title and sound, up to seven
 * player rows, and either the badge panel or a three-slot result panel. The panel is chosen by the
 * ranked type the player held before the match (oldType). OnShow resets both progress bars and
 * then runs ShowUI, ShowState and PlayAnim in that order, which only places the bars at their
 * starting fill. When the open animation ends, OnOpenAnimFinish may show a level-up dialog and
 * calls PlayAnim(true) to start the tween. isAnimFinish gates input: clicks before that point do
 * nothing, and after it any click returns to the chapter, through a cut scene when the match ended
 * in SuccessEnd.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// UI进阶赛结算
/// </summary>
public class UIRankedBalance : UIBase
{
    #region 组件

    /// <summary>
    /// 比赛结果
    /// </summary>
    UISprite icon_result;

    /// <summary>
    /// 玩家列表
    /// </summary>
    List<UIPlayerRankedPVP> listBalance;

    /// <summary>
    /// 标题3
    /// </summary>
    UILabel label_title3;

    /// <summary>
    /// 标题
    /// </summary>
    UILabel label_title;

    /// <summary>
    /// 当前徽章
    /// </summary>
    GameObject obj_badge;

    /// <summary>
    /// 徽章品质
    /// </summary>
    UISprite icon_badge;

    /// <summary>
    /// 徽章进度
    /// </summary>
    UISprite icon_progress;

    /// <summary>
    /// 徽章进度(晚显示)
    /// </summary>
    UISprite icon_progress1;

    /// <summary>
    /// 徽章名称
    /// </summary>
    UILabel label_score;

    /// <summary>
    /// 徽章增减
    /// </summary>
    UILabel label_inc;

    /// <summary>
    /// 描述
    /// </summary>
    UILabel label_des;

    /// <summary>
    /// 当前徽章名称
    /// </summary>
    UISprite icon_name;

    /// <summary>
    /// 区间进化
    /// </summary>
    GameObject obj_promotion;

    /// <summary>
    /// 标题
    /// </summary>
    UILabel label_prom_title;

    /// <summary>
    /// 升级列表
    /// </summary>
    List<RankedBalancePromotionItem> promotions;

    /// <summary>
    /// 是否成功
    /// </summary>
    UISprite icon_PromResult;

    Transform tranfPos;
    #endregion

    /// <summary>
    /// Fetched once in CreateComponent and released in ClearUIData; every display method reads live
    /// values through these references instead of keeping copies.
    /// </summary>
    InGamingControl inControl;
    SceneObjManagerModel sceneModel;
    RankedGameModel rankedModel;

    /// <summary>
    /// 动画播完
    /// </summary>
    bool isAnimFinish = false;

    /// <summary>
    /// 上限
    /// </summary>
    int limit;

    public UIRankedBalance()
    {

    }

    /// <summary>
    /// Each player row is cleared through its own ClearDataComponent before the list is dropped, so
    /// a row can release what it holds; the other fields are only nulled, and CreateComponent
    /// rebinds them before the window is used again.
    /// </summary>
    public override void ClearUIData()
    {
        base.ClearUIData();

        icon_result = null;
        if (listBalance != null)
        {
            for (int i = 0, imax = listBalance.Count; i < imax; ++i)
            {
                listBalance[i].ClearDataComponent();
                listBalance[i] = null;
            }
            listBalance = null;
        }
        label_title3 = null;
        obj_badge = null;
        icon_badge = null;
        icon_progress = null;
        icon_progress1 = null;
        label_score = null;
        icon_name = null;
        obj_promotion = null;
        label_prom_title = null;
        icon_PromResult = null;
        tranfPos = null;
        inControl = null;
        sceneModel = null;
        rankedModel = null;
        promotions = null;
    }

    protected override void CreateComponent()
    {
        eColliderMode = UIWindowColliderMode.None;

        // These are resolved here, before any OnShow, because ShowUI, ShowState and PlayAnim all
        // read through them without null checks.
        inControl = ControlManager.GetControl<InGamingControl>();
        sceneModel = ModelManager.GetModel<SceneObjManagerModel>();
        rankedModel = ModelManager.GetModel<RankedGameModel>();
        label_title3 = UIUtils.FindComponentByChild<UILabel>(transform, "frame/icon_bg/icon_bg4/label_c1");
        label_title = UIUtils.FindComponentByChild<UILabel>(transform, "frame/icon_bg/Sprite/title");
        listBalance = new List<UIPlayerRankedPVP>();
        icon_result = UIUtils.FindComponentByChild<UISprite>(transform, "frame/top/icon_title");
        // Exactly seven rows are bound, item_0 to item_6; ShowUI never fills more than this, even
        // when the match lists more players.
        for (int i = 0; i < 7; i++)
        {
            listBalance.Add(new UIPlayerRankedPVP(UIUtils.FindComponentByChild<Transform>(transform, "frame/left/scroll_view/wrapcontent/item_{0}", i)));
        }

        obj_badge = UIUtils.FindGameObectByChild(transform, "frame/right/badge");
        icon_badge = UIUtils.FindComponentByChild<UISprite>(transform, "frame/right/badge/icon_badge");
        icon_progress = UIUtils.FindComponentByChild<UISprite>(transform, "frame/right/badge/icon_progress");
        icon_progress1 = UIUtils.FindComponentByChild<UISprite>(transform, "frame/right/badge/icon_progress1");
        label_score = UIUtils.FindComponentByChild<UILabel>(transform, "frame/right/badge/label_score");
        label_inc = UIUtils.FindComponentByChild<UILabel>(transform, "frame/right/badge/label_inc");
        icon_name = UIUtils.FindComponentByChild<UISprite>(transform, "frame/right/badge/icon_name");
        tranfPos = UIUtils.FindComponentByChild<Transform>(transform, "frame/left/scroll_view/wrapcontent");

        obj_promotion = UIUtils.FindGameObectByChild(transform, "frame/right/promotion");
        label_prom_title = UIUtils.FindComponentByChild<UILabel>(transform, "frame/icon_bg/icon_bg5/label_c1");
        label_des = UIUtils.FindComponentByChild<UILabel>(transform, "frame/right/promotion/desc");
        promotions = new List<RankedBalancePromotionItem>();
        // Three result slots are bound; the child names start at 01, so the format gets i + 1 (i =
        // 0 finds item_01).
        for (int i = 0; i < 3; i++)
        {
            promotions.Add(new RankedBalancePromotionItem(UIUtils.FindComponentByChild<Transform>(transform, "frame/right/promotion/item_0{0}", i + 1)));
        }
        icon_PromResult = UIUtils.FindComponentByChild<UISprite>(transform, "frame/right/promotion/icon_result");
    }

    protected override void OnShow(params object[] args)
    {
        base.OnShow(args);
        // Reset on every show, so a repeated show blocks clicks again and starts from empty bars
        // instead of the fill left by the last tween.
        isAnimFinish = false;
        icon_progress.fillAmount = 0;
        icon_progress1.fillAmount = 0;

        //老模式为等级徽章
        if (rankedModel.rankedGame.oldType >= ERankedType.Promotion)
        {
            // The key depends only on where oldType falls in the enum order: Promotion and any
            // type after it get key 05, any type before it gets 04.
            UIUtils.SetText(label_title3, "rankedGame_balance_05");
        }
        else
        {
            UIUtils.SetText(label_title3, "rankedGame_balance_04");
        }
        // Order matters here: ShowState fills the panels and sets limit, then PlayAnim without
        // arguments only sets the starting fill and tint; the tween waits for OnOpenAnimFinish.
        ShowUI();
        ShowState();
        PlayAnim();
    }

    protected override void OnClicked(GameObject go)
    {
        base.OnClicked(go);
        OnClick_Empty();
    }

    protected override void OnOpenAnimFinish()
    {
        base.OnOpenAnimFinish();
        // Clicks are accepted from here on, so OnClick_Empty can leave the screen.
        isAnimFinish = true;
        GlobalUI.CheckOpenTaskNotice();

        // isBadgeLevelUp picks the dialog: 1 opens it with the dialog2_ranked_title key, any
        // larger value with dialog2_ranked_title2, and 0 or less opens none; a current type of
        // Location opens no dialog, whatever the value.
        if (rankedModel.rankedGame.isBadgeLevelUp > 0 && rankedModel.rankedGame.rankedType != ERankedType.Location)
        {
            if (rankedModel.rankedGame.isBadgeLevelUp == 1)
            {
                UIPublicManager.OpenDialogOK(null, EDialogOK.RankedLevelUp, "dialog2_ranked_title", string.Empty);
            }
            else
            {
                UIPublicManager.OpenDialogOK(null, EDialogOK.RankedLevelUp, "dialog2_ranked_title2", string.Empty);
            }
        }

        //播完本身动画开始播放进度特效
        PlayAnim(true);
    }

    /// <summary>
    /// 展示状态
    /// </summary>
    void ShowState()
    {
        // Both panels are hidden and the increment text cleared first, so afterwards only the
        // panel for the matching case is visible; a type the switch doesn't handle leaves both
        // hidden.
        UIUtils.SetActive(obj_badge, false);
        UIUtils.SetActive(obj_promotion, false);

        UIUtils.SetText(label_inc, string.Empty);

        // 描述
        UIUtils.SetText(label_des, "rankedGame_rankDesc" + (int)rankedModel.rankedGame.oldType);

        // Each result-panel case sets limit before ShowArrPlay, because every slot compares its
        // rank against it: Promotion takes riseRanking and Decline takes declineRanking from the
        // grade row.
        switch (rankedModel.rankedGame.oldType)
        {
            case ERankedType.Normal: 
                //显示徽章
                UIUtils.SetActive(obj_badge, true);
                UIUtils.SetText(label_prom_title, "rankedGame_mybadge_title");
                //积分与升级
                ShowNormal();
                break;
            case ERankedType.Promotion:
                UIUtils.SetActive(obj_promotion, true);
                UIUtils.SetText(label_prom_title, "rankedGame_promotion_title1");
                limit = rankedModel.rankedGame.rankedGrade.riseRanking;
                // 展示结果列表
                ShowArrPlay();
                //第几次晋级
                int rankedTimes = rankedModel.rankedGame.RankedTimes();
                bool isSuc = rankedModel.rankedGame.IsSuccess(rankedModel.rankedGame.oldType);
                bool isFail = rankedModel.rankedGame.IsFailed(rankedModel.rankedGame.oldType);
                break;
            case ERankedType.Decline:
                UIUtils.SetActive(obj_promotion, true);
                UIUtils.SetText(label_prom_title, "rankedGame_decline_title1");
                limit = rankedModel.rankedGame.rankedGrade.declineRanking;
                // 展示结果列表
                ShowArrPlay();
                rankedTimes = rankedModel.rankedGame.RankedTimes();
                isSuc = rankedModel.rankedGame.IsSuccess(rankedModel.rankedGame.oldType);
                isFail = rankedModel.rankedGame.IsFailed(rankedModel.rankedGame.oldType);
                break;
            case ERankedType.Location:
                UIUtils.SetActive(obj_promotion, true);
                UIUtils.SetText(label_prom_title, "rankedGame_location_title1");
			    // Location uses a fixed cut-off, so a slot rank from 1 to 10 counts as success.
			    limit = 10;
                // 展示结果列表
                ShowArrPlay();
                break;
        }
    }

    /// <summary>
    /// Shows the score as a position inside the current grade band. cur is the score above the
    /// band's minimum, and total counts both ends of the band: gradingPointMin 100, gradingPointMax
    /// 199 and curScore 150 give cur 50 and total 100.
    /// </summary>
    void ShowNormal()
    {
        int cur = rankedModel.rankedGame.curScore - rankedModel.rankedGame.rankedGrade.gradingPointMin;
        int total = rankedModel.rankedGame.rankedGrade.gradingPointMax - rankedModel.rankedGame.rankedGrade.gradingPointMin + 1;
        UIUtils.SetText(label_inc, string.Empty);
        // 满级
        if (TableInit.rankedGrade.IsMax(rankedModel.rankedGame.rankedGrade))
        {
            // At the top grade only cur is shown, with no total and no change text.
            UIUtils.SetText(label_score, "rankedGame_dialog_levelUp12", cur);
        }
        else
        {
            // 位置晋级
            if (rankedModel.rankedGame.rankedType == ERankedType.Promotion)
            {
                // While the current type is Promotion, the text gets total twice, so the band
                // reads as full, and no change is shown.
                UIUtils.SetText(label_score, "rankedGame_dialog_levelUp", total, total, string.Empty);
            }
            else
            {
                UIUtils.SetText(label_score, "rankedGame_dialog_levelUp", cur, total);

                // The sign of GetBadgeInc picks the key: a positive value uses Inc1, a negative
                // one is negated for Inc0 so the text gets a positive number (-30 shows 30), and
                // zero leaves label_inc empty.
                int inc = rankedModel.rankedGame.GetBadgeInc();
                if (inc > 0)
                {
                    // 增加了
                    UIUtils.SetText(label_inc, "rankedGame_dialog_levelUpInc1", inc);
                }
                else if (inc < 0)
                {
                    // 减少了
                    UIUtils.SetText(label_inc, "rankedGame_dialog_levelUpInc0", -inc);
                }
                else
                {
                    // 没变化
                }
            }
        }

        //品质
        UIUtils.SetSprite(icon_badge, rankedModel.rankedGame.rankedGrade.gradeIcon);
        // The badge and name sprites come from the current grade row in every branch, including
        // the top grade.
        UIUtils.SetSprite(icon_name, rankedModel.rankedGame.rankedGrade.nameIcon);
    }

    /// <summary>
    /// Fills slots up to the smaller of the recorded rank count and the three bound slots; with two
    /// recorded ranks, the third slot is not touched.
    /// </summary>
    void ShowArrPlay()
    {
        for (int i = 0, imax = Mathf.Min(rankedModel.rankedGame.arrPromotionRank.Length, promotions.Count); i < imax; ++i)
        {
            promotions[i].Show(i, limit);
        }
    }

    /// <summary>
    /// 动画
    /// </summary>
    void PlayAnim(bool play = false)
    {
        // Both bars start at the GetLateBadgeProgress value. If the current progress is higher,
        // icon_progress1 gets one tint and tweens up to fCur while icon_progress stays at the
        // start. Otherwise, including when the values are equal, icon_progress1 gets another tint
        // and stays at the start while icon_progress tweens to fCur. With play false only the fill
        // and tint are set.
        float fLate = rankedModel.rankedGame.GetLateBadgeProgress();
        float fCur = rankedModel.rankedGame.GetBadgeProgress();
        if (fCur > fLate)
        {
            //进度条1做动画
            icon_progress1.depth = 13; 
            icon_progress1.color = new Color(174 / 255f, 1, 0);
            icon_progress.fillAmount = fLate;
            icon_progress1.fillAmount = fLate;
            if (play) StartCoroutine(UIAnimUtils.IconTweenAnim(icon_progress1, fCur, null));
        }
        else
        {
            //进度条做动画
            icon_progress1.depth = 13; 
            icon_progress1.color = new Color(192 / 255f, 75 / 255f, 106 / 255f);
            icon_progress1.fillAmount = fLate;
            icon_progress.fillAmount = fLate;
            if (play) StartCoroutine(UIAnimUtils.IconTweenAnim(icon_progress, fCur, null));
        }
    }


    /// <summary>
    /// 刷新玩家组件
    /// </summary>
    void ShowUI()
    {
        // 胜利状态
        if (sceneModel._MySelf.bFinishGame)
        {
            // The local player's bFinishGame decides the outcome: when set, the win sound and the
            // title1 key, otherwise the lose sound and title0.
            Singleton<SoundManager>.Instance.PlaySoundSfx(SoundManager.sfx_pvp_win);
            UIUtils.SetText(label_title, "rankedGame_title1");
        }
        else
        {
            Singleton<SoundManager>.Instance.PlaySoundSfx(SoundManager.sfx_pvp_lose);
            UIUtils.SetText(label_title, "rankedGame_title0");
        }

        // Every row is hidden before the fill, so rows left over from an earlier show with more
        // players don't stay visible.
        foreach (var a in listBalance)
        {
            a.SetState(false);
        }

        // Rows are shown for as many entries as GetAll returns, capped at seven: with four
        // players, rows 0 to 3 are filled and rows 4 to 6 stay hidden.
        var all = inControl._initMatch.GetAll();
        for (int i = 0, imax = Mathf.Min(listBalance.Count, all.Count); i < imax; ++i)
        {
            listBalance[i].SetState(true);
            listBalance[i].Show(all[i]);
        }
    }

    void OnClick_Empty()
    {
        // Until OnOpenAnimFinish sets the flag, clicks are dropped, so the player can't leave
        // during the open animation.
        if (!isAnimFinish) return;
        OnBackPVP();
    }
    
    void OnBackPVP()
    {
        // The return to the chapter is wrapped in an action so it can either run at once or be
        // passed to PlayCutScenes; only a SuccessEnd match goes through the LevelEnd cut scene.
        System.Action action = () =>
        {
            GlobalUI.OnBackChapter(inControl, inControl._initMatch.GetDefaultUI());
        };

        if (inControl._eGameEndState == EGameEndState.SuccessEnd)
        {
            inControl.PlayCutScenes(eCutScenesTriggerType.LevelEnd, action);
        }
        else
        {
            action();
        }
    }
}

/// <summary>
/// 晋升
/// </summary>
class RankedBalancePromotionItem : ComponentBase
{

    UILabel title;
    UILabel rank;
    GameObject success;
    GameObject fail;
    RankedGameModel rankedModel;

    public RankedBalancePromotionItem(Transform tranf)
        : base(tranf)
    {
    }

    protected override void OnInit()
    {
        // The children are looked up by name relative to this slot's own transform, so the same
        // names work for item_01 to item_03.
        rankedModel = ModelManager.GetModel<RankedGameModel>();
        title = UIUtils.FindComponentByChild<UILabel>(transform, "title");
        rank = UIUtils.FindComponentByChild<UILabel>(transform, "label");
        success = UIUtils.FindGameObectByChild(transform, "success");
        fail = UIUtils.FindGameObectByChild(transform, "fail");
    }


    /// <summary>
    /// Shows slot i from arrPromotionRank[i] against limit. A rank from 1 to limit shows the
    /// success mark, the rankNumber1 title and the ColorG prefix. A rank above limit shows the fail
    /// mark and the ColorR prefix. A rank of 0 shows neither mark and no prefix. With limit 3,
    /// ranks 2, 5 and 0 give success, fail and neither. The title always shows i + 1.
    /// </summary>
    public void Show(int i, int limit)
    {

        // The index is used without a bounds check; ShowArrPlay keeps i below the array length.
        int rank = rankedModel.rankedGame.arrPromotionRank[i];
        // Both marks and the plain title are reset before the branches, so a reused slot keeps
        // nothing from its last result.
        UIUtils.SetActive(success, false);
        UIUtils.SetActive(fail, false);

        UIUtils.SetText(title, "rankedGame_rankNumber0", i + 1);
        var colorKey = string.Empty;
        if (rank <= limit && rank > 0)
        {
            UIUtils.SetActive(success, true);
            UIUtils.SetText(title, "rankedGame_rankNumber1", i + 1);
            colorKey = Language.ValueForKey("rankedGame_rank_ColorG"); 
        }
        else if (rank > limit && rank > 0)
        {
            UIUtils.SetActive(fail, true);
            colorKey = Language.ValueForKey("rankedGame_rank_ColorR");
        }
        else if (rank == 0)
        {
            // 对战中
        }
        // The color text from the language table is put in front of the GetPromotionRank text;
        // when no branch set it, colorKey stays empty and the text is shown plain.
        UIUtils.SetText(this.rank, colorKey + rankedModel.rankedGame.GetPromotionRank(rank));
    }
}
