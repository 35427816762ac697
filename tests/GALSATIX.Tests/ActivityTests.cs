using UnityEngine;
using Xunit;

namespace GALSATIX.Tests
{
    public class ActivityTests
    {
        const string Panel = "UI Root/UIActivityPanel/adapter/frame/content/";
        const string Rows = Panel + "right/UIActivityRight_2(Clone)/center/scroll_view/uiwrap/";

        // From the hall to the activity screen: the open groups listed, a reward taken (its row
        // then shows it taken, at the end of the list), and a reward that needs VIP 1, which the
        // screen's own check refuses with the VIP question before any request.
        [Fact]
        public void TheActivityScreenListsTheOpenActivitiesAndTakesARewardOnlyWhereThePlayerQualifies()
        {
            Assert.Equal("listed 4 activity_group_24101 activity_group_24102: 3 activity_des_24001 activity_des_24002 activity_des_24003,"
                + " taken activity_des_24001 activity_09, refused VIP_tip_curLevelNotEnough", Player.Play(RunActivities));
        }

        static void RunActivities()
        {
            string reached = "start";
            using (Player.Servers())
            {
                if (Player.LogIn("activist"))
                {
                    Player.Click("UI Root/UIMainView/adapter/top2/left/grid/Btn_0");
                    Player.Click(Panel + "left/scroll_view/uiwrap/item_1");
                    if (Player.RunUntil(() => GameObject.Find(Rows + "item2/center/label_des") != null, 300))
                    {
                        reached = "listed " + Shown(Panel + "left/scroll_view/uiwrap") + " " + Player.Text(Panel + "left/scroll_view/uiwrap/item_1/label_name") + " "
                            + Player.Text(Panel + "left/scroll_view/uiwrap/item_2/label_name") + ": " + Shown(Rows.TrimEnd('/')) + " " + Row(0) + " " + Row(1) + " " + Row(2);
                        Player.Click(Rows + "item0/right/obj_Exchange");
                        Player.RunUntil(() => Player.Text(Rows + "item2/right/label_reward") == "activity_09", 300);
                        reached += ", taken " + Row(2) + " " + Player.Text(Rows + "item2/right/label_reward");
                        Player.Click(Rows + "item1/right/obj_Exchange");
                        Transform title = GameObject.Find("UI Root/UIDialogOkAndCancel/adapter/frame/label_title").transform;
                        reached += ", refused " + title.GetChild(title.childCount - 1).GetComponent<UILabel>().text;
                    }
                }
            }
            Player.Reached(reached);
        }

        // How many rows a list shows: each row once.
        static int Shown(string list)
        {
            int shown = 0;
            foreach (Transform row in GameObject.Find(list).transform)
            {
                shown += row.gameObject.activeSelf ? 1 : 0;
            }
            return shown;
        }

        // The activity shop: each buy takes its 30 diamonds and counts down what is left of the 2.
        [Fact]
        public void TheActivityShopCountsDownWhatIsLeftAtEachBuy()
        {
            Assert.Equal("2/2 120, 1/2 90, 0/2 60", Player.Play(RunActivityShop));
        }

        static void RunActivityShop()
        {
            string reached = "start";
            const string Cell = Panel + "right/UIActivityRight_5(Clone)/center/scroll_view/uiwrap/item0/cell0";
            using (Player.Servers())
            {
                if (Player.LogIn("activist"))
                {
                    Player.Click("UI Root/UIMainView/adapter/top2/left/grid/Btn_0");
                    Player.Click(Panel + "left/scroll_view/uiwrap/item_3", Cell);
                    Player.RunUntil(() => false, 60);
                    reached = Left();
                    for (int i = 0; i < 2; i++)
                    {
                        Player.Click(Cell, "UI Root/UIBuyView/adapter/frame/center/Btn_Buy");
                        Player.Click("UI Root/UIBuyView/adapter/frame/center/Btn_Buy");
                        Player.RunUntil(() => false, 60);
                        reached += ", " + Left();
                    }
                }
            }
            Player.Reached(reached);
        }

        // The cell's count left (without its colours) and the diamonds.
        static string Left()
        {
            string des = Player.Text(Panel + "right/UIActivityRight_5(Clone)/center/scroll_view/uiwrap/item0/cell0/center/label_des");
            return System.Text.RegularExpressions.Regex.Replace(des.Substring(des.IndexOf(' ') + 1), @"\[[0-9a-f-]*\]", "")
                + " " + Player.Text("UI Root/UIActivityPanel/fixedview(Clone)/righttop/frame/Btn_money_1/label/label_num");
        }

        static string Row(int i)
        {
            return Player.Text(Rows + "item" + i + "/center/label_des");
        }

        const string Top2 = "UI Root/UIMainView/adapter/top2/left/";
        const string FirstRecharge = "UI Root/UIMainView/adapter/top/righttop/frame/Btn_FirstRecharge";
        const string Gift = "UI Root/UIActivityNewGift/adapter/content/";
        const string Recharge = "UI Root/UIFirstRechargePanel/adapter/frame/";
        const string Target = "UI Root/UIActivityCarPerformanceTarget/adapter/content/";

