/*
 * Shows the PVE defeat summary: chapter and level names, finish time, task results, and how the
 * current car's performance points compare with the level's requirement. OnShow reads the match
 * logic as NormalPVELogic and the level from the level model, fills either the three-task level
 * layout or the single-task normal layout, then runs InitReward. Buttons other than Btn_Empty are
 * ignored until the open animation finishes, while Btn_Empty only acts before then, to skip the
 * animation. When the animation ends, a level-up panel may open on top.
 */
using UnityEngine;

public class UIPVEBalance_Lost : UIBase 
{
    //ui
    private UILabel label_chapter;
    private UILabel label_level;
    private GameObject obj_level;
    /// <summary>
    /// Per-task widget columns of three entries each, bound to item_0 to item_2; entry i belongs to
    /// task i of the level.
    /// </summary>
    private UISprite[] arrStar;
    private UILabel[] arrDesc;
    private UILabel[] arrBar;
    private UISprite[] arrStatus;
    private UISprite[] arrX;
    private UISprite[] arrBG0;
    private GameObject obj_normal;
    private UILabel labelDesc;
    private UILabel labelBar;
    private UISprite iconStatus;
    private UISprite iconX;
    private UISprite iconBG0;
    private UILabel labelCurPref;
    private UILabel labelTTPref;
    private UILabel labelTime;

    //cache
    private InGamingControl inControl;
    private LevelManagerModel levelModel;
    private PlayerAttriModel playerModel;
    private GameLevel gameLevel;
    private NormalPVELogic normalLogic;
    private Table_ExpData expData;
    /// <summary>
    /// False from OnShow until OnOpenAnimFinish; every button except Btn_Empty waits for it.
    /// </summary>
    private bool isAnimFinish;

    /// <summary>
    /// Drops widget references; the cached controls, models and level stay set.
    /// </summary>
    public override void ClearUIData()
    {
        base.ClearUIData();

        label_chapter = null;
        label_level = null;
        obj_level = null;
        arrStar = null;
        arrDesc = null;
        arrBar = null;
        arrStatus = null;
        arrX = null;
        obj_normal = null;
        labelDesc = null;
        labelBar = null;
        iconStatus = null;
        iconX = null;
        labelTime = null;
    }

    protected override void CreateComponent()
    {
        inControl = ControlManager.GetControl<InGamingControl>();
        levelModel = ModelManager.GetModel<LevelManagerModel>();
        playerModel = ModelManager.GetModel<PlayerAttriModel>();

        label_chapter = UIUtils.FindComponentByChild<UILabel>(this.transform, "adapter/label_chapter");
        label_level = UIUtils.FindComponentByChild<UILabel>(this.transform, "adapter/label_level");

        obj_level = UIUtils.FindGameObectByChild(this.transform, "adapter/level");
        // Init_Level indexes these arrays by task position, so it needs a level with at most three
        // tasks.
        arrStar = new UISprite[3];
        arrDesc = new UILabel[3];
        arrBar = new UILabel[3];
        arrStatus = new UISprite[3];
        arrX = new UISprite[3];
        arrBG0 = new UISprite[3];
        for (int i = 0; i < 3; i++)
        {
            arrStar[i] = UIUtils.FindComponentByChild<UISprite>(this.transform, string.Format("adapter/level/item_{0}/icon_star", i));
            arrDesc[i] = UIUtils.FindComponentByChild<UILabel>(this.transform, string.Format("adapter/level/item_{0}/label_0", i));
            arrBar[i] = UIUtils.FindComponentByChild<UILabel>(this.transform, string.Format("adapter/level/item_{0}/label_1", i));
            arrStatus[i] = UIUtils.FindComponentByChild<UISprite>(this.transform, string.Format("adapter/level/item_{0}/icon_k", i));
            arrX[i] = UIUtils.FindComponentByChild<UISprite>(this.transform, string.Format("adapter/level/item_{0}/icon_x", i));
            arrBG0[i] = UIUtils.FindComponentByChild<UISprite>(this.transform, string.Format("adapter/level/item_{0}/icon_bg0", i));
        }

        obj_normal = UIUtils.FindGameObectByChild(this.transform, "adapter/normal");
        labelDesc = UIUtils.FindComponentByChild<UILabel>(this.transform, "adapter/normal/label_0");
        labelBar = UIUtils.FindComponentByChild<UILabel>(this.transform, "adapter/normal/label_1");
        iconStatus = UIUtils.FindComponentByChild<UISprite>(this.transform, "adapter/normal/icon_k");
        iconX = UIUtils.FindComponentByChild<UISprite>(this.transform, "adapter/normal/icon_x");
        iconBG0 = UIUtils.FindComponentByChild<UISprite>(this.transform, "adapter/normal/icon_bg0");

        labelCurPref = UIUtils.FindComponentByChild<UILabel>(this.transform, "adapter/box/label_cur");
        labelTTPref = UIUtils.FindComponentByChild<UILabel>(this.transform, "adapter/box/label_tt");
        labelTime = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/bottom/label_time");
    }

