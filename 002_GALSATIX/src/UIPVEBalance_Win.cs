/*
 * Fills a PVE level's win result screen from the current match logic and its response. It shows
 * the level's tasks and stars, dropped items, gold, elapsed time and an experience bar that moves
 * from the pre-match level and EXP to the player's current ones. CreateComponent finds the
 * children once. OnShow picks the task layout by level type and fills the rewards. The end of the
 * open animation, or a skip through Btn_Empty, sets isAnimFinish, which gates the detail, back and
 * next buttons. After OnReShow, the level-up popup and the EXP animation are skipped, and the bar
 * is set straight to current values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIPVEBalance_Win : UIBase
{
    //关卡
    private UILabel label_chapter;
    private UILabel label_level;
    private GameObject obj_level;
    /// <summary>
    /// The arrays below are indexed by task slot 0 to 2, matching the children item_0 to item_2.
    /// Init_Level indexes them with the task's position in the level's task list, so a level can
    /// list at most three tasks here.
    /// </summary>
    private UISprite[] arrStar;
    private UILabel[] arrDesc;
    private UILabel[] arrBar;
    private UISprite[] arrStatus;
    private UISprite[] arrX;
    private UISprite[] arrBG0;
    private GameObject[] arrStarObjs;
    private GameObject[] arrItems;
    private UISprite[] arrD;

    //剧情
    private GameObject obj_normal;
    private UILabel labelDesc;
    private UILabel labelBar;
    private UISprite iconStatus;
    private UISprite iconX;
    private UISprite iconBG0;


    /// <summary>
    /// Five drop slots. InitReward shows only as many as the response lists, up to five.
    /// </summary>
    private UIEquipIconBase[] arrEquip;

    //下面
    private UILabel labelGold;
    private UILabel labelLV;
    private UISlider mBar;
    private UILabel labelEXP;
    private UILabel labelTime;

    private InGamingControl inControl;
    private LevelManagerModel levelModel;
    private PlayerAttriModel playerModel;
    private GameLevel gameLevel;
    /// <summary>
    /// Set in OnShow by an as cast of the controller's current match, so it is null when that match
    /// is not a NormalPVELogic. It supplies the response, the pre-match level and EXP, and the
    /// level-up check.
    /// </summary>
    private NormalPVELogic normalLogic;

    /// <summary>
    /// Table row of the pre-match level, set in InitReward. playEXPAnim reads it when the grade did
    /// not rise.
    /// </summary>
    private Table_ExpData expData;

    /// <summary>
    /// Reset to false in OnShow. It becomes true when the open animation ends or is skipped by
    /// OnAnimFinish, and until then the detail, back and next buttons do nothing.
    /// </summary>
    private bool isAnimFinish = false;
    /// <summary>
    /// Set by OnReShow, and nothing in this file sets it back to false. It switches InitReward to
    /// the direct bar path and suppresses the level-up popup.
    /// </summary>
    private bool isReShow = false;

    public UIPVEBalance_Win()
    {
        
    }

    public override void ClearUIData()
    {
        // Drops the references to most of the view objects found in CreateComponent. The
        // controller, models and level state are left as they are.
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

        arrEquip = null;

        labelGold = null;
        labelLV = null;
        mBar = null;
        labelEXP = null;
        labelTime = null;
    }

    protected override void CreateComponent()
    {
        //游戏控制器
        inControl = ControlManager.GetControl<InGamingControl>();

        levelModel = ModelManager.GetModel<LevelManagerModel>();
        playerModel = ModelManager.GetModel<PlayerAttriModel>();


        label_chapter = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/label_chapter");
        label_level = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/label_level");
        obj_level = UIUtils.FindGameObectByChild(transform, "adapter/level");
        // Task arrays are sized 3 here and the drop array 5 below. These sizes are the upper
        // limits on how many tasks and drops the show code can draw.
        arrStar = new UISprite[3];
        arrDesc = new UILabel[3];
        arrBar = new UILabel[3];
        arrStatus = new UISprite[3];
        arrX = new UISprite[3];
        arrBG0 = new UISprite[3];
        arrStarObjs = new GameObject[3];
        arrItems = new GameObject[3];
        arrD = new UISprite[3];
        for (int i = 0; i < 3; ++i)
        {
            arrStar[i] = UIUtils.FindComponentByChild<UISprite>(transform, "adapter/level/item_{0}/icon_star", i);
            arrDesc[i] = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/level/item_{0}/label_0", i);
            arrBar[i] = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/level/item_{0}/label_1", i);
            arrStatus[i] = UIUtils.FindComponentByChild<UISprite>(transform, "adapter/level/item_{0}/icon_k", i);
            arrX[i] = UIUtils.FindComponentByChild<UISprite>(transform, "adapter/level/item_{0}/icon_x", i);
            arrBG0[i] = UIUtils.FindComponentByChild<UISprite>(transform, "adapter/level/item_{0}/icon_bg0", i);
            arrStarObjs[i] = UIUtils.FindGameObectByChild(transform, "adapter/level/item_{0}/icon_star2", i);
            arrItems[i] = UIUtils.FindGameObectByChild(transform, "adapter/level/item_{0}", i);
            arrD[i] = UIUtils.FindComponentByChild<UISprite>(transform, "adapter/level/item_{0}/icon_d", i);
        }

        //剧情
        obj_normal = UIUtils.FindGameObectByChild(transform, "adapter/normal");
        labelDesc = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/normal/label_0");
        labelBar = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/normal/label_1");
        iconStatus = UIUtils.FindComponentByChild<UISprite>(transform, "adapter/normal/icon_k");
        iconX = UIUtils.FindComponentByChild<UISprite>(transform, "adapter/normal/icon_x"); 
        iconBG0 = UIUtils.FindComponentByChild<UISprite>(transform, "adapter/normal/icon_bg0");

        //掉落
        arrEquip = new UIEquipIconBase[5];
        for (int i = 0; i < 5; ++i)
        {
            arrEquip[i] = new UIEquipIconBase(UIUtils.FindComponentByChild<Transform>(transform, "adapter/box/grid/item_{0}", i));
        }
        labelGold = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/box/label_gold");
        labelLV = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/box/label_level");
        mBar = UIUtils.FindComponentByChild<UISlider>(transform, "adapter/box/Bar");
        labelEXP = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/box/label_expAdd");

        //时间
        labelTime = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/bottom/label_time");
    }

    protected override void OnShow(params object[] args)
    {
        base.OnShow(args);
        isAnimFinish = false;

        normalLogic = inControl._initMatch as NormalPVELogic;

        // The level is looked up by the controller's table id, and its table data drives the
        // chapter name, the tasks and OnNextLevel.
        gameLevel = levelModel.GetGameLevelByTableId(inControl._iTablelId);

        UIUtils.SetChapterName(label_chapter, label_level, gameLevel._tableLevelData);

        //已经用时
        UIUtils.SetText(labelTime, inControl.sceneModel._MySelf.GetGamenEndTime().ToTimeFormat());

        // Both task layouts are switched off first, and only the one matching the level type is
        // switched back on by its Init method.
        UIUtils.SetActive(obj_level, false);
        UIUtils.SetActive(obj_normal, false);
        if (gameLevel.GetLevelType() == ELevelType.Level_Guide)
        {
            Init_normal();
        }
        else
        {
            Init_Level();
        }

        InitReward();

        // The current view's colliders are switched on only when the panel is shown as a ViewUI.
        // SetCur2Collider(true) is called in every case.
        if (eViewType == EUIViewType.ViewUI)
        {
            Singleton<GUIManager>.Instance.SetCurViewCollider(true);
        }

        Singleton<GUIManager>.Instance.SetCur2Collider(true);
    }

    protected override void OnClicked(GameObject go)
    {
        base.OnClicked(go);
        // Detail, back and next return at once until isAnimFinish is set. Btn_Empty always goes
        // through, so a tap can end the animations early and unlock them.
        switch (go.name)
        {
            case "Btn_detail":
                if (!isAnimFinish)
                {
                    return;
                }
                Singleton<GUIManager>.Instance.ShowPanel<UIPVEBalance_Stunt>();
                break;
            case "Btn_back":
                if (!isAnimFinish)
                {
                    return;
                }
                // Back returns to the chapter with the logic's default UI and leaves
                // curBalanceStatus unchanged, whereas OnNextLevel sets it before making the same
                // call.
                GlobalUI.OnBackChapter(inControl, normalLogic.GetDefaultUI());
                break;
            case "Btn_next":
                if (!isAnimFinish)
                {
                    return;
                }
                OnNextLevel();
                break;
            case "Btn_Empty":
                OnAnimFinish();
                break;
        }
    }

    protected override void OnOpenAnimFinish()
    {
        base.OnOpenAnimFinish();
        //弹出升级
        if (normalLogic.CheckPlayerLevelUp() && !isReShow)
        {
            Singleton<GUIManager>.Instance.ShowPanel<UIBalanceLevelUp>(normalLogic.iPrevLevel, playerModel.m_baseInfo._PlayerGrade);
        }

        isAnimFinish = true;
    }

    protected override void OnReShow(params object[] args)
    {
        // Set before the base call, so anything that call runs already takes the re-show path.
        isReShow = true;
        base.OnReShow(args);
    }

    protected override void PlayOpenTween()
    {
        base.PlayOpenTween();
        // On a re-show, the open tween is started and then cut short through OnAnimFinish, which
        // also sets isAnimFinish if it is still false.
        if (isReShow)
        {
            OnAnimFinish();
        }
    }

    //普通关卡
    private void Init_Level()
    {
        UIUtils.SetActive(obj_level, true);
        // The task count comes from the level table, not from the response, so response.listStar
        // must have at least as many entries. Each task whose star value is above zero is drawn as
        // met; otherwise it is drawn as failed.
        int iCount = gameLevel._tableLevelData.listTask.Count;
        Table_LevelTask tableTask = null;
        for (int i = 0; i < iCount; ++i)
        {
            tableTask = TableInit.levelTask[gameLevel._tableLevelData.listTask[i]];
            // The player's current value for the task is read from the scene by the task's param
            // and type, then cast to int, which truncates any fraction.
            int iValue = (int)inControl.sceneModel._MySelf.GetValue(tableTask.param, tableTask.type);
            UIUtils.SetActive(arrX[i], false);
            if (normalLogic.response.listStar[i] > 0)
            {
                UIUtils.SetSprite(arrStar[i], "ui-zanting-xingxing01");
                // The [bbc8d0] colour tag in the task text is replaced by the met colour here and
                // by the failed colour in the else branch, and a trailing [-] closes it.
                UIUtils.SetText(arrDesc[i], Language.ValueForKey(tableTask.name, tableTask.reach).Replace("[bbc8d0]", "[ffffff]") + "[-]");
                UIUtils.SetSprite(arrStatus[i], "ui-jiesuan-duihaokuang");
                UIUtils.SetActive(arrD[i], true);
                // Only tasks flagged DataType get a progress line. For a value of 3 and a reach of
                // 5, pve_rich_0_bar is formatted with 3, 5 and the unit key's text; other tasks
                // get an empty line.
                if (tableTask.DataType)
                {
                    UIUtils.SetText(arrBar[i], Language.ValueForKey("pve_rich_0_bar", iValue, tableTask.reach, Language.ValueForKey(tableTask.unit)));
                }
                else
                {
                    UIUtils.SetText(arrBar[i], string.Empty);
                }
                arrBG0[i].color = new Color32(174, 255, 0, 255);
                // Met slots play tween group 7 on their own item. OnAnimFinish ends group 7 on the
                // panel transform when the animation is skipped.
                UIPlayTween playTween = UIUtils.GetCustomComponent<UIPlayTween>(arrItems[i]);
                playTween.Play(7);
            }
            else
            {
                UIUtils.SetSprite(arrStar[i], "ui-zanting-xingxing02");
                UIUtils.SetText(arrDesc[i], Language.ValueForKey(tableTask.name, tableTask.reach).Replace("[bbc8d0]", "[54668a]") + "[-]");
                UIUtils.SetSprite(arrStatus[i], "ui-saidaotiaozhan-chuang");
                UIUtils.SetActive(arrX[i], true);
                if (tableTask.DataType)
                {
                    UIUtils.SetText(arrBar[i], Language.ValueForKey("pve_rich_1_bar2", iValue, tableTask.reach, Language.ValueForKey(tableTask.unit)));
                }
                else
                {
                    UIUtils.SetText(arrBar[i], string.Empty);
                }
                arrBG0[i].color = new Color32(84, 102, 138, 255);
                // Failed slots also hide the second star object and the icon_d sprite, which met
                // slots turn on or leave as they are.
                UIUtils.SetActive(arrStarObjs[i], false);
                UIUtils.SetActive(arrD[i], false);
            }
        }
    }

    //剧情关卡
    private void Init_normal()
    {
        UIUtils.SetActive(obj_normal, true);
        // Uses only the first task and listStar[0]. When the task has no DataType, the bar text is
        // emptied and the description is moved to local y 30, keeping its x and z.
        Table_LevelTask tableTask = TableInit.levelTask[gameLevel._tableLevelData.listTask[0]];
        int iValue = (int)inControl.sceneModel._MySelf.GetValue(tableTask.param, tableTask.type);
        UIUtils.SetActive(iconX, false);
        if (normalLogic.response.listStar[0] > 0)
        {
            UIUtils.SetText(labelDesc, Language.ValueForKey(tableTask.name, tableTask.reach).Replace("[bbc8d0]", "[ffffff]") + "[-]");
            UIUtils.SetSprite(iconStatus, "ui-jiesuan-duihaokuang");
            if (!tableTask.DataType)
            {
                UIUtils.SetText(labelBar, string.Empty);
                labelDesc.transform.localPosition = new Vector3(labelDesc.transform.localPosition.x, 30, labelDesc.transform.localPosition.z);
            }
            else
            {
                UIUtils.SetText(labelBar, Language.ValueForKey("pve_rich_0_bar", iValue, tableTask.reach, Language.ValueForKey(tableTask.unit)));
            }
            iconBG0.color = new Color32(174, 255, 0, 255);
        }
        else
        {
            UIUtils.SetText(labelDesc, Language.ValueForKey(tableTask.name, tableTask.reach).Replace("[bbc8d0]", "[54668a]") + "[-]");
            UIUtils.SetSprite(iconStatus, "ui-saidaotiaozhan-chuang");
            if (!tableTask.DataType)
            {
                UIUtils.SetText(labelBar, string.Empty);
                labelDesc.transform.localPosition = new Vector3(labelDesc.transform.localPosition.x, 30, labelDesc.transform.localPosition.z);
            }
            else
            {
                UIUtils.SetText(labelBar, Language.ValueForKey("pve_rich_1_bar2", iValue, tableTask.reach, Language.ValueForKey(tableTask.unit)));
            }

            UIUtils.SetActive(iconX, true);
            iconBG0.color = new Color32(84, 102, 138, 255);
        }
    }

    //掉落
    private void InitReward()
    {
        // All five slots are hidden first, then the first min(count, 5) are shown. For example, 7
        // rewards fill all five slots, 2 rewards leave slots 2 to 4 hidden, and a null list leaves
        // every slot hidden.
        for (int i = 0; i < arrEquip.Length; ++i)
        {
            UIUtils.SetActive(arrEquip[i].gameObject, false);
        }
        if (normalLogic.response.listRewardItem != null)
        {
            int count = Mathf.Min(normalLogic.response.listRewardItem.Count, arrEquip.Length);
            for (int i = 0; i < count; ++i)
            {
                UIUtils.SetActive(arrEquip[i].gameObject, true);
                arrEquip[i].ShowSmallIcon(normalLogic.response.listRewardItem[i]._iItemTableId, normalLogic.response.listRewardItem[i]._iNum, 28);
            }
        }

        UIUtils.SetText(labelGold, Language.ValueForKey("pve_rich_gold2", normalLogic.response.iGold));

        // A re-show puts the current grade and EXP on the label and bar directly. A first show
        // starts from the pre-match level and EXP and lets playEXPAnim move the bar to the current
        // values.
        if (isReShow)
        {
            int curLevel = playerModel.m_baseInfo._PlayerGrade;

            UIUtils.SetData(labelLV, Language.ValueForKey("balance03_tip_playerLevel", curLevel));

            Table_ExpData levelexp = TableInit.Exp[curLevel];
            // Fill is EXP divided by the level row's mExp. For example, 150 out of 600 gives 0.25.
            float fValue = (float)playerModel.m_baseInfo._iPlayerEXP / (float)levelexp.mExp;

            UIUtils.SetData(mBar, fValue);
        }
        else
        {
            UIUtils.SetText(labelLV, Language.ValueForKey("balance03_tip_playerLevel", normalLogic.iPrevLevel));

            expData = TableInit.Exp[normalLogic.iPrevLevel];
            // Without a row for the pre-match level, the bar keeps whatever value it already had
            // before the animation starts.
            if (expData != null)
            {
                UIUtils.SetValue(mBar, (float)normalLogic.iPrevEXP / (float)expData.mExp);
            }
            UIUtils.SetText(labelEXP, Language.ValueForKey("balance03_tip_expAdd", normalLogic.response.iEXP));

            StartCoroutine(playEXPAnim());
        }
    }

    /// <summary>
    /// Coroutine that stops at once if the panel object is inactive. When the current grade is
    /// above the pre-match level, it fills the bar to 1, then in the callback resets it to 0, shows
    /// the new level and fills to the current EXP ratio. Otherwise it tweens from the pre-match
    /// ratio to the current one. Only one level step is drawn: going from level 4 to 6 fills once
    /// and then shows level 6.
    /// </summary>
    IEnumerator playEXPAnim()
    {
        int targetLevel = playerModel.m_baseInfo._PlayerGrade;
        if (!gameObject.activeSelf)
        {
            yield break;
        }
        if (targetLevel > normalLogic.iPrevLevel)
        {
            //满了
            Table_ExpData levelexp = TableInit.Exp[targetLevel];
            float target = (float)playerModel.m_baseInfo._iPlayerEXP / (float)levelexp.mExp;
            StartCoroutine(UIAnimUtils.SliderTweenAnim(mBar, 1.0f, delegate()
            {
                UIUtils.SetData(mBar, 0f);
                UIUtils.SetData(labelLV, Language.ValueForKey("balance03_tip_playerLevel", targetLevel));
                StartCoroutine(UIAnimUtils.SliderTweenAnim(mBar, target, null));
            }));
        }
        else
        {
            //没满
            float target = (float)playerModel.m_baseInfo._iPlayerEXP / (float)expData.mExp;
            // Same level, so the ratio uses expData, the pre-match level's row set in InitReward,
            // before the tween starts.
            StartCoroutine(UIAnimUtils.SliderTweenAnim(mBar, target, null));
        }
    }

    //下一关卡
    private void OnNextLevel()
    {
        // Sets levelModel.curBalanceStatus from only the first entry of _listUnlockLevels, then
        // returns to the chapter. It is 0 when that level is an open Level_Guide level or when
        // nothing is unlocked. It is the level's id when CheckIsOpenByLevelId accepts it, and -1
        // otherwise.
        if (gameLevel._tableLevelData._listUnlockLevels.Count > 0)
        {
            int nextLevelId = gameLevel._tableLevelData._listUnlockLevels[0];

            GameLevel nextLevel = levelModel.GetGameLevelByTableId(nextLevelId);

            if (nextLevel != null && nextLevel.GetLevelType() == ELevelType.Level_Guide && nextLevel._eLevelStatus == ENUM_LevelStatus.Open)
            {
                levelModel.curBalanceStatus = 0;
            }
            else if (levelModel.CheckIsOpenByLevelId(nextLevelId))
            {
                levelModel.curBalanceStatus = nextLevelId;
            }
            else
            {
                levelModel.curBalanceStatus = -1;
            }
        }
        else
        {
            levelModel.curBalanceStatus = 0;
        }
        GlobalUI.OnBackChapter(inControl, normalLogic.GetDefaultUI());
    }

    private void OnAnimFinish()
    {
        // Works only once per show. It ends tween groups 1 and 7 on the panel, calls closeAllTween
        // and sets isAnimFinish, so later calls do nothing.
        if (!isAnimFinish)
        {
            TweenUtils.End(transform, 1);
            TweenUtils.End(transform, 7);

            closeAllTween();

            isAnimFinish = true;
        }
    }
}
