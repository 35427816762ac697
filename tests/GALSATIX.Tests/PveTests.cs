using System;
using System.Collections.Generic;
using GALSATIX.Host;
using UnityEngine;
using Xunit;

namespace GALSATIX.Tests
{
    public class PveTests
    {
        const string Chapter = "UI Root/UIChapterPanel/adapter/";
        const string Levels = Chapter + "normal/scroll_view/grid/chapter_00/level/";
        const string Ready = "UI Root/UILevelReadyPanel/adapter/frame/content/";

        // The chapter's stars, the elite map refused, a box and the boss's first reward taken, entries bought, a level hung up
        // and a level started as far as the race scene's load, taken as a race scene; then the level's finish as its logic
        // sends it after the race (which needs the scene's objects), a win: the reward is handed out.
        [Fact]
        public void ChaptersLevelsRewardEntriesHangUpAndStartToTheRaceScene()
        {
            Assert.Equal("stars 7 1, elite refused, box taken, boss reward, ui-zanting-xingxing01 漂移距離達到200米 ui-zanting-kuang02, bought, 剩餘次數：5/5, diamonds 100, hung up 500 for 6 gas 第1次, race 05_Race_City AiName_1 Tester loaded, "
                + "won 2 stars 1|1|0, 1 2 150, won 500 gold 40 exp, +500 gold +40 exp", Player.Play(RunLevels));
        }

        // A level with no car limits: its ready screen still tells the score that it needs.
        [Fact]
        public void TheReadyScreenOfALevelWithoutLimitsTellsTheScoreItNeeds()
        {
            Assert.Equal("[afdc2d]需要性能：100[-]", Player.Play(RunScoreNeeded));
        }

        static void RunScoreNeeded()
        {
            using (Player.Servers())
            {
                string reached = "start";
                if (Player.LogIn("racer"))
                {
                    Player.Click(Player.MainView + "/adapter/right/frame/Btn_mode_1", Levels + "item_03");
                    Player.Click(Levels + "item_03", Ready + "Btn_open");
                    reached = Player.Text(Ready + "label_pref");
                }
                Player.Reached(reached);
            }
        }

        // A normal level's map group is its chapter's: level 12 is in chapter 1.
        [Fact]
        public void ANormalLevelsMapGroupIsItsChapters()
        {
            Assert.Equal("1", Player.Play(RunMapGroup));
        }

        static void RunMapGroup()
        {
            using (Player.Servers())
            {
                string reached = "start";
                if (Player.LogIn("racer"))
                {
                    Table_MapGroup map = TableInit.MapGroup.GetTableDataByLevelId(10010012);
                    reached = map == null ? "none" : map.iChapterNo.ToString();
                }
                Player.Reached(reached);
            }
        }

        // The text of a rich text: its parts' labels joined.
        static string Rich(string path)
        {
            GameObject go = GameObject.Find(path);
            string text = "";
            for (int i = 0; go != null && i < go.transform.childCount; i++)
            {
                text += go.transform.GetChild(i).GetComponent<UILabel>().text;
            }
            return text;
        }

