/*
 * Runs the chapter screen, which shows either the normal or the alam chapter map through its own
 * UIChapterCenterPack and shares one UIChapterBottomPack between them. The LevelManagerModel flag
 * bNormalLevel decides which center pack gets arrow clicks, refreshes and unlocks driven by
 * account-level events. CreateComponent must run before OnShow, because OnShow uses the packs and
 * the model it creates. OnShow starts both packs from the model's focus levels and may open a
 * post-level story pop. Once the open animation ends, a pending balance status or a focused level
 * opens the level-ready panel. OnDisable clears the focus level, and after a back navigation it
 * returns the model to normal mode.
 */
using System;
using UnityEngine;

/// <summary>
/// Chapter panel
/// </summary>
public class UIChapterPanel : UIPanelBase
{
    #region Properties

    // Sub packages of this panel.
    private UIChapterCenterPack normalPack;
    /// <summary>
    /// Built on "adapter/alam"; it is shown on every OnShow, but only the pack matching
    /// levelModel.bNormalLevel is refreshed and animated open.
    /// </summary>
    private UIChapterCenterPack alamPack;
    private UIChapterBottomPack bottomPack;

    /// <summary>
    /// Fetched in CreateComponent; ProcessEvent is the only method that checks it for null.
    /// </summary>
    private LevelManagerModel levelModel;
    /// <summary>
    /// Incremented on each OnShow, so OnDisable resets the focus level only if the panel has been
    /// shown at least once.
    /// </summary>
    private int iFocusCount;
    /// <summary>
    /// Written by both init methods; onInit_Alam runs second in OnShow, so after a show this holds
    /// the alam lock state.
    /// </summary>
    public bool bIsLockState;
    /// <summary>
    /// Cleared on every OnShow and set by the back and main buttons; OnDisable reads it to put the
    /// model back into normal mode.
    /// </summary>
    private bool isBack;

    #endregion

    #region Main logic

    public UIChapterPanel()
    {

    }

    public override ModelBase[] GetModelData()
    {
        return new ModelBase[] { levelModel};
    }

    public override void ClearUIData()
    {
        // Each pack releases its components and is nulled, so a second call skips it.
        base.ClearUIData();
        if (normalPack != null)
        {
            normalPack.ClearDataComponent();
            normalPack = null;
        }
        if (alamPack != null)
        {
            alamPack.ClearDataComponent();
            alamPack = null;
        }
        if (bottomPack != null)
        {
            bottomPack.ClearDataComponent();
            bottomPack = null;
        }
    }

    protected override void CreateComponent()
    {
        base.CreateComponent();

        this._topPack.SetModeName("InterfaceName_Career");


        levelModel = ModelManager.GetModel<LevelManagerModel>();

        // Both center packs sit under "adapter", and the bottom pack is built on "adapter" itself.
        normalPack = new UIChapterCenterPack(UIUtils.FindComponentByChild<Transform>(mTransform, "adapter/normal"), EMapType.NormalLevel);
        alamPack = new UIChapterCenterPack(UIUtils.FindComponentByChild<Transform>(mTransform, "adapter/alam"), EMapType.AlamLevel);
        bottomPack = new UIChapterBottomPack(UIUtils.FindComponentByChild<Transform>(mTransform, "adapter"));

        iFocusCount = 0;
    }

    protected override void OnShow(params object[] args)
    {
        base.OnShow(args);
        isBack = false;
        // Star counts are recalculated before the packs read them.
        levelModel.CalChapterStarCount();
        // Both packs are initialised before setMapType picks one; the chapter indexes they return
        // are not used here.
        onInit_Normal();
        onInit_Alam();

        setMapType(levelModel.bNormalLevel);
        bottomPack.SetNormal(levelModel.bNormalLevel);
        
        // A pending story pop takes precedence, and the black-shop notice is checked only when no
        // pop opened.
        if (!onOpenTalkNext())
        {
            GlobalUI.CheckOpenBlackShopNotice();
        }

        iFocusCount++;
    }

