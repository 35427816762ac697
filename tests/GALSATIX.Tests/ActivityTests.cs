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

        static string Row(int i)
        {
            return Player.Text(Rows + "item" + i + "/center/label_des");
        }
    }
}
