using UnityEngine;
using Xunit;

namespace GALSATIX.Tests
{
    public class LotteryTests
    {
        const string Wharf = "UI Root/UIWharfPanel/adapter/frame/scrollview/left/";
        const string Details = "UI Root/UIWharfDetails/adapter/frame/right/";
        const string Result = "UI Root/UIWharfResultTen/";
        const string Warn = "UI Root/UIDialogNormalOK/adapter/frame/normal/";
        const string Boxes = "UI Root/UITaskPanel/adapter/right/frame/UITaskReward(Clone)/UITaskReward/boxes/reward_";

        // From the hall (signer, 600 diamonds): the draws listed, the gold draw ten times (ten cards,
        // the gold taken), the diamond draw once for free (its cards), ten times (ten cards, 450 of
        // the diamonds taken), its ten draws again refused for too few diamonds; and
        // the task screen's containers: one opened (what it gave), a ready one started, a place
        // unlocked for diamonds, one refused for too few.
        [Fact]
        public void WharfDrawsTenTimesAndOnceThenContainersOpenAndUnlock()
        {
            Assert.Equal("Wharf_title_1801006 Wharf_title_1801005, [ecc73e]1000[-] [ecc73e]4000[-], gold ten 10 cards 1,000, once 3 cards, diamond ten 10 cards 150, ten: WarnText_DiamondNotEnough", Player.Play(Run));
            Assert.Equal("opened 2 items, ready [ebd980]02:00:00[-], started 7200 opened now for ui-money-00#[59c2ff]12[-] 2 items, diamonds 108, unlocked Task_tip_rentTime, refused WarnText_DiamondNotEnough", Player.Play(Containers));
        }

        // From the draw's details, the buy-diamond button goes back to the hall and opens the first
        // recharge popup on it: the details, hidden, are no longer among the screens shown.
        [Fact]
        public void BuyDiamondFromTheDetailsLeavesTheHallAndItsPopupAsTheScreensShown()
        {
            Assert.Equal("UIMainView UIFirstRechargePanel", Player.Play(BuyDiamond));
        }

        static void BuyDiamond()
        {
            string reached = "start";
            using (Player.Servers())
            {
                if (Player.LogIn("signer"))
                {
                    Player.Click(Player.MainView + "/adapter/leftbottom/frame/Btn_bottom_4");
                    Player.RunUntil(() => GameObject.Find(Wharf + "item_3/btn_buy") != null, 600);
                    Player.Click(Wharf + "item_3/btn_buy", Details + "Btn_BuyDiamond");
                    Player.Click(Details + "Btn_BuyDiamond", "UI Root/UIFirstRechargePanel/adapter");
                    reached = string.Join(" ", GUIManager.Instance.listHistory.ConvertAll(ui => ui.name).ToArray());
                }
                Player.Reached(reached);
            }
        }

        static int Cards(string path = Result + "frame/grid/item_", string card = "/item")
        {
            int n = 0;
            for (int i = 0; i < 10; i++)
            {
                GameObject shown = GameObject.Find(path + i + card);
                n += shown != null && shown.activeInHierarchy ? 1 : 0;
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
                if (Player.LogIn("signer"))
                {
                    Player.Click(Player.MainView + "/adapter/leftbottom/frame/Btn_bottom_4");
                    if (Player.RunUntil(() => Player.Text(Wharf + "item_3/label_title") == "Wharf_title_1801006", 600))
                    {
                        reached = Player.Text(Wharf + "item_3/label_title") + " " + Player.Text(Wharf + "item_4/label_title");
                        Player.Click(Wharf + "item_4/btn_buy");
                        Player.RunUntil(() => GameObject.Find(Details + "Btn_buyten") != null, 300);
                        reached += ", " + Rich(Details + "Btn_buy/label_money") + " " + Rich(Details + "Btn_buyten/label_money");
                        Player.Click(Details + "Btn_buyten");
                        Player.RunUntil(() => Cards() > 0, 600);
                        reached += ", gold ten " + Cards() + " cards " + Player.Text(Result + "fixedview(Clone)/righttop/frame/Btn_money_2/label/label_num");
                        // The cards are turned over before OK is taken.
                        Player.RunUntil(() => false, 300);
                        Player.Click(Result + "frame/Btn_OK");
                        Player.Click("UI Root/UIWharfDetails/fixedview(Clone)/lefttop/frame/Btn_back");
                        Player.Click(Wharf + "item_3/btn_buy");
                        Player.RunUntil(() => GameObject.Find(Details + "Btn_buy") != null, 300);
                        Player.Click(Details + "Btn_buy");
                        Player.RunUntil(() => Cards() > 0, 600);
                        reached += ", once " + Cards() + " cards";
                        Player.RunUntil(() => false, 300);
                        Player.Click(Result + "frame/Btn_OK");
                        Player.Click(Details + "Btn_buyten");
                        Player.RunUntil(() => Cards() == 10, 600);
                        reached += ", diamond ten " + Cards() + " cards " + Player.Text(Result + "fixedview(Clone)/righttop/frame/Btn_money_1/label/label_num");
                        Player.RunUntil(() => false, 300);
                        Player.Click(Result + "frame/Btn_OK");
                        Player.Click(Details + "Btn_buyten");
                        if (Player.RunUntil(() => GameObject.Find(Warn + "label_content") != null, 120))
                        {
                            reached += ", ten: " + Rich(Warn + "label_content");
                        }
                    }
                }
                Player.Reached(reached);
            }
        }

