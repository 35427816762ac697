using UnityEngine;
using Xunit;

namespace GALSATIX.Tests
{
    public class LotteryTests
    {
        const string Wharf = "UI Root/UIWharfPanel/adapter/frame/scrollview/left/";
        const string Details = "UI Root/UIWharfDetails/adapter/frame/right/";
        const string Result = "UI Root/UIWharfResultTen/";

        // From the hall: the draws listed, the diamond draw once for free (its cards), its ten
        // draws refused for too few diamonds, then the gold draw ten times (ten cards, the gold
        // taken).
        [Fact]
        public void WharfDrawsOnceAndTenTimesAndRefusesTooFewDiamonds()
        {
            Assert.Equal("Wharf_title_1801006 Wharf_title_1801005, once 3 cards, ten: WarnText_DiamondNotEnough, gold ten 10 cards 1,000", Player.Play(Run));
        }

        static int Cards()
        {
            int n = 0;
            for (int i = 0; i < 10; i++)
            {
                GameObject card = GameObject.Find(Result + "frame/grid/item_" + i + "/item");
                n += card != null && card.activeInHierarchy ? 1 : 0;
            }
            return n;
        }

        // The text a rich text shows: its last label.
        static string Rich(string path)
        {
            Transform rich = GameObject.Find(path).transform;
            return rich.childCount > 0 ? rich.GetChild(rich.childCount - 1).GetComponent<UILabel>().text : "";
        }

        static void Run()
        {
            string reached = "start";
            using (Player.Servers())
            {
                if (Player.LogIn("LotteryTests"))
                {
                    Player.Click(Player.MainView + "/adapter/leftbottom/frame/Btn_bottom_4");
                    if (Player.RunUntil(() => Player.Text(Wharf + "item_3/label_title") == "Wharf_title_1801006", 600))
                    {
                        reached = Player.Text(Wharf + "item_3/label_title") + " " + Player.Text(Wharf + "item_4/label_title");
                        Player.Click(Wharf + "item_3/btn_buy");
                        Player.RunUntil(() => GameObject.Find(Details + "Btn_buy") != null, 300);
                        Player.Click(Details + "Btn_buy");
                        Player.RunUntil(() => Cards() > 0, 600);
                        reached += ", once " + Cards() + " cards";
                        Player.Click(Result + "frame/Btn_OK");
                        Player.Click(Details + "Btn_buyten");
                        string warn = "UI Root/UIDialogNormalOK/adapter/frame/normal/";
                        if (Player.RunUntil(() => GameObject.Find(warn + "label_content") != null, 120))
                        {
                            reached += ", ten: " + Rich(warn + "label_content");
                            Player.Click(warn + "Btn_OK");
                        }
                        Player.Click("UI Root/UIWharfDetails/fixedview(Clone)/lefttop/frame/Btn_back");
                        Player.Click(Wharf + "item_4/btn_buy");
                        Player.RunUntil(() => GameObject.Find(Details + "Btn_buyten") != null, 300);
                        Player.Click(Details + "Btn_buyten");
                        Player.RunUntil(() => Cards() > 0, 600);
                        reached += ", gold ten " + Cards() + " cards " + Player.Text(Result + "fixedview(Clone)/righttop/frame/Btn_money_2/label/label_num");
                    }
                }
                Player.Reached(reached);
            }
        }
    }
}
