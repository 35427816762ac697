/*
 * Shows the stunt results after a PVE level: up to seventeen rows, each with a name and a value
 * from the match logic's stunt list. OnShow hides every row, then fills the first rows in order,
 * up to the smaller of 17 and the stunt count. Btn_next records in the level model what kind of
 * level follows, then returns to the default UI.
 */
using UnityEngine;

public class UIPVEBalance_Stunt : UIBase 
{
    //ui
    private UILabel label_chapter;
    private UILabel label_level;
    private GameObject[] arrObj;
    private UILabel[] arrLabel0;
    private UILabel[] arrLabel1;

    //cache
    private InGamingControl inControl;
    private LevelManagerModel levelModel;
    private PlayerAttriModel playerModel;
    private GameLevel gameLevel;
    private NormalPVELogic normalLogic;
    private bool isAnimFinish;

    public override void ClearUIData()
    {
        base.ClearUIData();

        label_chapter = null;
        label_level = null;
        arrObj = null;
        arrLabel0 = null;
        arrLabel1 = null;
    }

    protected override void CreateComponent()
    {
        inControl = ControlManager.GetControl<InGamingControl>();
        levelModel = ModelManager.GetModel<LevelManagerModel>();
        playerModel = ModelManager.GetModel<PlayerAttriModel>();

        label_chapter = UIUtils.FindComponentByChild<UILabel>(this.transform, "adapter/label_chapter");
        label_level = UIUtils.FindComponentByChild<UILabel>(this.transform, "adapter/label_level");

        // Rows are looked up as item_00 to item_16 through the two-digit format, so the prefab
        // children must carry those names.
        arrObj = new GameObject[17];
        arrLabel0 = new UILabel[17];
        arrLabel1 = new UILabel[17];
        for (int i = 0; i < 17; i++)
        {
            arrObj[i] = UIUtils.FindGameObectByChild(this.transform, string.Format("adapter/level/scrollView/grid/item_{0}", i.ToString("00")));
            arrLabel0[i] = UIUtils.FindComponentByChild<UILabel>(this.transform, string.Format("adapter/level/scrollView/grid/item_{0}/label_0", i.ToString("00")));
            arrLabel1[i] = UIUtils.FindComponentByChild<UILabel>(this.transform, string.Format("adapter/level/scrollView/grid/item_{0}/label_1", i.ToString("00")));
        }
    }

    protected override void OnShow(params object[] args)
    {
        base.OnShow(args);

        normalLogic = inControl._initMatch as NormalPVELogic;

        gameLevel = levelModel.GetGameLevelByTableId(inControl._iTablelId);

        UIUtils.SetChapterName(label_chapter, label_level, gameLevel._tableLevelData);

        for (int i = 0; i < arrObj.Length; i++)
        {
            UIUtils.SetActive(arrObj[i], false);
        }
        // For example, 20 stunts fill rows 0 to 16 and the rest are not shown, while 5 stunts fill
        // rows 0 to 4 and leave the others hidden.
        int count = Mathf.Min(arrObj.Length, normalLogic.listStuntInfo.Count);
        for (int i = 0; i < count; i++)
        {
            UIUtils.SetActive(arrObj[i], true);
            UIUtils.SetText(arrLabel0[i], normalLogic.listStuntInfo[i].name1);
            UIUtils.SetText(arrLabel1[i], normalLogic.listStuntInfo[i].value1);
        }

        if (eViewType == EUIViewType.ViewUI)
            Singleton<GUIManager>.Instance.SetCurViewCollider(true);
        Singleton<GUIManager>.Instance.SetCur2Collider(true);
    }

    protected override void OnClicked(GameObject go)
    {
        base.OnClicked(go);

        switch (go.name)
        {
            // Btn_detail goes back through GUIManager instead of leaving the match.
            case "Btn_detail":
                Singleton<GUIManager>.Instance.OnBack();
                break;
            case "Btn_back":
                GlobalUI.OnBackChapter(inControl, normalLogic.GetDefaultUI());
                break;
            case "Btn_next":
                // curBalanceStatus comes from the first unlock level. It is 0 when there is none
                // or when it is an open normal level, its table id when CheckIsOpenByLevelId
                // passes, and -1 otherwise.
                if (gameLevel._tableLevelData._listUnlockLevels.Count > 0)
                {
                    int iTableLevelId = gameLevel._tableLevelData._listUnlockLevels[0];
                    GameLevel nextLvel = levelModel.GetGameLevelByTableId(iTableLevelId);
                    if (nextLvel != null && nextLvel.GetLevelType() == ELevelType.Level_Normal && nextLvel._eLevelStatus == ENUM_LevelStatus.Open)
                    {
                        levelModel.curBalanceStatus = 0;
                    }
                    else if (levelModel.CheckIsOpenByLevelId(iTableLevelId))
                    {
                        //关卡
                        levelModel.curBalanceStatus = iTableLevelId;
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
                break;
            // Acts only while isAnimFinish is false, ending the open tweens instead of leaving.
            case "Btn_Empty":
                if (isAnimFinish) { return; }

                TweenUtils.End(transform, 1);
                closeAllTween();
                break;
        }
    }
}
