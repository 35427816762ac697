using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace GALSATIX.Tests
{
    public class SignInTests
    {
        const string Page = "UI Root/UIActivityPanel/adapter/frame/content/right/UIActivityRight_6(Clone)/";

        // From the hall's activity button, the sign-in page: today signed (its reward kept), and a
        // cumulative reward asked for before enough days are signed.
        [Fact]
        public void SignInMarksTodayAndRefusesAnEarlyCumulativeReward()
        {
            Assert.Equal("sign today, marked True 第N天, bag 1, early: Activity_tip_signCountNotEnough", Player.Play(Run));
        }

        // The path of the first active object of that name under the page.
        static string Find(Transform at, string name, string path)
        {
            foreach (Transform child in at)
            {
                string found = !child.gameObject.activeInHierarchy ? null : child.name == name ? path + child.name : Find(child, name, path + child.name + "/");
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        static void Run()
        {
            string reached = "start";
            using (Player.Servers())
            {
                if (Player.LogIn("SignInTests"))
                {
                    Player.Click(Player.MainView + "/adapter/top2/left/grid/Btn_0");
                    Player.RunUntil(() => GameObject.Find(Page + "top/reward/item_0") != null, 600);
                    GameObject page = GameObject.Find(Page.TrimEnd('/'));
                    string sign = Find(page.transform, "sign", Page);
                    if (sign != null)
                    {
                        reached = "sign today";
                        string day = sign.Substring(0, sign.Length - "sign".Length);
                        Player.Click(sign);
                        Player.RunUntil(() => Find(page.transform, "sign", Page) == null, 300);
                        GameItem item = ModelManager.GetModel<GameBagManagerModel>().GetItemByUniqueID(626001);
                        GameObject mark = GameObject.Find(day + "icon_signed");
                        // The tile's day is today's, so its number goes with the date.
                        reached += ", marked " + (mark != null && mark.activeInHierarchy) + " " + Regex.Replace(Player.Text(day + "label_day"), @"\d+", "N") + ", bag " + (item != null ? item.OwnAmount : 0);
                    }
                    // The first cumulative reward needs three signed days.
                    Player.Click(Page + "top/reward/item_0");
                    reached += ", early: " + Player.Notice();
                }
                Player.Reached(reached);
            }
        }
    }
}
