/*
 * Presses the escape key on each screen and checks which layer or panel is left on show. It also
 * checks what is handed to the platform plugin as tasks recorded by the session's activity. The
 * tests cover the home, matching, daily and game layers, stacked panels, the tutorial match and
 * repeated presses, and they count the plugin tasks that each press adds.
 */
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class BackKeyTests
    {
        /// <summary>
        /// The enum is cast to int so it compares with the int type field of the recorded task
        /// tuples.
        /// </summary>
        const int OnBackPressed = (int)PluginTaskType.OnBackPressed;

        static bool Shown(string name) => Session.Find(name) != null;

        [Fact]
        public void BackClosesTheTopPanelElseMovesBackALayer()
        {
            using var g = new Game();
            // With nothing left to close on the home layer, escape becomes an OnBackPressed plugin
            // task with an empty parameter rather than a layer change.
            g.Do("key escape");
            Assert.Contains((OnBackPressed, ""), g.Session.Activity.Tasks);
            g.Do("tap HomeLayer OnSettingBtnClickListener", "key escape", "wait 1");
            Assert.False(Shown("Canvas/SettingLayer"));
            GameRounds.Tutorial(g);
            GameRounds.Home(g);

            // Escape while matching returns home. The 20 s wait then checks that the match does
            // not go on to open a game anyway.
            g.Do("tap HomeLayer OnQuickMatchClickListener", "wait 2", "key escape", "wait 1");
            Assert.True(Shown("Canvas/HomeLayer"));
            Assert.False(Shown("Canvas/MatchLayer"));
            g.Do("wait 20");
            Assert.False(Shown("Canvas/GameLayer"));

            g.Do("tap HomeLayer OnDailyPuzzleClickListener", "wait 1", "key escape", "wait 1");
            Assert.True(Shown("Canvas/HomeLayer"));
            Assert.False(Shown("Canvas/DailyChallengeLayer"));

            // From a daily game, back leads to the calendar rather than home; the next escape
            // closes the calendar.
            g.Do("tap HomeLayer OnDailyPuzzleClickListener", "wait 1", "tap DailyChallengeLayer OnDayBtnClickListener 1",
                "tap DailyChallengeLayer OnEasyBtnClickListener", "wait 1", "key escape", "wait 1");
            Assert.True(Shown("Canvas/DailyChallengeLayer"));
            Assert.False(Shown("Canvas/GameLayer"));
            g.Do("key escape", "wait 1");

            GameRounds.StartAi(g);
            // In an AI game, escape only asks for confirmation. A second escape dismisses that
            // dialog, and the game's title is still shown.
            Assert.Contains(@"twoButtonPanelText ""Are you sure to quit the game?""", g.Do("key escape", "screen"));
            g.Do("key escape", "wait 1");
            Assert.False(Shown("TwoButtonPanel"));
            Assert.True(Shown("GameLayer/battleTitleGo"));
        }

        [Fact]
        public void BackWithTwoPanelsOpenClosesOnlyTheTopOne()
        {
            using var g = new Game();
            // Settings and How To Play are open together; one escape closes only How To Play.
            g.Do("tap HomeLayer OnSettingBtnClickListener", "tap SettingLayer OnHowToPlayBtnClickListener", "key escape", "wait 1");
            Assert.False(Shown("Canvas/HowToPlayLayer"));
            Assert.True(Shown("Canvas/SettingLayer"));
            g.Do("key escape", "wait 1");
            Assert.False(Shown("Canvas/SettingLayer"));

            GameRounds.Tutorial(g);
            GameRounds.Home(g);
            GameRounds.WinAi(g);
            // After the won AI game the rate panel sits on top. Escape dismisses it, counts one in
            // "battleLaterRateNum" and leaves the win panel, which the next escape leaves for
            // home.
            Assert.True(Shown("Canvas/RatePanel"));
            g.Do("key escape", "wait 1");
            Assert.False(Shown("Canvas/RatePanel"));
            Assert.Equal(1, PlayerPrefs.GetInt("battleLaterRateNum"));
            Assert.True(Shown("SettlemenPanel/WinPanel"));
            g.Do("key escape", "wait 2");
            Assert.False(Shown("Canvas/GameLayer"));
            Assert.True(Shown("Canvas/HomeLayer"));
        }

        [Fact]
        public void BackFromTheTutorialMatchStopsTheRobotAndLeavesTheTutorialDue()
        {
            using var g = new Game();
            // Escape during the tutorial's match goes home. After the 10 s wait no game has
            // opened, and the next Quick Match is against the Robot again.
            g.Do("tap HomeLayer OnQuickMatchClickListener", "wait 1", "key escape", "wait 10");
            Assert.True(Shown("Canvas/HomeLayer"));
            Assert.False(Shown("Canvas/MatchLayer"));
            Assert.False(Shown("Canvas/GameLayer"));
            Assert.Contains(@"playerTwoNameText ""Robot""", g.Do("tap HomeLayer OnQuickMatchClickListener", "wait 5", "screen"));
        }

        // Presses are ignored only while a layer change runs; branches that start none take the
        // next press at once. A second tap on Quit counts no second lost game.
        [Fact]
        public void BackAndQuitIgnoreRepeatsOnlyWhileTheirChangeRuns()
        {
            using var g = new Game();
            // A press on the home layer starts no layer change, so the second press is not
            // swallowed and each one yields a task.
            g.Do("key escape", "key escape");
            Assert.Equal(2, g.Session.Activity.Tasks.FindAll(t => t.Type == OnBackPressed).Count);
            GameRounds.Tutorial(g);
            GameRounds.Home(g);

            // Only tasks added after this count are inspected: two presses while matching must add
            // a single "backmain" task.
            int ads = g.Session.Activity.Tasks.Count;
            g.Do("tap HomeLayer OnQuickMatchClickListener", "wait 2", "key escape", "key escape", "wait 2");
            Assert.Single(g.Session.Activity.Tasks.GetRange(ads, g.Session.Activity.Tasks.Count - ads), t => t.Param == "backmain");

            GameRounds.StartAi(g);
            // The first escape opens the quit dialog and the second closes it, so the third escape
            // must show the dialog again.
            g.Do("key escape", "key escape", "wait 1");
            Assert.Contains("Are you sure to quit the game?", g.Do("key escape", "screen"));
            g.Do("tap PopUpPanel OnRejectButtonClickListener", "tap PopUpPanel OnRejectButtonClickListener", "wait 2");
            Assert.True(Shown("Canvas/HomeLayer"));
            // The second tap on Reject must not add another game to totalNumber.
            Assert.Equal(2, GameInfo._instance.gamePlayer.totalNumber);
        }
    }
}
