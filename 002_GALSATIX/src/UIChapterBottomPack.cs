/*
 * Drives the chapter screen's bottom strip: the chapter number and name, the chapter's star total,
 * three star-reward progress bars with their chests, and the normal and alma mode buttons with
 * lock and red-dot markers. OnInit resolves every widget by child path and fetches the level model
 * and control. Show(chapterId) stores the chapter in levelChapter and calls Refresh, which paints
 * the bars and chests from it. A chest click goes through OnClick, then OpenDialog, then a dialog
 * whose action requests the reward, and finally OnAction, which repaints on success. Show must run
 * first, because Refresh and OpenDialog read levelChapter.
 */
using UnityEngine;

public class UIChapterBottomPack : ComponentBase
{
    public UIChapterBottomPack(Transform tranf) : base(tranf)
    {
    }

    private UILabel label_chapter;
    private UILabel label_name;

    private UILabel label_count;

    //3个进度条
    private UIProgressBar[] arrBar;
    //3个标签，显示进度
    private UILabel[] arrLabelCount;
    //3个bar对应的宝箱
    private UISprite[] arrBox;

    private UISprite[] arrBoxEff;
    private UIButton btn_normal;
    private UIButton btn_alam;

    private UISprite icon_alam_lock;
    private UISprite icon_alam_reddot;
    private UISprite icon_normal_reddot;

    private UIWidget icon_alam_bg;
    private UIWidget icon_normal_bg;

    private bool isNormal;

    public override void ClearDataComponent()
    {
        base.ClearDataComponent();
    }

    /// <summary>
    /// All four arrays hold exactly three entries, one per star tier, and Refresh, OnClick and
    /// GetStarCount work with the same three tiers.
    /// </summary>
    protected override void OnInit()
    {
        // 数据初始化
        arrBar = new UIProgressBar[3];
        arrLabelCount = new UILabel[3];
        arrBox = new UISprite[3];
        arrBoxEff = new UISprite[3];

        // These references are fetched here so that Show, ResetReddot and the reward action can
        // use them later.
        levelModel = ModelManager.GetModel<LevelManagerModel>();
        levelControl = ControlManager.GetControl<LevelManagerControl>();

        // 实例化控件
        label_chapter = UIUtils.FindComponentByChild<UILabel>(transform, "lefttop/frame/label_chapter");
        label_name = UIUtils.FindComponentByChild<UILabel>(transform, "lefttop/frame/label_name");

        label_count = UIUtils.FindComponentByChild<UILabel>(transform, "leftbottom/frame/label_count");
        for (int i = 0; i < 3; i++)
        {
            arrBar[i] = UIUtils.FindComponentByChild<UIProgressBar>(transform, "leftbottom/frame/bar_{0}", i);
        }
        for (int i = 0; i < 3; i++)
        {
            arrLabelCount[i] = UIUtils.FindComponentByChild<UILabel>(transform, "leftbottom/frame/label_box_count_{0}", i);
        }
        for (int i = 0; i < 3; i++)
        {
            arrBox[i] = UIUtils.FindComponentByChild<UISprite>(transform, "leftbottom/frame/icon_Box_{0}", i);
            // Every chest sends its click to OnClick, which tells the chests apart by GameObject
            // name, so these children must keep the names icon_Box_0 to icon_Box_2.
            UIEventListener.Get(arrBox[i].gameObject).onClick = OnClick;
        }
        for (int i = 0; i < 3; i++)
        {
            arrBoxEff[i] = UIUtils.FindComponentByChild<UISprite>(transform, "leftbottom/frame/icon_Box_{0}/icon_eff", i);
        }

        btn_alam = UIUtils.FindComponentByChild<UIButton>(transform, "rightbottom/frame/Btn_Alam");
        btn_normal = UIUtils.FindComponentByChild<UIButton>(transform, "rightbottom/frame/Btn_Normal");
        icon_alam_lock = UIUtils.FindComponentByChild<UISprite>(transform, "rightbottom/frame/Btn_Alam/icon_lock");
        icon_alam_reddot = UIUtils.FindComponentByChild<UISprite>(transform, "rightbottom/frame/Btn_Alam/icon_reddot");
        icon_normal_reddot = UIUtils.FindComponentByChild<UISprite>(transform, "rightbottom/frame/Btn_Normal/icon_reddot");
        icon_alam_bg = UIUtils.FindComponentByChild<UIWidget>(transform, "rightbottom/frame/Btn_Alam");
        icon_normal_bg = UIUtils.FindComponentByChild<UIWidget>(transform, "rightbottom/frame/Btn_Normal");
    }

