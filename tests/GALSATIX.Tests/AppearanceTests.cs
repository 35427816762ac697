/*
 * Drives the game client through its garage and appearance screens and checks what players can buy
 * and fit. Each test hands a run method to Player.Play and compares the returned string with an
 * expected trace. Each run starts the servers, logs in, and clicks UI paths. It waits on screen or
 * model conditions with Player.RunUntil and appends what it saw to a string passed to
 * Player.Reached. That string starts as "start", so a failed login or an early wait that times out
 * leaves a short trace that shows in the failed assertion. Buy and Fit share the select, click and
 * confirm steps for the paint and applique pages.
 */
using GALSATIX.Host;
using UnityEngine;
using Xunit;

namespace GALSATIX.Tests
{
    public class AppearanceTests
    {
        /// <summary>
        /// Prefix of the car list page; its items are addressed as item_0, item_1 with one digit.
        /// </summary>
        const string Looks = "UI Root/UIAppearancePanel/adapter/";
        /// <summary>
        /// Prefix of the paint page reached from the car list through Btn_cheqi.
        /// </summary>
        const string Paint = "UI Root/UIAppearCarPaint/adapter/";
        /// <summary>
        /// Prefix of the page opened through Btn_tiehua; it shares Strip and the lefttop buttons
        /// with the paint page.
        /// </summary>
        const string Tags = "UI Root/UIAppearEquip/adapter/";
        /// <summary>
        /// Ends in item_0, so appending a digit gives item_00, item_01, item_02; Strip + "1" is the
        /// second entry, not the first.
        /// </summary>
        const string Strip = "bottom/frame/scroll_view/wrapcontent/item_0";
        /// <summary>
        /// Confirm button of the OK/Cancel dialog that a buy raises; Buy and RunSlots click it
        /// after an unlock or buy button.
        /// </summary>
        const string Ok = "UI Root/UIDialogOkAndCancel/adapter/frame/normal/Btn_OK";

        /// <summary>
        /// The money figures in the expected trace are balances read after each purchase, not
        /// prices: "bought 503 for 20" means 20 diamonds remain.
        /// </summary>
        [Fact]
        public void ThePaintAndAppliquePagesListTheCarsOwnBuyFitAndRefuseAColourTooDear()
        {
            Assert.Equal("Car B: Colour_501 Colour_503, bought 503 for 20, fitted 503; Car_100501_title: Colour_501 Colour_502 Colour_503, 502 told WarnText_DiamondNotEnough;"
                + " Applique_601 Applique_602, bought 602 for 4700, fitted 602",
                Player.Play(RunAppearance));
        }

