/*
 * Drives the game's login and loading flows end to end and checks what each one reaches. Each fact
 * hands a static Run method to Player.Play and compares the result with the expected text. Each
 * Run method builds its string step by step from what appears on screen, keeps the last value
 * reached when a wait runs out, and then hands that string to Player.Reached. Servers are started
 * through disposable helpers around each run, so they stop when the run ends. Each run logs in or
 * opens the popup under its own account name.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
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
            // The expected name is the label's text as shown, with its colour tags around it, read
            // from the hall's player button.
            Assert.Equal("hall [f5cc70]Tester[-]", Player.Play(RunLogin));
        }

        static void RunLogin()
        {
            using (Player.Servers())
            {
                // The string only moves forward: "start" if the popup never opens, "popup" if no
                // notice follows the empty click, and the hall with the name only after both the
                // notice and the hall have appeared.
                string reached = "start";
                if (Player.OpenLoginPopup("LoginTests"))
                {
                    // The popup's own check: an empty account shows its message and sends nothing.
                    GameHost.Execute("click UI Root/UILoginPop/adapter/frame/Btn_Login", n => { });
                    // The notice must appear within the short bound of 30. Otherwise the run
                    // reports "popup" and the hall is never waited for, even though the login is
                    // still typed.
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

        /// <summary>
        /// Path below the main view to the label that holds the player's name.
        /// </summary>
        const string NamePath = "adapter/top/lefttop/frame/Btn_player/label/label_num";

        [Fact]
        public void LoginWithTheGameServerDownShowsTheNetErrorAndASecondTryGetsIn()
        {
            Assert.Equal("net error, then hall", Player.Play(RunServerDown));
        }

        static void RunServerDown()
        {
            string reached = "start";
            // The base directory holds the Server folder that the resource server serves, and the
            // game server is started from it too.
            string home = AppDomain.CurrentDomain.BaseDirectory;
            // Only the resource server runs at first, so the first login has no game server to
            // reach.
            using (new Player.ResourceServer(System.IO.Path.Combine(home, "Server")))
            {
                if (Player.OpenLoginPopup("LoginTests.Down"))
                {
                    Player.TypeLogin("tester");
                    if (Player.RunUntil(() => GameObject.Find("UI Root/UIDialogNetError") != null, 600))
                    {
                        reached = "net error";
                        // The game server comes up only after the net error has shown, so the
                        // second try, made after OK closes the dialog, can reach it. It is
                        // disposed once the hall check is done.
                        using (new GameServer.GameServer(home, "http://127.0.0.1:8766/"))
                        {
                            GameHost.Execute("click UI Root/UIDialogNetError/adapter/frame/Btn_OK", n => { });
                            Player.TypeLogin("tester");
                            if (Player.RunUntil(() => GameObject.Find(Player.MainView) != null, 3000))
                            {
                                // Appended so the result names both steps. A second try that fails
                                // leaves "net error".
                                reached += ", then hall";
                            }
                        }
                    }
                }
            }
            Player.Reached(reached);
        }

        // A switch to the hall with no preload list, which the switch allows, loads to its end.
        [Fact]
        public void ASwitchWithNoPreloadListLoadsToItsEnd()
        {
            Assert.Equal("Loading_Close", Player.Play(RunNoPreload));
        }

        static void RunNoPreload()
        {
            string reached = "start";
            using (Player.Servers())
            {
                if (Player.LogIn("LoginTests.NoPreload"))
                {
                    LoadingRes loading = new LoadingRes();
                    // Starts at Loading_None, so a switch that never reports a state reads as
                    // that.
                    LoadingRes.Enum_LoadingState last = LoadingRes.Enum_LoadingState.Loading_None;
                    // Progress reports are ignored; only the last state reported is kept.
                    loading.RegisterCallBack((state, progress, des, all, have, error) => { }, state => last = state);
                    SceneSwitchingItem item = new SceneSwitchingItem();
                    // The item is given a scene name and nothing else, so its preload list is left
                    // unset.
                    item.LoadSceneName = "03_Test_HallScene";
                    loading.SetSceneSwitchingItem(item);
                    Player.RunUntil(() => last == LoadingRes.Enum_LoadingState.Loading_Close, 600);
                    // If Loading_Close never comes within the bound, the run gives the name of the
                    // last state reported.
                    reached = last.ToString();
                }
            }
            Player.Reached(reached);
        }

        // A car's archive that fails to unpack (its packed data is corrupt) stops the check with
        // the retry dialog, and is kept for the retry.
        [Fact]
        public void AnArchiveThatFailsToUnpackShowsTheErrorAndIsKept()
        {
            // The expected text is the retry dialog's label as shown, followed by " kept".
            Assert.Equal("资源下载失败，请检测网络环境后重试！ kept", Player.Play(RunBadArchive));
        }

        static void RunBadArchive()
        {
            string reached = "start";
            using (Player.Servers())
            {
                if (Player.LogIn("LoginTests.BadArchive"))
                {
                    // A 7z archive of one file packed with LZMA, whose packed bytes are all 0xFF.
                    byte[] archive = {
                        0x37, 0x7A, 0xBC, 0xAF, 0x27, 0x1C, 0x00, 0x04, 0xAE, 0xB5, 0xB0, 0x97, 0x05, 0x00, 0x00, 0x00,
                        0x00, 0x00, 0x00, 0x00, 0x28, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0xD2, 0x37, 0x2F, 0x59,
                        0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0x01, 0x04, 0x06, 0x00, 0x01, 0x09, 0x05, 0x00, 0x07, 0x0B, 0x01,
                        0x00, 0x01, 0x23, 0x03, 0x01, 0x01, 0x05, 0x5D, 0x00, 0x00, 0x01, 0x00, 0x0C, 0x01, 0x00, 0x08,
                        0x00, 0x00, 0x05, 0x01, 0x11, 0x05, 0x00, 0x61, 0x00, 0x00, 0x00, 0x00, 0x00 };
                    // Written where the check looks for downloaded archives, under the same name
                    // that is queued below.
                    System.IO.File.WriteAllBytes(FileUtils.LocalDataDir + "car01.7z", archive);
                    // Queued as the check queues a downloaded archive; with nothing left to fetch,
                    // the download phase goes on to unpack it.
                    FieldInfo queue = typeof(CheckRes).GetField("listneedUnzipres", BindingFlags.Instance | BindingFlags.NonPublic);
                    ((List<string>)queue.GetValue(CheckRes.Instance)).Add("car01.7z");
                    // With the queue already holding the archive, this phase goes straight to
                    // unpacking it, and the fact expects it to stop at the dialog.
                    CheckRes.Instance.StartDownloadUnityFile();
                    const string Content = "UI Root/UIDialogOkAndCancel/adapter/frame/normal/label_content/UILabel";
                    Player.RunUntil(() => GameObject.Find(Content) != null, 300);
                    // Whether the file is still present after the failure decides " kept" or "
                    // deleted".
                    reached = Player.Text(Content) + (System.IO.File.Exists(FileUtils.LocalDataDir + "car01.7z") ? " kept" : " deleted");
                }
            }
            Player.Reached(reached);
        }

        /// <summary>
        /// Path prefixes for the enter screen's right-hand buttons, the transfer-code popup's
        /// frame, and the first news item in the notice panel, which feedback and notice both
        /// reuse.
        /// </summary>
        const string Enter = "UI Root/UILogoPanel(Clone)/logoPanel/open/right/";
        const string Codes = "UI Root/UIPopPlayerInput/adapter/frame/";
        const string News = "UI Root/UINoticePanel/adapter/frame/center/content/right/news/scroll_view/table/item_0/";

        // The enter screen's feedback and notice, each with its own text in the kept notice panel;
        // a transfer code with a wrong password refused, then with its password taken (the button hidden).
        [Fact]
        public void EnterScreenShowsFeedbackAndNoticeAndTakesATransferCode()
        {
            // Four parts joined by "|": the feedback title and content, the notice title and
            // content, the refusal for the wrong password, and then the success notice with the
            // transfer button's state.
            Assert.Equal("SetFrame_GM_title SetFrame_GM_content|公告 欢迎|eid_Migration_PasswordError|NoticeMsg_tip_DataTranslateSuccess hidden", Player.Play(RunEnter));
        }

        static void RunEnter()
        {
            List<string> seen = new List<string>();
            using (Player.Servers())
            {
                if (Player.OpenLoginPopup("LoginTests.Enter"))
                {
                    // Goes back from the login popup to the enter screen, where the feedback,
                    // notice and transfer buttons sit.
                    Player.Click("UI Root/UILoginPop/adapter/frame/Btn_back");
                    Player.Click(Enter + "Btn_FeedBack", News + "label_title");
                    seen.Add(Player.Text(News + "label_title") + " " + Player.Text(News + "label_content"));
                    // The panel is closed before the next button, so the notice's texts are read
                    // from the panel shown afresh.
                    Player.Click("UI Root/UINoticePanel/adapter/frame/Btn_back");
                    Player.Click(Enter + "Btn_notice", News + "label_title");
                    seen.Add(Player.Text(News + "label_title") + " " + Player.Text(News + "label_content"));
                    Player.Click("UI Root/UINoticePanel/adapter/frame/Btn_back");
                    Player.Click(Enter + "Btn_movecode", Codes + "twoinput/input1");
                    // The code goes in the first field and a wrong password in the second, so the
                    // first OK has to bring up the normal OK dialog.
                    GameHost.Execute("input " + Codes + "twoinput/input 1046", n => { });
                    GameHost.Execute("input " + Codes + "twoinput/input1 wrong", n => { });
                    Player.Click(Codes + "down/Btn_OK", "UI Root/UIDialogNormalOK/adapter/frame/normal/label_content/UILabel");
                    seen.Add(Player.Text("UI Root/UIDialogNormalOK/adapter/frame/normal/label_content/UILabel"));
                    Player.Click("UI Root/UIDialogNormalOK/adapter/frame/normal/Btn_OK");
                    // Only the password field is retyped; the code typed earlier stays in its
                    // field.
                    GameHost.Execute("input " + Codes + "twoinput/input1 mvpw", n => { });
                    Player.Click(Codes + "down/Btn_OK", "UI Root/UINoticeMsg");
                    // A transfer button that can no longer be found after the success reads as "
                    // hidden".
                    seen.Add(Player.Notice() + (GameObject.Find(Enter + "Btn_movecode") == null ? " hidden" : " shown"));
                }
            }
            Player.Reached(string.Join("|", seen));
        }
    }
}
