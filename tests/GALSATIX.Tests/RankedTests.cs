using System.Collections.Generic;
using System.Text.RegularExpressions;
using GALSATIX.Host;
using UnityEngine;
using Xunit;

namespace GALSATIX.Tests
{
    public class RankedTests
    {
        const string Ranked = "UI Root/UIRankedGamePanel/";
        const string Challenge = "UI Root/UIChallengePanel/adapter/";
        const string Cups = Challenge + "bottom/frame/scroll_view/wrapcontent/";
        const string Track = "UI Root/UIMapChallengeDetailPanel/adapter/top/center/";
        const string Stamina = Challenge + "stamina/frame/scroll_view/wrapcontent/item_main/info/";

        // From the hall: the ranked screen's grade, promotion slots and top five, a start refused for
        // the car; the cups: one not yet open refused, an ended one's reward taken; a track's top
        // three and a start refused with no entries left; a stamina match joined with a car, another
        // sped up; the running cup's board with the player fifth, as the cup's data says (the others
        // as their records hold them); a ranked start with the grade's car, on to the race's load.
        [Fact]
        public void RankedCupsTracksAndStaminaFromTheHall()
        {
            Assert.Equal("badge_ranked_2|第2名|rankedGame_rank_0|[f5cc70]Rival[-]|WarnText_CarQualityNotEnough"
                + "|N天N小時後開啟|icon_3301001|Cup_View_State05|[f3cf79]Rival[-] 性能 501|Track_Enter_NotEnoughCount|VIP1每日3次|T後刷新|Stamina_11|00:09|2 /10|[f7f5d6]5[-] [ebca72]Rival[-]"
                + "|scene_name_3101 Item_Name_100002", Player.Play(Run));
        }

        // The season's 'data same' answer carries the season as a success does: the ranked screen
        // opens with it.
        [Fact]
        public void TheSeasonAnsweredAsTheSameDataOpensTheRankedScreen()
        {
            Assert.Equal("badge_ranked_2", Player.Play(RunDataSame));
        }

        static void RunDataSame()
        {
            string reached = "start";
            using (Player.Servers())
            {
                if (Player.LogIn("racer"))
                {
                    // The request goes nowhere: the server's answer is handed over here.
                    ENetStatus netStatus = ConfigData.NetStatus;
                    ConfigData.NetStatus = ENetStatus.SingleGame;
                    RankedGameControl control = ControlManager.GetControl<RankedGameControl>();
                    control.EnterRanked(null);
                    ConfigData.NetStatus = netStatus;
                    control.Recv_RankedGame(new RecvMessage("{\"ret\":" + (int)EErrorCode.SynDataSame + ",\"info\":{\"Id\":100001,\"Score\":1500,\"JoinNum\":12,"
                        + "\"WinNum\":4,\"RankLevel\":3202,\"Status\":1,\"StatusVal\":{\"1\":2,\"2\":5,\"3\":-1}}}"));
                    Player.RunUntil(() => GameObject.Find(Ranked + "main/left/badge/Btn_badge") != null, 300);
                    reached = Player.Sprite(Ranked + "main/left/badge/Btn_badge") ?? "no ranked screen";
                }
                Player.Reached(reached);
            }
        }

        static void Back(string view)
        {
            Player.Click(view + "/fixedview(Clone)/lefttop/frame/Btn_back", "UI Root/nothing", 60);
        }

