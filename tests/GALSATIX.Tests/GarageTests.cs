/*
 * Drives the game through its garage screens and checks the random-car lookup directly. RunGarage
 * logs in, opens the garage from the hall, and clicks its way through several steps. First it
 * tries a car with too few debris, then a car already at its top level, then it advances the first
 * car. Each step adds its readings to one string, which is handed to Player.Reached at the end.
 * RunRandomCar calls TableInit.CarDataInfo.GetRandomCar many times instead of using the screens.
 * Each fact compares Player.Play's result with its expected text.
 */
using GALSATIX.Host;
using UnityEngine;
using Xunit;

namespace GALSATIX.Tests
{
    public class GarageTests
    {
        const string Garage = "UI Root/UIGaragePanel/adapter/";
        const string Pop = "UI Root/UICarComPoundPanelPop/adapter/frame/center/top/";

        [Fact]
        public void TheGarageListsTheCarsAndTheChosenOneBecomesCurrentAndAdvances()
        {
            // The gold figure is 5000 minus the gold left after the advance, so "for 100 gold"
            // means 4900 remains. The numbers after "locked" come from Figures, each led by a
            // space.
            Assert.Equal("garage Car_100501_title Car_100502_title 性能 602 Car_100002_title Car_100001_title, locked 240 5.5 60 30, popup 240, car B [c8dff8]Debris_100502[-] CarComPound_tip_topLevel,"
                + " chosen Car_100501 210, too few debris told, bonus [afdc2d]+20[-], current 50101, advanced 110501 for 100 gold, back in the garage",
                Player.Play(RunGarage));
        }

        static void RunGarage()
        {
            using (Player.Servers())
            {
                // This stays "start" if the login fails or the strip never shows its first car, so
                // a failed assertion shows how far the run got.
                string reached = "start";
                if (Player.LogIn("garage"))
                {
                    Click("UI Root/UIMainView/adapter/leftbottom/frame/Btn_bottom_1");
                    string strip = Garage + "bottom/frame/scroll_view/wrapcontent/item_";
                    // Everything below waits on the strip's first slot showing Car_100501_title,
                    // because the slots are read and clicked by index.
                    if (Player.RunUntil(() => Player.Text(strip + "0/label_carName") == "Car_100501_title", 300))
                    {
                        reached = "garage " + Player.Text(strip + "0/label_carName") + " " + Player.Text(strip + "1/label_carName") + " " + Player.Text(strip + "1/label_pref")
                            + " " + Player.Text(strip + "2/label_carName") + " " + Player.Text(strip + "3/label_carName");
                        // The car whose debris are too few: the garage's own check sends no compound and
                        // opens the popup that tells what is needed.
                        Click(strip + "4");
                        // This waits for the compound button before reading the figures, since
                        // they belong to the car just clicked.
                        Player.RunUntil(() => GameObject.Find(Garage + "righttop/frame/Btn_hecheng") != null, 100);
                        reached += ", locked" + Figures(Garage + "lefttop/frame/");
                        Click(Garage + "righttop/frame/Btn_hecheng");
                        // told is captured here but only reported inside the chosen-car branch, so
                        // it shows up only if the first car is later chosen.
                        bool told = Player.RunUntil(() => Player.Text(Pop + "label_name") == "[c8dff8]Debris_100503[-]", 100);
                        reached += ", popup " + Player.Text(Pop + "attri/attri_0/label_count");
                        Click("UI Root/UICarComPoundPanelPop/Btn_Empty");
                        // This waits for the popup to close so that the next click reaches the
                        // garage strip and not the popup.
                        Player.RunUntil(() => GameObject.Find("UI Root/UICarComPoundPanelPop") == null, 100);
                        // Car B, at its top level: the popup names its debris and says so.
                        Click(strip + "1");
                        Player.RunUntil(() => Player.Text(Garage + "righttop/frame/label_carName/label_num") == "Car_100502", 100);
                        Click(Garage + "righttop/frame/btn/Btn_shengXing");
                        Player.RunUntil(() => Player.Text(Pop + "label_des") == "CarComPound_tip_topLevel", 100);
                        reached += ", car B " + Player.Text(Pop + "label_name") + " " + Player.Text(Pop + "label_des");
                        Click("UI Root/UICarComPoundPanelPop/Btn_Empty");
                        Player.RunUntil(() => GameObject.Find("UI Root/UICarComPoundPanelPop") == null, 100);
                        Click(strip + "0");
                        // The advance steps run only once the first car's name shows as the
                        // garage's current car.
                        if (Player.RunUntil(() => Player.Text(Garage + "righttop/frame/label_carName/label_num") == "Car_100501", 100))
                        {
                            reached += ", chosen Car_100501 " + Player.Text(Garage + "lefttop/frame/attri_0/label_count")
                                + (told ? ", too few debris told" : "");
                            Click(Garage + "righttop/frame/btn/Btn_shengXing");
                            Player.RunUntil(() => GameObject.Find(Pop + "Btn_advance") != null, 100);
                            // The advance's preview: the bonus of the next star.
                            Player.RunUntil(() => Player.Text(Pop + "attri/attri_0/label_add") != "", 30);
                            reached += ", bonus " + Player.Text(Pop + "attri/attri_0/label_add");
                            Click(Pop + "Btn_advance");
                            if (Player.RunUntil(() => GameObject.Find("UI Root/UICarAdvanced") != null, 300))
                            {
                                // The values are read from the models, not the screen. They are
                                // the current car's unique id, the table id now held by item
                                // 50101, and the gold spent.
                                reached += ", current " + ModelManager.GetModel<PlayerAttriModel>().GetCurrentCarUniqueID()
                                    + ", advanced " + ModelManager.GetModel<GameBagManagerModel>().GetItemByUniqueID(50101).GetItemTableId()
                                    + " for " + (5000 - ModelManager.GetModel<PlayerAttriModel>().GetMoney(EEconomic_Type.EconomicType_GoldCoin)) + " gold";
                                Click("UI Root/UICarAdvanced/adapter/righttop/Btn_Skip");
                                // The condition never holds, so this is a fixed pause between Skip
                                // and Next.
                                Player.RunUntil(() => false, 10);
                                Click("UI Root/UICarAdvanced/adapter/right/Btn_next");
                                reached += Player.RunUntil(() => GameObject.Find(Garage + "righttop/frame/label_carName") != null, 100) ? ", back in the garage" : "";
                            }
                        }
                    }
                }
                // This is reached whether or not each step got through, so a partial string is
                // still reported.
                Player.Reached(reached);
            }
        }