    protected override void OnClicked(GameObject go)
    {
        base.OnClicked(go);
        switch (go.name)
        {
            case "Btn_Left":
                // The arrows act only on the pack of the current mode.
                if (levelModel.bNormalLevel)
                {
                    normalPack.OnClick_Left();
                }
                else
                {
                    alamPack.OnClick_Left();
                }
                break;
            case "Btn_Right":
                if (levelModel.bNormalLevel)
                {
                    normalPack.OnClick_Right();
                }
                else
                {
                    alamPack.OnClick_Right();
                }
                break;
            case "Btn_Alam":
                // Alam mode is entered only when this function-open check passes; onClick_Alam
                // then also needs alam chapter 0 to be open.
                if (GlobalUI.CheckIsFuncOpen(EFuncOpen.AlamLevel, true))
                {
                    onClick_Alam();
                }
                break;
            case "Btn_Normal":
                onClick_Normal();
                break;
            case "Btn_back":
            case "Btn_main":
                // Set before navigating away, so that OnDisable sees it.
                isBack = true;
                if (GlobalUI.CheckMaterialNotice())
                {
                    GlobalUI.AutoBackToEquipStrength();
                }
                else
                {
                    GUIManager.Instance.OnBack();
                }
                break;

        }
    }

    protected override void OnHide()
    {
        base.OnHide();
        normalPack.Hide();
        alamPack.Hide();
        alamPack.PlayCloseAnim();
        normalPack.PlayCloseAnim();
    }

    protected override void OnOpenAnimFinish()
    {
        base.OnOpenAnimFinish();

        // While a guide is running, the guide flow runs instead of any panel opening
        // automatically.
        if (!GuideStatic.IsGuiding())
        {
            // A positive status is passed to UILevelReadyPanel, while a negative one shows the
            // lock text of the map group after the current pack's maxIndex. For example, normal
            // mode with maxIndex 2 looks up group 3 of NormalLevel.
            if (levelModel.curBalanceStatus != 0)
            {
                if (levelModel.curBalanceStatus > 0)
                {
                    GUIManager.Instance.ShowPanel<UILevelReadyPanel>(new object[] { levelModel.curBalanceStatus });
                }
                else if(levelModel.curBalanceStatus < 0)
                {
                    EMapType type;
                    int index;
                    if (levelModel.bNormalLevel)
                    {
                        type = EMapType.NormalLevel;
                        index = (normalPack.maxIndex + 1);
                    }
                    else
                    {
                        type = EMapType.AlamLevel;
                        index = (alamPack.maxIndex + 1);
                    }
                    Table_MapGroup mapGroupData = TableInit.MapGroup.GetTableDataById(type, index);
                    if (mapGroupData != null)
                    {
                        UIPublicManager.OpenDialogWarnText(mapGroupData.sLockText);
                    }

                }
                // The status is cleared so it is handled once, and the return skips the
                // focus-level step.
                levelModel.curBalanceStatus = 0;
                return;
            }

            int levelId = 0;
            if (levelModel.bNormalLevel)
            {
                levelId = levelModel.normalManager.iFocusLevelId;
            }
            else
            {
                levelId = levelModel.almaManager.iFocusLevelId;
            }
            // With no pending status, the ready panel opens for the current mode's focus level,
            // but only if that level is positive.
            if (levelId > 0)
            {
                GUIManager.Instance.ShowPanel<UILevelReadyPanel>(new object[] { levelId });
            }
        }
        else
        {
            GuideStatic.checkOpenGuide();
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        EventManager.RegisterEvent(eEventDefine.EventType_AccountLevel, this);
        EventManager.RegisterEvent(eEventDefine.EventType_FuncTip, this);
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        if (iFocusCount > 0)
        {
            // The value -1 clears the focus level, so a later show does not reopen the ready panel
            // for it.
            levelModel.SetFocusLevelId(-1);
            if (isBack)
            {
                levelModel.SetIsNormalLevel(true);
            }
        }

        EventManager.UnRegisterEvent(eEventDefine.EventType_AccountLevel, this);
        EventManager.UnRegisterEvent(eEventDefine.EventType_FuncTip, this);
    }

    public override void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param)
    {
        base.ProcessEvent(evt, param);

        // FuncTip refreshes red dots and then falls through; only AccountLevel continues past the
        // next check.
        if (evt == eEventDefine.EventType_FuncTip)
        {
            bottomPack.ResetReddot();
        }
        if (evt != eEventDefine.EventType_AccountLevel || levelModel == null)
            return;

        if (levelModel.bNormalLevel)
        {
            // If the new account level unlocks the current mode, the menu is refreshed, the
            // chapter is unlocked in the model, the bottom pack moves to curIndex + 1 and the open
            // animation replays; nothing happens while the mode stays locked.
            bool  isLockState  = levelModel.CheckIsLockState(true);

            if (!isLockState)
            {
                normalPack.RefreshMenu(isLockState);
                levelModel.UnLockLevelChapter(true);
                bottomPack.Show(normalPack.curIndex + 1);
                normalPack.PlayOpenAnim();
            }
        }
        else
        {
            bool isLockState = levelModel.CheckIsLockState(false);
            if (!isLockState)
            {
                alamPack.RefreshMenu(isLockState);
                levelModel.UnLockLevelChapter(false);
                bottomPack.Show(alamPack.curIndex + 1);
                alamPack.PlayOpenAnim();
            }
        }
    }