        static void Run()
        {
            List<string> seen = new List<string>();
            using (Player.Servers())
            using (new RaceServer.RaceServer(8767))
            {
                if (Player.LogIn("racer"))
                {
                    Player.Click(Player.MainView + "/adapter/right/frame/Btn_mode_0", Ranked + "main/left/badge");
                    seen.Add(GameObject.Find(Ranked + "main/left/badge/Btn_badge").GetComponent<UISprite>().spriteName);
                    seen.Add(Player.Text(Ranked + "main/right/Promotion/item_01/label"));
                    seen.Add(Player.Text(Ranked + "main/right/Promotion/item_03/label"));
                    seen.Add(Player.Text(Ranked + "rank/left/frame/frame2/wrapcontent/item_0/label_name/label_num"));
                    Player.Click(Ranked + "main/right/Btn_Start");
                    seen.Add(Player.Notice());
                    Back("UI Root/UIRankedGamePanel");
                    Player.Click(Player.MainView + "/adapter/right/frame/Btn_mode_2", Challenge + "center/frame/Btn_Item_2");
                    Player.Click(Challenge + "center/frame/Btn_Item_2", Cups + "item_03/btn_apply");
                    Player.Click(Cups + "item_03/btn_apply");
                    // The days and hours until the cup opens, from its table date to now.
                    seen.Add(Regex.Replace(Player.Notice(), @"\d+", "N"));
                    Player.Click(Cups + "item_02/btn_apply", "UI Root/UIDialogItem/adapter/frame/center/grid/item_0");
                    seen.Add(GameObject.Find("UI Root/UIDialogItem/adapter/frame/center/grid/item_0/icon_equip").GetComponent<UISprite>().spriteName);
                    Player.Click("UI Root/UIDialogItem/adapter/frame/Btn_OK");
                    seen.Add(Player.Text(Cups + "item_02/btn_apply/label"));
                    Back("UI Root/UIChallengePanel");
                    Player.Click(Challenge + "center/frame/Btn_Item_1", Challenge + "track/frame/scroll_view/wrapcontent/item_01/btn_apply");
                    Player.Click(Challenge + "track/frame/scroll_view/wrapcontent/item_01/btn_apply", Track + "left/rank_top/rank_1/label_name");
                    seen.Add(Player.Text(Track + "left/rank_top/rank_1/label_name") + " " + Player.Text(Track + "left/rank_top/rank_1/car/label_pref"));
                    Player.Click(Track + "right/Btn_start");
                    seen.Add(Player.Notice());
                    // The entry's buy dialog: the next VIP level's allowance.
                    string buy = "UI Root/UIDialogOkAndCancel/adapter/frame/buyCount/";
                    Player.Click(Track + "right/Btn_add", buy + "label_vip_buy");
                    seen.Add(Player.Text(buy + "label_vip_buy"));
                    Player.Click(buy + "Btn_Cancel", "UI Root/nothing", 60);
                    Back("UI Root/UIMapChallengeDetailPanel");
                    Back("UI Root/UIChallengePanel");
                    Player.Click(Challenge + "center/frame/Btn_Item_0", Stamina + "btn_apply");
                    // The next of the refresh's times of day (6, 12 and 18 o'clock).
                    seen.Add(Regex.Replace(Player.Text(Challenge + "stamina/frame/label_time"), "^(06|12|18):00:00", "T"));
                    Player.Click(Stamina + "btn_apply", "UI Root/UIMulteSelectCar/adapter/frame/content/scroll_view/grid/item_00");
                    Player.Click("UI Root/UIMulteSelectCar/adapter/frame/content/Btn_OK", Stamina + "btn_process");
                    seen.Add(Player.Text(Stamina + "btn_process/label"));
                    // The side match under way sped up: its button counts down to the next one.
                    string match = "UI Root/UIStaminaMatchPanel/adapter/con/rightcon/right/";
                    Player.Click(Challenge + "stamina/frame/scroll_view/wrapcontent/item_side/info/btn_process", match + "btn_speedup");
                    Player.Click(match + "btn_speedup", "UI Root/nothing", 60);
                    seen.Add(Player.Text(match + "btn_speedup/label").Substring(0, 5));
                    Back("UI Root/UIStaminaMatchPanel");
                    Back("UI Root/UIChallengePanel");
                    Player.Click(Challenge + "center/frame/Btn_Item_2", Cups + "item_01/btn_apply");
                    Player.Click(Cups + "item_01/btn_apply", "UI Root/UITorphyDetails/adapter/Tab/Tab_2");
                    // The tickets over the grade's maximum.
                    seen.Add(Player.Text("UI Root/UITorphyDetails/fixedview(Clone)/righttop/frame/Btn_money_0/label/label_num"));
                    Player.Click("UI Root/UITorphyDetails/adapter/Tab/Tab_2", "UI Root/UITorphyDetails/adapter/rank/myself");
                    seen.Add(Player.Text("UI Root/UITorphyDetails/adapter/rank/myself/left/label_rank/label_num") + " "
                        + Player.Text("UI Root/UITorphyDetails/adapter/rank/rank/scroll_view/wrapcontent/item_0/left/label_playerName/label_num"));
                    // A ranked start with the car that the grade asks for goes on to the race's load.
                    Back("UI Root/UITorphyDetails");
                    Back("UI Root/UIChallengePanel");
                    Back("UI Root/UIChallengePanel");
                    Player.Click(Player.MainView + "/adapter/right/frame/Btn_mode_0", Ranked + "main/right/Btn_selectcar");
                    Player.Click(Ranked + "main/right/Btn_selectcar", "UI Root/UILevelSelectCar/adapter/frame/content/scroll_view/grid/item00(Clone)");
                    Player.Click("UI Root/UILevelSelectCar/adapter/frame/content/scroll_view/grid/item00(Clone)");
                    Player.Click("UI Root/UILevelSelectCar/adapter/frame/content/Btn_OK");
                    string load = "UI Root/UILoadingFrame(Clone)/UILoading_1(Clone)/state_1/";
                    Player.Click(Ranked + "main/right/Btn_Start", load + "item_1", 600);
                    seen.Add(Player.Text(load + "fx_vs_eff/label_name") + " " + Player.Text(load + "item_0/label_car"));
                }
                Player.Reached(string.Join("|", seen));
            }
        }
    }
}