    protected override void OnShow(params object[] args)
    {
        base.OnShow(args);

        isAnimFinish = false;

        // From here on, this panel reads star results, the default UI and level-up state from the
        // logic as NormalPVELogic.
        normalLogic = inControl._initMatch as NormalPVELogic;

        gameLevel = levelModel.GetGameLevelByTableId(inControl._iTablelId);

        UIUtils.SetChapterName(label_chapter, label_level, gameLevel._tableLevelData);
        UIUtils.SetText(labelTime, Utils.ToTimeFormat(inControl.sceneModel._MySelf.GetGamenEndTime()));

        UIUtils.SetActive(obj_level, false);
        UIUtils.SetActive(obj_normal, false);

        // Normal levels show one task; every other level type uses the three-slot layout.
        if (gameLevel.GetLevelType() == ELevelType.Level_Normal)
        {
            Init_normal();
        }
        else
        {
            // 关卡
            Init_Level();
        }

        InitReward();

        if (eViewType == EUIViewType.ViewUI)
            Singleton<GUIManager>.Instance.SetCurViewCollider(true);
        Singleton<GUIManager>.Instance.SetCur2Collider(true);
    }

    protected override void OnClicked(GameObject go)
    {
        base.OnClicked(go);

        switch (go.name)
        {
            case "Btn_back":
                if (!isAnimFinish) { return; }

                GlobalUI.OnBackChapter(inControl, normalLogic.GetDefaultUI());
                break;
            case "Btn_next":
                if (!isAnimFinish) { return; }

                // Btn_next starts the same level id again as a NormalPVE battle.
                Singleton<SceneManager>.Instance.InitBattleSceneData(inControl._iTablelId, EGameMatchType.NormalPVE);
                break;
            case "Btn_garage":
                if (!isAnimFinish) { return; }

                // Garage and shop react only when their function is open; otherwise the click does
                // nothing.
                if (GlobalUI.CheckIsFuncOpen(EFuncOpen.TotalChange))
                {
                    GlobalUI.OnBackChapter(inControl, typeof(UIGaragePanel).Name);
                }
                break;
            case "Btn_shop":
                if (!isAnimFinish) { return; }

                if (GlobalUI.CheckIsFuncOpen(EFuncOpen.TotalDrow))
                {
                    GlobalUI.OnBackChapter(inControl, typeof(UIWharfDetails).Name, 1801005);
                }
                break;
            // Works only while the open animation runs: it ends the tweens instead of leaving the
            // panel.
            case "Btn_Empty":
                if (isAnimFinish) { return; }

                TweenUtils.End(transform, 1);
                closeAllTween();
                break;
        }
    }

    /// <summary>
    /// The level-up panel opens on top once the open animation ends. isAnimFinish is set
    /// afterwards, which unlocks the buttons.
    /// </summary>
    protected override void OnOpenAnimFinish()
    {
        base.OnOpenAnimFinish();

        if (normalLogic.CheckPlayerLevelUp())
        {
            Singleton<GUIManager>.Instance.ShowPanel<UIBalanceLevelUp>(normalLogic.iPrevLevel, playerModel.m_baseInfo._PlayerGrade);
        }

        isAnimFinish = true;
    }

    #region level数据初始化

    /// <summary>
    /// A task counts as met when listStar[i] &gt; 0. Met tasks get the full star, check box, full
    /// alpha, the met background tint and, for data-typed tasks, a value/target progress line.
    /// Unmet tasks get the dim star, the cross, the unmet tint and a different progress format.
    /// From the second task on, unmet tasks are also masked with half alpha, a placeholder bar, and
    /// a hidden star, cross and box.
    /// </summary>
    void Init_Level()
    {
        UIUtils.SetActive(obj_level, true);

        int count = gameLevel._tableLevelData.listTask.Count;
        Table_LevelTask data = null;
        for (int i = 0; i < count; i++)
        {
            data = TableInit.levelTask[gameLevel._tableLevelData.listTask[i]];
            float value = inControl.sceneModel._MySelf.GetValue(data.param, data.type);
            // The cross starts hidden, and only the unmet branch turns it on again.
            UIUtils.SetActive(arrX[i], false);
            if (normalLogic.response.listStar[i] > 0)
            {
                UIUtils.SetSprite(arrStar[i], "ui-zanting-xingxing01");
                UIUtils.SetActive(arrStar[i], true);
                UIUtils.SetActive(arrStatus[i], true);
                UIUtils.SetAlpha(arrDesc[i], 1f);
                UIUtils.SetAlpha(arrBar[i], 1f);
                // The [bbc8d0] colour tag in the localized task text is replaced with the met or
                // unmet colour, and [-] closes the colour span.
                UIUtils.SetText(arrDesc[i], Language.ValueForKey(data.name, data.reach).Replace("[bbc8d0]", "[ffffff]") + "[-]");
                UIUtils.SetSprite(arrStatus[i], "ui-jiesuan-duihaokuang");
                if (data.DataType)
                {
                    UIUtils.SetText(arrBar[i], Language.ValueForKey("pve_rich_0_bar", value, data.reach, Language.ValueForKey(data.unit)));
                }
                else
                {
                    UIUtils.SetText(arrBar[i], string.Empty);
                }
                arrBG0[i].color = new Color32(174, 255, 0, 255);
            }
            else
            {
                UIUtils.SetSprite(arrStar[i], "ui-zanting-xingxing02");
                UIUtils.SetText(arrDesc[i], Language.ValueForKey(data.name, data.reach).Replace("[bbc8d0]", "[54668a]") + "[-]");
                UIUtils.SetSprite(arrStatus[i], "ui-saidaotiaozhan-chuang");
                UIUtils.SetActive(arrX[i], true);
                if (data.DataType)
                {
                    UIUtils.SetText(arrBar[i], Language.ValueForKey("pve_rich_1_bar2", value, data.reach, Language.ValueForKey(data.unit)));
                }
                else
                {
                    UIUtils.SetText(arrBar[i], string.Empty);
                }
                arrBG0[i].color = new Color32(84, 102, 138, 255);

                // 第一项以外的任务隐藏相关信息
                if (i > 0)
                {
                    UIUtils.SetActive(arrStar[i], false);
                    UIUtils.SetAlpha(arrDesc[i], 0.5f);
                    UIUtils.SetText(arrBar[i], "[54668a]--/---[-]");
                    UIUtils.SetAlpha(arrBar[i], 0.5f);
                    UIUtils.SetActive(arrX[i], false);
                    UIUtils.SetActive(arrStatus[i], false);
                }
            }
        }
    }

