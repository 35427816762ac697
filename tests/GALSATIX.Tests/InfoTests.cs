using System;
using System.Collections.Generic;
using GALSATIX.Host;
using UnityEngine;
using Xunit;

namespace GALSATIX.Tests
{
    public class InfoTests
    {
        const string Info = "UI Root/UIPlayerInfoPanel/adapter/frame/";
        const string Input = "UI Root/UIPopPlayerInput/adapter/frame/";

        // From the hall: the player info, a name refused for its symbol then changed, an
        // achievement's reward taken, and the ranks.
        [Fact]
        public void PlayerInfoRenamesTakesARewardAndTheRanksList()
        {
            Assert.Equal("ranks: [f5cc70]Speedy[-] [2bfe44]使用中[-] Ace Blaze", Player.Play(Run));
        }

        static void Click(string path)
        {
            GameHost.Execute("click " + path, n => { });
            Player.RunUntil(() => false, 30);
        }

        // The path of the first active object of that name under root.
        static string Under(string root, string name)
        {
            Queue<Transform> open = new Queue<Transform>(new[] { GameObject.Find(root).transform });
            while (open.Count > 0)
            {
                Transform at = open.Dequeue();
                if (at.name == name && at.gameObject.activeInHierarchy)
                {
                    string path = at.name;
                    for (Transform up = at.parent; up != null; up = up.parent)
                    {
                        path = up.name + "/" + path;
                    }
                    return path;
                }
                foreach (Transform child in at)
                {
                    open.Enqueue(child);
                }
            }
            return null;
        }

        static void Run()
        {
            string reached = "nothing";
            List<string> seen = new List<string>();
            try
            {
                using (Player.Servers())
                {
                    if (Player.LogIn("tester"))
                    {
                        reached = "hall";
                        Click(Under(Player.MainView, "Btn_player"));
                        Click(Info + "right/info_0/self/Btn_changname");
                        GameHost.Execute("input " + Input + "middle/nameGo/Input/input_Name Speedy!", n => { });
                        Click(Input + "down/Btn_OK");
                        if (GameObject.Find(Input + "down/Btn_OK") != null)
                        {
                            reached = "name refused";
                            GameHost.Execute("input " + Input + "middle/nameGo/Input/input_Name Speedy", n => { });
                            Click(Input + "down/Btn_OK");
                            seen.Add(Player.Text(Info + "right/info_0/playerInfo/label_name"));
                        }
                        Click(Info + "left/frame/Tab/Tab_2");
                        Click(Under("UI Root/UIPlayerInfoPanel", "item_0"));
                        Click(Info + "right/info_2/right/Btn_confirm");
                        seen.Add(Player.Text(Info + "right/info_2/right/item/label_state"));
                        Click(Info + "Btn_back");
                        Click(Under(Player.MainView, "Btn_bottom_3"));
                        if (GameObject.Find("UI Root/UIRankPanel") != null)
                        {
                            reached = "ranks";
                            foreach (string name in new[] { "item_0", "item_1" })
                            {
                                seen.Add(GameObject.Find("UI Root/UIRankPanel/adapter/center/frame/scroll_view/wrapcontent/" + name + "/item/left/label_playerName").GetComponent<UIScrollText>().text);
                            }
                            reached = "ranks: " + string.Join(" ", seen);
                        }
                    }
                }
            }
            finally
            {
                Player.Reached(reached);
            }
        }
    }
}