        // A random car near a player's car: none where no open car is of the quality drawn (110501 has none above it), and
        // one of the list for a negative random factor.
        [Fact]
        public void ARandomCarIsNoneWhereNoOpenCarMatchesAndFromTheListForANegativeFactor()
        {
            Assert.Equal("none, cars", Player.Play(RunRandomCar));
        }

        static void RunRandomCar()
        {
            using (Player.Servers())
            {
                string reached = "start";
                if (Player.LogIn("garage"))
                {
                    // This takes the first car in the bag.
                    CarItem mine = ModelManager.GetModel<GameBagManagerModel>().GetCarList()[0];
                    CarItem rare = new CarItem();
                    // 110501 is the car that the advance produced, used here as the one with no
                    // open car of a higher quality.
                    rare.InitItem(110501);
                    // Both start as "cars" and switch to "none" on the first null draw, never
                    // switching back. So "none" needs just one null from rare, while "cars" needs
                    // all sixty draws on mine to return a car.
                    string none = "cars", cars = "cars";
                    // The quality is drawn among three, so sixty draws reach each.
                    for (int i = 0; i < 60; i++)
                    {
                        none = TableInit.CarDataInfo.GetRandomCar(rare, 0) == null ? "none" : none;
                        cars = TableInit.CarDataInfo.GetRandomCar(mine, -20000) == null ? "none" : cars;
                    }
                    reached = none + ", " + cars;
                }
                Player.Reached(reached);
            }
        }

        // The four attributes that a car's rows show, as "210 5.5 60 30".
        static string Figures(string frame)
        {
            string figures = "";
            for (int i = 0; i < 4; i++)
            {
                // The count label and the dot label are joined without a space, so a value split
                // across the two reads as one number such as 5.5.
                figures += " " + Player.Text(frame + "attri_" + i + "/label_count") + Player.Text(frame + "attri_" + i + "/label_countDot");
            }
            return figures;
        }

        static void Click(string path)
        {
            // This sends a raw click command and drops the reply, so the callers follow it with
            // RunUntil for the screen they expect.
            GameHost.Execute("click " + path, n => { });
        }
    }
}
