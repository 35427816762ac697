using System.Collections.Generic;
using System.Text.RegularExpressions;
using GALSATIX.Host;
using UnityEngine;
using Xunit;

namespace GALSATIX.Tests
{
    public class FriendsTests
    {
        const string Panel = "UI Root/UIFriendPanel/adapter/";
        const string Rows = Panel + "right/frame/bottom/scroll_view/uiWrap/item_";
        const string Info = "UI Root/UIPlayerInfoPanel/adapter/frame/right/info_0/";
        const string Ok = "UI Root/UIDialogOkAndCancel/adapter/frame/normal/Btn_OK";
        static readonly string[] Actions = { "friendList/btn_get", "friendList/btn_send", "friendList/label_get", "friendList/label_send",
            "apply/btn_agree", "addFriend/btn_addFriend", "addFriend/label_haveSend", "blackName/btn_addBlack" };

        // From the hall, each tab of the friend screen and its buttons: the friends' names, those
        // online listed first; gas given to three and taken from two (then the screen's own check
        // when none is left), a request taken, a recommended player asked, an unknown name
        // searched, a friend blacklisted and one deleted from the player info screen (the count
        // follows), and the blacklisted one taken back with its gas given and taken (its record's
        // states); each tab's player info shows its car.
        [Fact]
        public void FriendScreenGivesAndTakesGasTakesAsksSearchesBlacklistsDeletesAndTakesBack()
        {
            Assert.Equal("LV9 btn_get, LV12 btn_get, LV8 btn_send|[f5cc70]Rival[-] FriendItem_tip_state_online, [8c8c8c]Drifter[-] FriendGas_tip_SendTime_MaxDays"
                + "|LV9 btn_get, LV12 btn_get, LV8 label_send|LV9 label_get, LV12 label_get, LV8 label_send gas 62|FriendHelp_tip_NotCanLingQu"
                + "|LV3 btn_agree|車輛：1 性能 501||LV6 btn_addFriend, LV10 btn_addFriend|車輛：1 性能 502|LV6 label_haveSend, LV10 btn_addFriend"
                + "|WarnText_NotFindPlayer|LV9 label_get, LV3 btn_send, LV12 label_get, LV8 label_send|車輛：1 性能 501 LV9 label_get, LV3 btn_send, LV8 label_send"
                + "|車輛：1 性能 502 LV9 label_get, LV3 btn_send 好友：2/20|LV12 btn_addBlack, LV5 btn_addBlack|車輛：1 性能 502|LV5 btn_addBlack"
                + "|LV9 label_get, LV3 btn_send, LV12 label_get|車輛：1 性能 501", Player.Play(Run));
        }

        static void Run()
        {
            List<string> seen = new List<string>();
            try
            {
                using (Player.Servers())
                {
                    if (Player.LogIn("sharer"))
                    {
                        seen.Add(After(Player.MainView + "/adapter/rightbottom/frame/Btn_friend"));
                        seen.Add(Online("LV12") + ", " + Online("LV8"));
                        seen.Add(After(Panel + "right/frame/top/friendList/right/Btn_oneKeySend"));
                        seen.Add(After(Panel + "right/frame/top/friendList/right/Btn_oneKeyGet") + " gas " + Player.Text("UI Root/UIFriendPanel/fixedview(Clone)/righttop/frame/Btn_money_0/label/label_num").Split(' ')[0]);
                        // The taken gas's notice goes first, so that the next one is the newest.
                        Player.RunUntil(() => GameObject.Find("UI Root/UINoticeMsg/normal(Clone)") == null, 600);
                        Player.Click(Panel + "right/frame/top/friendList/right/Btn_oneKeyGet");
                        seen.Add(Player.Notice());
                        seen.Add(After(Panel + "left/frame/Tab/Tab_1"));
                        seen.Add(Head("LV3"));
                        seen.Add(After(Row("LV3") + "apply/btn_agree"));
                        seen.Add(After(Panel + "left/frame/Tab/Tab_2"));
                        seen.Add(Head("LV6"));
                        seen.Add(After(Row("LV6") + "addFriend/btn_addFriend"));
                        GameHost.Execute("input " + Panel + "right/frame/top/addFriend/left/input Nobody", n => { });
                        Player.Click(Panel + "right/frame/top/addFriend/left/Btn_seek");
                        seen.Add(Player.Notice());
                        seen.Add(After(Panel + "left/frame/Tab/Tab_0"));
                        seen.Add(FromInfo("LV12", "Btn_black"));
                        seen.Add(FromInfo("LV8", "Btn_delete") + " " + Player.Text(Panel + "right/frame/top/friendList/left/label_num"));
                        seen.Add(After(Panel + "left/frame/Tab/Tab_3"));
                        seen.Add(Head("LV5"));
                        seen.Add(After(Row("LV12") + "blackName/btn_addBlack"));
                        seen.Add(After(Panel + "left/frame/Tab/Tab_0"));
                        seen.Add(Head("LV3"));
                    }
                }
            }
            finally
            {
                Player.Reached(string.Join("|", seen));
            }
        }

