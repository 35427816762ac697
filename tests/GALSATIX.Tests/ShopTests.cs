/*
 * Drives the running game through the shop, the Wharf shops and the VIP screens, then reports what
 * it saw. Each Run method first starts the servers and logs in, then finds UI objects by their
 * hierarchy path, clicks them and runs the game until a condition holds. Along the way it appends
 * what each screen shows to a `reached` string, which it hands to `Player.Reached`. Each `[Fact]`
 * compares that string with what `Player.Play` returns. Small helpers read the money labels, item
 * names and bag counts, and strip colour codes from labels so the expected strings stay short.
 */
using System.Text.RegularExpressions;
using GALSATIX.Host;
using UnityEngine;
using Xunit;

namespace GALSATIX.Tests
{
    public class ShopTests
    {
        /// <summary>
        /// Path prefix shared by every shop lookup; the goods grid and the buy view's buy button
        /// build on it.
        /// </summary>
        const string Shop = "UI Root/UIShopFrame/";
        const string Goods = Shop + "adapter/frame/normal/scrollview/grid/";
        const string BuyButton = "UI Root/UIBuyView/adapter/frame/center/Btn_Buy";

        // From the hall to the shop, a buy that costs diamonds (its price and the count owned shown)
        // and sells the goods out, then goods that cost more than the player has: the buy view
        // shows the price in red and buys nothing. Then the Wharf points tab (its goods, the points
        // shown, ten bought for 100 of the 120 points) and the exchange tab (one bought for 10 of
        // the 50 coupons).
        [Fact]
        public void TheShopListsItsGoodsAndABuyTakesTheDiamondsOnlyWhereThePlayerHasThem()
        {
            // The Wharf points (120 to 20 after ten goods for 100) and the coupons (50 to 40 after
            // one good for 10) come from the account the servers load for this login.
            Assert.Equal("listed Item_623001 Item_623002 Item_623003, [59c2ff]50[-] owned 0, bought 70 sold out, too dear red 70, "
                + "points Item_Name_626001 Item_Name_626002 120, ten 20 bag 10, exchange Item_Name_626003 Item_623001 50, one 40", Player.Play(RunShop));
        }

        /// <summary>
        /// `reached` keeps "start" if the login fails or the goods never appear, so the Fact fails
        /// showing how far the run got.
        /// </summary>
        static void RunShop()
        {
            string reached = "start";
            using (Player.Servers())
            {
                if (Player.LogIn("shopper"))
                {
                    OpenShop();
                    // Waits for the second grid row, so the three names read next are all filled
                    // in.
                    if (Player.RunUntil(() => GameObject.Find(Goods + "item_1/content/slot_0") != null, 300))
                    {
                        reached = "listed " + Name("item_0/content/slot_0") + " " + Name("item_0/content/slot_1") + " " + Name("item_1/content/slot_0");
                        Click(Goods + "item_0/content/slot_0");
                        Player.RunUntil(() => GameObject.Find(BuyButton) != null, 120);
                        Transform shown = GameObject.Find(BuyButton + "/label_money").transform;
                        // The price is the last child label under label_money; `\d+` takes the
                        // first digit run of the count label, e.g. "0" from the owned line.
                        reached += ", " + shown.GetChild(shown.childCount - 1).GetComponent<UILabel>().text + " owned " + Regex.Match(Player.Text("UI Root/UIBuyView/adapter/frame/center/label_count"), @"\d+").Value;
                        Click(BuyButton);
                        // The icon_mask under the bought slot appears once the buy comes back; its
                        // presence is read again below as "sold out".
                        Player.RunUntil(() => GameObject.Find(Goods + "item_0/content/slot_0/bottom/icon_mask") != null, 300);
                        // The money's change is posted, and shown on the next frame.
                        Player.RunUntil(() => false, 2);
                        reached += ", bought " + Diamonds() + (GameObject.Find(Goods + "item_0/content/slot_0/bottom/icon_mask") != null ? " sold out" : "");
                        Click(Goods + "item_1/content/slot_0");
                        Player.RunUntil(() => GameObject.Find("UI Root/UIBuyView/adapter/frame/center/top/text_name") != null, 120);
                        // Lets the new buy view settle before its buy button is pressed with a
                        // price above the diamonds held.
                        Player.RunUntil(() => false, 30);
                        Click(BuyButton);
                        Player.RunUntil(() => false, 60);
                        // The price line starting with the `[ff0000]` colour code is what the Fact
                        // reads as shown in red.
                        string price = GameObject.Find(BuyButton + "/label_money").GetComponent<UIRichText>().text;
                        reached += ", too dear " + (price.StartsWith("[ff0000]") ? "red " : "") + Diamonds();
                        Click("UI Root/UIBuyView/adapter/frame/center/top/Btn_back");
                        reached += ", points " + WharfShop("Tab_0");
                        // Opens the buy view on the first Wharf good; the second path is the
                        // buy-ten button pressed on the next line.
                        Player.Click(Goods + "item_0/content/slot_0", "UI Root/UIBuyView/adapter/frame/center/BuyTen/Btn_BuyTen");
                        Click("UI Root/UIBuyView/adapter/frame/center/BuyTen/Btn_BuyTen");
                        // 120 points less ten goods for 100 leaves 20, so the loop ends once the
                        // money line reads 20.
                        Player.RunUntil(() => Money() == "20", 300);
                        reached += ", ten " + Money() + " bag " + Bag(626001);
                        reached += ", exchange " + WharfShop("Tab_1");
                        Player.Click(Goods + "item_0/content/slot_1", "UI Root/UIBuyView/adapter/frame/center/BuyTen/Btn_Buy");
                        Click("UI Root/UIBuyView/adapter/frame/center/BuyTen/Btn_Buy");
                        // Same wait on the exchange tab: 50 coupons less one good for 10 leaves
                        // 40.
                        Player.RunUntil(() => Money() == "40", 300);
                        reached += ", one " + Money();
                    }
                }
            }
            Player.Reached(reached);
        }