        static void RunLevels()
        {
            using (Player.Servers())
            {
                string reached = "start";
                if (Player.LogIn("racer"))
                {
                    Player.Click(Player.MainView + "/adapter/right/frame/Btn_mode_1", Levels + "item_03");
                    // Level 12 has one star of three; the chapter counts 3 + 3 + 1.
                    reached = "stars " + Player.Text(Chapter + "leftbottom/frame/label_count") + " "
                        + (Player.Sprite(Levels + "item_03/star/star_1") == "ui-tongyong-xing05" && Player.Sprite(Levels + "item_03/star/star_2") == "ui-tongyong-xing05a" ? "1" : "?");
                    Player.Click(Chapter + "rightbottom/frame/Btn_Alam", "UI Root/UINoticeMsg", 30);
                    if (Rich("UI Root/UINoticeMsg/normal(Clone)/label_content").Contains("Chapter_tip_almaChapterNoOpen"))
                    {
                        reached += ", elite refused";
                    }
                    Player.Click(Chapter + "leftbottom/frame/icon_Box_0", "UI Root/UIDialogItem/adapter/frame/Btn_OK");
                    Player.Click("UI Root/UIDialogItem/adapter/frame/Btn_OK", "UI Root/UIDialogItem/nothing", 60);
                    if (Player.Text(Chapter + "leftbottom/frame/label_box_count_0") == "level_chapter_rewarded")
                    {
                        reached += ", box taken";
                    }
                    Player.Click(Levels + "item_04/box", "UI Root/UIDialogItem/adapter/frame/Btn_OK");
                    Player.Click("UI Root/UIDialogItem/adapter/frame/Btn_OK", "UI Root/UIDialogItem/nothing", 60);
                    reached += Player.Sprite(Levels + "item_04/box/icon_box1") == "ui-guanka-tubaio04" ? ", boss reward" : "";
                    // Level 11 was entered all its five times: its entries are bought first.
                    Player.Click(Levels + "item_02", Ready + "Btn_open");
                    // Its targets, each with the star that the record holds: the third, a drift distance.
                    reached += ", " + Rich(Ready + "target/star2/label_rich").Replace("[bbc8d0]", "") + " " + Player.Sprite(Ready + "target/star2/toggle");
                    if (Player.Text(Ready + "ord/label_enter_times") == "剩餘次數：[ff0000]0[-]/5")
                    {
                        Player.Click(Ready + "ord/Btn_buyCount", "UI Root/UIDialogOkAndCancel/adapter/frame/buyCount/Btn_OK", 30);
                        Player.Click("UI Root/UIDialogOkAndCancel/adapter/frame/buyCount/Btn_OK", "UI Root/nothing", 60);
                        reached += ", bought, " + Player.Text(Ready + "ord/label_enter_times") + ", diamonds " + ModelManager.GetModel<PlayerAttriModel>().GetMoney(EEconomic_Type.EconomicType_Diamond);
                    }
                    string result = "UI Root/UILevelHangUpResult/adapter/frame/panel/content/";
                    Player.Click(Ready + "ord/hangUp/Btn_hangUp_one", result + "reward/money_label");
                    reached += ", hung up " + Rich(result + "reward/money_label").Replace("[ecc73e]", "").Replace("[-]", "").Replace("ui-money-01s", "")
                        + " for " + (60 - ModelManager.GetModel<PlayerAttriModel>().GetMoney(EEconomic_Type.EconomicType_Gas)) + " gas";
                    // The one run listed once its reveal has begun.
                    Player.RunUntil(() => false, 60);
                    Transform runs = GameObject.Find("UI Root/UILevelHangUpResult/adapter/frame/scroll_view/uiwrap").transform;
                    for (int i = 0; i < runs.childCount; i++)
                    {
                        reached += runs.GetChild(i).gameObject.activeSelf ? " " + runs.GetChild(i).Find("label_title").GetComponent<UILabel>().text : "";
                    }
                    Player.Click(result + "Btn_OK", Levels + "item_02", 60);
                    Player.Click(Levels + "item_02", Ready + "Btn_open");
                    string rows = "UI Root/UILoadingFrame(Clone)/UILoading_0(Clone)/bottom2/bottom2/";
                    Player.Click(Ready + "Btn_open", rows + "item_1", 600);
                    SceneObjManagerModel scene = ModelManager.GetModel<SceneObjManagerModel>();
                    Player.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "05_Race_City" && scene.GetPlayerSelf().isLoadFinish, 600);
                    reached += ", race " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + " "
                        + Player.Text(rows + "item_0/label_player_name") + " " + Player.Text(rows + "item_1/label_player_name")
                        + (scene.GetPlayerSelf().isLoadFinish ? " loaded" : "");
                    PlayerAttriModel attributes = ModelManager.GetModel<PlayerAttriModel>();
                    int gold = attributes.GetMoney(EEconomic_Type.EconomicType_GoldCoin);
                    int exp = attributes.m_baseInfo._iPlayerEXP;
                    // The race's end as the level's logic counts it: second in 95 s with 150 m of drift meets level 11's finish
                    // and top 3 targets, not its 200 m drift; the win screen reads each target's value the same way.
                    Character_Me me = scene._MySelf;
                    me.SetRank(2, 95f, false);
                    me._currentCharacterData._fTotal_DriftDistance = 150;
                    ILevelResponse won = TableInit.LevelData[10010011]._ILogic.Balance(10010011) as ILevelResponse;
                    reached += ", " + (won.isWin ? "won" : "lost") + " " + won.curStar + " stars " + string.Join("|", won.listStar) + ",";
                    foreach (int task in TableInit.LevelData[10010011].listTask)
                    {
                        reached += " " + me.GetValue(TableInit.levelTask[task].param, TableInit.levelTask[task].type);
                    }
                    ILevelResponse paid = null;
                    ControlManager.GetControl<LevelManagerControl>().Balance(10010011, won, r => paid = r as ILevelResponse);
                    if (Player.RunUntil(() => paid != null, 600))
                    {
                        reached += ", won " + paid.iGold + " gold " + paid.iEXP + " exp, +" + (attributes.GetMoney(EEconomic_Type.EconomicType_GoldCoin) - gold)
                            + " gold +" + (attributes.m_baseInfo._iPlayerEXP - exp) + " exp";
                    }
                    reached = reached.Replace("[f7cd7d]", "").Replace("[-]", "");
                }
                Player.Reached(reached);
            }
        }

