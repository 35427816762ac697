/*
 * Runs the PVE loading screen. Show sets the background and takes the progress timing from
 * constants, using one value for hall loads and another for in-game loads. It then decides which
 * top and bottom panels appear and fills the chapter and level names, the rank row and up to three
 * task rows. After that, progress advances in one of two ways: OnUpdate takes a real fraction from
 * the caller, while OnFalseUpdate fakes progress from elapsed time and stalls short of full until
 * LoadFinish lifts the cap. Both update paths rotate the tip text on the interval that Show sets,
 * so Show must run before either update is called.
 */
using System.Collections.Generic;
using System.Text;

using UnityEngine;

public class UILoadPVEBase : ComponentBase
{
    private UITexture loadUI;
    //  显示公共
    private UILabel label_Tips;
    private UILabel label_chapterName;
    private UILabel label_levelName;
    /// <summary>
    /// Six rank entries bound to bottom2/bottom2/item_0 to item_5 in OnInit; initRank fills them in
    /// reverse order.
    /// </summary>
    private List<UIRankInfoBase> listRank;
    private GameObject obj_top;
    private GameObject obj_bottomItem;

    private UISlider slider;
    private UILabel label_pro;


    private GameObject obj_bottom2;

    private GameObject obj_title;

    /// <summary>
    /// Three parallel arrays where index i belongs to the top/item_i row: its text, its frame
    /// sprite and its star sprite.
    /// </summary>
    private UILabel[] arrLabel;
    private UISprite[] arrImage;
    private UISprite[] arrStar;



    //	显示与隐藏公共
    private float fTimer;
    /// <summary>
    /// Seconds left before the next tip; showTips restores it to the full interval held in fTimer.
    /// </summary>
    private float fTipsTimer;
    private InGamingControl inControl;
    private GameLevel gameLevel;

    //  动态调整加载时间相关参数
    private float maxLoadTime = 20f;
    /// <summary>
    /// Simulated elapsed seconds: OnFalseUpdate adds deltaTime times loadSpeed while this is below
    /// limitTime, and the bar shows it divided by maxLoadTime.
    /// </summary>
    private float curLoadTime;
    private float limitTime;
    private float loadSpeed = 1;
    /// <summary>
    /// Set once the simulated bar reaches full, so the scene-switch event is posted a single time.
    /// </summary>
    private bool isFinish = false;

    public UILoadPVEBase(Transform tranf)
        : base(tranf)
    { }

    /// <summary>
    /// Each rank entry clears its own data before its slot is nulled; the null check covers
    /// clearing before OnInit has built the list.
    /// </summary>
    public override void ClearDataComponent()
    {
        base.ClearDataComponent();

        loadUI = null;
        label_Tips = null;
        if (listRank != null)
        {
            for (int i = 0, length = listRank.Count; i < length; ++i)
            {
                listRank[i].ClearDataComponent();
                listRank[i] = null;
            }

            listRank = null;
        }
    }

    protected override void OnInit()
    {
        inControl = ControlManager.GetControl<InGamingControl>();
        label_Tips = UIUtils.FindComponentByChild<UILabel>(transform, "bottom2/bottom/LabelTips");
        loadUI = UIUtils.FindComponentByChild<UITexture>(transform, "img_picture");
        label_chapterName = UIUtils.FindComponentByChild<UILabel>(transform, "top/label_chapter");
        label_levelName = UIUtils.FindComponentByChild<UILabel>(transform, "top/label_level");
        label_pro = UIUtils.FindComponentByChild<UILabel>(transform, "bottom2/bottom/label_pro");
        listRank = new List<UIRankInfoBase>();
        // Six rank slots, one per item_N child.
        for (int i = 0; i < 6; i++)
        {
            listRank.Add(new UIRankInfoBase(UIUtils.FindComponentByChild<Transform>(transform, "bottom2/bottom2/item_" + i)));
        }

        obj_bottom2 = UIUtils.FindGameObectByChild(transform, "bottom2");

        obj_top = UIUtils.FindGameObectByChild(transform, "top");
        obj_bottomItem = UIUtils.FindGameObectByChild(transform, "bottom2/bottom2");

        slider = UIUtils.FindComponentByChild<UISlider>(transform, "bottom2/bottom/slider");
        label_pro = UIUtils.FindComponentByChild<UILabel>(transform, "bottom2/bottom/label_pro");

        arrLabel = new UILabel[3];
        arrImage = new UISprite[3];
        arrStar = new UISprite[3];
        obj_title = UIUtils.FindGameObectByChild(transform, "top/item_title");
        // The path is formatted with i, so top/item_0 through top/item_2 are bound.
        for (int i = 0; i < arrLabel.Length; i++)
        {
            arrLabel[i] = UIUtils.FindComponentByChild<UILabel>(transform, "top/item_{0}/label_rich", i);
            arrImage[i] = UIUtils.FindComponentByChild<UISprite>(transform, "top/item_{0}/icon_bg", i);
            arrStar[i] = UIUtils.FindComponentByChild<UISprite>(transform, "top/item_{0}/icon_star", i);
        }

    }