    #endregion


    #region normal数据初始化

    /// <summary>
    /// Uses the same met and unmet styling as Init_Level, but only for the first task and with the
    /// value truncated to int. When the task has no progress line, the description moves to local y
    /// 30.
    /// </summary>
    void Init_normal()
    {
        UIUtils.SetActive(obj_normal, true);
        Table_LevelTask data = TableInit.levelTask[gameLevel._tableLevelData.listTask[0]];
        int value = (int)inControl.sceneModel._MySelf.GetValue(data.param, data.type);
        UIUtils.SetActive(iconX, false);
        if (normalLogic.response.listStar[0] > 0)
        {
            UIUtils.SetText(labelDesc, Language.ValueForKey(data.name, data.reach).Replace("[bbc8d0]", "[ffffff]") + "[-]");
            UIUtils.SetSprite(iconStatus, "ui-jiesuan-duihaokuang");
            if (data.DataType)
            {
                UIUtils.SetText(labelBar, Language.ValueForKey("pve_rich_0_bar", value, data.reach, Language.ValueForKey(data.unit)));
            }
            else
            {
                UIUtils.SetText(labelBar, string.Empty);

                labelDesc.transform.localPosition = new Vector3(labelDesc.transform.localPosition.x, 30f, labelDesc.transform.localPosition.z);
            }
            iconBG0.color = new Color32(174, 255, 0, 255);
        }
        else
        {
            UIUtils.SetText(labelDesc, Language.ValueForKey(data.name, data.reach).Replace("[bbc8d0]", "[54668a]") + "[-]");
            UIUtils.SetSprite(iconStatus, "ui-saidaotiaozhan-chuang");
            if (data.DataType)
            {
                UIUtils.SetText(labelBar, Language.ValueForKey("pve_rich_1_bar2", value, data.reach, Language.ValueForKey(data.unit)));
            }
            else
            {
                UIUtils.SetText(labelBar, string.Empty);

                labelDesc.transform.localPosition = new Vector3(labelDesc.transform.localPosition.x, 30f, labelDesc.transform.localPosition.z);
            }
            UIUtils.SetActive(iconX, true);
            iconBG0.color = new Color32(84, 102, 138, 255);
        }
    }

    #endregion

    /// <summary>
    /// Shows the level's required performance points and picks one of three messages for the
    /// current car: above the requirement, short by at most 10 percent, or short by more. With a
    /// requirement of 1000, a car at 920 is short by 80, which is within 100, so pref3 is used; a
    /// car at 850 is short by 150, so pref2; a car at exactly 1000 is not above and is short by 0,
    /// so pref3.
    /// </summary>
    void InitReward()
    {
        UIUtils.SetText(labelTTPref, "pve_lost_bb_pref", gameLevel._tableLevelData._iPerformancePoints);

        if (playerModel.GetCurCarItem()._iCarPrefPoint > gameLevel._tableLevelData._iPerformancePoints)
        {
            UIUtils.SetText(labelCurPref, "pve_lost_cur_pref1", playerModel.GetCurCarItem()._iCarPrefPoint);
        }
        else
        {
            int diff = gameLevel._tableLevelData._iPerformancePoints - playerModel.GetCurCarItem()._iCarPrefPoint;
            if (diff <= gameLevel._tableLevelData._iPerformancePoints * 0.1f)
            {
                UIUtils.SetText(labelCurPref, "pve_lost_cur_pref3", playerModel.GetCurCarItem()._iCarPrefPoint);
            }
            else
            {
                UIUtils.SetText(labelCurPref, "pve_lost_cur_pref2", playerModel.GetCurCarItem()._iCarPrefPoint);
            }
        }
    }
}