        // Level 12's total time, first set by a won race in 95 s: a faster finish replaces it, a slower one does not.
        [Fact]
        public void AFasterFinishReplacesTheLevelsTotalTimeAndASlowerOneDoesNot()
        {
            Assert.Equal("95 90 90", Player.Play(RunTotalTime));
        }

        static void RunTotalTime()
        {
            using (Player.Servers())
            {
                string reached = "start";
                if (Player.LogIn("racer"))
                {
                    Player.Click(Player.MainView + "/adapter/right/frame/Btn_mode_1", Levels + "item_03");
                    Player.Click(Levels + "item_03", Ready + "Btn_open");
                    Player.Click(Ready + "Btn_open", "UI Root/UILoadingFrame(Clone)/UILoading_0(Clone)/bottom2/bottom2/item_1", 600);
                    SceneObjManagerModel scene = ModelManager.GetModel<SceneObjManagerModel>();
                    Player.RunUntil(() => scene._MySelf != null && scene.GetPlayerSelf().isLoadFinish, 600);
                    // The race scene's racer, joined to the player as its register joins it.
                    new GameObject("Racer").AddComponent<GALSATIXRacerRegister>().Init(scene._MySelf, true);
                    InGamingControl control = ControlManager.GetControl<InGamingControl>();
                    GameLevel level = ModelManager.GetModel<LevelManagerModel>().GetGameLevelByTableId(10010012);
                    reached = "";
                    // Each race's end as the level's logic counts it, kept by the level as its reply keeps it.
                    control.GameEnd(EGameEndState.SuccessEnd);
                    foreach (float time in new float[] { 95f, 90f, 120f })
                    {
                        scene._MySelf.SetRank(1, time, false);
                        ILevelResponse rsp = TableInit.LevelData[10010012]._ILogic.Balance(10010012) as ILevelResponse;
                        level.UpdateLevelInfo(rsp);
                        reached += (reached == "" ? "" : " ") + rsp.fAllWrapTime;
                    }
                    control.ForceGameEnd(EGameEndState.GameEndState_NULL);
                }
                Player.Reached(reached);
            }
        }
    }
}
