/*
 * Two end-to-end settings scenarios. The first changes quality, music and control mode on the set
 * screen, closes it and opens it again, then reads what the reopened screen shows. The second
 * picks two languages in turn from the login screen, reads the login popup's prompt in each, then
 * logs in and checks the hall's button. Both hand what they saw to Player.Reached in a finally, so
 * partial results are reported even if a step throws.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace GALSATIX.Tests
{
    public class SettingsTests
    {
        const string Set = "UI Root/UISetFrame/adapter/frame/Scroll View/";

        // From the hall's Btn_set: the music off and the second control mode kept when the screen
        // opens again; the high quality refused on this machine, a low-end device to the game.
        [Fact]
        public void SettingsKeepTheMusicAndControlModeAndRefuseHighQualityOnALowDevice()
        {
            // The parts follow the order of seen: the refusal notice, the quality, the music label
            // and the control mode.
            Assert.Equal("CommonText_phoneLow|low|MusicScreen_tip_close|mode 2", Player.Play(Run));
        }

        // Korean, then English chosen on the enter screen: the login popup still opens, in each, and
        // the hall shows its buttons open, as in Chinese.
        [Fact]
        public void EnglishChosenOnTheEnterScreenStillOpensTheLoginPopupAndTheHall()
        {
            Assert.Equal("계정을 입력하세요, Enter your account, hall Background", Player.Play(RunLanguage));
        }

        static void RunLanguage()
        {
            // Stays null if the login popup never opens; each language's prompt is then appended,
            // comma-separated.
            string seen = null;
            try
            {
                using (Player.Servers())
                {
                    if (Player.OpenLoginPopup("SettingsLanguage"))
                    {
                        const string Right = "UI Root/UILogoPanel(Clone)/logoPanel/open/right/";
                        // The order of the items decides the order of the prompts in the result.
                        foreach (string item in new[] { "Item_0", "Item_2" })
                        {
                            // The login popup is closed first to reach the logo panel's language
                            // button, and Btn_register opens it again afterwards.
                            Player.Click("UI Root/UILoginPop/adapter/frame/Btn_back");
                            Player.Click(Right + "Btn_language");
                            Player.Click("UI Root/UILanguagePop/adapter/root/" + item);
                            Player.Click("UI Root/UILanguagePop/adapter/Btn_back");
                            Player.Click(Right + "Btn_register");
                            seen = (seen == null ? "" : seen + ", ") + Player.Text("UI Root/UILoginPop/adapter/frame/input_username/label");
                        }
                        Player.TypeLogin("tester");
                        // Allows up to 3000 frames for the hall, then runs 100 more for its
                        // buttons to settle.
                        Player.RunUntil(() => GameObject.Find(Player.MainView) != null, 3000);
                        Player.RunUntil(() => false, 100);
                        const string Button = Player.MainView + "/adapter/leftbottom/frame/Btn_bottom_1/";
                        // Reports which of the button's icon_lock and Background objects exist;
                        // the expected result has only Background.
                        seen += ", hall" + (GameObject.Find(Button + "icon_lock") != null ? " icon_lock" : "") + (GameObject.Find(Button + "Background") != null ? " Background" : "");
                    }
                }
            }
            finally
            {
                Player.Reached(seen);
            }
        }

        /// <summary>
        /// A choice counts as checked when its check child is found, and GameObject.Find only finds
        /// active objects.
        /// </summary>
        static bool Checked(string path)
        {
            return GameObject.Find(path + "/check") != null;
        }

        static void Run()
        {
            List<string> seen = new List<string>();
            try
            {
                using (Player.Servers())
                {
                    if (Player.LogIn("SettingsTests"))
                    {
                        Player.Click(Player.MainView + "/adapter/top/righttop/frame/Btn_set");
                        Player.Click(Set + "Quality/Btn_High");
                        // The notice read here is the refusal of the high quality.
                        seen.Add(Player.Notice());
                        Player.Click(Set + "Music/music/Btn_music");
                        Player.Click(Set + "Control/Btn_02");
                        // The screen is closed and opened again, so the values read next are the
                        // ones it restores.
                        Player.Click("UI Root/UISetFrame/fixedview(Clone)/lefttop/frame/Btn_back");
                        Player.Click(Player.MainView + "/adapter/top/righttop/frame/Btn_set");
                        // Low counts only when Low is checked and High is not; otherwise "not
                        // low".
                        seen.Add(Checked(Set + "Quality/Btn_Low") && !Checked(Set + "Quality/Btn_High") ? "low" : "not low");
                        seen.Add(Player.Text(Set + "Music/music/Btn_music/Label"));
                        seen.Add(Checked(Set + "Control/Btn_02") && !Checked(Set + "Control/Btn_01") ? "mode 2" : "other mode");
                    }
                }
            }
            finally
            {
                // The parts are joined with "|", in the order they were added.
                Player.Reached(string.Join("|", seen));
            }
        }
    }
}
