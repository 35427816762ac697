using System.Text.RegularExpressions;
using GALSATIX.Host;
using UnityEngine;
using Xunit;

namespace GALSATIX.Tests
{
    public class ShopTests
    {
        const string Shop = "UI Root/UIShopFrame/";
        const string Goods = Shop + "adapter/frame/normal/scrollview/grid/";
        const string BuyButton = "UI Root/UIBuyView/adapter/frame/center/Btn_Buy";

        // From the hall to the shop, a buy that costs diamonds (its price and the count owned shown)
        // and sells the goods out, then goods that cost more than the player has: the buy view
        // shows the price in red and buys nothing.
        [Fact]
        public void TheShopListsItsGoodsAndABuyTakesTheDiamondsOnlyWhereThePlayerHasThem()
        {
            Assert.Equal("listed Item_623001 Item_623002 Item_623003, [59c2ff]50[-] owned 0, bought 70 sold out, too dear red 70", Player.Play(RunShop));
        }

        static void RunShop()
        {
            string reached = "start";
            using (Player.Servers())
            {
                if (Player.LogIn("shopper"))
                {
                    Click("UI Root/UIMainView/adapter/leftbottom/frame/Btn_bottom_4");
                    Player.RunUntil(() => GameObject.Find("UI Root/UIWharfPanel") != null, 300);
                    Click("UI Root/UIWharfPanel/adapter/frame/scrollview/left/item_2/btn_buy");
                    if (Player.RunUntil(() => GameObject.Find(Goods + "item_1/content/slot_0") != null, 300))
                    {
                        reached = "listed " + Name("item_0/content/slot_0") + " " + Name("item_0/content/slot_1") + " " + Name("item_1/content/slot_0");
                        Click(Goods + "item_0/content/slot_0");
                        Player.RunUntil(() => GameObject.Find(BuyButton) != null, 120);
                        Transform shown = GameObject.Find(BuyButton + "/label_money").transform;
                        reached += ", " + shown.GetChild(shown.childCount - 1).GetComponent<UILabel>().text + " owned " + Regex.Match(Player.Text("UI Root/UIBuyView/adapter/frame/center/label_count"), @"\d+").Value;
                        Click(BuyButton);
                        Player.RunUntil(() => GameObject.Find(Goods + "item_0/content/slot_0/bottom/icon_mask") != null, 300);
                        // The money's change is posted, and shown on the next frame.
                        Player.RunUntil(() => false, 2);
                        reached += ", bought " + Diamonds() + (GameObject.Find(Goods + "item_0/content/slot_0/bottom/icon_mask") != null ? " sold out" : "");
                        Click(Goods + "item_1/content/slot_0");
                        Player.RunUntil(() => GameObject.Find("UI Root/UIBuyView/adapter/frame/center/top/text_name") != null, 120);
                        Player.RunUntil(() => false, 30);
                        Click(BuyButton);
                        Player.RunUntil(() => false, 60);
                        string price = GameObject.Find(BuyButton + "/label_money").GetComponent<UIRichText>().text;
                        reached += ", too dear " + (price.StartsWith("[ff0000]") ? "red " : "") + Diamonds();
                    }
                }
            }
            Player.Reached(reached);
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
                    reached = "vip 1 " + money.GetChild(money.childCount - 1).GetComponent<UILabel>().text + " " + Player.Text("UI Root/UIVIPFrame/frame/right/UIVIPPrivilege/privilege/scrollview/wrap/item1/up/label_rightlevel");
                    Player.Click("UI Root/UIVIPFrame/top_2/top/Btn_cZhi");
                    Player.Click("UI Root/UIPayFrame/background/scroll_view/uiwrap/item_01");
                    Player.RunUntil(() => false, 60);
                    reached += ", " + Player.Text("UI Root/UIPayFrame/background/scroll_view/uiwrap/item_01/bottom_bg/label_RMB") + " unpaid " + Player.Text("UI Root/UIPayFrame/fixedview(Clone)/righttop/frame/Btn_money_1/label/label_num")
                        + ", " + GameObject.Find("UI Root/UIPayFrame/top_2/center/label_diamond_num").GetComponent<UIRichText>().text;
                    Player.Click("UI Root/UIPayFrame/fixedview(Clone)/lefttop/frame/Btn_back");
                    Player.Click("UI Root/UIVIPFrame/fixedview(Clone)/lefttop/frame/Btn_back");
                    Player.Click(Top + "Btn_money_2");
                    Player.Click(Gold + "Btn_ContinueBuy");
                    Player.Click("UI Root/UIDialogOkAndCancel/adapter/frame/exchange/Btn_OK");
                    Player.RunUntil(() => Player.Text(Top + "Btn_money_2/label/label_num") == "10,000", 300);
                    reached += ", gold " + Player.Text(Top + "Btn_money_2/label/label_num") + " for " + (120 - int.Parse(Player.Text(Top + "Btn_money_1/label/label_num")));
                    Player.RunUntil(() => false, 60);
                    // The history's first row: the dearest of the five.
                    reached += ", " + GameObject.Find(Gold + "history/scroll_view/uiwrap/item_00/exchange/label_diamond_num").GetComponent<UIRichText>().text;
                    Player.Click(Gold + "Btn_Buy");
                    foreach (UILabel notice in GameObject.Find("UI Root/UINoticeMsg").GetComponentsInChildren<UILabel>())
                    {
                        reached += notice.text.StartsWith("WarnText") ? ", refused " + notice.text : "";
                    }
                }
            }
            Player.Reached(reached);
        }

        static void Click(string path)
        {
            GameHost.Execute("click " + path, n => { });
        }

        static string Name(string slot)
        {
            return Player.Text(Goods + slot + "/icon_equip/label_name/label_num").Replace("[ffffff]", "").Replace("[-]", "");
        }

        static string Diamonds()
        {
            return Player.Text(Shop + "fixedview(Clone)/righttop/frame/Btn_money_1/label/label_num");
        }
    }
}