    public void Show(Texture iconBg)
    {
        // 背景显示
        UIUtils.SetTexture(loadUI, iconBg);

        // 进度条恢复
        curLoadTime = 0;
        loadSpeed = 1;
        if (Singleton<SceneManager>.Instance.InGame == true) {
            // Constants are ints; the hall limit below is used whenever the scene manager reports
            // not being in game.
            maxLoadTime = TableInit.ConstantData.GetIntConstantById(EConstant_ID.LoadGameLimitMaxTime);
        } else {
            maxLoadTime = TableInit.ConstantData.GetIntConstantById(EConstant_ID.LoadHallLimitMaxTime);
        }
        // The cap sits two seconds below the maximum so simulated progress stalls before full:
        // with maxLoadTime 20, limitTime is 18 and the bar halts near 90% until LoadFinish.
        limitTime = maxLoadTime - 2f;
        if (Singleton<SceneManager>.Instance.InGame == false)
        {
            UIUtils.SetActive(obj_top, false);
            UIUtils.SetActive(obj_bottomItem, false);
        }
        else
        {
            UIUtils.SetActive(obj_top, true);
            UIUtils.SetActive(obj_bottomItem, true);

            int level = TableInit.ConstantData.GetIntConstantById(EConstant_ID.LoadingTexLevel);
            bool isLevelIdLimitLoadTexture = TableInit.ConstantData.IsLevelIdLimitLoadTexture(inControl._iTablelId);

            PlayerAttriModel playerAttri = ModelManager.GetModel<PlayerAttriModel>();
            int grade = playerAttri.GetPlayerGrade();
            // Both panels are hidden again when the player's grade is below the configured level
            // or the level id is on the limited list.
            if (level > grade || isLevelIdLimitLoadTexture)
            {
                UIUtils.SetActive(obj_bottomItem, false);
                UIUtils.SetActive(obj_top, false);
            }

            if (inControl._eGameMatchType == EGameMatchType.NormalPVE)
            {
                UIUtils.SetActive(label_levelName, true);
                UIUtils.SetChapterName(label_chapterName, label_levelName, TableInit.LevelData[inControl._iTablelId]);
                // SetChapterName can leave the level label empty; it is then hidden rather than
                // shown blank.
                if (string.IsNullOrEmpty(label_levelName.text))
                {
                    UIUtils.SetActive(label_levelName, false);
                }
            }
            else
            {
                UIUtils.SetActive(label_levelName, false);

                // Other match types put the match's own level name in the chapter label only.
                UIUtils.SetData(label_chapterName, inControl._initMatch.GetLevelName());
            }
        
            // Rank slots are filled only for in-game loads; hall loads keep the bottom items
            // hidden.
            initRank(inControl._initMatch.InitLoadShow());
        }

        // Bar and percentage text both start at 2.
        UIUtils.SetValue(slider, 0.02f);
        UIUtils.SetText(label_pro, "[0ff0ff]{0}%[-]", 2);
        Singleton<GUIManager>.Instance.OnHideNotShow(true);

        clear();
        // The constant is in milliseconds, so 3000 gives a tip every 3 seconds.
        fTimer = TableInit.ConstantData.GetIntConstantById(EConstant_ID.TipsWaitTime) / 1000f; ;
        TableInit.Tips.InitTips();
        showTips();

        // Only normal PVE levels show task rows; other match types hide all three rows and the
        // title and stop here.
        if (inControl._eGameMatchType != EGameMatchType.NormalPVE)
        {
            foreach (var item in arrLabel)
            {
                UIUtils.SetActive(item.transform.parent, false);
            }
            UIUtils.SetActive(obj_title, false);
            return;
        }

        // This one level id also gets no task rows.
        if (inControl._iTablelId == 10010000)
        {
            foreach (var item in arrLabel)
            {
                UIUtils.SetActive(item.transform.parent, false);
            }
            UIUtils.SetActive(obj_title, false);
            return;
        }

        UIUtils.SetActive(obj_title, true);
        gameLevel = ModelManager.GetModel<LevelManagerModel>().GetGameLevelByTableId(inControl._iTablelId);
        if (gameLevel == null)
        {
            return;
        }

        InitStunt();
    }



    /// <summary>
    /// sliderShowValue is a 0..1 fraction; the text truncates, so 0.567 shows 56.
    /// </summary>
    public void OnUpdate(float sliderShowValue)
    {
        UIUtils.SetValue(slider, sliderShowValue);
        UIUtils.SetText(label_pro, "[0ff0ff]{0}%[-]", (int)(sliderShowValue * 100));

        // The tip countdown drops by frame time and a new random tip replaces the old one once it
        // reaches zero.
        if (fTipsTimer <= 0)
        {
            showTips();
        }
        else
        {
            fTipsTimer -= Time.deltaTime;
        }
    }