        // The shop's goods show the count of each that the player owns.
        [Fact]
        public void TheShopsGoodsShowTheCountOwned()
        {
            // The expected text is the owned label exactly as drawn, including its untranslated
            // key part.
            Assert.Equal("擁有：0/Shop_tip_hasDebrisCountTop", Player.Play(RunOwned));
        }

        static void RunOwned()
        {
            string reached = "start";
            using (Player.Servers())
            {
                if (Player.LogIn("shopper"))
                {
                    OpenShop();
                    if (Player.RunUntil(() => GameObject.Find(Goods + "item_0/content/slot_0") != null, 300))
                    {
                        GameObject owned = GameObject.Find(Goods + "item_0/content/slot_0/label_has");
                        // "hidden" marks a missing label_has, so a slot without the owned count
                        // fails with a readable value.
                        reached = owned == null ? "hidden" : owned.GetComponent<UILabel>().text;
                    }
                }
            }
            Player.Reached(reached);
        }

        // The goods' frames draw from a copy of their atlas; an item's detail popup (whose icon
        // draws from the atlas itself), opened over the shop and closed, leaves the goods' copy.
        [Fact]
        public void AnItemDetailPopupClosedOverTheShopLeavesTheGoodsFramesTheirAtlas()
        {
            Assert.Equal("copy, after the popup copy", Player.Play(RunDetailPopup));
        }

        static void RunDetailPopup()
        {
            string reached = "start";
            const string Frame = Goods + "item_0/content/slot_0/icon_equip/background";
            const string Back = "UI Root/UIWarehouseLook/adapter/frame/center/top/Btn_back";
            using (Player.Servers())
            {
                if (Player.LogIn("shopper"))
                {
                    // The shop's art: its goods' frames on an atlas with its material.
                    UIAtlas atlas = new GameObject("commonAtlas").AddComponent<UIAtlas>();
                    // Built with no shader, this material only gives the test atlas a material; it
                    // is never rendered.
                    atlas.spriteMaterial = new Material((Shader)null);
                    // Points the loaded prefab's background sprites at the test atlas before the
                    // shop opens, so the frames the shop builds start from this atlas.
                    foreach (UISprite sprite in Resources.Load<GameObject>("UI/Prefab/UIShopFrame").GetComponentsInChildren<UISprite>(true))
                    {
                        if (sprite.name == "background")
                        {
                            sprite.atlas = atlas;
                        }
                    }
                    OpenShop();
                    if (Player.RunUntil(() => GameObject.Find(Frame) != null, 300))
                    {
                        UISprite frame = GameObject.Find(Frame).GetComponent<UISprite>();
                        // Compares references: "own" only when the frame holds this exact atlas
                        // object, "copy" for any other atlas, "none" when it has none.
                        System.Func<string> drawnFrom = () => frame.atlas == null ? "none" : frame.atlas == atlas ? "own" : "copy";
                        reached = drawnFrom();
                        // As the warehouse opens an item's details.
                        Singleton<GUIManager>.Instance.ShowPanel<UIWarehouseLook>(623001, EItemLookType.WareHouse);
                        Player.RunUntil(() => GameObject.Find(Back) != null, 120);
                        Player.Click(Back);
                        reached += ", after the popup " + drawnFrom();
                    }
                }
            }
            Player.Reached(reached);
        }