    private LevelManagerModel levelModel;
    private LevelManagerControl levelControl;
    private LevelChapter levelChapter;
    /// <summary>
    /// The lock marker and red dots are updated before the chapter lookup, so they change even when
    /// the chapter turns out to be missing.
    /// </summary>
    public void Show(int iChapterId)
    {
        //AP锁
        UIUtils.SetActive(icon_alam_lock, !GlobalUI.CheckIsFuncOpen(EFuncOpen.AlamLevel, false));

        // 红点
        ResetReddot();

        levelChapter = levelModel.GetChapterInfo(iChapterId);
        // When the chapter is missing, levelChapter is left null, which turns Refresh into a
        // no-op; the labels keep whatever they showed before.
        if (levelChapter == null)
        {
            CAppLogPrint.ErrorFormat("章节信息为空，这是不对的");
            return;
        }

        // 设置章节数据
        UIUtils.SetText(label_chapter, levelChapter._tableMapGroup.chaptersNumber);
        UIUtils.SetText(label_name, levelChapter._tableMapGroup._sLocalMapNameKey);
        Refresh();
    }

    public void ResetReddot()
    {
        // Each mode button's red dot mirrors whether that mode's manager reports a claimable
        // reward.
        UIUtils.SetActive(icon_alam_reddot, levelModel.almaManager.CheckCanReward());
        UIUtils.SetActive(icon_normal_reddot, levelModel.normalManager.CheckCanReward());
    }

    public override void Refresh()
    {
        if (levelChapter == null)
        {
            return;
        }

        int iStarBase = 0;

        // 三星数量
        UIUtils.SetText(label_count, (object)levelChapter._iStarCount);
        // Each bar uses the first tier's star count as its width. With _iStar1Num 10 and 15 stars,
        // bar 0 gets 15/10 = 1.5, bar 1 gets (15-10)/10 = 0.5 and bar 2 gets (15-20)/10 = -0.5.
        for (int i = 0, max = 3; i < max; i++)
        {
            //星级领取状态
            int iReceive = 0;
            if (levelChapter != null)
            {
                iReceive = levelChapter.CheckIsReward(i);
            }
            iStarBase = i * GetStarCount(0);
            UIUtils.SetValue(arrBar[i], (float)(levelChapter._iStarCount - iStarBase) / (float)GetStarCount(0));

            // CheckIsReward gives the tier's state. State 0 shows the star ratio dimmed to 0.6.
            // State 1 shows the claim text at full alpha with the chest effect on. Any other value
            // shows the claimed text dimmed to 0.4.
            if (iReceive == 0)
            {
                // Unlike the bar, the ratio text compares the star total against the tier's own
                // threshold from GetStarCount(i).
                UIUtils.SetText(arrLabelCount[i], "level_chapter_ratio", levelChapter._iStarCount, GetStarCount(i));
                UIUtils.SetAlpha(arrLabelCount[i], 0.6f);
                UIUtils.SetAlpha(arrBox[i], 0.6f);
                UIUtils.SetActive(arrBoxEff[i], false);
            }
            else if (iReceive == 1)
            {
                UIUtils.SetText(arrLabelCount[i], "level_chapter_reward");
                UIUtils.SetAlpha(arrLabelCount[i], 1);
                UIUtils.SetAlpha(arrBox[i], 1);
                UIUtils.SetActive(arrBoxEff[i], true);
            }
            else
            {
                UIUtils.SetText(arrLabelCount[i], "level_chapter_rewarded");
                UIUtils.SetAlpha(arrLabelCount[i], 0.4f);
                UIUtils.SetAlpha(arrBox[i], 0.4f);
                UIUtils.SetActive(arrBoxEff[i], false);
            }
        }
    }

