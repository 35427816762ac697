/*
 * Drives the game's start inside a hosted player and checks where it ends up. Each scenario serves
 * resources from a folder through Player.ResourceServer and opens the game with GameHost.Open on a
 * data folder it has just deleted. It then steps the player until a named UI object appears and
 * clicks through it. The full start runs in its own AppDomain and hands its results back through
 * that domain's data slots "reached" and "exceptions". The version check runs through Player.Play
 * and reports its outcome with Player.Reached.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using GALSATIX.Host;
using UnityEngine;
using Xunit;

namespace GALSATIX.Tests
{
    public class StartTests
    {
        /// <summary>
        /// Path of the logo panel under the UI root; its logoPanel/open child marks the login
        /// screen.
        /// </summary>
        const string LogoPanel = "UI Root/UILogoPanel(Clone)";

        // The start runs in a domain of its own, as in a fresh player: the game's managers and
        // singletons are static, and the other tests leave theirs registered.
        [Fact]
        public void StartRunsThroughTheLogoAndTheResourceCheckToTheLoginScreen()
        {
            // Reusing the current setup information lets the new domain load the same assemblies
            // from the test folder, while the game's statics set in it stay apart from the
            // runner's domain.
            AppDomain player = AppDomain.CreateDomain("player", null, AppDomain.CurrentDomain.SetupInformation);
            player.DoCallBack(RunStart);
            // GetData reads the values that RunStart stored with SetData inside the player domain.
            Assert.Equal("login screen", player.GetData("reached"));
            Assert.Empty((string[])player.GetData("exceptions"));
        }

        // A resource server whose app version is newer in its first number: the version dialog
        // shows the new version, the update text and an OK that leaves it.
        [Fact]
        public void ANewerAppVersionOpensTheVersionDialogWithItsTextAndOK()
        {
            Assert.Equal("1.0.8448 NewVersion_app, closed", Player.Play(RunNewerVersion));
        }

        static void RunNewerVersion()
        {
            const string Version = "UI Root/UIDialogNormalOK/adapter/frame/version/";
            string server = Path.Combine(Path.GetTempPath(), "GALSATIX.NewerVersion");
            string address = Path.Combine(server, "Android", "address.txt");
            Directory.CreateDirectory(Path.GetDirectoryName(address));
            string home = AppDomain.CurrentDomain.BaseDirectory;
            // Copies the shipped address file into a temporary server folder with "version = 0."
            // raised to "version = 1.", so the served version is newer in its first number.
            File.WriteAllText(address, File.ReadAllText(Path.Combine(home, "Server", "Android", "address.txt")).Replace("version = 0.", "version = 1."));
            string data = Path.Combine(Path.GetTempPath(), "GALSATIX.NewerVersion.data");
            // The data folder is deleted so the game starts with nothing kept from an earlier run.
            if (Directory.Exists(data))
            {
                Directory.Delete(data, true);
            }
            string reached = "nothing";
            using (new Player.ResourceServer(server))
            {
                GameHost.Open(data);
                if (Player.RunUntil(() => GameObject.Find(Version + "Btn_OK") != null, 3000))
                {
                    string version = Player.Text(Version + "label_version");
                    // Keeps the text after the last space of the version label, so a label ending
                    // in 1.0.8448 with content NewVersion_app gives "1.0.8448 NewVersion_app"; ",
                    // closed" is added only if the dialog is gone after OK.
                    reached = version.Substring(version.LastIndexOf(' ') + 1) + " " + Player.Text(Version + "label_content");
                    Player.Click(Version + "Btn_OK");
                    reached += GameObject.Find("UI Root/UIDialogNormalOK") == null ? ", closed" : "";
                }
            }
            // Still "nothing" when the OK button did not appear within the wait.
            Player.Reached(reached);
        }

        static void RunStart()
        {
            List<string> exceptions = new List<string>();
            Application.LogCallback onLog = (text, stack, type) =>
            {
                // An exception, thrown or caught and logged with its stack by the game's own code.
                if (type == LogType.Exception || type == LogType.Error && text.Contains("  at "))
                {
                    exceptions.Add(text + "\n" + stack);
                }
            };
            string home = AppDomain.CurrentDomain.BaseDirectory;
            string data = Path.Combine(Path.GetTempPath(), "GALSATIX.StartTests");
            if (Directory.Exists(data))
            {
                Directory.Delete(data, true);
            }
            string reached = "nothing";
            Application.logMessageReceived += onLog;
            try
            {
                using (new Player.ResourceServer(Path.Combine(home, "Server")))
                {
                    GameHost.Open(data);
                    // reached records how far the start got: the notice panel first, then the
                    // login screen once the notice's back button is clicked; the second wait is
                    // much shorter.
                    if (Player.RunUntil(() => GameObject.Find("UI Root/UINoticePanel") != null, 3000))
                    {
                        reached = "notice";
                        GameHost.Execute("click UI Root/UINoticePanel/adapter/frame/Btn_back", n => { });
                        if (Player.RunUntil(() => GameObject.Find(LogoPanel + "/logoPanel/open") != null, 300))
                        {
                            reached = "login screen";
                        }
                    }
                }
            }
            finally
            {
                // Runs even when the start throws, so the log handler is removed and the engine
                // host is reset in every case.
                Application.logMessageReceived -= onLog;
                EngineHost.Reset();
            }
            // Stored as plain strings and a string array, so the test's domain can read them
            // through GetData.
            AppDomain.CurrentDomain.SetData("reached", reached);
            AppDomain.CurrentDomain.SetData("exceptions", exceptions.ToArray());
        }
    }
}
