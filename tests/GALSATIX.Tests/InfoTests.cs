using System.Collections.Generic;
using GALSATIX.Host;
using UnityEngine;
using Xunit;

namespace GALSATIX.Tests
{
    public class InfoTests
    {
        const string Info = "UI Root/UIPlayerInfoPanel/adapter/frame/";
        const string Input = "UI Root/UIPopPlayerInput/adapter/frame/";
        const string Head = "UI Root/UIPopChangeHead/adapter/frame/";
        const string Ranks = "UI Root/UIRankPanel/adapter/";

        // From the hall: a name refused for its symbol then changed (the loading notice closed), a
        // second rename for its diamonds, a new head (its chosen tab in the selected style), the
        // achievements each once, the career's last row and the synced game time, the level board's
        // first row, the own row's place and cars on the garage tab and its place and stars on the star
        // tab, each board by its own value, and the ranks of cars, as shown, with a row's own car and
        // the garage it opens on, at the score that the row gives.
        [Fact]
        public void PlayerInfoRenamesChangesTheHeadAndListsAchievementsAndRanks()
        {
            Assert.Equal("PlayerInput_tip_haveSpecificSymbol|[f5cc70]Speedy[-]|[f5cc70]Speedy[-]|False|[59c2ff]20[-] [f5cc70]Zoomer[-] 100|[f5cc70]ChangeHead_btn_head[-]|head_01|head_01|First win,Boss hunter,Tuner"
                + "|playerInfo_KockoutVictory 126|[ffae00]12[-]|[f7f5d6]1[-] [ffae00]2206[-] [ffae00]4[-]|[f7f5d6]3[-] [ffae00]0[-]"
                + "|[f7f5d6]1[-] [ebca72]Drifter[-] [ffae00]502[-]|[f7f5d6]2[-] [ebca72]Rival[-] [ffae00]501[-]|[f7f5d6]3[-] [ebca72]Zoomer[-] [ffae00]501[-]"
                + "|[b5b8c4]Item_Name_100002[-] [b5b8c4]Car_100002_title[-]|Item_Name_100002 [ffae00]502[-]", Player.Play(Run));
        }

        // The hall's gas button: the refill's price, amount and buys left, and, with 10 of the 60 gas
        // lacking since the recovery began, the time until full (10 units of 300 s each, in minutes).
        [Fact]
        public void HallGasButtonOffersTheRefillAndShowsTheTimeUntilFull()
        {
            Assert.Equal("[59c2ff]20[-] [ffae00]60[-] 今日剩餘：1/1 50 min", Player.Play(RunGas));
        }

        static void RunGas()
        {
            string reached = "start";
            try
            {
                using (Player.Servers())
                {
                    if (Player.LogIn("recoverer"))
                    {
                        const string Gas = "UI Root/UIDialogOkAndCancel/adapter/frame/buyGas/";
                        Player.Click(Player.MainView + "/adapter/top/righttop/frame/Btn_money_0", Gas + "Btn_OK");
                        Player.RunUntil(() => Player.Text(Gas + "label_desc") != "", 60);
                        string desc = Player.Text(Gas + "label_desc");
                        // A second or two passes between the recovery's start and the dialog: 2999 s shows 49.
                        reached = Player.Text(Gas + "label_diamond/UILabel") + " " + Player.Text(Gas + "label_count/UILabel") + " " + Player.Text(Gas + "label_yi_buy")
                            + " " + (desc == "49分鐘後回滿" || desc == "50分鐘後回滿" ? "50 min" : desc);
                    }
                }
            }
            finally
            {
                Player.Reached(reached);
            }
        }

        // The car tab, picked while the level board's request is still out, gets its own board.
        [Fact]
        public void ATabPickedWhileTheFirstBoardLoadsShowsItsOwnBoard()
        {
            Assert.Equal("[f7f5d6]1[-] [ebca72]Drifter[-] [ffae00]502[-]", Player.Play(RunQuickTab));
        }

        static void RunQuickTab()
        {
            string reached = "start";
            try
            {
                using (Player.Servers())
                {
                    if (Player.LogIn("tester"))
                    {
                        GameHost.Execute("click " + Player.MainView + "/adapter/leftbottom/frame/Btn_bottom_3", n => { });
                        Player.RunUntil(() => GameObject.Find(Ranks + "lefttop/frame/Tab_1") != null, 300);
                        Player.Click(Ranks + "lefttop/frame/Tab_1");
                        string item = Ranks + "center/frame/scroll_view/wrapcontent/item_0/item(Clone)/";
                        reached = Player.Text(item + "left/label_rank/label_num") + " " + Player.Text(item + "left/label_playerName/label_num") + " " + Player.Text(item + "right/label_extend");
                    }
                }
            }
            finally
            {
                Player.Reached(reached);
            }
        }

        static void Type(string path, string text)
        {
            GameHost.Execute("input " + path + " " + text, n => { });
        }