        // Requests sent to players with no record here, one of them twice, count once each.
        [Fact]
        public void RequestsSentToPlayersWithoutARecordCountOnceEach()
        {
            GameFriendModel model = ModelManager.GetModel<GameFriendModel>();
            bool made = model == null;
            model = made ? new GameFriendModel() : model;
            try
            {
                model.ClearModelData();
                model.InitModelData(true);
                model.MoveToSendApplay(7);
                model.MoveToSendApplay(8);
                model.MoveToSendApplay(7);
                Assert.Equal(2, model.GetFriendCountByType(EFriendType.SendApplay));
            }
            finally
            {
                if (made)
                {
                    ModelManager.UnRegister(model);
                }
            }
        }

        // With the list full, a request's accept, a recommended player's add and a stranger's add
        // from the player info open the full-list dialog, whose buttons close it; nothing is sent.
        [Fact]
        public void AFullFriendListOpensTheFullListDialogAndSendsNothing()
        {
            Assert.Equal("好友：20/20|UIAchievementPanel_tip_FriendFull_text 好友已滿：20/20 VIP1可擁有20位好友 Btn_Cancel|LV3 btn_agree"
                + "|UIAchievementPanel_tip_FriendFull_text 好友已滿：20/20 VIP1可擁有20位好友 Btn_OK|LV6 btn_addFriend, LV10 btn_addFriend"
                + "|UIAchievementPanel_tip_FriendFull_text 好友已滿：20/20 VIP1可擁有20位好友 Btn_OK|other", Player.Play(RunFull));
        }

        static void RunFull()
        {
            using (Player.Servers())
            {
                string reached = "start";
                if (Player.LogIn("popular"))
                {
                    Player.Click(Player.MainView + "/adapter/rightbottom/frame/Btn_friend");
                    reached = Player.Text(Panel + "right/frame/top/friendList/left/label_num");
                    Player.Click(Panel + "left/frame/Tab/Tab_1");
                    reached += "|" + Full(Row("LV3") + "apply/btn_agree", "Btn_Cancel") + "|" + Shown();
                    Player.Click(Panel + "left/frame/Tab/Tab_2");
                    reached += "|" + Full(Row("LV6") + "addFriend/btn_addFriend", "Btn_OK") + "|" + Shown();
                    Player.Click(Row("LV10") + "common/playerhead");
                    reached += "|" + Full(Info + "other/Btn_addFriend", "Btn_OK") + (GameObject.Find(Info + "other/Btn_addFriend") != null ? "|other" : "");
                }
                Player.Reached(reached);
            }
        }

        // The full-list dialog's text and counts from a click, then the button that closes it.
        static string Full(string click, string button)
        {
            const string Dialog = "UI Root/UIDialogOkAndCancel/adapter/frame/addFriend/";
            Player.Click(click);
            string shown = Player.Text(Dialog + "label_content") + " " + Player.Text(Dialog + "label_tips1") + " " + Player.Text(Dialog + "label_tips2");
            Player.Click(Dialog + button);
            return shown + (GameObject.Find(Dialog + button) == null ? " " + button : "");
        }

        // A row's name and online state: the online friend in the name's colour, the one not
        // online greyed.
        static string Online(string level)
        {
            return Player.Text(Row(level) + "common/text_name/label_num") + " " + Player.Text(Row(level) + "chat/label_online");
        }

        // The player info screen from a row's head, its car, its button, and the dialog's OK.
        static string FromInfo(string level, string button)
        {
            Player.Click(Row(level) + "common/playerhead");
            string car = Car();
            Player.Click(Info + "friend/" + button);
            return car + " " + After(Ok);
        }

        // The player info screen from a row's head: its car count and its car's score; then back.
        static string Head(string level)
        {
            Player.Click(Row(level) + "common/playerhead");
            string car = Car();
            Player.Click("UI Root/UIPlayerInfoPanel/adapter/frame/Btn_back");
            return car;
        }

        static string Car()
        {
            return Player.Text(Info + "playerInfo/label_carNum") + " " + Player.Text(Info + "carInfo/car_0/item/label_pref");
        }

        static string After(string click)
        {
            Player.Click(click);
            return Shown();
        }

        static string Level(int row)
        {
            string text = Player.Text(Rows + row + "/common/label_level");
            return text != null ? Regex.Match(text, @"LV\d+").Value : null;
        }

        static string Row(string level)
        {
            int row = 0;
            while (row < 6 && Level(row) != level)
            {
                row++;
            }
            return Rows + row + "/";
        }

        // Each shown row's level and its one action.
        static string Shown()
        {
            List<string> rows = new List<string>();
            for (int i = 0; Level(i) != null; i++)
            {
                string action = System.Array.Find(Actions, a => GameObject.Find(Rows + i + "/" + a) != null) ?? "/";
                rows.Add(Level(i) + " " + action.Substring(action.IndexOf('/') + 1));
            }
            return string.Join(", ", rows.ToArray());
        }
    }
}
