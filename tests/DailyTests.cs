/*
 * Opens the daily calendar for the current month and clears today's puzzle at each difficulty. It
 * checks locks, medals, exp and the saved "dailyPassInfo" string. That string holds
 * comma-separated records of year_month_day followed by one 0/1 flag each for Easy, Medium and
 * Hard. A first clear of a difficulty sets its flag and gives exp; a replay gives none.
 */
using System;
using System.Globalization;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class DailyTests
    {
        static readonly DateTime Now = DateTime.Now;
        /// <summary>
        /// Month and day are not zero-padded, so the 5th is "5", to match the saved record format.
        /// </summary>
        static readonly string Today = Now.Year + "_" + Now.Month + "_" + Now.Day;

        static Game OpenCalendar()
        {
            var g = new Game();
            MatchSteps.PastTutorial(g);
            g.Do("tap HomeLayer OnDailyPuzzleClickListener", "wait 1");
            return g;
        }

        /// <summary>
        /// Plays today's puzzle of that difficulty to its end: every answer swiped.
        /// </summary>
        static string Clear(Game g, string difficulty)
        {
            // Taps today's day and the named difficulty, swipes every board word and waits 2.2 s
            // for the daily settlement, whose screen is returned.
            g.Do("tap DailyChallengeLayer OnDayBtnClickListener " + Now.Day, "tap DailyChallengeLayer On" + difficulty + "BtnClickListener");
            MatchSteps.UntilTouchable(g);
            foreach (string w in GameInfo._instance.answerShowStrArr) g.Do("swipe " + w);
            g.Do("wait 2.2");
            return g.Screen();
        }

        [Fact]
        public void DailyPuzzleFirstClearGivesExpAndAMedalAndAReplayGivesNone()
        {
            using Game g = OpenCalendar();
            string s = g.Screen();
            // The grid ends at the month's last day. Today is unlocked, and tomorrow, when it is
            // in this month, is locked.
            int days = DateTime.DaysInMonth(Now.Year, Now.Month);
            Assert.Contains(@"monthTitleText """ + Now.ToString("MMMM yyyy", CultureInfo.InvariantCulture) + @"""", s);
            Assert.Contains("Day" + days + "/DayText \"" + days + "\"", s);
            Assert.DoesNotContain("Day" + (days + 1) + "/", s);
            Assert.DoesNotContain("Day" + Now.Day + "/Lock", s);
            if (Now.Day < days) Assert.Contains("Day" + (Now.Day + 1) + "/Lock", s);
            Assert.DoesNotContain("Medal", s);

            if (Now.Day < days)
            {
                // Tapping a locked day opens no difficulty panel.
                g.Do("tap DailyChallengeLayer OnDayBtnClickListener " + (Now.Day + 1));
                Assert.DoesNotContain("difficultyPanelGo", g.Screen());
            }
            g.Do("tap DailyChallengeLayer OnDayBtnClickListener " + Now.Day);
            Assert.Contains(@"selectedDateText """ + Now.ToString("MMMM d", CultureInfo.InvariantCulture) + @"""", g.Screen());

            s = Clear(g, "Easy");
            Assert.Contains(@"DailyPanel/dailyExpText ""EXP + 12""", s);
            Assert.DoesNotContain("battleTitleGo", s);
            // Clearing Easy sets only the first of the three flags.
            Assert.Equal(Today + "_1_0_0", PlayerPrefs.GetString("dailyPassInfo"));
            g.Do("tap SettlemenPanel OnNextButtonClickListener", "wait 1");
            s = g.Screen();
            Assert.Contains("Canvas/DailyChallengeLayer", s);
            Assert.DoesNotContain("EasyMedal", s);
            // The medal is missing right after Next and is stamped 0.6 s later, with its sound.
            g.Do("wait 0.6");
            s = g.Screen();
            Assert.DoesNotContain("Canvas/GameLayer", s);
            Assert.Contains("Day" + Now.Day + "/EasyMedal", s);
            Assert.Contains("difficultyPanelGo/easyMedalGo", s);
            Assert.Contains("stampMedalClip", s);

            Assert.Contains(@"dailyExpText ""EXP + 24""", Clear(g, "Medium"));
            g.Do("tap SettlemenPanel OnNextButtonClickListener", "wait 2");
            Assert.Contains(@"dailyExpText ""EXP + 30""", Clear(g, "Hard"));
            Assert.Equal(Today + "_1_1_1", PlayerPrefs.GetString("dailyPassInfo"));
            g.Do("tap SettlemenPanel OnNextButtonClickListener", "wait 2");
            // A replay of Easy gives 0 exp and leaves the record as it was. Saved exp is 12 + 24 +
            // 30 = 66.
            s = Clear(g, "Easy");
            Assert.Contains(@"dailyExpText ""EXP + 0""", s);
            Assert.Equal(Today + "_1_1_1", PlayerPrefs.GetString("dailyPassInfo"));
            Assert.Contains(@"""exp"":66,", PlayerPrefs.GetString("infos"));
            g.Do("tap SettlemenPanel OnNextButtonClickListener", "wait 2");
            s = g.Screen();
            Assert.DoesNotContain("difficultyPanelGo", s);
            // With all three cleared, the day shows the Hard medal and Next opens no difficulty
            // panel.
            Assert.Contains("Day" + Now.Day + "/HardMedal", s);
        }

        [Fact]
        public void DailyClearReplacesThatDaysRecordInPlaceAndAppendsANewDay()
        {
            // This record differs from today's only in its year, so matching a record to a day
            // must compare the year too.
            string other = (Now.Year - 1) + "_" + Now.Month + "_" + Now.Day + "_1_1_1";
            using Game g = new Game();
            // The list is written before PastTutorial's restart, so the game starts with it.
            // Today's record has only Hard set, which gives the Hard medal.
            PlayerPrefs.SetString("dailyPassInfo", "2020_1_5_1_0_0," + Today + "_0_0_1," + other);
            MatchSteps.PastTutorial(g);
            g.Do("tap HomeLayer OnDailyPuzzleClickListener", "wait 1");
            string s = g.Screen();
            Assert.Contains("Day" + Now.Day + "/HardMedal", s);
            Assert.DoesNotContain("EasyMedal", s);

            Assert.Contains(@"dailyExpText ""EXP + 12""", Clear(g, "Easy"));
            // Today's record is changed where it stands, with Easy set and Hard kept; the records
            // around it are untouched.
            Assert.Equal("2020_1_5_1_0_0," + Today + "_1_0_1," + other, PlayerPrefs.GetString("dailyPassInfo"));

            PlayerPrefs.SetString("dailyPassInfo", other);
            g.Do("tap SettlemenPanel OnNextButtonClickListener", "wait 2");
            Assert.Contains(@"dailyExpText ""EXP + 24""", Clear(g, "Medium"));
            // The record list was replaced in the middle of the session. The Medium clear appends
            // a new today record holding only Medium, without the Easy cleared earlier, so it was
            // built from the string stored at the time.
            Assert.Equal(other + "," + Today + "_0_1_0", PlayerPrefs.GetString("dailyPassInfo"));
        }
    }
}
