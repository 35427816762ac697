using System.Collections.Generic;
using GALSATIX.Host;
using UnityEngine;
using Xunit;

namespace GALSATIX.Tests
{
    public class GuideTests
    {
        const string Guide = "UI Root/UIGuidePanel/";
        const string Talk = Guide + "frame/text/";
        const string Input = "UI Root/UIPopPlayerInput/adapter/frame/";

        // A new player's first login: the guide's talk, a first name refused for its symbol then
        // given, then the guide's copies of the chapters, the first level and its start, the guide
        // number saved on the way.
        [Fact]
        public void NewPlayerIsGuidedFromTheTalkAndTheNameToTheFirstLevelsStart()
        {
            Assert.Equal("Guide_talk_5001 portrait 800|Guide_talk_5002|PlayerInput_tip_haveSpecificSymbol|Btn_mode_1(Clone) 5004|item_01(Clone)|Btn_open(Clone)", Player.Play(Run));
        }

        // The name of the copy that the guide points at.
        static string Pointed()
        {
            GameObject parent = GameObject.Find(Guide + "frame/operate/parent");
            return parent != null && parent.transform.childCount > 0 ? parent.transform.GetChild(0).name : null;
        }

        static string Next(string pointed)
        {
            Player.Click(Guide + "frame/operate/parent/" + pointed);
            Player.RunUntil(() => Pointed() != null && Pointed() != pointed, 300);
            return Pointed();
        }

        static void Run()
        {
            List<string> seen = new List<string>();
            try
            {
                using (Player.Servers())
                {
                    if (Player.LogIn("rookie"))
                    {
                        string left = Talk + "icon_BG_1/left/icon_bg/label_content", right = Talk + "icon_BG_2/right/icon_bg/label_content";
                        Player.RunUntil(() => Player.Text(left) == "Guide_talk_5001", 600);
                        // The coach's portrait is shown beside the talk (T_Constant 271 on), the text at its layout's width.
                        seen.Add(Player.Text(left) + (GameObject.Find(Talk + "icon_BG_1/left/icon_left") != null ? " portrait " : " none ") + GameObject.Find(left).GetComponent<UILabel>().width);
                        Player.Click(Guide + "Btn_Empty");
                        Player.RunUntil(() => Player.Text(right) == "Guide_talk_5002", 300);
                        seen.Add(Player.Text(right));
                        Player.Click(Guide + "Btn_Empty");
                        Player.RunUntil(() => GameObject.Find(Input + "down/Btn_OK") != null, 300);
                        GameHost.Execute("input " + Input + "middle/nameGo/Input/input_Name Rookie!", n => { });
                        Player.Click(Input + "down/Btn_OK");
                        seen.Add(Player.Notice());
                        GameHost.Execute("input " + Input + "middle/nameGo/Input/input_Name Rookie", n => { });
                        Player.Click(Input + "down/Btn_OK");
                        Player.RunUntil(() => Pointed() != null, 300);
                        seen.Add(Pointed() + " " + GuideStatic.GetGuideNo());
                        seen.Add(Next(Pointed()));
                        seen.Add(Next(Pointed()));
                    }
                }
            }
            finally
            {
                Player.Reached(string.Join("|", seen));
            }
        }
    }
}
