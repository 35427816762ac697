/*
 * Checks the game's table loaders and utility classes on hand-made input. Small subclasses of the
 * table loaders expose LoadSingleData, which turns a row id and its cells into a typed row. The
 * tests then check how reward lists, empty cells, decimals under a comma locale and advert time
 * windows come out. Further tests cover server time and day numbers, the word filter, saved scene
 * colours, settings encoding and the number count-down. Tests that change the thread culture put
 * it back in finally.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using UnityEngine;
using Xunit;

namespace GALSATIX.Tests
{
    public class UtilsTests
    {
        /// <summary>
        /// Each loader subclass wraps the id and cells into the key-value pair that LoadSingleData
        /// takes, and casts the result to the table's row type.
        /// </summary>
        class MailLoader : Mail_TableLoader
        {
            public Table_MailData Load(int id, params object[] columns)
            {
                return (Table_MailData)LoadSingleData(new KeyValuePair<int, List<object>>(id, new List<object>(columns)));
            }
        }

        class NoticeLoader : Notice_TableLoader
        {
            public Table_NoticeData Load(int id, params object[] columns)
            {
                return (Table_NoticeData)LoadSingleData(new KeyValuePair<int, List<object>>(id, new List<object>(columns)));
            }
        }

        class AdvertLoader : Advertisement_TableLoader
        {
            public Table_Advertisement Load(int id, params object[] columns)
            {
                return (Table_Advertisement)LoadSingleData(new KeyValuePair<int, List<object>>(id, new List<object>(columns)));
            }
        }

        class StrengthenLoader : ItemStrengthen_TableLoader
        {
            public Table_ItemStrengthen Load(int id, params object[] columns)
            {
                return (Table_ItemStrengthen)LoadSingleData(new KeyValuePair<int, List<object>>(id, new List<object>(columns)));
            }
        }

        [Fact]
        public void MailRewardColumnsExpandIntoTypeAndAmountPairs()
        {
            // Column 4 holds money "type-amount", column 5 items "id-count"; a repeated type keeps
            // its first amount.
            Table_MailData mail = new MailLoader().Load(7, "7", "debug", "title", "content", "0-100|1-20|0-5", "1000019-2");

            Assert.Equal(2, mail._moneyList.Count);
            // Type 0 reads as Diamond and type 1 as GoldCoin.
            Assert.Equal(EEconomic_Type.EconomicType_Diamond, mail._moneyList[0]._eType);
            Assert.Equal(100, mail._moneyList[0]._iNum);
            Assert.Equal(EEconomic_Type.EconomicType_GoldCoin, mail._moneyList[1]._eType);
            Assert.Equal(20, mail._moneyList[1]._iNum);
            Assert.Single(mail._itemList);
            // The item cell 1000019-2 splits into item id 1000019 and count 2.
            Assert.Equal(1000019, mail._itemList[0]._iItemId);
            Assert.Equal(2, mail._itemList[0]._iItemNum);
        }

        [Fact]
        public void AnEmptyCellReadsAsZeroInsteadOfThrowing()
        {
            // The eighth cell is empty, yet it still gives a one-element list holding 0.
            Table_NoticeData notice = new NoticeLoader().Load(3, "3", "1", "2", "0", "100", "1", "60", "", "text");

            Assert.Equal(new List<int> { 0 }, notice._effectiveServer);
        }

        [Fact]
        public void StrengthenGainsReadTheTablesDecimalPointOnACommaLocale()
        {
            // The culture belongs to the thread, so it is put back in finally.
            CultureInfo before = Thread.CurrentThread.CurrentCulture;
            // Germany writes one half as 0,5; the table writes 0.5.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                // The cell 2|0.5 carries the gain that must come back as 0.5 for ACC, even though
                // the thread's decimal separator is a comma.
                Table_ItemStrengthen row = new StrengthenLoader().Load(221011, "221011", "1", "1", "100", "1", "200", "100", "602151-1|602152-3", "2|0.5", "5|5", "0", "", "");

                Assert.Equal(0.5f, row._dicAddValue[ECarAttributeType.EAttribute_ACC]);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = before;
            }
        }

        [Fact]
        public void AdvertCellsAreConvertedToTheirFieldTypes()
        {
            // Columns follow EAdvertisement; the time check type is given by name and the window
            // is 8:00 to 20:00 in seconds from midnight.
            Table_Advertisement advert = new AdvertLoader().Load(5, "5", "1", "30", "2", "ad/one", "secondFromDayZero", "28800-72000");

            Assert.Equal(5, advert.tableId);
            Assert.Equal(30, advert.maxLevel);
            Assert.Equal(TimeCheckType.secondFromDayZero, advert.timeCheckType);
            // 10:00 falls inside the window and 21:00 after its end.
            Assert.True(advert.timeData.CheckTime(new DateTime(2018, 3, 1, 10, 0, 0)));
            Assert.False(advert.timeData.CheckTime(new DateTime(2018, 3, 1, 21, 0, 0)));
        }

        [Fact]
        public void ServerTimeGivesLocalDayNumbersAcrossMonthEnds()
        {
            DateTime local = new DateTime(2018, 2, 28, 23, 59, 0, DateTimeKind.Local);
            // Seconds since 1970 in UTC for the local time one minute before midnight on the last
            // day of February.
            uint unix = (uint)(local.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
            NetTime.InitTime(unix);

            // Day numbers read as year*10000 + month*100 + day, so the next day crosses into
            // March.
            Assert.Equal(20180228, NetTime.GetNowDate());
            Assert.Equal(20180301, NetTime.GetNextDate(NetTime.GetNowDate(), 1));
            Assert.Equal(3, NetTime.GetMonth(NetTime.GetNextDate(NetTime.GetNowDate(), 1)));
            Assert.True(NetTime.CheckTheDayIsTheLastDayOfMonth(NetTime.GetDay()));
            // 23 hours and 59 minutes make 86340 seconds; the range allows the clock to move on
            // during the test.
            Assert.InRange(NetTime.GetCurDayseconds(), 86340, 86399);
            // Hour 0 of the current day is midnight, 86340 seconds before the start time.
            Assert.Equal(unix - 86340, NetTime.GetCurrentDateSpecificHour(0));
            Assert.Equal("2018-02-28 23:59:00", NetTime.ToConvertTimeYMDHMS(unix.ToString()));
        }

        [Fact]
        public void WordFilterFindsAndMasksTheWordsOfTheBundle()
        {
            // One bundle text whose words are split by CRLF and by LF, so both line ends have to
            // be read.
            WordFilter.InitCreateAB(new UnityEngine.Object[] { new TextAsset("bad\r\nworse\n") });

            Assert.Equal(string.Empty, WordFilter.InitLocal());
            // Matching ignores case, so BAD is found.
            Assert.True(WordFilter.IsSensitive("a BAD name"));
            Assert.False(WordFilter.IsSensitive("a good name"));
            // Each letter of a found word becomes one asterisk.
            Assert.Equal("so *****!", WordFilter.doFilter("so worse!"));
        }

        [Fact]
        public void SceneColoursComeBackFromTheirSavedText()
        {
            RenderSettings.fogColor = new Color(0.1f, 0.25f, 0.3333333f, 0.5f);
            string saved = SceneRenderSetting.SerializeSceneRenderSettingToString();
            // Black in between ensures the colour comes back from the text and not from the
            // earlier setting.
            RenderSettings.fogColor = Color.black;

            SceneRenderSetting.DeserializeSceneRenderSetting(saved);

            Assert.Equal(new Color(0.1f, 0.25f, 0.3333333f, 0.5f), RenderSettings.fogColor);
        }

        [Fact]
        public void SavedSetParamsReadBackAsWritten()
        {
            // SetParam stores its settings with GlobalUI.EncodeDic and loads them with Utils.ToDicSF.
            Dictionary<string, float> saved = new Dictionary<string, float> { { "Sensitivity", 0.75f }, { "Offset", -1.5f } };

            // The negative value checks that the sign survives encoding.
            Dictionary<string, float> loaded = Utils.ToDicSF(GlobalUI.EncodeDic(saved));

            Assert.Equal(saved, loaded);
        }

        [Fact]
        public void ACountDownByFiveStepsOneAtATimeAndEndsAtItsEndValue()
        {
            // A tenth of the gap truncates to 0, so the step is one towards the end value.
            List<int> shown = new List<int>();
            // Counting goes from 10 down to 5, and the start value itself is not reported.
            IEnumerator count = UIAnimUtils.NumberAddAnim(10, 5, (value, done) => shown.Add(value));
            // At most 100 steps, so an enumerator that never ends cannot hang the test.
            for (int i = 0; i < 100 && count.MoveNext(); i++)
            {
            }

            Assert.Equal(new List<int> { 9, 8, 7, 6, 5 }, shown);
        }
    }
}