        /// <summary>
        /// Visits car B's paint page, then car A's paint and applique pages, growing one trace;
        /// each later step sits inside the success branch of the wait before it.
        /// </summary>
        static void RunAppearance()
        {
            using (Player.Servers())
            {
                string reached = "start";
                if (Player.LogIn("garage"))
                {
                    // Opens the car list that the Looks prefix addresses.
                    Player.Click("UI Root/UIMainView/adapter/leftbottom/frame/Btn_bottom_2");
                    // Car B's paint page lists its table's colours too, and sells its own Colour_503.
                    Player.Click(Looks + "bottom/frame/scroll_view/wrapcontent/item_1");
                    // Opens the paint page for the selected car.
                    Player.Click(Looks + "righttop/frame/Btn_cheqi");
                    // Waits until the second colour entry exists, so both names below can be read.
                    Player.RunUntil(() => Player.Text(Paint + Strip + "1/label_paintName") != null, 300);
                    // The trace opens with car B's first two colour names.
                    reached = "Car B: " + Player.Text(Paint + Strip + "0/label_paintName") + " " + Player.Text(Paint + Strip + "1/label_paintName");
                    // Held before buying so Fit's condition can read the colour index that the fit
                    // changes.
                    CarItem carB = (CarItem)ModelManager.GetModel<GameBagManagerModel>().GetItemByUniqueID(50102);
                    if (Buy(Paint, Strip + "1", () => GameObject.Find(Paint + Strip + "1/icon_lock") == null))
                    {
                        // Records the diamond balance once item_01's lock icon has gone.
                        reached += ", bought 503 for " + ModelManager.GetModel<PlayerAttriModel>().GetMoney(EEconomic_Type.EconomicType_Diamond);
                    }
                    // Reached even if the buy wait failed; the fit condition alone decides whether
                    // "fitted 503" is added.
                    if (Fit(Paint, Strip + "0", Strip + "1", () => carB.CurrentColorIndex == 503))
                    {
                        reached += ", fitted 503";
                    }
                    // Back to the car list, then item_0 selects the other car.
                    Player.Click("UI Root/UIAppearCarPaint/fixedview(Clone)/lefttop/frame/Btn_back");
                    Player.Click(Looks + "bottom/frame/scroll_view/wrapcontent/item_0");
                    // Removes the markup tags around the name, so the trace holds
                    // "Car_100501_title" rather than the tagged label.
                    reached += "; " + Player.Text(Looks + "righttop/frame/label_nikname").Replace("[bfef2d]", "").Replace("[-]", "");
                    Player.Click(Looks + "righttop/frame/Btn_cheqi");
                    // This car lists three colours, so the wait is for the third entry, item_02.
                    if (Player.RunUntil(() => Player.Text(Paint + Strip + "2/label_paintName") != null, 300))
                    {
                        reached += ": " + Player.Text(Paint + Strip + "0/label_paintName") + " " + Player.Text(Paint + Strip + "1/label_paintName")
                            + " " + Player.Text(Paint + Strip + "2/label_paintName");
                        // Car 50101 is kept for the applique fit check further down.
                        CarItem car = (CarItem)ModelManager.GetModel<GameBagManagerModel>().GetItemByUniqueID(50101);
                        // The page's own check: the colour costs more diamonds than are left, and no request goes.
                        if (Buy(Paint, Strip + "1", () => GameObject.Find("UI Root/UIDialogNormalOK") != null))
                        {
                            // The dialog's message text becomes the trace; the expected run gives
                            // WarnText_DiamondNotEnough.
                            reached += ", 502 told " + Player.Text("UI Root/UIDialogNormalOK/adapter/frame/normal/label_content/UILabel");
                            // Closes the warning so the back button beneath it can be clicked.
                            Player.Click("UI Root/UIDialogNormalOK/Btn_Empty");
                        }
                        // Returns to the car list and opens the page under the Tags prefix.
                        Player.Click("UI Root/UIAppearCarPaint/fixedview(Clone)/lefttop/frame/Btn_back");
                        Player.Click(Looks + "righttop/frame/Btn_tiehua");
                        // Waits for the third entry; the trace then reads entries 1 and 2.
                        if (Player.RunUntil(() => Player.Text(Tags + Strip + "2/label_Name") != null, 300))
                        {
                            reached += "; " + Player.Text(Tags + Strip + "1/label_Name") + " " + Player.Text(Tags + Strip + "2/label_Name");
                            if (Buy(Tags, Strip + "2", () => GameObject.Find(Tags + Strip + "2/icon_lock") == null))
                            {
                                // Gold-coin balance after the buy; the expected run leaves 4700.
                                reached += ", bought 602 for " + ModelManager.GetModel<PlayerAttriModel>().GetMoney(EEconomic_Type.EconomicType_GoldCoin);
                            }
                            // Entry 1 is taken as the fitted item and entry 2 as the one just
                            // bought.
                            if (Fit(Tags, Strip + "1", Strip + "2", () => car.GetCurrentAppliqueIDByPosType(EApplique_PosType.EApplique_CarAll) == 602))
                            {
                                reached += ", fitted 602";
                            }
                        }
                    }
                }
                // Always reached, so a partial trace is still reported.
                Player.Reached(reached);
            }
        }

        [Fact]
        public void TheSlotPageFromTheGarageBuysFitsAndAdjustsAPart()
        {
            // "score 611" is the label with its tags removed; "adjusted for 40" and "short at 0"
            // are facade-point balances.
            Assert.Equal("EFacadeSlot_slot_01 EFacadeSlot_slot_03: Facade_701 Facade_702, score 611, bought 702 for 4800, fitted 702, 701, 702, adjusted for 40 +1.00 to +2.00, saved +14"
                + ", short at 0: ErrorCode_FacadeNotEnough CommonText_ensure CommonText_cancel, cancelled at 0, OK: quick panel",
                Player.Play(RunSlots));
        }