        static void Containers()
        {
            string reached = "start";
            using (Player.Servers())
            {
                if (Player.LogIn("LotteryTests"))
                {
                    Player.Click(Player.MainView + "/adapter/leftbottom/frame/Btn_bottom_0");
                    Player.RunUntil(() => GameObject.Find("UI Root/UITaskPanel/adapter/left/frame/Tab/Tab_0") != null, 600);
                    Player.Click("UI Root/UITaskPanel/adapter/left/frame/Tab/Tab_0");
                    Player.RunUntil(() => GameObject.Find(Boxes + "0/open/label_open") != null, 300);
                    // The first place's container has counted down: it opens and shows what it gave.
                    Player.Click(Boxes + "0");
                    Player.RunUntil(() => GameObject.Find("UI Root/UIContainerPop/frame/scrollview/wrap/item_1") != null, 300);
                    reached = "opened " + Cards("UI Root/UIContainerPop/frame/scrollview/wrap/item_", "") + " items";
                    Player.Click("UI Root/UIContainerPop/Btn_Empty");
                    // The second place's container is ready: it shows its length and starts its countdown.
                    reached += ", ready " + Player.Text(Boxes + "1/open/unlockState/time/label_time");
                    Player.Click(Boxes + "1");
                    GameContainer ready = ModelManager.GetModel<ContainerModel>().GetContainerByTableId(2602);
                    Player.RunUntil(() => ready.startTime > 0, 120);
                    reached += ", started " + (ready.status - ready.startTime);
                    // Counting down, it opens now for the diamonds its buy view shows.
                    Player.Click(Boxes + "1");
                    string buy = "UI Root/UIBuyView/adapter/frame/center/container/";
                    Player.RunUntil(() => GameObject.Find(buy + "Btn_OK") != null, 120);
                    reached += " opened now for " + Rich(buy + "label_cost");
                    Player.Click(buy + "Btn_OK");
                    Player.RunUntil(() => GameObject.Find("UI Root/UIContainerPop/frame/scrollview/wrap/item_1") != null, 300);
                    reached += " " + Cards("UI Root/UIContainerPop/frame/scrollview/wrap/item_", "") + " items, diamonds "
                        + ModelManager.GetModel<PlayerAttriModel>().GetMoney(EEconomic_Type.EconomicType_Diamond);
                    Player.Click("UI Root/UIContainerPop/Btn_Empty");
                    // A locked place, unlocked for its diamonds through the dialog.
                    Player.Click(Boxes + "2");
                    Player.Click("UI Root/UIDialogOkAndCancel/adapter/frame/container/Btn_OK");
                    Player.RunUntil(() => Player.Text(Boxes + "2/close/label_go") == "Task_tip_rentTime", 300);
                    reached += ", unlocked " + Player.Text(Boxes + "2/close/label_go");
                    // The last place costs more diamonds than the player has.
                    Player.Click(Boxes + "3");
                    if (Player.RunUntil(() => GameObject.Find(Warn + "label_content") != null, 120))
                    {
                        reached += ", refused " + Rich(Warn + "label_content");
                    }
                }
                Player.Reached(reached);
            }
        }
    }
}
