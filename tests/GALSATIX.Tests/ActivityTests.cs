/*
 * End-to-end tests of the activity panel and the hall's activity entries. Each [Fact] gives a Run
 * method to Player.Play and compares the result with one expected line. Each Run method works
 * inside a Player.Servers() using block and logs in a named account. It then clicks UI objects by
 * their full hierarchy paths and appends what it reads to a local string: label texts, counts of
 * active rows, bag amounts, money and activity status from the models. The string starts as
 * "start" and goes to Player.Reached at the end, so if the login or the first wait fails, only
 * "start" is handed on. The helpers Shown, Active, Left, Exchanged, Row and Held turn scene
 * objects and models into the short words that the expected lines hold.
 */
using UnityEngine;
using Xunit;

namespace GALSATIX.Tests
{
    public class ActivityTests
    {
        /// <summary>
        /// Prefix of the activity panel's content. Tabs are under left/scroll_view/uiwrap, and the
        /// open page is under right/ as UIActivityRight_N(Clone), where N is the style the tests
        /// name (2, 3, 5, 11 and so on).
        /// </summary>
        const string Panel = "UI Root/UIActivityPanel/adapter/frame/content/";
        /// <summary>
        /// Rows of the style 2 page. Row(i) and the reward clicks index it as item0, item1 and
        /// item2, and it ends in '/', so Shown gets it trimmed.
        /// </summary>
        const string Rows = Panel + "right/UIActivityRight_2(Clone)/center/scroll_view/uiwrap/";

        // From the hall to the activity screen: the open groups listed, a reward taken (its row
        // then shows it taken, at the end of the list), and a reward that needs VIP 1, which the
        // screen's own check refuses with the VIP question before any request.
        [Fact]
        public void TheActivityScreenListsTheOpenActivitiesAndTakesARewardOnlyWhereThePlayerQualifies()
        {
            // Traced: "listed 5" is Shown over the tabs, followed by the two tab names, then 3
            // active rows and their descriptions. After the take, item2 reads activity_des_24001
            // with reward label activity_09, which is why the wait after the click looks for
            // activity_09 on item2.
            Assert.Equal("listed 5 activity_group_24101 activity_group_24102: 3 activity_des_24001 activity_des_24002 activity_des_24003,"
                + " taken activity_des_24001 activity_09, refused VIP_tip_curLevelNotEnough", Player.Play(RunActivities));
        }

        static void RunActivities()
        {
            string reached = "start";
            // All clicks and reads stay inside this using block, so whatever Servers() returns is
            // disposed before Reached is called.
            using (Player.Servers())
            {
                if (Player.LogIn("activist"))
                {
                    // Btn_0 of the hall's top2 grid opens the panel, and item_1 is the tab whose
                    // name is read first below.
                    Player.Click("UI Root/UIMainView/adapter/top2/left/grid/Btn_0");
                    Player.Click(Panel + "left/scroll_view/uiwrap/item_1");
                    // The rows are read only if the third row's description appears within the
                    // limit of 300; otherwise reached stays "start".
                    if (Player.RunUntil(() => GameObject.Find(Rows + "item2/center/label_des") != null, 300))
                    {
                        // Rows ends in '/', so it is trimmed before Shown hands it to
                        // GameObject.Find. The counts 5 and 3 are active children only.
                        reached = "listed " + Shown(Panel + "left/scroll_view/uiwrap") + " " + Player.Text(Panel + "left/scroll_view/uiwrap/item_1/label_name") + " "
                            + Player.Text(Panel + "left/scroll_view/uiwrap/item_2/label_name") + ": " + Shown(Rows.TrimEnd('/')) + " " + Row(0) + " " + Row(1) + " " + Row(2);
                        // Exchanging item0 takes the first row's reward. The wait that follows
                        // ends once item2's reward label reads activity_09.
                        Player.Click(Rows + "item0/right/obj_Exchange");
                        Player.RunUntil(() => Player.Text(Rows + "item2/right/label_reward") == "activity_09", 300);
                        reached += ", taken " + Row(2) + " " + Player.Text(Rows + "item2/right/label_reward");
                        // No wait follows this click: the OK/Cancel dialog is looked up at once,
                        // and the question key is the text of the title's last child UILabel.
                        Player.Click(Rows + "item1/right/obj_Exchange");
                        Transform title = GameObject.Find("UI Root/UIDialogOkAndCancel/adapter/frame/label_title").transform;
                        reached += ", refused " + title.GetChild(title.childCount - 1).GetComponent<UILabel>().text;
                    }
                }
            }
            // Gets whatever was gathered; that is "start" if the login or the listing wait failed.
            Player.Reached(reached);
        }