        /// <summary>
        /// Enters the slot page from the garage and buys and fits body-kit parts. It then runs
        /// adjust and save until the facade points run out, and checks both buttons of the money
        /// dialog.
        /// </summary>
        static void RunSlots()
        {
            using (Player.Servers())
            {
                string reached = "start";
                // Ends in item0, so Slots + "2" addresses item02.
                const string Slots = "UI Root/UIAppearCarSlot/adapter/center/item0";
                const string Parts = "UI Root/UIAppearSlotEquip/adapter/";
                // Btn_00 equips, Btn_01 buys, Btn_02/Btn_adjust and Btn_03/Btn_save adjust the
                // part's values.
                const string Btn = Parts + "righttop/frame/btn/";
                if (Player.LogIn("garage"))
                {
                    Player.Click("UI Root/UIMainView/adapter/leftbottom/frame/Btn_bottom_1");
                    Player.Click("UI Root/UIGaragePanel/adapter/bottom/frame/scroll_view/wrapcontent/item_0");
                    // Opens the slot page for the garage's first car.
                    Player.Click("UI Root/UIGaragePanel/adapter/righttop/frame/btn/Btn_gaiZhuang");
                    // Waits for the third slot's label, so the first slot's label has loaded too.
                    if (Player.RunUntil(() => Player.Text(Slots + "2/center/scroll_text/label_num") != null, 300))
                    {
                        reached = Player.Text(Slots + "0/center/scroll_text/label_num") + " " + Player.Text(Slots + "2/center/scroll_text/label_num");
                        // Opening slot 0 lists the body-kit parts, as the later slot checks show.
                        Player.Click(Slots + "0");
                        if (Player.RunUntil(() => Player.Text(Parts + "bottom/frame/scroll_view/wrapcontent/item_2/label_equipName") != null, 300))
                        {
                            string list = Parts + "bottom/frame/scroll_view/wrapcontent/item_";
                            reached += ": " + Player.Text(list + "1/label_equipName") + " " + Player.Text(list + "2/label_equipName");
                            // The car's score less its fitted part's, as the page shows it beside the part's gain.
                            reached += ", score " + Player.Text(Parts + "righttop/frame/label_pref").Replace("[ffae00]", "").Replace("[-]", "");
                            // Models fetched once and read again after later clicks.
                            PlayerAttriModel player = ModelManager.GetModel<PlayerAttriModel>();
                            CarItem car = (CarItem)ModelManager.GetModel<GameBagManagerModel>().GetItemByUniqueID(50101);
                            Player.Click(list + "2");
                            // Buys entry 2, then confirms in the OK/Cancel dialog.
                            Player.Click(Btn + "Btn_01");
                            Player.Click(Ok);
                            if (Player.RunUntil(() => GameObject.Find(list + "2/icon_lock") == null, 300))
                            {
                                // Gold coins left after the buy, 4800 in the expected run.
                                reached += ", bought 702 for " + player.GetMoney(EEconomic_Type.EconomicType_GoldCoin);
                            }
                            // The buy fits the part, as the screen reads it; Equip then fits 701 again, and 702.
                            if (Player.RunUntil(() => car.GetFacadeWeaponIDBySlot(EEquipFacade_Slot.EFacadeSlot_BodyKit) == 702, 300))
                            {
                                reached += ", fitted 702";
                            }
                            Player.Click(list + "1");
                            // Btn_00 fits the selected entry; the two rounds switch the body kit
                            // to 701 and back to 702.
                            Player.Click(Btn + "Btn_00");
                            if (Player.RunUntil(() => car.GetFacadeWeaponIDBySlot(EEquipFacade_Slot.EFacadeSlot_BodyKit) == 701, 300))
                            {
                                reached += ", 701";
                            }
                            Player.Click(list + "2");
                            Player.Click(Btn + "Btn_00");
                            if (Player.RunUntil(() => car.GetFacadeWeaponIDBySlot(EEquipFacade_Slot.EFacadeSlot_BodyKit) == 702, 300))
                            {
                                reached += ", 702";
                            }
                            // Adjusting swaps the adjust button for save; waiting for save shows
                            // the adjustment is done.
                            Player.Click(Btn + "Btn_02/Btn_adjust");
                            if (Player.RunUntil(() => GameObject.Find(Btn + "Btn_03/Btn_save") != null, 300))
                            {
                                string row = Parts + "righttop/frame/attri/grid/item0/";
                                // Points left after one adjustment, then the row's first and
                                // second counts.
                                reached += ", adjusted for " + player.GetMoney(EEconomic_Type.EconomicType_FacadePoint) + " " + Player.Text(row + "attri_0/label_count") + " to " + Player.Text(row + "attri_1/label_count");
                                Player.Click(Btn + "Btn_03/Btn_save");
                                // Saving restores the adjust button, which marks the save as done.
                                if (Player.RunUntil(() => GameObject.Find(Btn + "Btn_02/Btn_adjust") != null, 300))
                                {
                                    reached += ", saved " + Player.Text(Parts + "righttop/frame/label_addPref").Replace("[afdc2d]", "").Replace("[-]", "");
                                }
                                // Adjusted and saved until the points run short: the money dialog; cancel sends nothing, OK opens the quick panel.
                                const string Money = "UI Root/UIDialogOkAndCancel/adapter/frame/money/";
                                // At most six rounds; the loop stops once the money dialog's OK
                                // button exists, so it cannot run forever if points never run out.
                                for (int i = 0; i < 6 && GameObject.Find(Money + "Btn_OK") == null; i++)
                                {
                                    // Each round clicks adjust and passes the save path, then
                                    // clicks save and passes the adjust path.
                                    Player.Click(Btn + "Btn_02/Btn_adjust", Btn + "Btn_03/Btn_save", 100);
                                    Player.Click(Btn + "Btn_03/Btn_save", Btn + "Btn_02/Btn_adjust");
                                }
                                // Records the balance at which the dialog appeared, its message,
                                // and both button labels.
                                reached += ", short at " + player.GetMoney(EEconomic_Type.EconomicType_FacadePoint) + ": " + Player.Text(Money + "label_content/UILabel")
                                    + " " + Player.Text(Money + "Btn_OK/label") + " " + Player.Text(Money + "Btn_Cancel/label");
                                Player.Click(Money + "Btn_Cancel");
                                // Added only if Cancel closed the dialog; the balance shows that
                                // nothing was spent.
                                reached += GameObject.Find(Money + "Btn_OK") == null ? ", cancelled at " + player.GetMoney(EEconomic_Type.EconomicType_FacadePoint) : "";
                                // Points are still short, so adjusting again raises the same
                                // dialog for the OK branch.
                                Player.Click(Btn + "Btn_02/Btn_adjust");
                                // OK is clicked with the quick panel's path, and the next line
                                // checks that the panel exists.
                                Player.Click(Money + "Btn_OK", "UI Root/UIQuickPanel");
                                reached += GameObject.Find("UI Root/UIQuickPanel") != null ? ", OK: quick panel" : "";
                            }
                        }
                    }
                }
                Player.Reached(reached);
            }
        }