    /// <summary>
    /// Used when no real progress is reported; the bar value is curLoadTime / maxLoadTime clamped
    /// to 0..1.
    /// </summary>
    public void OnFalseUpdate()
    {
        if (fTipsTimer <= 0)
        {
            showTips();
        }
        else
        {
            fTipsTimer -= Time.deltaTime;
        }

        // Growth stops once curLoadTime reaches limitTime, though the last step can overshoot it
        // by one frame's worth.
        if (curLoadTime < limitTime) {
            curLoadTime += UnityEngine.Time.deltaTime*loadSpeed;
        }

        float value = Mathf.Clamp01(curLoadTime / maxLoadTime);
        UIUtils.SetValue(slider, value);
        UIUtils.SetText(label_pro, "[0ff0ff]{0}%[-]", (int)(value * 100));
        // On first reaching full, asks the loading frame to post the scene-switch event if a frame
        // exists.
        if (isFinish == false && value >= 1f)
        {
            isFinish = true;
            if (Singleton<SceneManager>.Instance.mUILoadingFrame != null) {
                Singleton<SceneManager>.Instance.mUILoadingFrame.mLoadingres.PostSceneSwitchingEvent(false);
            }
        }
    }

    /// <summary>
    /// 加载完成。
    /// </summary>
    public void LoadFinish(){
        // Lifts the cap to the full time and runs simulated time 20 times faster, so the last 2
        // seconds of a normal run fill in about 0.1 s of real time; OnFalseUpdate then posts the
        // switch event.
        limitTime = maxLoadTime;
        loadSpeed = 20;
    }


    #region 显示Tips

    /// <summary>
    /// Restarts the countdown with the full interval and shows a random tip.
    /// </summary>
    private void showTips()
    {
        fTipsTimer = fTimer;
        UIUtils.SetText(label_Tips, TableInit.Tips.GetRandomTips());
    }

    private void clear()
    {
        UIUtils.SetText(label_Tips, string.Empty);
    }

    #endregion

    /// <summary>
    /// Hides all six slots, then, unless a guide course is active, fills as many slots as both
    /// lists allow in reverse: slot i gets list[max-1-i]. With three entries slot 0 shows list[2]
    /// and slot 2 shows list[0]; with eight entries only list[0] to list[5] are used, list[5]
    /// first.
    /// </summary>
    private void initRank(List<PlayerRankInfo> list)
    {

        foreach (var item in listRank)
        {
            item.Hide();
        }

        if (GuideStatic.CheckCourse() > 0)
        {
            return;
        }
        for (int i = 0, max = Mathf.Min(listRank.Count, list.Count); i < max; i++)
        {
            listRank[i].SetState(true);
            listRank[i].Show(list[max - 1 - i]);
        }
    }

    /// <summary>
    /// Fills the three task rows. count is 0, hiding every row, unless the level has at least three
    /// star entries and at least one task; otherwise count is the task count and rows past it are
    /// hidden. Tasks beyond the third never get a row.
    /// </summary>
    private void InitStunt()
    {
        int count;
        if (gameLevel.listStar == null ||
            gameLevel.listStar.Count < 3 ||
            gameLevel._tableLevelData.listTask == null ||
            gameLevel._tableLevelData.listTask.Count < 1)
        {
            count = 0;
        }
        else
        {
            count = gameLevel._tableLevelData.listTask.Count;
        }

        StringBuilder builder = new StringBuilder();
        Table_LevelTask task = null;
        for (int i = 0; i < arrLabel.Length; i++)
        {
            if (i >= count)
            {
                UIUtils.SetActive(arrLabel[i].transform.parent, false);
            }
            else
            {
                // One builder serves every row; setting Length to 0 drops the previous row's text.
                builder.Length = 0;
                // With several tasks, each row gets frame and star sprites chosen by whether star
                // i is earned (above zero), plus the task text formatted with its reach value.
                if (count > 1)
                {
                    if (gameLevel.listStar[i] <= 0)
                    {
                        UIUtils.SetSprite(arrImage[i], "ui-zanting-kuang01", true);
                        UIUtils.SetSprite(arrStar[i], "ui-zanting-xingxing02", true);
                    }
                    else
                    {
                        UIUtils.SetSprite(arrImage[i], "ui-zanting-kuang02", true);
                        UIUtils.SetSprite(arrStar[i], "ui-zanting-xingxing01", true);
                    }
                    

                    task = TableInit.levelTask[gameLevel._tableLevelData.listTask[i]];
                    if (task != null)
                    {
                        builder.Append(Language.ValueForKey(task.name, task.reach));
                    }
                }
                else
                {
                    // A lone task gets its text wrapped in the level_ready_des56 string, no star,
                    // and its label moved to x = 10.
                    task = TableInit.levelTask[gameLevel._tableLevelData.listTask[i]];
                    if (task != null)
                    {
                        builder.Append(Language.ValueForKey("level_ready_des56", Language.ValueForKey(task.name, task.reach)));
                    }
                    UIUtils.SetActive(arrStar[i], false);
                    UIUtils.SetLocalPosition(arrLabel[i].transform, new Vector3(10f, 0, 0));
                }

                UIUtils.SetText(arrLabel[i], builder.ToString());
                UIUtils.SetActive(arrLabel[i].transform.parent, true);
            }
        }
    }
}
