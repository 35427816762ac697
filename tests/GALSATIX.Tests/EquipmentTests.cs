/*
 * Plays a scripted session against the game's UI through the Host Player. It logs in, opens the
 * garage's parts list, tries a part whose material is short, then strengthens and advances the
 * other part. RunEquipment builds one string from the steps it reached, and the test compares it
 * in full, so a step that times out leaves its piece missing and the mismatch shows where play
 * stopped. Each click is followed by a RunUntil wait for the element the next step needs.
 */
using GALSATIX.Host;
using UnityEngine;
using Xunit;

namespace GALSATIX.Tests
{
    public class EquipmentTests
    {
        const string Frame = "UI Root/UIEquipStrengthenPanel/adapter/frame/";
        const string List = Frame + "UIEquipStrengthenList(Clone)/frame/scroll_view/wrapcontent/";
        const string Materials = Frame + "UIEquipStrengthen(Clone)/rightBottom/right/";
        const string Added = Frame + "lefttop/frame/attri_0/label_add";
        const string Look = "UI Root/UIWarehouseLook/adapter/frame/center/top/";
        const string Result = "UI Root/UIEquipStrengthenResult/frame/item_equip/name/";

        // The car's two parts listed; the tyre's material too few opens the warehouse's look and
        // sends nothing; the engine's two materials put in raise the car's speed that the part adds,
        // and its advance with the paid success charm (Tab_2, 20 diamonds) shows the next part and
        // takes the gold and the diamonds.
        [Fact]
        public void APartIsStrengthenedAndAdvancedFromTheGarage()
        {
            // The expected text lists each reached step in order: the two listed parts, the short
            // material, the added value after each step, then the advanced part, its quality and
            // the gold and diamonds left.
            Assert.Equal("Item_name_221001 Item_name_221011, too few [ffd700]Item_name_602152[-], "
                + "[afdc2d]+12.0[-] [afdc2d]+16.0[-] [afdc2d]+20.0[-], advanced Item_name_221002 ItemQuality_2 4500 100",
                Player.Play(RunEquipment));
        }

        static void RunEquipment()
        {
            string reached = "start";
            using (Player.Servers())
            {
                if (Player.LogIn("equip"))
                {
                    Player.Click("UI Root/UIMainView/adapter/leftbottom/frame/Btn_bottom_1");
                    Player.RunUntil(() => GameObject.Find("UI Root/UIGaragePanel/adapter/righttop/frame/btn/Btn_peijian") != null, 300);
                    Player.Click("UI Root/UIGaragePanel/adapter/righttop/frame/btn/Btn_peijian");
                    Player.RunUntil(() => Name(List + "item_1") != null, 300);
                    reached = Name(List + "item_0") + " " + Name(List + "item_1");
                    Player.Click(List + "item_1");
                    // Waits until the slot has no canadd child and has an item child before the
                    // slot is clicked.
                    Player.RunUntil(() => GameObject.Find(Materials + "item_1/canadd") == null && GameObject.Find(Materials + "item_1/item") != null, 100);
                    Player.Click(Materials + "item_1");
                    // The look panel opens instead of a request when material is short; if it
                    // never shows, the too-few piece is missing from the result.
                    if (Player.RunUntil(() => Player.Text(Look + "label_name") != null, 100))
                    {
                        reached += ", too few " + Player.Text(Look + "label_name");
                    }
                    Player.Click(Look + "Btn_back");
                    // Backing out of the look panel and then the strengthen panel returns to the
                    // list, where item_0 is waited for again.
                    Player.Click("UI Root/UIEquipStrengthenPanel/fixedview(Clone)/lefttop/frame/Btn_back");
                    Player.RunUntil(() => GameObject.Find(List + "item_0") != null, 100);
                    Player.Click(List + "item_0");
                    Player.RunUntil(() => Name(Frame + "UIEquipStrengthen(Clone)/leftBottom/item") == "Item_name_221001", 100);
                    // The added value is read before any material, after the first and after the
                    // second, which gives the three plus values.
                    reached += ", " + Player.Text(Added);
                    Player.Click(Materials + "item_0");
                    Player.RunUntil(() => GameObject.Find(Materials + "item_0/hadEquipe") != null, 300);
                    reached += " " + Player.Text(Added);
                    Player.Click(Materials + "item_1");
                    Player.RunUntil(() => GameObject.Find(Frame + "UIEquipAdvanced(Clone)") != null, 300);
                    reached += " " + Player.Text(Added);
                    Player.Click(Frame + "UIEquipAdvanced(Clone)/rightBottom/frame/Tab/Tab_2");
                    Player.Click(Frame + "UIEquipAdvanced(Clone)/rightBottom/frame/Btn_advance");
                    // Confirms the dialog that the advance button opens.
                    Player.Click("UI Root/UIDialogOkAndCancel/adapter/frame/normal/Btn_OK");
                    if (Player.RunUntil(() => Player.Text(Result + "label_qulity") == "ItemQuality_2", 600))
                    {
                        reached += ", advanced " + Player.Text(Result + "text_detail/label_num") + " " + Player.Text(Result + "label_qulity")
                            + " " + ModelManager.GetModel<PlayerAttriModel>().GetMoney(EEconomic_Type.EconomicType_GoldCoin)
                            + " " + ModelManager.GetModel<PlayerAttriModel>().GetMoney(EEconomic_Type.EconomicType_Diamond);
                    }
                }
            }
            // Called after the servers' block has been disposed, whichever step play stopped at.
            Player.Reached(reached);
        }

        // The part's name on its card.
        static string Name(string card)
        {
            return Player.Text(card + "/name/text_detail/label_num");
        }
    }
}