        // The game is away past the shop's refresh time: on its return the refresh countdown runs
        // on to the next refresh instead of standing still.
        [Fact]
        public void TheShopsRefreshCountdownRunsOnAfterTheGameWasAwayPastTheRefreshTime()
        {
            Assert.Equal("counting, back counting", Player.Play(RunAway));
        }

        static void RunAway()
        {
            string reached = "start";
            // The label the shop fills with its refresh countdown.
            const string Countdown = Shop + "adapter/frame/normal/left/label_time";
            using (Player.Servers())
            {
                if (Player.LogIn("shopper"))
                {
                    OpenShop();
                    Player.RunUntil(() => GameObject.Find(Goods + "item_0/content/slot_0") != null, 300);
                    reached = Counting(Countdown);
                    // Moves the game clock to 60 seconds past the normal shop's next refresh, as
                    // if the game had been away across it.
                    NetTime.InitTime(ModelManager.GetModel<ShopManagerModel>().GetShop(EShopType.Normal)._nextRefreshTime + 60);
                    reached += ", back " + Counting(Countdown);
                }
            }
            Player.Reached(reached);
        }

        // Whether a label's text changes within two seconds.
        static string Counting(string path)
        {
            // Runs two steps first so the label holds a current value before the first reading.
            Player.RunUntil(() => false, 2);
            string shown = Player.Text(path);
            System.DateTime end = System.DateTime.Now.AddSeconds(2);
            // Runs until two wall-clock seconds pass, up to 1000 steps; if the limit comes first
            // or the text is unchanged, the result is "still" plus the frozen text.
            return Player.RunUntil(() => System.DateTime.Now > end, 1000) && Player.Text(path) != shown ? "counting" : "still " + shown;
        }

        // The VIP levels with their recharge in money lines, a pack bought on the pay screen that
        // the channel SDK leaves unpaid, then gold bought five at a time, after which one more is
        // refused: the VIP level's exchanges are used.
        [Fact]
        public void TheVipLevelsShowTheirRechargeAPurchaseStaysUnpaidAndGoldIsBoughtWithinTheVipCount()
        {
            Assert.Equal("vip 1 [59c2ff]60[-] VIP1特權, 30元 unpaid 120, 再儲值#ui-money-08#[59c2ff]60.00[-]即可成為VIP1, gold 10,000 for 50, #ui-money-00#[59c2ff]20[-]兌換#ui-money-01#[ecc73e]1000[-], refused WarnText_exchangeGoldNumNotEnough", Player.Play(RunVipPayGold));
        }

