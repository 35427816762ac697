using System;
using UnityEngine;
using Xunit;

namespace GALSATIX.Tests
{
    public class SignInTests
    {
        const string Page = "UI Root/UIActivityPanel/adapter/frame/content/right/UIActivityRight_6(Clone)/";

        // From the hall's activity button, the sign-in page of an account with days 1-3 signed and
        // 600 diamonds, on the 14th: today signed with the day's reward of the table, the three-day
        // reward taken and the seven-day one refused early, day 4 caught up for 500 diamonds with
        // its reward, and day 5 refused for too few diamonds.
        [Fact]
        public void SignInHandsOutEachClaimAsTheTablesGiveIt()
        {
            Assert.Equal("today True 第14天 626002 x1, three days 626002 x2, seven days Activity_tip_signCountNotEnough, "
                + "day 4 True 626001 x1 diamonds 100, day 5 reSign True diamonds 100", Player.Play(Run));
        }

        // A catch-up that the server refuses for too few diamonds answers with the refusal and
        // leaves the day to catch up.
        [Fact]
        public void ARefusedCatchUpLeavesTheDayUnsigned()
        {
            Assert.Equal("ErrorCode_DiamondNotEnough Retroactive", Player.Play(RunRefused));
        }

        static void RunRefused()
        {
            string reached = "start";
            using (Player.Servers())
            {
                if (Player.LogIn("signer"))
                {
                    SetDay14();
                    // The request goes nowhere: the server's refusal is handed over here.
                    ENetStatus netStatus = ConfigData.NetStatus;
                    ConfigData.NetStatus = ENetStatus.SingleGame;
                    SignInControl control = ControlManager.GetControl<SignInControl>();
                    control.SignInHandle(2, 5, 0, r => reached = r.errorCode.ToString());
                    ConfigData.NetStatus = netStatus;
                    control.SendSignInfoFromWeb(new RecvMessage("{\"ret\":" + (int)EErrorCode.ErrorCode_DiamondNotEnough + ",\"type\":2,\"day\":5}"));
                    reached += " " + ModelManager.GetModel<SignInModel>().GetSignInState(5);
                }
                Player.Reached(reached);
            }
        }

        // The game's clock set to noon on the 14th of this month.
        static void SetDay14()
        {
            DateTime now = DateTime.Now;
            DateTime day14 = new DateTime(now.Year, now.Month, 14, 12, 0, 0, DateTimeKind.Local);
            NetTime.InitTime((uint)(day14.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds);
        }

        // The tile of a day of the month.
        static string Day(int day)
        {
            return Page + "bottom/scroll_view/uiwrap/item_" + (day - 1) / 5 + "/item_" + (day - 1) % 5 + "/";
        }

        static int Amount(ulong item)
        {
            GameItem found = ModelManager.GetModel<GameBagManagerModel>().GetItemByUniqueID(item);
            return found != null ? found.OwnAmount : 0;
        }

        static string Diamonds()
        {
            return Player.Text("UI Root/UIActivityPanel/fixedview(Clone)/righttop/frame/Btn_money_1/label/label_num");
        }

        static void Run()
        {
            string reached = "start";
            using (Player.Servers())
            {
                if (Player.LogIn("signer"))
                {
                    SetDay14();
                    Player.Click(Player.MainView + "/adapter/top2/left/grid/Btn_0", Day(14) + "sign", 600);
                    Player.Click(Day(14) + "sign", Day(14) + "icon_signed");
                    reached = "today " + (GameObject.Find(Day(14) + "icon_signed") != null) + " " + Player.Text(Day(14) + "label_day") + " 626002 x" + Amount(626002);
                    Player.Click(Page + "top/reward/item_0");
                    Player.RunUntil(() => Amount(626002) == 2, 300);
                    reached += ", three days 626002 x" + Amount(626002);
                    Player.Click(Page + "top/reward/item_1");
                    reached += ", seven days " + Player.Notice();
                    Player.Click(Day(4) + "reSign", Day(4) + "icon_signed");
                    Player.RunUntil(() => Diamonds() != "600", 100);
                    reached += ", day 4 " + (GameObject.Find(Day(4) + "icon_signed") != null) + " 626001 x" + Amount(626001) + " diamonds " + Diamonds();
                    Player.Click(Day(5) + "reSign");
                    Player.RunUntil(() => false, 60);
                    reached += ", day 5 reSign " + (GameObject.Find(Day(5) + "reSign") != null) + " diamonds " + Diamonds();
                }
                Player.Reached(reached);
            }
        }
    }
}