        static void Run()
        {
            List<string> seen = new List<string>();
            try
            {
                using (Player.Servers())
                {
                    if (Player.LogIn("tester"))
                    {
                        Player.Click(Player.MainView + "/adapter/top/lefttop/frame/Btn_player");
                        Player.Click(Info + "right/info_0/self/Btn_changname");
                        Type(Input + "middle/nameGo/Input/input_Name", "Speedy!");
                        Player.Click(Input + "down/Btn_OK");
                        seen.Add(Player.Notice());
                        Type(Input + "middle/nameGo/Input/input_Name", "Speedy");
                        Player.Click(Input + "down/Btn_OK");
                        seen.Add(Player.Text(Info + "right/info_0/playerInfo/label_name"));
                        seen.Add(Player.Text(Player.MainView + "/adapter/top/lefttop/frame/Btn_player/label/label_num"));
                        seen.Add((GameObject.Find("UI Root/UITipFrame") != null).ToString());
                        // The second rename costs the constant's diamonds.
                        Player.Click(Info + "right/info_0/self/Btn_changname");
                        UILabel[] cost = GameObject.Find(Input + "middle/nameGo/Cost/Label_cost").GetComponentsInChildren<UILabel>();
                        Type(Input + "middle/nameGo/Input/input_Name", "Zoomer");
                        Player.Click(Input + "down/Btn_OK");
                        seen.Add(cost[cost.Length - 1].text + " " + Player.Text(Info + "right/info_0/playerInfo/label_name") + " "
                            + ModelManager.GetModel<PlayerAttriModel>().GetMoney(EEconomic_Type.EconomicType_Diamond));
                        Player.Click(Info + "right/info_0/self/Btn_changehead");
                        seen.Add(Player.Text(Head + "left/frame/Tab/Tab_0/Label"));
                        Player.Click(Head + "right/bottom/ScrollView/uiwrap/item_00/head_1");
                        Player.Click(Head + "Btn_back");
                        seen.Add(Player.Sprite(Info + "right/info_0/playerInfo/head/playerHead/icon_head"));
                        seen.Add(Player.Sprite(Player.MainView + "/adapter/top/lefttop/frame/Btn_player/obj_head/playerHead/icon_head"));
                        Player.Click(Info + "left/frame/Tab/Tab_2");
                        // Each achievement once, row by row.
                        List<string> achievements = new List<string>();
                        foreach (Transform row in GameObject.Find(Info + "right/info_2/scrollview/wrap").transform)
                        {
                            foreach (Transform item in row)
                            {
                                if (row.gameObject.activeSelf && item.gameObject.activeSelf)
                                {
                                    achievements.Add(item.Find("text/label_num").GetComponent<UILabel>().text);
                                }
                            }
                        }
                        seen.Add(string.Join(",", achievements));
                        Player.Click(Info + "left/frame/Tab/Tab_1");
                        Transform rows = GameObject.Find(Info + "right/info_1/scrollview/wrap").transform;
                        seen.Add(rows.GetChild(rows.childCount - 1).Find("label_title0").GetComponent<UILabel>().text + " "
                            + ModelManager.GetModel<PlayerAttriModel>().GetStatistics(ENUM_GameStatisticsType.GameTime));
                        Player.Click(Info + "Btn_back");
                        Player.Click(Player.MainView + "/adapter/leftbottom/frame/Btn_bottom_3");
                        string board = Ranks + "center/frame/scroll_view/wrapcontent/";
                        seen.Add(Player.Text(board + "item_0/item(Clone)/right/label_extend"));
                        // The own row, first on the garage tab: its place, the sum of the player's cars' scores and their count.
                        Player.Click(Ranks + "lefttop/frame/Tab_4");
                        string own = board + "item_0/item(Clone)/";
                        seen.Add(Player.Text(own + "left/label_rank/label_num") + " " + Player.Text(own + "right/label_extend") + " " + Player.Text(own + "center_carNum/label_carnick/label_num"));
                        // The own row on the star tab: its place and the stars of the player's level records (none).
                        Player.Click(Ranks + "lefttop/frame/Tab_3");
                        seen.Add(Player.Text(Ranks + "bottom/item/left/label_rank/label_num") + " " + Player.Text(Ranks + "bottom/item/right_stars/label_extend"));
                        Player.Click(Ranks + "lefttop/frame/Tab_1");
                        foreach (string row in new[] { "item_0", "item_1", "item_2" })
                        {
                            string item = board + row + "/item(Clone)/";
                            seen.Add(Player.Text(item + "left/label_rank/label_num") + " " + Player.Text(item + "left/label_playerName/label_num") + " " + Player.Text(item + "right/label_extend"));
                        }
                        // The first row's own car, which opens that player's garage.
                        string car = board + "item_0/item(Clone)/center/";
                        seen.Add(Player.Text(car + "label_carname/label_num") + " " + Player.Text(car + "label_carnick/label_num"));
                        const string Garage = "UI Root/UIGaragePanel/adapter/righttop/frame/";
                        Player.Click(car + "icon_logo", Garage + "label_carName/label_num");
                        seen.Add(Player.Text(Garage + "label_carName/label_num") + " " + Player.Text(Garage + "label_pref"));
                    }
                }
            }
            finally
            {
                Player.Reached(string.Join("|", seen));
            }
        }
    }
}
