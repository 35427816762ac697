/*
 * Plays the whole mail flow in the game against running servers. RunMail logs in, reads the hall's
 * notice label, opens the mail panel, claims one mail, claims all, deletes, then tries claim-all
 * again. It records a short text for each step, and the test compares the joined record with one
 * expected string. Titles, Title and Held read the panel's rows and the bag's amounts, so the
 * record shows what the screen and the bag hold after each click.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace GALSATIX.Tests
{
    public class MailTests
    {
        const string Panel = "UI Root/UIEmailPanel/frame/";
        /// <summary>
        /// Each mail row is this prefix followed by its index, starting at 0.
        /// </summary>
        const string Rows = Panel + "content/left/scroll_view/uiwrap/Btn_item_";

        [Fact]
        public void HallNoticeAndMailsReadTakenAllAtOnceAndDeleted()
        {
            Assert.Equal("Notice_tip_maintenance; 4 mails: Mail_title_race, Mail_title_gift, Mail_title_monthCard, Mail_title_welcome;"
                + " race taken, bag x1; all taken: Mail_title_gift grey, bag x3 x1; 1 left: Mail_title_welcome; Email_tip_noEmailCanReceive",
                Player.Play(RunMail));
        }

        static void RunMail()
        {
            using (Player.Servers())
            {
                List<string> seen = new List<string>();
                if (Player.LogIn("mailer"))
                {
                    // Waits, with 300 as the RunUntil limit, until the notice label has text, then
                    // records it.
                    Player.RunUntil(() => Player.Text(Player.MainView + "/adapter/top/lefttop/frame/leftBG2/panel/label") != null, 300);
                    seen.Add(Player.Text(Player.MainView + "/adapter/top/lefttop/frame/leftBG2/panel/label"));
                    Player.Click(Player.MainView + "/adapter/rightbottom/frame/Btn_email");
                    // The panel counts as open once its reward button exists.
                    Player.RunUntil(() => GameObject.Find(Panel + "content/right/Btn_reward") != null, 300);
                    seen.Add(Titles());
                    Player.Click(Panel + "content/right/Btn_reward");
                    // The reward button is gone after the claim, which gives "race taken", and the
                    // bag count of item 500101 must be 1.
                    seen.Add((GameObject.Find(Panel + "content/right/Btn_reward") == null ? "race taken" : "race not taken") + ", bag x" + Held(500101));
                    Player.Click(Panel + "bottom/Btn_key");
                    // Row 1's title loses its [a0a0a0] colour tag, and its closing [-] becomes "
                    // grey", so a greyed title reads "Mail_title_gift grey".
                    seen.Add("all taken: " + Title(1).Replace("[a0a0a0]", string.Empty).Replace("[-]", " grey") + ", bag x" + Held(500101) + " x" + Held(500102));
                    Player.Click(Panel + "bottom/Btn_Delete");
                    // Reuses Titles, but the text reads like "1 left: ..." instead of "1 mails:
                    // ...".
                    seen.Add(Titles().Replace("mails", "left"));
                    // Nothing is left to take: the screen's own check tells so and sends nothing.
                    Player.Click(Panel + "bottom/Btn_key");
                    // Player.Notice gives the tip that the panel's own check shows.
                    seen.Add(Player.Notice());
                }
                Player.Reached(string.Join("; ", seen.ToArray()));
            }
        }

        // The amount of an attachment's item that the bag holds.
        static int Held(int tableId)
        {
            // Looks in the warehouse bag only; an item that is not there counts as 0.
            GameItem item = ModelManager.GetModel<GameBagManagerModel>().GetItemByTableId(EGameBag_Type.EGameBagType_Warehouse, tableId);
            return item == null ? 0 : item.OwnAmount;
        }

        static string Title(int row)
        {
            return Player.Text(Rows + row + "/left/text_title/label_num");
        }

        static string Titles()
        {
            List<string> titles = new List<string>();
            // Stops at the first missing row, so only the rows numbered without a gap from 0 are
            // read.
            for (int i = 0; GameObject.Find(Rows + i) != null; i++)
            {
                // Strips the colour tags and their closing [-], leaving the plain title key.
                titles.Add(Title(i).Replace("[f5cc70]", string.Empty).Replace("[a0a0a0]", string.Empty).Replace("[-]", string.Empty));
            }
            // For four rows this gives "4 mails: A, B, C, D".
            return titles.Count + " mails: " + string.Join(", ", titles.ToArray());
        }
    }
}
