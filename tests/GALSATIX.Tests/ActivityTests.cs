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

        // The pages of styles 11 to 15 and 17, tab after tab, for the account that has them: each
        // opens with its rows, and each button gives what the code computes. Level-up gifts: a take
        // before the offer is bought is refused (the take's condition), the buy (JoinActivity) takes
        // its 50 diamonds, then a take gives the item. Gift shop: each buy takes its price and counts
        // down. Cumulative top-up: the reached target is taken, the next one sends to the top-up.
        // Purchase pack: its offer shows bought, its reward is taken. Daily packs: a day is taken, the
        // pack to buy goes to the pay, which stays unpaid. Level rewards: the reached grade is taken.
        [Fact]
        public void TheStylePagesShowTheirRowsAndTheirButtonsGiveWhatTheCodeComputes()
        {
            Assert.Equal("11: activity_des_24061 activity_des_24062 activity_des_24063, refused activity_97, bought activity_77 activity_83 70, taken activity_53 1;"
                + " 12: (2/2) (1/1), (1/2) 50, finished 30, finished 4000 2 2;"
                + " 13: 60/60 activity_08, taken 3, 60/300 activity_82, top-up;"
                + " 14: activity_77 1/3, taken activity_53 4 3;"
                + " 15: activity_81, taken activity_09 3 5, unpaid UnOpen 30;"
                + " 17: activity_89 activity_53 activity_92, taken activity_53 3", Player.Play(RunStylePages));
        }

        static void RunStylePages()
        {
            string reached = "start";
            const string Tabs = Panel + "left/scroll_view/uiwrap/item_";
            const string Money = "UI Root/UIActivityPanel/fixedview(Clone)/righttop/frame/Btn_money_1/label/label_num";
            const string Dialog = "UI Root/UIDialogOkAndCancel/adapter/frame/";
            using (Player.Servers())
            {
                if (Player.LogIn("stylist"))
                {
                    Player.Click("UI Root/UIMainView/adapter/top2/left/grid/Btn_0", Tabs + "9");
                    string page = Panel + "right/UIActivityRight_11(Clone)/";
                    string rows = page + "center/scroll_view/uiwrap/";
                    Player.Click(Tabs + "4", rows + "item2");
                    reached = "11: " + Player.Text(rows + "item0/state1/condLabel") + " " + Player.Text(rows + "item1/state1/condLabel") + " " + Player.Text(rows + "item2/state0/condLabel");
                    Player.Click(rows + "item0/state1/obj_Exchange", Dialog + "label_title");
                    Transform title = GameObject.Find(Dialog + "label_title").transform;
                    reached += ", refused " + title.GetChild(title.childCount - 1).GetComponent<UILabel>().text;
                    Player.Click(Dialog + "normal/Btn_Cancel");
                    Player.Click(page + "buyBtn", page + "stateBtn");
                    reached += ", bought " + Player.Text(page + "stateBtn/Label") + " " + Player.Notice() + " " + Player.Text(Money);
                    Player.Click(rows + "item0/state1/obj_Exchange", rows + "item2/state2");
                    reached += ", taken " + Player.Text(rows + "item2/state2/condLabel") + " " + Held(623001);

                    rows = Panel + "right/UIActivityRight_12(Clone)/center/scroll_view/uiwrap/";
                    Player.Click(Tabs + "5", rows + "item1");
                    reached += "; 12: " + Player.Text(rows + "item0/con/right/label_count") + " " + Player.Text(rows + "item1/con/right/label_count");
                    Player.Click(rows + "item0/con/right/obj_Exchange");
                    Player.RunUntil(() => Player.Text(rows + "item0/con/right/label_count") == "(1/2)", 300);
                    reached += ", " + Player.Text(rows + "item0/con/right/label_count") + " " + Player.Text(Money);
                    Player.Click(rows + "item0/con/right/obj_Exchange", rows + "item0/con/finish");
                    reached += ", " + (GameObject.Find(rows + "item0/con/finish") != null ? "finished " : "") + Player.Text(Money);
                    Player.Click(rows + "item1/con/right/obj_Exchange", rows + "item1/con/finish");
                    reached += ", " + (GameObject.Find(rows + "item1/con/finish") != null ? "finished " : "") + ModelManager.GetModel<PlayerAttriModel>().GetMoney(EEconomic_Type.EconomicType_GoldCoin)
                        + " " + Held(623003) + " " + Held(623002);

                    page = Panel + "right/UIActivityRight_13(Clone)/";
                    string target = page + "top/con/";
                    Player.Click(Tabs + "6", page + "center/scroll_view/uiwrap/item2");
                    reached += "; 13: " + Player.Text(target + "label_value") + " " + Player.Text(target + "right/label_reward");
                    Player.Click(target + "right/obj_Exchange");
                    Player.RunUntil(() => GameObject.Find(target + "right/obj_Exchange") == null, 300);
                    reached += ", taken " + Held(623001);
                    Player.Click(page + "center/scroll_view/uiwrap/item1");
                    reached += ", " + Player.Text(target + "label_value") + " " + Player.Text(target + "right/label_reward");
                    Player.Click(target + "right/obj_Exchange", "UI Root/UIPayFrame/adapter");
                    reached += GameObject.Find("UI Root/UIPayFrame/adapter") != null ? ", top-up" : "";
                    Player.Click("UI Root/UIPayFrame/fixedview(Clone)/lefttop/frame/Btn_back");
                    Player.RunUntil(() => GameObject.Find("UI Root/UIPayFrame/adapter") == null, 300);

                    page = Panel + "right/UIActivityRight_14(Clone)/";
                    rows = page + "center/scroll_view/uiwrap/";
                    Player.Click(Tabs + "7", rows + "item1");
                    reached += "; 14: " + Player.Text(page + "left/con/buyBtn/Label") + " " + Player.Text(rows + "item1/left/state0/stateLabel");
                    Player.Click(rows + "item0/left/state1/obj_Exchange", rows + "item1/left/state2");
                    reached += ", taken " + Player.Text(rows + "item1/left/state2/condLabel") + " " + Held(623001) + " " + Held(623002);

                    rows = Panel + "right/UIActivityRight_15(Clone)/center/scroll_view/uiwrap/";
                    Player.Click(Tabs + "8", rows + "item1");
                    reached += "; 15: " + Player.Text(rows + "item0/con/right/exchangeBtn/label_count");
                    Player.Click(rows + "item0/con/right/exchangeBtn");
                    Player.RunUntil(() => Player.Text(rows + "item0/con/right/exchangeBtn/label_reward") == "activity_09", 300);
                    ActivityModel activities = ModelManager.GetModel<ActivityModel>();
                    reached += ", taken " + Player.Text(rows + "item0/con/right/exchangeBtn/label_reward") + " " + activities.GetData(24080).rewardCount + " " + Held(623001);
                    Player.Click(rows + "item1/con/right/buyBtn");
                    Player.RunUntil(() => false, 60);
                    reached += ", unpaid " + activities.GetData(24081).status + " " + Player.Text(Money);

                    rows = Panel + "right/UIActivityRight_17(Clone)/center/scroll_view/uiwrap/";
                    Player.Click(Tabs + "9", rows + "item2");
                    reached += "; 17: " + Player.Text(rows + "item0/state1/stateLabel") + " " + Player.Text(rows + "item1/state2/condLabel") + " " + Player.Text(rows + "item2/state0/stateLabel");
                    Player.Click(rows + "item0/state1/obj_Exchange", rows + "item0/state2");
                    reached += ", taken " + Player.Text(rows + "item0/state2/condLabel") + " " + Held(623003);
                }
            }
            Player.Reached(reached);
        }

        // The amount of an item that the bag holds.
        static int Held(int tableId)
        {
            GameItem item = ModelManager.GetModel<GameBagManagerModel>().GetItemByTableId(EGameBag_Type.EGameBagType_Warehouse, tableId);
            return item == null ? 0 : item.OwnAmount;
        }

        static string Row(int i)
        {
            return Player.Text(Rows + "item" + i + "/center/label_des");
        }
    }
}
