using System.Text.RegularExpressions;
using GALSATIX.Host;
using UnityEngine;
using Xunit;

namespace GALSATIX.Tests
{
    public class WarehouseTests
    {
        const string Grid = "UI Root/UIWarehousePanel/adapter/center/frame/scroll_view/uiwrap/item_0/content/";
        const string Sell = "click UI Root/UIWarehouseLook/adapter/frame/center/top/Btn_Sell";
        const string Popup = "UI Root/UISellItem/adapter/frame/";
        const string Confirm = "click " + Popup + "Btn_OK";
        const string Dialog = "UI Root/UIDialogOkAndCancel/adapter/frame/normal/";
        const string Bag = "UI Root/UIGaragePanel/adapter/leftbottom/frame/Btn_bag";

        // The warehouse lists the gold bar (x2), the box (x2) and the material (x3), each slot with its
        // item's name in its quality's colour; one gold bar is
        // sold (the popup: 2 at most, 100 gold earned), a use of the box is cancelled at its question, then one box is used for a material, which the material tab lists.
        [Fact]
        public void SellingAndUsingChangeTheWarehouseAndTheMoney()
        {
            Assert.Equal("x2 x2 x3 [c060ff]Item_name_1502001[-] [ffd700]Item_name_1102001[-] [ffd700]Item_name_602001[-] | 2 100 x1 x2 x3 5100 | cancelled x1 x2 x3 | x1 x4 ", Player.Play(RunWarehouse));
        }

        static void RunWarehouse()
        {
            string reached = "start";
            using (Player.Servers())
            {
                if (Player.LogIn("WarehouseTests"))
                {
                    // From the hall to the garage, then its bag button.
                    Player.Click("UI Root/UIMainView/adapter/leftbottom/frame/Btn_bottom_1");
                    Player.RunUntil(() => GameObject.Find(Bag) != null, 300);
                    Player.Click(Bag);
                    Player.RunUntil(() => GameObject.Find(Grid + "slot_2") != null, 300);
                    reached = Counts() + " " + Counts("label_name/label_num");
                    string sold = Choose("slot_0");
                    Player.RunUntil(() => Player.Text(Grid + "slot_0/label_count") == "x1", 300);
                    reached += " | " + sold + " " + Counts() + " " + ModelManager.GetModel<PlayerAttriModel>().GetMoney(EEconomic_Type.EconomicType_GoldCoin);
                    Choose("slot_1");
                    Player.RunUntil(() => GameObject.Find(Dialog + "Btn_Cancel") != null, 100);
                    GameHost.Execute("click " + Dialog + "Btn_Cancel", n => { });
                    Player.RunUntil(() => GameObject.Find(Dialog + "Btn_Cancel") == null, 100);
                    Player.RunUntil(() => false, 60);
                    reached += " | cancelled " + Counts();
                    Choose("slot_1");
                    Player.RunUntil(() => GameObject.Find(Dialog + "Btn_OK") != null, 100);
                    GameHost.Execute("click " + Dialog + "Btn_OK", n => { });
                    Player.RunUntil(() => Player.Text(Grid + "slot_1/label_count") == "x1", 300);
                    // The chosen item's slot is redrawn; the material tab reloads the list.
                    GameHost.Execute("click UI Root/UIWarehousePanel/adapter/lefttop/frame/Tab_1", n => { });
                    Player.RunUntil(() => Player.Text(Grid + "slot_1/label_count") == "x4", 100);
                    reached += " | " + Counts();
                }
            }
            Player.Reached(reached);
        }

        // A slot chosen, then its button and the count's confirmation, as a player clicks them;
        // gives the popup's most and its earnings.
        static string Choose(string slot)
        {
            GameHost.Execute("click " + Grid + slot, n => { });
            Player.RunUntil(() => GameObject.Find(Sell.Substring(6)) != null, 100);
            GameHost.Execute(Sell, n => { });
            Player.RunUntil(() => GameObject.Find(Confirm.Substring(6)) != null, 100);
            // A use shows no earnings.
            Transform earned = GameObject.Find(Popup + "label_bottom").transform;
            string shown = Player.Text(Popup + "label_max") + (earned.childCount > 0 ? " " + Regex.Match(earned.GetChild(earned.childCount - 1).GetComponent<UILabel>().text, @"\](\d+)\[").Groups[1].Value : "");
            GameHost.Execute(Confirm, n => { });
            return shown;
        }

        static string Counts(string label = "label_count")
        {
            return Player.Text(Grid + "slot_0/" + label) + " " + Player.Text(Grid + "slot_1/" + label) + " " + Player.Text(Grid + "slot_2/" + label);
        }
    }
}
