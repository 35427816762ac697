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

        // From the hall to the shop, a buy that costs diamonds and sells the goods out, then goods
        // that cost more than the player has: the buy view shows the price in red and buys nothing.
        [Fact]
        public void TheShopListsItsGoodsAndABuyTakesTheDiamondsOnlyWhereThePlayerHasThem()
        {
            Assert.Equal("listed Item_23001 Item_23002 Item_23003, bought 70 sold out, too dear red 70", Player.Play(RunShop));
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
                        Click(BuyButton);
                        Player.RunUntil(() => GameObject.Find(Goods + "item_0/content/slot_0/bottom/icon_mask") != null, 300);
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