        // How many rows a list shows: each row once.
        static int Shown(string list)
        {
            // Only direct children are counted, each by its own activeSelf flag, so a row hidden
            // only through a parent still counts.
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
            // Three readings, one before the loop and one after each buy. The left count goes 2/2,
            // 1/2, 0/2 and the diamonds 120, 90, 60, which is 30 per buy.
            Assert.Equal("2/2 120, 1/2 90, 0/2 60", Player.Play(RunActivityShop));
        }

        static void RunActivityShop()
        {
            string reached = "start";
            // First cell of the style 5 page's first row; both buys go through it.
            const string Cell = Panel + "right/UIActivityRight_5(Clone)/center/scroll_view/uiwrap/item0/cell0";
            using (Player.Servers())
            {
                if (Player.LogIn("activist"))
                {
                    Player.Click("UI Root/UIMainView/adapter/top2/left/grid/Btn_0");
                    Player.Click(Panel + "left/scroll_view/uiwrap/item_3", Cell);
                    // The condition is never true, so RunUntil runs to its limit of 60 as a plain
                    // wait. Its result is not checked.
                    Player.RunUntil(() => false, 60);
                    reached = Left();
                    for (int i = 0; i < 2; i++)
                    {
                        // The cell opens UIBuyView, and its Btn_Buy is then clicked on its own to
                        // confirm.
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
            // The text up to and including the first space is cut off. With no space, IndexOf
            // gives -1 and the whole text is kept. The regex drops bracketed runs of hex digits
            // and dashes, so "[ff0000]1/2[-]" becomes "1/2".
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
            // Traced for 12: the counts start at (2/2) and (1/1). After one buy item0 shows (1/2)
            // with 50 diamonds, and after the second it shows finish with 30, so each buy costs
            // 20. The 30 is still there in 15's "unpaid UnOpen 30".
            Assert.Equal("11: activity_des_24061 activity_des_24062 activity_des_24063, refused activity_97, bought activity_77 activity_83 70, taken 已完成 1;"
                + " 12: (2/2) (1/1), (1/2) 50, finished 30, finished 4000 2 2;"
                + " 13: 60/60 activity_08, taken 3, 60/300 activity_82, top-up;"
                + " 14: activity_77 1/3, taken 已完成 4 3;"
                + " 15: 剩餘：5/7, taken activity_09 3 5, unpaid UnOpen 30;"
                + " 17: 進行中 已完成 等級：3/6, taken 已完成 3", Player.Play(RunStylePages));
        }

        static void RunStylePages()
        {
            string reached = "start";
            // Tabs item_4 to item_9 open styles 11, 12, 13, 14, 15 and 17, in that order.
            const string Tabs = Panel + "left/scroll_view/uiwrap/item_";
            const string Money = "UI Root/UIActivityPanel/fixedview(Clone)/righttop/frame/Btn_money_1/label/label_num";
            const string Dialog = "UI Root/UIDialogOkAndCancel/adapter/frame/";
            using (Player.Servers())
            {
                if (Player.LogIn("stylist"))
                {
                    // The hall button opens the panel; the last tab, item_9, is named so that the
                    // tab list is there before item_4 is clicked.
                    Player.Click("UI Root/UIMainView/adapter/top2/left/grid/Btn_0", Tabs + "9");
                    string page = Panel + "right/UIActivityRight_11(Clone)/";
                    string rows = page + "center/scroll_view/uiwrap/";
                    Player.Click(Tabs + "4", rows + "item2");
                    // Each row has state0, state1 and state2 children. The reads use the one the
                    // row shows at that moment, and after a take the result is read from state2.
                    reached = "11: " + Player.Text(rows + "item0/state1/condLabel") + " " + Player.Text(rows + "item1/state1/condLabel") + " " + Player.Text(rows + "item2/state0/condLabel");
                    // A take before the buy brings the OK/Cancel dialog, whose title's last label
                    // reads activity_97. Cancel closes it so that buyBtn can be reached.
                    Player.Click(rows + "item0/state1/obj_Exchange", Dialog + "label_title");
                    Transform title = GameObject.Find(Dialog + "label_title").transform;
                    reached += ", refused " + title.GetChild(title.childCount - 1).GetComponent<UILabel>().text;
                    Player.Click(Dialog + "normal/Btn_Cancel");
                    // After the buy, stateBtn shows activity_77, the notice reads activity_83 and
                    // the money reads 70.
                    Player.Click(page + "buyBtn", page + "stateBtn");
                    reached += ", bought " + Player.Text(page + "stateBtn/Label") + " " + Player.Notice() + " " + Player.Text(Money);
                    // The same take now succeeds. Item2's state2 label and the bag's 1 of 623001
                    // are read.
                    Player.Click(rows + "item0/state1/obj_Exchange", rows + "item2/state2");
                    reached += ", taken " + Player.Text(rows + "item2/state2/condLabel") + " " + Held(623001);

                    rows = Panel + "right/UIActivityRight_12(Clone)/center/scroll_view/uiwrap/";
                    Player.Click(Tabs + "5", rows + "item1");
                    reached += "; 12: " + Player.Text(rows + "item0/con/right/label_count") + " " + Player.Text(rows + "item1/con/right/label_count");
                    Player.Click(rows + "item0/con/right/obj_Exchange");
                    // The money is read only once item0's count has dropped to (1/2), so the first
                    // buy has been answered.
                    Player.RunUntil(() => Player.Text(rows + "item0/con/right/label_count") == "(1/2)", 300);
                    reached += ", " + Player.Text(rows + "item0/con/right/label_count") + " " + Player.Text(Money);
                    Player.Click(rows + "item0/con/right/obj_Exchange", rows + "item0/con/finish");
                    // "finished " is added only if item0's finish object exists, that is once both
                    // buys are used.
                    reached += ", " + (GameObject.Find(rows + "item0/con/finish") != null ? "finished " : "") + Player.Text(Money);
                    Player.Click(rows + "item1/con/right/obj_Exchange", rows + "item1/con/finish");
                    // The gold coin balance comes straight from PlayerAttriModel (4000), followed
                    // by the bag counts of 623003 and 623002 (2 and 2).
                    reached += ", " + (GameObject.Find(rows + "item1/con/finish") != null ? "finished " : "") + ModelManager.GetModel<PlayerAttriModel>().GetMoney(EEconomic_Type.EconomicType_GoldCoin)
                        + " " + Held(623003) + " " + Held(623002);

                    page = Panel + "right/UIActivityRight_13(Clone)/";
                    string target = page + "top/con/";
                    // Style 13: a center row picks which target the top block shows. Item2 gives
                    // 60/60 with reward activity_08.
                    Player.Click(Tabs + "6", page + "center/scroll_view/uiwrap/item2");
                    reached += "; 13: " + Player.Text(target + "label_value") + " " + Player.Text(target + "right/label_reward");
                    Player.Click(target + "right/obj_Exchange");
                    // The take counts as done when the top block's exchange button is gone; 623001
                    // is then 3.
                    Player.RunUntil(() => GameObject.Find(target + "right/obj_Exchange") == null, 300);
                    reached += ", taken " + Held(623001);
                    Player.Click(page + "center/scroll_view/uiwrap/item1");
                    reached += ", " + Player.Text(target + "label_value") + " " + Player.Text(target + "right/label_reward");
                    // At 60/300 the same button opens UIPayFrame instead. Its back button closes
                    // it, and the next wait makes sure the frame is gone before the next tab.
                    Player.Click(target + "right/obj_Exchange", "UI Root/UIPayFrame/adapter");
                    reached += GameObject.Find("UI Root/UIPayFrame/adapter") != null ? ", top-up" : "";
                    Player.Click("UI Root/UIPayFrame/fixedview(Clone)/lefttop/frame/Btn_back");
                    Player.RunUntil(() => GameObject.Find("UI Root/UIPayFrame/adapter") == null, 300);

                    page = Panel + "right/UIActivityRight_14(Clone)/";
                    rows = page + "center/scroll_view/uiwrap/";
                    Player.Click(Tabs + "7", rows + "item1");
                    // Style 14: the buy button's label and item1's state0 label before any take
                    // (activity_77 and 1/3).
                    reached += "; 14: " + Player.Text(page + "left/con/buyBtn/Label") + " " + Player.Text(rows + "item1/left/state0/stateLabel");
                    Player.Click(rows + "item0/left/state1/obj_Exchange", rows + "item1/left/state2");
                    // After item0's take, item1's state2 label is read, then 623001 and 623002 (4
                    // and 3).
                    reached += ", taken " + Player.Text(rows + "item1/left/state2/condLabel") + " " + Held(623001) + " " + Held(623002);

                    rows = Panel + "right/UIActivityRight_15(Clone)/center/scroll_view/uiwrap/";
                    Player.Click(Tabs + "8", rows + "item1");
                    // Style 15: the count on item0's exchange button before the take.
                    reached += "; 15: " + Player.Text(rows + "item0/con/right/exchangeBtn/label_count");
                    Player.Click(rows + "item0/con/right/exchangeBtn");
                    Player.RunUntil(() => Player.Text(rows + "item0/con/right/exchangeBtn/label_reward") == "activity_09", 300);
                    ActivityModel activities = ModelManager.GetModel<ActivityModel>();
                    // After the take, rewardCount of activity 24080 comes from ActivityModel (3),
                    // and 623001 has gone from 4 to 5.
                    reached += ", taken " + Player.Text(rows + "item0/con/right/exchangeBtn/label_reward") + " " + activities.GetData(24080).rewardCount + " " + Held(623001);
                    Player.Click(rows + "item1/con/right/buyBtn");
                    Player.RunUntil(() => false, 60);
                    // The pay is never completed, so activity 24081 stays UnOpen and the money
                    // stays at 30.
                    reached += ", unpaid " + activities.GetData(24081).status + " " + Player.Text(Money);

                    rows = Panel + "right/UIActivityRight_17(Clone)/center/scroll_view/uiwrap/";
                    Player.Click(Tabs + "9", rows + "item2");
                    reached += "; 17: " + Player.Text(rows + "item0/state1/stateLabel") + " " + Player.Text(rows + "item1/state2/condLabel") + " " + Player.Text(rows + "item2/state0/stateLabel");
                    Player.Click(rows + "item0/state1/obj_Exchange", rows + "item0/state2");
                    // After item0's take, 623003 goes from 2 to 3.
                    reached += ", taken " + Player.Text(rows + "item0/state2/condLabel") + " " + Held(623003);
                }
            }
            Player.Reached(reached);
        }

        // The pages of the other styles, each from its tab: an exchange takes its materials for its
        // prize (the first's material then falls short, the second is at its end), the gas adds its
        // 60, the month card's free try brings its day's reward, a performance target reached is
        // taken, the picture page has its button and a top-up gift leads to the top-up.
        [Fact]
        public void ThePagesOfEachActivityStyleOpenWithTheirRowsAndTheirButtonsGiveWhatTheCodeComputes()
        {
            // Traced: the first exchange's material reads 3/2 and then 1/2, so one exchange spends
            // 2, and 623001 becomes 1. The second row goes from activity_100 to activity_16 and
            // 623003 becomes 1. Gas goes from 60 to 120.
            Assert.Equal("listed 10, exchange 3/2 activity_100 then 1/2 activity_17 and 1 prize, the second activity_100 then activity_16 and 1 prize, gas 60 then 120 activity_86,"
                + " card try then its reward: 2 prizes, target taken: 1 prize and its view, picture activity_02, gift to the top-up", Player.Play(RunPages));
        }

        static void RunPages()
        {
            string reached = "start";
            // Unlike RunStylePages, Tabs here ends at uiwrap/, so it is trimmed for Shown and the
            // tab names add "item_".
            const string Tabs = Panel + "left/scroll_view/uiwrap/";
            const string Exchange = Panel + "right/UIActivityRight_3(Clone)/center/scroll_view/uiwrap/item0/";
            const string Exchange2 = Panel + "right/UIActivityRight_3(Clone)/center/scroll_view/uiwrap/item1/";
            // Gas is the button itself, with no trailing '/', so its label is reached as Gas +
            // "/label_value".
            const string Gas = Panel + "right/UIActivityRight_4(Clone)/center/con/item0/btn";
            const string Card = Panel + "right/UIActivityRight_7(Clone)/cell0/btn/";
            const string Target = Panel + "right/UIActivityRight_8(Clone)/item0/";
            const string Gift = Panel + "right/UIActivityRight_10(Clone)/center/scroll_view/uiwrap/item0/right/obj_Exchange";
            using (Player.Servers())
            {
                if (Player.LogIn("activepages"))
                {
                    // Taken once, and read twice for the gas balance, before and after the click.
                    PlayerAttriModel player = ModelManager.GetModel<PlayerAttriModel>();
                    Player.Click("UI Root/UIMainView/adapter/top2/left/grid/Btn_0", Tabs + "item_9");
                    reached = "listed " + Shown(Tabs.TrimEnd('/'));
                    // Tab item_5 opens the style 3 exchange page; Exchanged reads only its first
                    // row.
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
                    // Style 7, the month card: the try button, then the exchange button. The wait
                    // ends when the bag holds 2 of 623001.
                    Player.Click(Tabs + "item_7", Card + "tryBtn");
                    Player.Click(Card + "tryBtn", Card + "exchangeBtn");
                    Player.Click(Card + "exchangeBtn");
                    Player.RunUntil(() => Held(623001) == 2, 300);
                    reached += ", card try then its reward: " + Held(623001) + " prizes";
                    // Style 8: after finishBtn, the presence of viewBtn adds "and its view".
                    Player.Click(Tabs + "item_8", Target + "finishBtn");
                    Player.Click(Target + "finishBtn", Target + "viewBtn");
                    reached += ", target taken: " + Held(623002) + " prize" + (GameObject.Find(Target + "viewBtn") != null ? " and its view" : "");
                    // Tab item_4 shows the style 1 page, whose forward label reads activity_02.
                    Player.Click(Tabs + "item_4", Panel + "right/UIActivityRight_1(Clone)/loadUI/obj_forward/label");
                    reached += ", picture " + Player.Text(Panel + "right/UIActivityRight_1(Clone)/loadUI/obj_forward/label");
                    Player.Click(Tabs + "item_9", Gift);
                    // The style 10 gift's button brings the OK/Cancel dialog, and its OK leads to
                    // UIPayFrame.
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
            // Same colour stripping as Left, applied to the first material's count of item0,
            // followed by that row's reward label.
            return System.Text.RegularExpressions.Regex.Replace(Player.Text(Row + "items/item0/label_count"), @"\[[0-9a-f-]*\]", "")
                + " " + Player.Text(Row + "right/label_reward");
        }

        // The amount of an item that the bag holds.
        static int Held(int tableId)
        {
            // Only the warehouse bag is searched. A missing item counts as 0, which lets the tests
            // read amounts before anything is given.
            GameItem item = ModelManager.GetModel<GameBagManagerModel>().GetItemByTableId(EGameBag_Type.EGameBagType_Warehouse, tableId);
            return item == null ? 0 : item.OwnAmount;
        }

        static string Row(int i)
        {
            // Uses the style 2 Rows, so RunReturner can read the returning player's page with it
            // as well.
            return Player.Text(Rows + "item" + i + "/center/label_des");
        }

        const string Top2 = "UI Root/UIMainView/adapter/top2/left/";
        const string FirstRecharge = "UI Root/UIMainView/adapter/top/righttop/frame/Btn_FirstRecharge";
        /// <summary>
        /// Inside RunPages, its local Gift and Target consts hide this one and Target.
        /// </summary>
        const string Gift = "UI Root/UIActivityNewGift/adapter/content/";
        const string Recharge = "UI Root/UIFirstRechargePanel/adapter/frame/";
        const string Target = "UI Root/UIActivityCarPerformanceTarget/adapter/content/";

        // The hall's own activity entries, each for the player that meets it. A new player who
        // never paid: after the news's two images the gift's once-a-day popup (a day taken into
        // the bag), then the first recharge's, unpaid; the new player gift from its button, the car
        // performance target (a target opens the garage on the car that its reward builds); the
        // other activity's two buttons, one after the other; the first recharge's button. A
        // player back after a while: the gold card's renewal question, whose OK opens the activity
        // screen on the month cards, the second card's claim taken into the bag (the card then
        // finished), then the returning player's screen, a reward taken into the bag.
        [Fact]
        public void TheHallsOwnActivityEntriesShowForThePlayersThatMeetThemAndOpen()
        {
            // Traced: the grid's active buttons are Btn_0 Btn_1 Btn_2 Btn_5, top2's active
            // children are grid and Btn_activity, and True means FirstRecharge was found. 623001
            // is 0 at the popup and 2 after the day is taken.
            Assert.Equal("Btn_0 Btn_1 Btn_2 Btn_5 grid Btn_activity True, popup 0 taken 2, first recharge activity_name_24531 go,"
                + " gift activity_group_24501 activity_name_24511, target activity_des_24551 activity_des_24552 garage Car_100503,"
                + " other 3 grid Btn_activity_1 1 grid, button activity_name_24531", Player.Play(RunNewPlayer));
            // Traced: the second card leaves 623002 at 0 and then 1, and activity 1300002's status
            // turns Finish. Back in the hall the grid shows Btn_0 Btn_2 Btn_3, and the returning
            // page's take moves 623001 from 0 to 1.
            Assert.Equal("renewal activity_110 UIActivityPanel, second card 剩餘時間：29天 0 then 1 Finish, Btn_0 Btn_2 Btn_3, returning activity_group_24502 0 taken 1",
                Player.Play(RunReturner));
        }

        static void RunNewPlayer()
        {
            string reached = "start";
            using (Player.Servers())
            {
                // Both the login and the news's back button have to come through, within 300,
                // before anything else is read; otherwise reached stays "start".
                if (Player.LogIn("newplayer") && Player.RunUntil(() => GameObject.Find("UI Root/UILevelNews/adapter/content/Btn_back") != null, 300))
                {
                    // Active gives the grid's buttons, then top2's own active children. The
                    // boolean is whether the first recharge button exists.
                    reached = Active(Top2 + "grid") + " " + Active(Top2) + " " + (GameObject.Find(FirstRecharge) != null);
                    // The gift's popup waits for the levels' sync, which marks the new player's days.
                    Player.RunUntil(() => ModelManager.GetModel<LevelManagerModel>().isNewPlayerDays, 600);
                    Player.Click("UI Root/UILevelNews/adapter/content/Btn_back");
                    // The second back click leads on to the gift popup, with a longer limit of
                    // 600.
                    Player.Click("UI Root/UILevelNews/adapter/content/Btn_back", Gift + "item_0/label_des", 600);
                    reached += ", popup " + Held(623001);
                    Player.Click(Gift + "item_0", Gift + "item_0/icon_get");
                    reached += " taken " + Held(623001);
                    // Closing the gift brings the first recharge popup. "go" is added only if its
                    // obj_go exists.
                    Player.Click(Gift + "Btn_back", Recharge + "UIActivityRight_1/label_title");
                    reached += ", first recharge " + Player.Text(Recharge + "UIActivityRight_1/label_title") + " " + (GameObject.Find(Recharge + "UIActivityRight_1/obj_go") != null ? "go" : "");
                    Player.Click(Recharge + "Btn_back");
                    Player.Click(Top2 + "grid/Btn_1", Gift + "item_0/label_des");
                    reached += ", gift " + Player.Text(Gift + "top/label_title_2") + " " + Player.Text(Gift + "item_0/label_des");
                    Player.Click(Gift + "Btn_back");
                    Player.Click(Top2 + "grid/Btn_5", Target + "item1/label_des");
                    reached += ", target " + Player.Text(Target + "item0/label_des") + " " + Player.Text(Target + "item1/label_des");
                    // A target row leads to the garage, whose car name label is read (Car_100503).
                    Player.Click(Target + "item1", "UI Root/UIGaragePanel/adapter/righttop/frame/label_carName/label_num");
                    reached += " garage " + Player.Text("UI Root/UIGaragePanel/adapter/righttop/frame/label_carName/label_num");
                    Player.Click("UI Root/UIGaragePanel/fixedview(Clone)/lefttop/frame/Btn_back", Top2 + "Btn_activity", 600);
                    Player.Click(Top2 + "Btn_activity", Top2 + "Btn_activity_1");
                    // The first click on the other activity gives one more 623001 (2 to 3), after
                    // which top2 shows grid and Btn_activity_1.
                    reached += ", other " + Held(623001) + " " + Active(Top2);
                    Player.Click(Top2 + "Btn_activity_1");
                    Player.RunUntil(() => GameObject.Find(Top2 + "Btn_activity_1") == null, 300);
                    // Once Btn_activity_1 is gone, 623002 is 1 and top2 has only the grid left
                    // active.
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
                // The returner's login is checked by the OK/Cancel dialog appearing; its title's
                // last label holds activity_110.
                if (Player.LogIn("returner") && Player.RunUntil(() => GameObject.Find("UI Root/UIDialogOkAndCancel/adapter/frame/normal/Btn_OK") != null, 300))
                {
                    Transform title = GameObject.Find("UI Root/UIDialogOkAndCancel/adapter/frame/label_title").transform;
                    reached = "renewal " + title.GetChild(title.childCount - 1).GetComponent<UILabel>().text;
                    // OK opens the panel, and the tab label is named so the panel is there before
                    // the card row is read.
                    Player.Click("UI Root/UIDialogOkAndCancel/adapter/frame/normal/Btn_OK", Panel + "left/scroll_view/uiwrap/item_0/label_name");
                    reached += " " + (GameObject.Find("UI Root/UIActivityPanel") != null ? "UIActivityPanel" : "");
                    reached += ", second card " + Player.Text(Panel + "right/UIActivityRight_7(Clone)/cell1/btn/label_time") + " " + Held(623002);
                    Player.Click(Panel + "right/UIActivityRight_7(Clone)/cell1/btn/exchangeBtn");
                    Player.RunUntil(() => Held(623002) == 1, 300);
                    reached += " then " + Held(623002) + " " + ModelManager.GetModel<ActivityModel>().GetData(1300002).status;
                    Player.Click("UI Root/UIActivityPanel/fixedview(Clone)/lefttop/frame/Btn_back");
                    // A plain wait of 60 after leaving the panel, so that the grid is read once
                    // the hall is back.
                    Player.RunUntil(() => false, 60);
                    reached += ", " + Active(Top2 + "grid");
                    // Btn_3 opens the panel on the returning player's page, a style 2 page, which
                    // is why Rows and Row fit it.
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
            // A final '/' is trimmed because Top2 ends with one. Only direct children are named,
            // joined by single spaces, and the result is empty when none is active.
            foreach (Transform child in GameObject.Find(path.TrimEnd('/')).transform)
            {
                if (child.gameObject.activeSelf)
                {
                    names.Add(child.name);
                }
            }
            return string.Join(" ", names.ToArray());
        }
    }
}