    public void Refresh()
    {
        if (levelModel.bNormalLevel)
        {
            normalPack.Refresh();
        }
        else
        {
            alamPack.Refresh();
        }
    }

    /// <summary>
    /// Passed to both center packs as their selection callback and forwarded to the bottom pack.
    /// </summary>
    public void OnSelect(bool bLeft, int iChapter)
    {
        bottomPack.OnSelect(bLeft, iChapter);
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// The bNormal argument is not read; the branch follows levelModel.bNormalLevel, so callers
    /// must set the model mode first. The pack being left only plays its close animation.
    /// </summary>
    private void setMapType(bool bNormal)
    {
        if (levelModel.bNormalLevel)
        {
            alamPack.PlayCloseAnim();
            normalPack.gameObject.SetActive(true);
            bottomPack.Show(normalPack.curIndex + 1);
            normalPack.RefreshTitle();
            normalPack.Refresh();
            normalPack.PlayOpenAnim();
        }
        else
        {
            normalPack.PlayCloseAnim();
            alamPack.gameObject.SetActive(true);
            bottomPack.Show(alamPack.curIndex + 1);
            alamPack.RefreshTitle();
            alamPack.Refresh();
            alamPack.PlayOpenAnim();
        }

    }

    private int onInit_Alam()
    {
        int levelId = levelModel.GetFocusTableLevelId(false);
        bIsLockState = levelModel.CheckIsLockState(false);

        int chapIndex = TableInit.LevelData.GetChapterByLevelId(levelId);

        alamPack.Show(levelId, bIsLockState, OnSelect);

        return chapIndex;
    }

    private int onInit_Normal()
    {
        int levelId = levelModel.GetFocusTableLevelId(true);
        bIsLockState = levelModel.CheckIsLockState(true);

        int chapIndex = TableInit.LevelData.GetChapterByLevelId(levelId);
        normalPack.Show(levelId, bIsLockState, OnSelect);

        return chapIndex;
    }

    private void onClick_Alam()
    {
        // Works only from normal mode; alam chapter 0 must be open, otherwise a warning is shown
        // and nothing switches.
        if (!levelModel.bNormalLevel)
            return;

        bool isOpen = levelModel.CheckChapterIsOpen(0, false);
        if (!isOpen)
        {
            UIPublicManager.OpenDialogWarnText("Chapter_tip_almaChapterNoOpen");
            return;
        }else{
            // Bottom pack, model flag and map are switched in this order, because setMapType reads
            // the model flag.
            bottomPack.SetNormal(false);
            levelModel.SetIsNormalLevel(false);
            setMapType(false);
        }
    }

    private void onClick_Normal()
    {
        if (levelModel.bNormalLevel)
            return;

        bottomPack.SetNormal(true);
        levelModel.SetIsNormalLevel(true);
        setMapType(true);

    }

    private bool onOpenTalkNext()
    {

        // Looks at the level whose table id InGamingControl holds, that is, the one last entered.
        InGamingControl inGame = ControlManager.GetControl<InGamingControl>();
        GameLevel level = levelModel.GetGameLevelByTableId(inGame._iTablelId);
        // The after-dialog plays only for a won, opened level whose dialog has not yet been marked
        // done and that has a dialog id above zero.
        if(level != null && level._bSuccess && level._eLevelStatus != ENUM_LevelStatus.UnOpen
            && !level._bTalkNext && level._tableLevelData._iDialogAfter > 0)
        {
            GUIManager.Instance.ShowPanel<UILevelStoryPop>(new object[] { level._tableLevelData._iDialogAfter,
                    (Action)(() => {
                        // Marks the dialog done so that later shows do not replay it.
                        level.SetTalkNextFinish();
                    })});
            return true;
        }
        return false;
    }

    #endregion
}
