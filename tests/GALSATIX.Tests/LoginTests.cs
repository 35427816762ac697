using System;
using System.Collections.Generic;
using GALSATIX.Host;
using UnityEngine;
using Xunit;

namespace GALSATIX.Tests
{
    public class LoginTests
    {
        [Fact]
        public void LoginThroughThePopupReachesTheHallWithThePlayersName()
        {
            Assert.Equal("hall [f5cc70]Tester[-]", Player.Play(RunLogin));
        }

        static void RunLogin()
        {
            using (Player.Servers())
            {
                string reached = "start";
                if (Player.OpenLoginPopup("LoginTests"))
                {
                    // The popup's own check: an empty account shows its message and sends nothing.
                    GameHost.Execute("click UI Root/UILoginPop/adapter/frame/Btn_Login", n => { });
                    reached = Player.RunUntil(() => GameObject.Find("UI Root/UINoticeMsg") != null, 30) ? "empty account told" : "popup";
                    Player.TypeLogin("tester");
                    if (reached == "empty account told" && Player.RunUntil(() => GameObject.Find(Player.MainView) != null, 3000))
                    {
                        reached = "hall " + Player.Text(Player.MainView + "/" + NamePath);
                    }
                }
                Player.Reached(reached);
            }
        }

        const string NamePath = "adapter/top/lefttop/frame/Btn_player/label/label_num";

        [Fact]
        public void LoginWithTheGameServerDownShowsTheNetErrorAndASecondTryGetsIn()
        {
            Assert.Equal("net error, then hall", Player.Play(RunServerDown));
        }

        static void RunServerDown()
        {
            string reached = "start";
            string home = AppDomain.CurrentDomain.BaseDirectory;
            using (new Player.ResourceServer(System.IO.Path.Combine(home, "Server")))
            {
                if (Player.OpenLoginPopup("LoginTests.Down"))
                {
                    Player.TypeLogin("tester");
                    if (Player.RunUntil(() => GameObject.Find("UI Root/UIDialogNetError") != null, 600))
                    {
                        reached = "net error";
                        using (new GameServer.GameServer(home, "http://127.0.0.1:8766/"))
                        {
                            GameHost.Execute("click UI Root/UIDialogNetError/adapter/frame/Btn_OK", n => { });
                            Player.TypeLogin("tester");
                            if (Player.RunUntil(() => GameObject.Find(Player.MainView) != null, 3000))
                            {
                                reached += ", then hall";
                            }
                        }
                    }
                }
            }
            Player.Reached(reached);
        }
    }
}
