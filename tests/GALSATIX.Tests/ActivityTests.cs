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
            Assert.Equal("listed 5 activity_group_24101 activity_group_24102: 3 activity_des_24001 activity_des_24002 activity_des_24003,"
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

        // The pages of the other styles, each from its tab: an exchange takes its materials for its
        // prize (the first's material then falls short, the second is at its end), the gas adds its
        // 60, the month card's free try brings its day's reward, a performance target reached is
        // taken, the picture page has its button and a top-up gift leads to the top-up.
        [Fact]
        public void ThePagesOfEachActivityStyleOpenWithTheirRowsAndTheirButtonsGiveWhatTheCodeComputes()
        {
            Assert.Equal("listed 10, exchange 3/2 activity_100 then 1/2 activity_17 and 1 prize, the second activity_100 then activity_16 and 1 prize, gas 60 then 120 activity_86,"
                + " card try then its reward: 2 prizes, target taken: 1 prize and its view, picture activity_02, gift to the top-up", Player.Play(RunPages));
        }

        static void RunPages()
        {
            string reached = "start";
            const string Tabs = Panel + "left/scroll_view/uiwrap/";
            const string Exchange = Panel + "right/UIActivityRight_3(Clone)/center/scroll_view/uiwrap/item0/";
            const string Exchange2 = Panel + "right/UIActivityRight_3(Clone)/center/scroll_view/uiwrap/item1/";
            const string Gas = Panel + "right/UIActivityRight_4(Clone)/center/con/item0/btn";
            const string Card = Panel + "right/UIActivityRight_7(Clone)/cell0/btn/";
            const string Target = Panel + "right/UIActivityRight_8(Clone)/item0/";
            const string Gift = Panel + "right/UIActivityRight_10(Clone)/center/scroll_view/uiwrap/item0/right/obj_Exchange";
            using (Player.Servers())
            {
                if (Player.LogIn("activepages"))
                {
                    PlayerAttriModel player = ModelManager.GetModel<PlayerAttriModel>();
                    Player.Click("UI Root/UIMainView/adapter/top2/left/grid/Btn_0", Tabs + "item_9");
                    reached = "listed " + Shown(Tabs.TrimEnd('/'));
                    Player.Click(Tabs + "item_5", Exchange + "right/obj_Exchange");
                    reached += ", exchange " + Exchanged();
                    Player.Click(Exchange + "right/obj_Exchange");
                    Player.RunUntil(() => Player.Text(Exchange + "right/label_reward") == "activity_17", 300);
                    reached += " then " + Exchanged() + " and " + Held(623001) + " prize, the second " + Player.Text(Exchange2 + "right/label_reward");
                    Player.Click(Exchange2 + "right/obj_Exchange");
                    Player.RunUntil(() => Player.Text(Exchange2 + "right/label_reward") == "activity_16", 300);
                    reached += " then " + Player.Text(Exchange2 + "right/label_reward") + " and " + Held(623003) + " prize";
                    Player.Click(Tabs + "item_6", Gas);
                    reached += ", gas " + player.GetMoney(EEconomic_Type.EconomicType_Gas);
                    Player.Click(Gas);
                    Player.RunUntil(() => Player.Text(Gas + "/label_value") == "activity_86", 300);
                    reached += " then " + player.GetMoney(EEconomic_Type.EconomicType_Gas) + " " + Player.Text(Gas + "/label_value");
                    Player.Click(Tabs + "item_7", Card + "tryBtn");
                    Player.Click(Card + "tryBtn", Card + "exchangeBtn");
                    Player.Click(Card + "exchangeBtn");
                    Player.RunUntil(() => Held(623001) == 2, 300);
                    reached += ", card try then its reward: " + Held(623001) + " prizes";
                    Player.Click(Tabs + "item_8", Target + "finishBtn");
                    Player.Click(Target + "finishBtn", Target + "viewBtn");
                    reached += ", target taken: " + Held(623002) + " prize" + (GameObject.Find(Target + "viewBtn") != null ? " and its view" : "");
                    Player.Click(Tabs + "item_4", Panel + "right/UIActivityRight_1(Clone)/loadUI/obj_forward/label");
                    reached += ", picture " + Player.Text(Panel + "right/UIActivityRight_1(Clone)/loadUI/obj_forward/label");
                    Player.Click(Tabs + "item_9", Gift);
                    Player.Click(Gift, "UI Root/UIDialogOkAndCancel/adapter/frame/normal/Btn_OK");
                    Player.Click("UI Root/UIDialogOkAndCancel/adapter/frame/normal/Btn_OK", "UI Root/UIPayFrame");
                    reached += GameObject.Find("UI Root/UIPayFrame") != null ? ", gift to the top-up" : "";
                }
            }
            Player.Reached(reached);
        }

        // The exchange row's material held over what it gives (without its colours), and its state.
        static string Exchanged()
        {
            const string Row = Panel + "right/UIActivityRight_3(Clone)/center/scroll_view/uiwrap/item0/";
            return System.Text.RegularExpressions.Regex.Replace(Player.Text(Row + "items/item0/label_count"), @"\[[0-9a-f-]*\]", "")
                + " " + Player.Text(Row + "right/label_reward");
        }

        static int Held(int item)
        {
            GameItem held = ModelManager.GetModel<GameBagManagerModel>().GetItemByTableId(EGameBag_Type.EGameBagType_Warehouse, item);
            return held != null ? held.OwnAmount : 0;
        }

        static string Row(int i)
        {
            return Player.Text(Rows + "item" + i + "/center/label_des");
        }
    }
}