        [Fact]
        public void AHeadBoughtInTheHeadPopupIsThePlayersOwn()
        {
            Assert.Equal("head_03 locked, bought for 70: ChangeHead_tip_hadBuy", Player.Play(RunHead));
        }

        /// <summary>
        /// Buys the first locked head in the change-head popup and checks that the avatar model
        /// then owns head 2903.
        /// </summary>
        static void RunHead()
        {
            using (Player.Servers())
            {
                string reached = "start";
                const string Head = "UI Root/UIPopChangeHead/adapter/frame/right/";
                if (Player.LogIn("garage"))
                {
                    Player.Click(Player.MainView + "/adapter/top/lefttop/frame/Btn_player");
                    Player.Click("UI Root/UIPlayerInfoPanel/adapter/frame/right/info_0/self/Btn_changehead");
                    string cell = Head + "bottom/ScrollView/uiwrap/item_01/head_1/";
                    // When the cell is already unlocked, the trace stays "start" and the test
                    // fails.
                    if (GameObject.Find(cell + "icon_lock") != null)
                    {
                        // The sprite name identifies the head in the trace, for example head_03.
                        reached = GameObject.Find(cell + "icon_head").GetComponent<UISprite>().spriteName + " locked";
                        // The cell path without its trailing slash is the clickable cell itself.
                        Player.Click(cell.TrimEnd('/'));
                        Player.Click(Head + "top/Btn_buy");
                        if (Player.RunUntil(() => ModelManager.GetModel<AvatarManagerModel>().CheckIsHaveHead(2903), 300))
                        {
                            // Diamonds left after the buy, then the limit label that replaces the
                            // price.
                            reached += ", bought for " + ModelManager.GetModel<PlayerAttriModel>().GetMoney(EEconomic_Type.EconomicType_Diamond)
                                + ": " + Player.Text(Head + "top/label_limit");
                        }
                    }
                }
                Player.Reached(reached);
            }
        }

