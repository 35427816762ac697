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
    }
}