        // The hall's own activity entries, each for the player that meets it. A new player who
        // never paid: the new player gift from its button, the car performance target (a target
        // opens the garage on the car that its reward builds), back in the hall the gift's
        // once-a-day popup (a day taken into the bag), then the first recharge's, unpaid; the
        // other activity's two buttons, one after the other; the first recharge's button. A
        // player back after a while: the gold card's renewal question, whose OK opens the activity
        // screen, then the returning player's screen, a reward taken into the bag.
        [Fact]
        public void TheHallsOwnActivityEntriesShowForThePlayersThatMeetThemAndOpen()
        {
            Assert.Equal("Btn_0 Btn_1 Btn_2 Btn_5 grid Btn_activity True, gift activity_group_24501 activity_89,"
                + " target activity_des_24551 activity_des_24552 garage Car_100503, popup 0 taken 2, first recharge activity_name_24531 go,"
                + " other 3 grid Btn_activity_1 1 grid, button activity_name_24531", Player.Play(RunNewPlayer));
            Assert.Equal("renewal activity_110 UIActivityPanel, Btn_0 Btn_2 Btn_3, returning activity_group_24502 0 taken 1",
                Player.Play(RunReturner));
        }

        static void RunNewPlayer()
        {
            string reached = "start";
            using (Player.Servers())
            {
                if (Player.LogIn("newplayer") && Player.RunUntil(() => GameObject.Find("UI Root/UILevelNews/adapter/content/Btn_back") != null, 300))
                {
                    reached = Active(Top2 + "grid") + " " + Active(Top2) + " " + (GameObject.Find(FirstRecharge) != null);
                    Player.Click("UI Root/UILevelNews/adapter/content/Btn_back");
                    Player.Click("UI Root/UILevelNews/adapter/content/Btn_back");
                    Player.Click(Top2 + "grid/Btn_1", Gift + "item_0/label_des");
                    reached += ", gift " + Player.Text(Gift + "top/label_title_2") + " " + Player.Text(Gift + "item_0/label_des");
                    Player.Click(Gift + "Btn_back");
                    Player.Click(Top2 + "grid/Btn_5", Target + "item1/label_des");
                    reached += ", target " + Player.Text(Target + "item0/label_des") + " " + Player.Text(Target + "item1/label_des");
                    Player.Click(Target + "item1", "UI Root/UIGaragePanel/adapter/righttop/frame/label_carName/label_num");
                    reached += " garage " + Player.Text("UI Root/UIGaragePanel/adapter/righttop/frame/label_carName/label_num");
                    // The gift's popup waits for the levels' sync, which marks the new player's days.
                    Player.RunUntil(() => ModelManager.GetModel<LevelManagerModel>().isNewPlayerDays, 600);
                    Player.Click("UI Root/UIGaragePanel/fixedview(Clone)/lefttop/frame/Btn_back", Gift + "item_0/label_des", 600);
                    reached += ", popup " + Held(623001);
                    Player.Click(Gift + "item_0", Gift + "item_0/icon_get");
                    reached += " taken " + Held(623001);
                    Player.Click(Gift + "Btn_back", Recharge + "UIActivityRight_1/label_title");
                    reached += ", first recharge " + Player.Text(Recharge + "UIActivityRight_1/label_title") + " " + (GameObject.Find(Recharge + "UIActivityRight_1/obj_go") != null ? "go" : "");
                    Player.Click(Recharge + "Btn_back");
                    Player.Click(Top2 + "Btn_activity", Top2 + "Btn_activity_1");
                    reached += ", other " + Held(623001) + " " + Active(Top2);
                    Player.Click(Top2 + "Btn_activity_1");
                    Player.RunUntil(() => GameObject.Find(Top2 + "Btn_activity_1") == null, 300);
                    reached += " " + Held(623002) + " " + Active(Top2);
                    Player.Click(FirstRecharge, Recharge + "UIActivityRight_1/label_title");
                    reached += ", button " + Player.Text(Recharge + "UIActivityRight_1/label_title");
                }
            }
            Player.Reached(reached);
        }

        static void RunReturner()
        {
            string reached = "start";
            using (Player.Servers())
            {
                if (Player.LogIn("returner") && Player.RunUntil(() => GameObject.Find("UI Root/UIDialogOkAndCancel/adapter/frame/normal/Btn_OK") != null, 300))
                {
                    Transform title = GameObject.Find("UI Root/UIDialogOkAndCancel/adapter/frame/label_title").transform;
                    reached = "renewal " + title.GetChild(title.childCount - 1).GetComponent<UILabel>().text;
                    Player.Click("UI Root/UIDialogOkAndCancel/adapter/frame/normal/Btn_OK", Panel + "left/scroll_view/uiwrap/item_0/label_name");
                    reached += " " + (GameObject.Find("UI Root/UIActivityPanel") != null ? "UIActivityPanel" : "");
                    Player.Click("UI Root/UIActivityPanel/fixedview(Clone)/lefttop/frame/Btn_back");
                    Player.RunUntil(() => false, 60);
                    reached += ", " + Active(Top2 + "grid");
                    Player.Click(Top2 + "grid/Btn_3", Rows + "item1/center/label_des");
                    reached += ", returning " + Player.Text(Panel + "left/scroll_view/uiwrap/item_0/label_name") + " " + Held(623001);
                    Player.Click(Rows + "item0/right/obj_Exchange");
                    Player.RunUntil(() => Player.Text(Rows + "item1/right/label_reward") == "activity_09", 300);
                    reached += " taken " + Held(623001);
                }
            }
            Player.Reached(reached);
        }

        // The names of the active children of the object at path.
        static string Active(string path)
        {
            System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>();
            foreach (Transform child in GameObject.Find(path.TrimEnd('/')).transform)
            {
                if (child.gameObject.activeSelf)
                {
                    names.Add(child.name);
                }
            }
            return string.Join(" ", names.ToArray());
        }

        // The amount of an item that the bag holds.
        static int Held(int tableId)
        {
            GameItem item = ModelManager.GetModel<GameBagManagerModel>().GetItemByTableId(EGameBag_Type.EGameBagType_Warehouse, tableId);
            return item == null ? 0 : item.OwnAmount;
        }
    }
}