        static void RunVipPayGold()
        {
            string reached = "start";
            const string Top = "UI Root/UIMainView/adapter/top/righttop/frame/";
            const string Gold = "UI Root/UIAddGoldView/adapter/frame/content/";
            using (Player.Servers())
            {
                if (Player.LogIn("vipper"))
                {
                    Player.Click(Top + "Btn_VIP");
                    Player.Click("UI Root/UIVIPFrame/frame/Tabs/Container/Tab2");
                    Transform money = GameObject.Find("UI Root/UIVIPFrame/frame/right/UIVIPPrivilege/privilege/scrollview/wrap/item1/up/label_count").transform;
                    // The money amount is the last child label of label_count, read next to VIP
                    // level 1's privilege line.
                    reached = "vip 1 " + money.GetChild(money.childCount - 1).GetComponent<UILabel>().text + " " + Player.Text("UI Root/UIVIPFrame/frame/right/UIVIPPrivilege/privilege/scrollview/wrap/item1/up/label_rightlevel");
                    Player.Click("UI Root/UIVIPFrame/top_2/top/Btn_cZhi");
                    Player.Click("UI Root/UIPayFrame/background/scroll_view/uiwrap/item_01");
                    // The pack is left unpaid, so after this wait the diamonds still read 120 and
                    // the pay screen shows the recharge still needed.
                    Player.RunUntil(() => false, 60);
                    reached += ", " + Player.Text("UI Root/UIPayFrame/background/scroll_view/uiwrap/item_01/bottom_bg/label_RMB") + " unpaid " + Player.Text("UI Root/UIPayFrame/fixedview(Clone)/righttop/frame/Btn_money_1/label/label_num")
                        + ", " + GameObject.Find("UI Root/UIPayFrame/top_2/center/label_diamond_num").GetComponent<UIRichText>().text;
                    Player.Click("UI Root/UIPayFrame/fixedview(Clone)/lefttop/frame/Btn_back");
                    Player.Click("UI Root/UIVIPFrame/fixedview(Clone)/lefttop/frame/Btn_back");
                    Player.Click(Top + "Btn_money_2");
                    Player.Click(Gold + "Btn_ContinueBuy");
                    Player.Click("UI Root/UIDialogOkAndCancel/adapter/frame/exchange/Btn_OK");
                    // Waits for the gold to reach 10,000 after the exchanges confirmed in the
                    // dialog.
                    Player.RunUntil(() => Player.Text(Top + "Btn_money_2/label/label_num") == "10,000", 300);
                    // Works out the diamonds spent from the 120 read on the pay screen, e.g. 120
                    // minus 70 left gives "for 50".
                    reached += ", gold " + Player.Text(Top + "Btn_money_2/label/label_num") + " for " + (120 - int.Parse(Player.Text(Top + "Btn_money_1/label/label_num")));
                    Player.RunUntil(() => false, 60);
                    // The history's first row: the dearest of the five.
                    reached += ", " + GameObject.Find(Gold + "history/scroll_view/uiwrap/item_00/exchange/label_diamond_num").GetComponent<UIRichText>().text;
                    Player.Click(Gold + "Btn_Buy");
                    // Keeps only notice labels whose text starts with "WarnText", so other notices
                    // on screen add nothing.
                    foreach (UILabel notice in GameObject.Find("UI Root/UINoticeMsg").GetComponentsInChildren<UILabel>())
                    {
                        reached += notice.text.StartsWith("WarnText") ? ", refused " + notice.text : "";
                    }
                }
            }
            Player.Reached(reached);
        }

        // At VIP 1: the gift tab's VIP1 row (its price, discount price and items) bought for its
        // diamonds, its items put in the bag and the row marked bought; then a VIP shop good bought.
        [Fact]
        public void AtVipOneTheVipGiftAndAVipShopGoodAreBoughtForTheirDiamonds()
        {
            Assert.Equal("gift [92999a][s]120[/s][-] [59c2ff] 60[-] Item_623001 Item_623002, bought 60 bag 2 1 VIP_tip_haveBuy, shop good 30 bag 5", Player.Play(RunVipGiftShop));
        }

