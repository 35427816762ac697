using UnityEngine;
using Xunit;

namespace GALSATIX.Tests
{
    public class TaskScreenTests
    {
        const string Frame = "UI Root/UITaskPanel/adapter/right/frame/";
        const string Day = Frame + "day/";
        const string RowPath = "bottom/scroll_view/uiwrap/";

        // From the hall: the daily tasks and the activity points, a finished task handed in, a
        // gift taken, a gift taken before clicked again, then the main tasks and one handed in, the
        // level tasks and one handed in, and the gold they gave.
        [Fact]
        public void TaskScreenListsHandsInAndTakesTheActivityGifts()
        {
            Assert.Equal("40 3 rows ui-money-01s x300 1/1, 60 after hand-in, gift 2 taken, gift 1 not again, main 2 rows then 1, gold 5,700, level 3 2 rows x300 x2 handed in, gold 6,000", Player.Play(Run));
        }

        static int Rows(string page)
        {
            int n = 0;
            for (int i = 0; i < 6; i++)
            {
                GameObject row = GameObject.Find(page + "bottom/scroll_view/uiwrap/item_" + i);
                n += row != null && row.activeInHierarchy ? 1 : 0;
            }
            return n;
        }

        // A row's reward text: the money's sprite and the count, without their colours.
        static string Reward(string path)
        {
            UILabel[] parts = GameObject.Find(path).GetComponentsInChildren<UILabel>();
            return (parts[1].text + parts[2].text).Replace("[ecc73e]", "").Replace("[-]", "").Trim();
        }

        static bool Shown(string path)
        {
            GameObject go = GameObject.Find(path);
            return go != null && go.activeInHierarchy;
        }

        static void Run()
        {
            string reached = "start";
            using (Player.Servers())
            {
                if (Player.LogIn("TaskScreenTests"))
                {
                    Player.Click(Player.MainView + "/adapter/leftbottom/frame/Btn_bottom_0");
                    if (Player.RunUntil(() => Shown(Frame + "level"), 600))
                    {
                        Player.Click("UI Root/UITaskPanel/adapter/left/frame/Tab/Tab_2");
                        Player.RunUntil(() => Shown(Day + RowPath + "item_2"), 120);
                        reached = Player.Text(Day + "top/active/icon_bg/label_active").Replace("[fcff88]", "").Replace("[-]", "") + " " + Rows(Day) + " rows " + Reward(Day + RowPath + "item_0/item/center/rich_reward")
                            + " " + Player.Text(Day + RowPath + "item_1/item/center/bar/label_progress");
                        // The first row is a finished daily task: its reward button hands it in.
                        Player.Click(Day + RowPath + "item_0/item/right/btn_reward");
                        Player.RunUntil(() => Player.Text(Day + "top/active/icon_bg/label_active") == "[fcff88]60[-]", 120);
                        reached += ", " + Player.Text(Day + "top/active/icon_bg/label_active").Replace("[fcff88]", "").Replace("[-]", "") + " after hand-in";
                        string dot = Day + "top/active/icon_lineBg/btn_dot_";
                        Player.Click(dot + "1");
                        if (Player.RunUntil(() => Shown(dot + "1/dot_content/icon_clicked"), 120))
                        {
                            reached += ", gift 2 taken";
                        }
                        // The first gift was taken before: its dot stays as it is, and nothing is asked.
                        Player.Click(dot + "0");
                        Player.RunUntil(() => false, 30);
                        if (Shown(dot + "0/dot_content/icon_clicked") && GameObject.Find("UI Root/UIDialogNormalOK") == null)
                        {
                            reached += ", gift 1 not again";
                        }
                        Player.Click("UI Root/UITaskPanel/adapter/left/frame/Tab/Tab_1");
                        string main = Frame + "UITaskMain(Clone)/";
                        Player.RunUntil(() => Shown(main + RowPath + "item_1"), 120);
                        reached += ", main " + Rows(main) + " rows";
                        Player.Click(main + RowPath + "item_0/item/right/btn_reward");
                        Player.RunUntil(() => Rows(main) == 1, 120);
                        reached += " then " + Rows(main);
                        // The hand-ins' 300 and 200 and the gift's 200.
                        reached += ", gold " + Player.Text("UI Root/UITaskPanel/fixedview(Clone)/righttop/frame/Btn_money_2/label/label_num");
                        // The level tasks: the player's level and its two rows, the finished one
                        // handed in for its reward.
                        Player.Click("UI Root/UITaskPanel/adapter/left/frame/Tab/Tab_3");
                        string level = Frame + "level/bottom/scroll_view/uiwrap/";
                        Player.RunUntil(() => Shown(level + "item0/rewardBtn"), 120);
                        reached += ", level " + Player.Text(Frame + "level/top/scroll_view/uiwrap/item0/item1/label") + " " + (Shown(level + "item1") ? 2 : 1)
                            + " rows " + Player.Text(level + "item0/items/item0/label_count") + " " + Player.Text(level + "item0/items/item1/label_count");
                        Player.Click(level + "item0/rewardBtn");
                        Player.RunUntil(() => Shown(level + "item1/finish"), 120);
                        reached += " handed in, gold " + Player.Text("UI Root/UITaskPanel/fixedview(Clone)/righttop/frame/Btn_money_2/label/label_num");
                    }
                }
                Player.Reached(reached);
            }
        }
    }
}