    public override void OnClick(GameObject go)
    {
        base.OnClick(go);
        // A closed ChapterBox function blocks every chest click; OpenDialog repeats the same check
        // before opening anything.
        if (!GlobalUI.CheckIsFuncOpen(EFuncOpen.ChapterBox, true))
        {
            return;
        }
        if (go.name == "icon_Box_0")
        {
            OpenDialog(0);
        }
        else if (go.name == "icon_Box_1")
        {
            OpenDialog(1);
        }
        else if (go.name == "icon_Box_2")
        {
            OpenDialog(2);
        }
    }

    public void OnSelect(bool bLeft, int iChapterId)
    {
        // Only the chapter id is used; bLeft is ignored, and the whole strip is rebuilt through
        // Show.
        Show(iChapterId);
    }

    /// <summary>
    /// Enables the active mode's button, disables the other, and dims the inactive mode's
    /// background to 0.3 alpha. Passing true enables btn_normal; passing false enables btn_alam.
    /// </summary>
    public void SetNormal(bool isNormal)
    {
        UIUtils.SetEnable(btn_alam, !isNormal);
        UIUtils.SetEnable(btn_normal, isNormal);
        if (isNormal)
        {
            UIUtils.SetAlpha(icon_normal_bg, 1);
            UIUtils.SetAlpha(icon_alam_bg, 0.3f);
        }
        else
        {
            UIUtils.SetAlpha(icon_normal_bg, 0.3f);
            UIUtils.SetAlpha(icon_alam_bg, 1);
        }
    }

    private int GetStarCount(int i)
    {
        // The value 4 is returned only for an index outside 0 to 2; the callers here pass 0 to 2.
        int starCount = 4;
        switch (i)
        {
            case 0:
                starCount = levelChapter._tableMapGroup._iStar1Num;
                break;
            case 1:
                starCount = levelChapter._tableMapGroup._iStar2Num;
                break;
            case 2:
                starCount = levelChapter._tableMapGroup._iStar3Num;
                break;
        }
        return starCount;
    }

    private void OpenDialog(int index)
    {
        if (!GlobalUI.CheckIsFuncOpen(EFuncOpen.ChapterBox, true))
        {
            return;
        }
        // State 2 returns at once. State 0 opens a view-only dialog with no action. State 1 opens
        // a reward dialog whose action asks levelControl for this tier's reward. Any other state
        // also gets a view-only dialog.
        int reward = levelChapter.CheckIsReward(index);
        if (reward == 2)
        {
            return;
        }

        EDialogOK eDialogOK = EDialogOK.ItemLook;
        System.Action action = null;
        if (reward == 0)
        {
            eDialogOK = EDialogOK.ItemLook;
        }
        else if (reward == 1)
        {
            eDialogOK = EDialogOK.ItemReward;
            action = ()=> {
                levelControl.GetChapterReward(levelChapter.ulId, index, OnAction);
            };
        }
        // The dialog text is filled with the tier's needed star count, and the item list comes
        // from the chapter's rewards for that tier.
        UIPublicManager.OpenDialogItem(action, eDialogOK, Language.ValueForKey("Chapter_tip_starCountReward", levelChapter.GetNeedStarCount(index)), levelChapter.GetCanRewardItem(index));
    }

    private void OnAction(ResponseBase response)
    {
        // A failure shows the error code's name looked up as a language key, and nothing is
        // repainted.
        if (response.errorCode != EErrorCode.ErrorCode_Success)
        {
            UIPublicManager.OpenDialogOK(Language.ValueForKey(response.errorCode.ToString()));
        }
        else
        {
            UIPublicManager.OpenDialogWarnText(NoticeMsgType.Reward,Language.ValueForKey("WarnText_SuccessReward"));
            // On success the strip repaints so the claimed chest shows its claimed state, the
            // guide hooks run, and the red dots are rechecked last.
            Refresh();
            GuideStatic.CallBackAfterSave();
            GuideStatic.checkOpenGuide();

            ResetReddot();
        }
    }
}