        static void RunVipGiftShop()
        {
            string reached = "start";
            // Row for the VIP1 gift on the gift tab; its second grid item is the last thing filled
            // in, so the opening click waits for it.
            const string Row = "UI Root/UIVIPFrame/frame/right/gift/scrollview/wrap/item01/";
            // First good on the VIP shop tab.
            const string Good = "UI Root/UIVIPFrame/frame/right/UIVIPShop/shop/scrollview/wrap/item0/";
            using (Player.Servers())
            {
                if (Player.LogIn("vipone"))
                {
                    Player.Click("UI Root/UIMainView/adapter/top/righttop/frame/Btn_VIP", Row + "grid/item01");
                    Transform price = GameObject.Find(Row + "down/Btn_buy/label_money").transform;
                    // label_dianum_2 holds the struck-out full price with its markup; the discount
                    // price is the last child of label_money; the item names lose their colour
                    // codes.
                    reached = "gift " + Player.Text(Row + "down/Btn_buy/label_dianum_2") + " " + price.GetChild(price.childCount - 1).GetComponent<UILabel>().text
                        + " " + Plain(Row + "grid/item00/label_name/label_num") + " " + Plain(Row + "grid/item01/label_name/label_num");
                    Player.Click(Row + "down/Btn_buy");
                    // Confirms the purchase in the OK/Cancel dialog the buy button opens.
                    Player.Click("UI Root/UIDialogOkAndCancel/adapter/frame/normal/Btn_OK");
                    // The row's label switching to the bought key shows the purchase has come back
                    // from the server.
                    Player.RunUntil(() => Player.Text(Row + "down/label") == "VIP_tip_haveBuy", 300);
                    reached += ", bought " + Diamonds("UIVIPFrame") + " bag " + Bag(623001) + " " + Bag(623002) + " " + Player.Text(Row + "down/label");
                    Player.Click("UI Root/UIVIPFrame/frame/Tabs/Container/Tab1", Good + "Btn_buy");
                    Player.Click(Good + "Btn_buy");
                    Player.Click("UI Root/UIBuyView/adapter/frame/center/Btn_Buy");
                    // Waits for the VIP shop good's button to show the same bought key before
                    // reading diamonds and the bag.
                    Player.RunUntil(() => Player.Text(Good + "Btn_buy/label_buy") == "VIP_tip_haveBuy", 300);
                    reached += ", shop good " + Diamonds("UIVIPFrame") + " bag " + Bag(623001);
                }
            }
            Player.Reached(reached);
        }

        // A Wharf shop's tab: its two goods and the player's points (or coupons) over them.
        static string WharfShop(string tab)
        {
            // Switches tabs, then waits for the second slot of the first row, so both names can be
            // read.
            Player.Click(Shop + "adapter/left/frame/Tab/" + tab);
            Player.RunUntil(() => GameObject.Find(Goods + "item_0/content/slot_1") != null, 300);
            return Name("item_0/content/slot_0") + " " + Name("item_0/content/slot_1") + " " + Money();
        }

        // The number in the shop's money line.
        static string Money()
        {
            // The number is in the last child label of the shop's money line.
            Transform shown = GameObject.Find(Shop + "adapter/frame/normal/top/label_money").transform;
            // `\d+$` takes only the digits that end the text, e.g. "20" from a label that ends in
            // "20".
            return Regex.Match(shown.GetChild(shown.childCount - 1).GetComponent<UILabel>().text, @"\d+$").Value;
        }

        static int Bag(int tableId)
        {
            // Counts only the warehouse bag, matched by table id.
            GameItem item = ModelManager.GetModel<GameBagManagerModel>().GetItemByTableId(EGameBag_Type.EGameBagType_Warehouse, tableId);
            // An item the player lacks counts as 0.
            return item == null ? 0 : item.OwnAmount;
        }

        // From the hall through the Wharf to the shop of goods.
        static void OpenShop()
        {
            // Opens the Wharf panel from the hall's bottom bar and waits for it before pressing
            // the shop entry.
            Click("UI Root/UIMainView/adapter/leftbottom/frame/Btn_bottom_4");
            Player.RunUntil(() => GameObject.Find("UI Root/UIWharfPanel") != null, 300);
            // The third Wharf entry's button opens the shop of goods.
            Click("UI Root/UIWharfPanel/adapter/frame/scrollview/left/item_2/btn_buy");
        }

        static void Click(string path)
        {
            // Sends a click command straight to the game host and ignores its answer; unlike
            // `Player.Click`, nothing here waits for the result.
            GameHost.Execute("click " + path, n => { });
        }

        static string Name(string slot)
        {
            // A good's name is the number label under its icon, read without colour codes.
            return Plain(Goods + slot + "/icon_equip/label_name/label_num");
        }

        // A label's text without its colour codes.
        static string Plain(string path)
        {
            // Removes lower-case six-hex-digit colour codes and the `[-]` closer, e.g.
            // "[59c2ff]50[-]" becomes "50"; upper-case codes stay.
            return Regex.Replace(Player.Text(path), @"\[[0-9a-f]{6}\]|\[-\]", "");
        }

        static string Diamonds(string screen = "UIShopFrame")
        {
            // Each screen has its own copy of the top-right money bar, so the screen name picks
            // which diamond count is read; the default is the shop.
            return Player.Text("UI Root/" + screen + "/fixedview(Clone)/righttop/frame/Btn_money_1/label/label_num");
        }
    }
}