        // A locked head shows the buy button; the frame tab, on the owned frame, shows none.
        [Fact]
        public void TheFrameTabDropsTheBuyButtonOfALockedHead()
        {
            Assert.Equal("head buy: True, frame buy: False", Player.Play(RunHeadToFrame));
        }

        /// <summary>
        /// Selects a locked head, then switches to the frame tab and records whether the buy button
        /// exists before and after the switch.
        /// </summary>
        static void RunHeadToFrame()
        {
            using (Player.Servers())
            {
                string reached = "start";
                const string Head = "UI Root/UIPopChangeHead/adapter/frame/";
                if (Player.LogIn("garage"))
                {
                    Player.Click(Player.MainView + "/adapter/top/lefttop/frame/Btn_player");
                    Player.Click("UI Root/UIPlayerInfoPanel/adapter/frame/right/info_0/self/Btn_changehead");
                    Player.Click(Head + "right/bottom/ScrollView/uiwrap/item_01/head_1");
                    // The button exists for the selected locked head.
                    reached = "head buy: " + (GameObject.Find(Head + "right/top/Btn_buy") != null);
                    Player.Click(Head + "left/frame/Tab/Tab_1");
                    // The same path is checked after the tab switch; the expected value is False.
                    reached += ", frame buy: " + (GameObject.Find(Head + "right/top/Btn_buy") != null);
                }
                Player.Reached(reached);
            }
        }

        [Fact]
        public void AColourTheServerHandsOutIsOwnedThoughTheTableListsItPriced()
        {
            Assert.Equal("502 locked, given: owned", Player.Play(GiveColour));
        }

        /// <summary>
        /// Sends an item update for car 50101 and checks that colour 502 turns from locked to
        /// owned.
        /// </summary>
        static void GiveColour()
        {
            using (Player.Servers())
            {
                string reached = "start";
                if (Player.LogIn("garage"))
                {
                    // The reference is taken before the update, so the "owned" result needs the
                    // update to change this same item object.
                    CarItem car = (CarItem)ModelManager.GetModel<GameBagManagerModel>().GetItemByUniqueID(50101);
                    reached = "502 " + (car.IsHaveCarColour(502) ? "owned" : "locked");
                    // The item update that hands out colour 502, as the server sends it.
                    ControlManager.GetControl<GameBagManagerControl>().UpdateItemFromWeb(new RecvMessage("{\"a\":{\"Id\":\"50101\",\"ItemDBKey_TableId\":\"100501\",\"ItemDBKey_Amount\":\"1\","
                        + "\"ItemDBKey_ExtraData\":\"ColourList|501-1-502-0|EApplique_CarAll|601-1|EFacadeSlot_BodyKit|701-1|EFacadeSlot_Empennage|721-1|PREF|621\"}}"));
                    reached += ", given: " + (car.IsHaveCarColour(502) ? "owned" : "locked");
                }
                Player.Reached(reached);
            }
        }

        // Picks the item, clicks its unlock button and confirms.
        static bool Buy(string page, string item, System.Func<bool> done)
        {
            Player.Click(page + item);
            Player.RunUntil(() => GameObject.Find(page + "lefttop/frame/Btn_UnLock") != null, 100);
            Player.Click(page + "lefttop/frame/Btn_UnLock");
            Player.Click(Ok);
            return Player.RunUntil(done, 300);
        }

        // Picks the fitted item, then the owned one, and clicks its fit button.
        static bool Fit(string page, string fitted, string item, System.Func<bool> done)
        {
            Player.Click(page + fitted);
            Player.Click(page + item);
            Player.RunUntil(() => GameObject.Find(page + "lefttop/frame/Btn_equip") != null, 100);
            Player.Click(page + "lefttop/frame/Btn_equip");
            return Player.RunUntil(done, 300);
        }
    }
}
