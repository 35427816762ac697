/*
 * Fills in and handles the pause menu for a non-PVP race. CreateComponent caches the text widgets,
 * three task rows wrapped in the nested Target class, and the starting positions of the name
 * labels. OnShow shows the restart button except in TrackPVE. For NormalPVE matches it writes the
 * chapter, the level, the car and the task rows from the level and task tables; other match types
 * only have their task rows hidden. The buttons restart the level, open settings, exit after a
 * confirmation, or resume, and restart, exit and resume each cancel the game pause first.
 */
using UnityEngine;
using System;
using System.Text;
using System.Xml.Serialization;

public class UIFightPause : UIBase
{
    private UIScrollText scrollText;
    private UILabel label_chapter;
    private UILabel label_level;
    private UISprite icon_car_logo;
    private UIScrollText scroll_car_name;
    private UIScrollText scroll_nickName;
    private UILabel label_pref;
    private UIScrollText btn_ReStart_text;
    private UIScrollText btn_Set_text;
    private UIScrollText btn_Exits_text;
    private UIScrollText btn_Next_text;

    private GameObject obj_restart;

    /// <summary>
    /// Three task rows, indexed in step with listStar and the level's listTask.
    /// </summary>
    private Target[] arrRich;
    private InGamingControl inControl;
    private SceneObjManagerModel sceneModel;

    private UIGameSetFrame gameSet;

    /// <summary>
    /// Label positions taken at creation, so SetNamePosition offsets from fixed values instead of
    /// adding a new shift on every show.
    /// </summary>
    private Vector3 cacheNamePos;
    private Vector3 cacheNickPos;


    /// <summary>
    /// One task row: a rich-text label plus a completed icon and an uncompleted icon, and
    /// SetCompleted shows exactly one of the two icons.
    /// </summary>
    class Target
    {
        public UIRichText richText;
        public UISprite icon_complete;
        public UISprite icon_unComplete;
        public Transform transform;

        public Target(Transform tranf)
        {
            transform = tranf;
            richText = UIUtils.FindComponentByChild<UIRichText>(tranf, "label_rich");
            icon_complete = UIUtils.FindComponentByChild<UISprite>(tranf, "icon_complete");
            icon_unComplete = UIUtils.FindComponentByChild<UISprite>(tranf, "icon_unCom");
        }

        public void SetCompleted(bool bCompleted)
        {
            UIUtils.SetActive(icon_complete, bCompleted);
            UIUtils.SetActive(icon_unComplete, !bCompleted);
        }
    }

    public override void ClearUIData()
    {
        base.ClearUIData();
        inControl = null;
        sceneModel = null;
    }

    protected override void CreateComponent()
    {
        eColliderMode = UIWindowColliderMode.Normal;
        inControl = ControlManager.GetControl<InGamingControl>();
        sceneModel = ModelManager.GetModel<SceneObjManagerModel>();

        scrollText = UIUtils.FindComponentByChild<UIScrollText>(transform, "frame/left/scroll_text");
        label_chapter = UIUtils.FindComponentByChild<UILabel>(transform, "frame/left/playerInfo/icon_row_1/label_chapter");
        label_level = UIUtils.FindComponentByChild<UILabel>(transform, "frame/left/playerInfo/icon_row_1/label_level");
        icon_car_logo = UIUtils.FindComponentByChild<UISprite>(transform, "frame/left/playerInfo/icon_row_2/icon_car_logo");
        scroll_car_name = UIUtils.FindComponentByChild<UIScrollText>(transform, "frame/left/playerInfo/icon_row_2/scroll_text");
        scroll_nickName = UIUtils.FindComponentByChild<UIScrollText>(transform, "frame/left/playerInfo/icon_row_2/text_nick");
        label_pref = UIUtils.FindComponentByChild<UILabel>(transform, "frame/left/playerInfo/icon_row_3/label_pref");
        btn_ReStart_text = UIUtils.FindComponentByChild<UIScrollText>(transform, "frame/left/Btn_Restart/scroll_text");
        btn_Set_text = UIUtils.FindComponentByChild<UIScrollText>(transform, "frame/left/Btn_Set/scroll_text");
        btn_Exits_text = UIUtils.FindComponentByChild<UIScrollText>(transform, "frame/bottom/Btn_Exits/scroll_text");
        btn_Next_text = UIUtils.FindComponentByChild<UIScrollText>(transform, "frame/bottom/Btn_Next/scroll_text");


        obj_restart = UIUtils.FindGameObectByChild(transform, "frame/left/Btn_Restart");

        arrRich = new Target[3];

        for (int i = 0; i < arrRich.Length; i++)
        {
            // Rows are looked up as item_0, item_1 and item_2 through the format-argument
            // overload.
            arrRich[i] = new Target(UIUtils.FindComponentByChild<Transform>(transform, "frame/left/playerInfo/item_{0}", i));
        }

        cacheNamePos = scroll_car_name.transform.localPosition;
        cacheNickPos = scroll_nickName.transform.localPosition;
    }

