/*
 * Plays a fresh game through the tutorial, AI wins and daily rounds, and checks when the rate
 * panel shows, how its Later, Never and Rate answers are kept in PlayerPrefs, and how the online
 * "rate" value changes the counts. Each test builds its own Game with a PlayerPrefs file of its
 * own and plays rounds through the GameRounds helpers. After each round the panel is looked up by
 * path. The asserted counts rely on the rounds being played in exactly the order shown.
 */
using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class RatePromptTests
    {
        /// <summary>
        /// Cast to int so it can be compared inside the (type, param) tuples that
        /// Session.Activity.Tasks holds.
        /// </summary>
        const int RateUs = (int)PluginTaskType.RateUs;

        /// <summary>
        /// The argument is unused: the panel is looked up by path in the session's scene, and a
        /// null from Find means no active rate panel.
        /// </summary>
        static bool Shown(Game g) => Session.Find("Canvas/RatePanel") != null;

        [Fact]
        public void PromptShowsOnTheSecondWinAndSecondDailyPlayAndRateOpensTheStoreForGood()
        {
            using var g = new Game();
            GameRounds.Tutorial(g);
            // With the default counts the scripted tutorial win brings no prompt, but the first AI
            // win after it does.
            Assert.False(Shown(g));
            GameRounds.Home(g);
            GameRounds.WinAi(g);
            Assert.True(Shown(g));
            g.Do("tap RatePanel OnLaterButtonClickListener", "wait 1");
            Assert.False(Shown(g));
            // Later after a win raises the battle-side counter to 1, while daily Laters are kept
            // under their own key.
            Assert.Equal(1, PlayerPrefs.GetInt("battleLaterRateNum"));

            GameRounds.Home(g);
            GameRounds.Daily(g);
            // The first daily play brings no prompt and the second does, matching the first point,
            // 2, in the next test.
            Assert.False(Shown(g));
            GameRounds.Home(g);
            GameRounds.Daily(g);
            Assert.True(Shown(g));
            g.Do("tap RatePanel OnRateButtonClickListener", "wait 1");
            Assert.False(Shown(g));
            // Rate adds a RateUs task carrying the store page to the host's activity.
            Assert.Contains((RateUs, "https://play.google.com/store/apps/details?id=com.example.puzzleapp"), g.Session.Activity.Tasks);

            GameRounds.Home(g);
            GameRounds.Daily(g);
            GameRounds.Home(g);
            GameRounds.Daily(g);
            // Four daily plays are counted and none prompts, so once Rate was chosen the panel
            // stays off.
            Assert.Equal(4, PlayerPrefs.GetInt("dailyPlayNum"));
            Assert.False(Shown(g));
        }

        [Fact]
        public void LaterMovesThePromptToTheNextCountsAndStopsAfterTheLast()
        {
            using var g = new Game();
            GameRounds.Tutorial(g);
            GameRounds.Home(g);
            var seen = new List<int>();
            // Later three ways: the button (tapped twice: counts once), the close button, the back key.
            string[][] later = { new[] { "tap RatePanel OnLaterButtonClickListener", "tap RatePanel OnLaterButtonClickListener" },
                new[] { "tap RatePanel OnCloseButtonClickListener" }, new[] { "key escape" } };
            // Twenty daily plays pass every prompt point, and the plays at which the panel shows
            // are collected in seen.
            for (int play = 1; play <= 20; play++)
            {
                GameRounds.Daily(g);
                if (Shown(g))
                {
                    seen.Add(play);
                    // seen.Count - 1 picks this showing's dismissal: the first uses the double
                    // tap, the second the close button and the third the back key, and the wait
                    // lets the panel close.
                    g.Do(later[seen.Count - 1].Append("wait 1").ToArray());
                    Assert.False(Shown(g));
                    // The counter equals the number of showings so far, so the double tap's second
                    // tap added nothing.
                    Assert.Equal(seen.Count, PlayerPrefs.GetInt("dailyLaterRateNum"));
                }
                GameRounds.Home(g);
            }
            // The prompt came at plays 2, 5 and 10, and after the third Later none of the
            // remaining plays up to 20 showed it.
            Assert.Equal(new[] { 2, 5, 10 }, seen);
            // A daily finish asks for the interstitial unless the prompt opened.
            Assert.Equal(17, g.Session.Activity.Tasks.Count(t => t.Param == "dailyover"));
            // Daily Laters leave the battle counter untouched.
            Assert.Equal(0, PlayerPrefs.GetInt("battleLaterRateNum"));
        }

        [Fact]
        public void NeverStopsThePromptAcrossARestartAndTheRateSettingsAreNoLongerRead()
        {
            using var g = new Game();
            GameRounds.Tutorial(g);
            GameRounds.Home(g);
            GameRounds.WinAi(g);
            g.Do("tap RatePanel OnNeverBtnClickListener", "wait 1");
            Assert.False(Shown(g));
            Assert.Equal(1, PlayerPrefs.GetInt("neverRateState"));

            // After a restart on the same prefs file, the start does not even ask for the online
            // "rate" value.
            g.Restart();
            Assert.DoesNotContain(((int)PluginTaskType.GetOnlineConfigParam, "rate"), g.Session.Activity.Tasks);
            GameRounds.Daily(g);
            GameRounds.Home(g);
            GameRounds.Daily(g);
            // Two daily plays would prompt with the default counts, but Never keeps the panel off.
            Assert.False(Shown(g));
        }

        [Fact]
        public void RemoteRateSettingsGiveTheCounts()
        {
            using var g = new Game();
            // Set before a restart so the next start reads it: with win=1 the tutorial win itself
            // prompts, and daily=3 moves the daily prompt to the third play.
            g.Settings.OnlineConfig["rate"] = "win=1}daily=3}later=2";
            g.Restart();
            GameRounds.Tutorial(g);
            Assert.True(Shown(g));
            g.Do("tap RatePanel OnLaterButtonClickListener", "wait 1");
            GameRounds.Home(g);
            GameRounds.WinAi(g);
            Assert.True(Shown(g));
            g.Do("tap RatePanel OnLaterButtonClickListener", "wait 1");
            GameRounds.Home(g);
            for (int play = 1; play <= 3; play++)
            {
                GameRounds.Daily(g);
                // Only the third daily play shows the panel.
                Assert.Equal(play == 3, Shown(g));
                GameRounds.Home(g);
            }
        }
    }
}