    protected override void OnShow(params object[] args)
    {
        // Restart is hidden for TrackPVE and shown for every other match type.
        if (inControl._eGameMatchType == EGameMatchType.TrackPVE)
        {
            UIUtils.SetActive(obj_restart, false);
        }
        else
        {
            UIUtils.SetActive(obj_restart, true);
        }

        // Only NormalPVE goes on to fill the panel; other match types hide all task rows and keep
        // whatever text was set before.
        if (inControl._eGameMatchType != EGameMatchType.NormalPVE)
        {
            foreach (var item in arrRich)
            {
                UIUtils.SetActive(item.richText.transform.parent, false);

            }
            return;
        }
            

        // A PVP match is meant to open UIFightPVPPause instead, so this case logs an error and
        // leaves the panel unfilled.
        if (inControl.pvpControl.IsPVPMode)
        {
            CAppLogPrint.ErrorFormat("PVP模型不应该弹出该界面: UIFightPause ");
            return;
        }

        UIUtils.SetText(scrollText, "FightPause_00");
        UIUtils.SetText(btn_ReStart_text, "FightPause_01");
        UIUtils.SetText(btn_Set_text, "FightPause_02");
        UIUtils.SetText(btn_Exits_text, "FightPause_03");
        UIUtils.SetText(btn_Next_text, "FightPause_04");

        if (inControl._eGameMatchType == EGameMatchType.NormalPVE)
        {
            // Each name is colour-trimmed and localised, then passed as the argument of a colour
            // format key.
            Table_LevelData tableLevel = TableInit.LevelData[inControl._iTablelId];
            UIUtils.SetText(label_chapter, Language.ValueForKey("FightPause_chapterColor",
                Language.ValueForKey(Utils.TrimColor(tableLevel.GetLevelName()))));
            UIUtils.SetText(label_level, Language.ValueForKey("FightPause_levelColor",
                Language.ValueForKey(Utils.TrimColor(tableLevel.GetChapterName()))));
        }

        UIUtils.SetSprite(icon_car_logo, sceneModel._MySelf.InitRoleData.sCarLogo, true);
        // Both names are wrapped in NGUI colour tags, with the nickname in a different colour from
        // the car name.
        UIUtils.SetText(scroll_car_name, "[{0}]{1}[-]", "ffffff" , Language.ValueForKey(sceneModel._MySelf.InitRoleData.sCarName));
        UIUtils.SetText(scroll_nickName, "[{0}]{1}[-]", "bfef2a", Language.ValueForKey(sceneModel._MySelf.InitRoleData.sCarNick));
        UIUtils.SetText(label_pref, sceneModel._MySelf.InitRoleData.iPrefPoints);

        // This runs after the logo sprite is set, because SetNamePosition checks whether that
        // sprite was found in the atlas.
        SetNamePosition();

        GameLevel gameLevel = ModelManager.GetModel<LevelManagerModel>().GetGameLevelByTableId(inControl._iTablelId);

        int taskNum;
        // Tasks are listed only when the level has at least three star entries and at least one
        // task; otherwise taskNum is 0 and every row is hidden.
        if (gameLevel.listStar == null || gameLevel.listStar.Count < 3 || gameLevel._tableLevelData.listTask == null || gameLevel._tableLevelData.listTask.Count < 1)
        {
            taskNum = 0;
        }
        else
        {
            taskNum = gameLevel._tableLevelData.listTask.Count;
        }

        StringBuilder stbud = new StringBuilder();
        Table_LevelTask table = null;
        for (int i = 0; i < arrRich.Length; i++)
        {
            // Rows past the task count are hidden: with two tasks, rows 0 and 1 are shown and row
            // 2 is hidden. No more than three rows exist, however many tasks the level lists.
            if (i >= taskNum)
            {
                UIUtils.SetActive(arrRich[i].richText.transform.parent, false);
            }
            else
            {
                // Setting Length to 0 lets one builder serve every row.
                stbud.Length = 0;
                if (taskNum > 1)
                {
                    // With several tasks, each row begins with a star tag chosen by listStar[i]: a
                    // value of 0 or less gives the empty tag and the uncompleted icon, and any
                    // positive value gives the completed ones.
                    if (gameLevel.listStar[i] <= 0)
                    {
                        stbud.Append("#ui-zanting-xingxing02#");
                        arrRich[i].SetCompleted(false);
                    }
                    else
                    {
                        stbud.Append("#ui-zanting-xingxing01#");
                        arrRich[i].SetCompleted(true);
                    }
                    // The task's name key is localised with its reach value as the argument; a
                    // missing table row leaves only the star tag.
                    table = TableInit.levelTask[gameLevel._tableLevelData.listTask[i]];
                    if (table != null)
                    {
                        stbud.Append(Language.ValueForKey(table.name, table.reach));
                    }
                    
                }
                else
                {
                    // A single task gets no star, is always marked uncompleted, and is wrapped in
                    // the level_ready_des56 text.
                    table = TableInit.levelTask[gameLevel._tableLevelData.listTask[i]];
                    arrRich[i].SetCompleted(false);
                    if (table != null)
                    {
                        stbud.Append(Language.ValueForKey("level_ready_des56", Language.ValueForKey(table.name, table.reach)));
                    }
                }
                UIUtils.SetText(arrRich[i].richText, stbud.ToString());

                UIUtils.SetActive(arrRich[i].richText.transform.parent, true);
            }
        }


    }
    protected override void OnClicked(GameObject go)
    {
        base.OnClicked(go);
        switch (go.name)
        {
            case "Btn_Restart":
                // Restart stops the in-game car sounds, lifts the pause and rebuilds the battle
                // scene with the same table id and match type.
                Singleton<SoundManager>.Instance.StopAndReleaseCarInGameAllSound();
                inControl.CancelGamePause();
                Singleton<SceneManager>.Instance.InitBattleSceneData(inControl._iTablelId, inControl._eGameMatchType);
                break;
            case "Btn_Set":
                Singleton<GUIManager>.Instance.ShowPanel<UIGameSetFrame>();
                break;
            case "Btn_Exits":
                // Exiting needs confirmation; the OK callback lifts the pause, ends the game as
                // ExitGame and leaves the level.
                UIPublicManager.OpenDialogOKAndCancel(() =>
                {
                    inControl.CancelGamePause();
                    inControl.GameEnd(EGameEndState.ExitGame);
                    LevelManagerControl levelManager = ControlManager.GetControl<LevelManagerControl>();
                    levelManager.ExitLevelGame(inControl._iTablelId);
                }, null, EDialog2.Normal, Language.ValueForKey("CommonText_Pause_Exit"), Language.ValueForKey("CommonText_Pause_Exit2"));
                break;
            case "Btn_Next":
                // Resume lifts the pause, goes back through GUIManager and, if a UIGameSetFrame
                // panel exists, applies its quality setting.
                inControl.CancelGamePause();
                Singleton<GUIManager>.Instance.OnBack();
                gameSet = (UIGameSetFrame)Singleton<GUIManager>.Instance.GetPanel<UIGameSetFrame>();
                if (gameSet != null)
                {
                    gameSet.ChangeQuality();
                }

                break;
        }
    }


    /// <summary>
    /// 设置图片到汽车名的距离，测试工具生成的图片大小无法正确地显示
    /// </summary>
    private void SetNamePosition()
    {
        // Only when the logo sprite is missing from the atlas are both labels moved left by the
        // logo's scaled width; for example, scale 1 and width 40 put them 40 units left of their
        // cached positions.
        if (icon_car_logo.GetAtlasSprite() == null)
        {
            float wide = icon_car_logo.transform.localScale.x * icon_car_logo.width;
            UIUtils.SetLocalPosition(scroll_car_name.transform, cacheNamePos + Vector3.left * wide);
            UIUtils.SetLocalPosition(scroll_nickName.transform, cacheNickPos + Vector3.left * wide);
        }
    }
}
