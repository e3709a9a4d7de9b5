/*
 * Drives the game through Quick Matches that fall back to the AI opponent and asserts on the
 * game's text dump of the screen. The shared steps restart the game past the tutorial, start a
 * match, and advance game time in 0.1 s steps until a condition holds or a time bound fails the
 * test. They also pull quoted texts and per-owner row counts out of the dump. The tests time the
 * AI's entry and its claims, read the settlement panels and saved totals, and sweep the
 * exp-to-level rule over ranges of exp.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Steps the match, board and daily tests share.
    /// </summary>
    static class MatchSteps
    {
        /// <summary>
        /// The player has played the tutorial (as its settlement records it) and started again.
        /// </summary>
        public static void PastTutorial(Game g)
        {
            // The preference is written before Restart so that the restarted game already finds it
            // in place.
            PlayerPrefs.SetInt("playTime", 1);
            g.Restart();
        }

        /// <summary>
        /// Quick Match with nobody else on the server, until the AI's board takes swipes.
        /// </summary>
        public static void StartAiGame(Game g)
        {
            g.Do("tap HomeLayer OnQuickMatchClickListener");
            UntilTouchable(g);
        }

        /// <summary>
        /// The null check comes first so the flag is never read before the game layer exists; the
        /// wait is bounded by WaitFor's default of 100 s of game time.
        /// </summary>
        public static void UntilTouchable(Game g)
        {
            WaitFor(g, () => GameLayerController._instance != null && GameLayerController._instance.isBlocksCanTouch);
        }

        /// <summary>
        /// Game time until the condition holds, for what waits on no server answer.
        /// </summary>
        public static void WaitFor(Game g, System.Func<bool> condition, float seconds = 100)
        {
            // The condition is checked before each wait, so a condition that already holds costs
            // no game time. t counts game seconds waited, and the assertion fails once it reaches
            // the bound: with the default of 100, about a thousand 0.1 s waits are allowed.
            for (float t = 0; !condition(); t += 0.1f)
            {
                Assert.True(t < seconds, "not within " + seconds + " s");
                g.Do("wait 0.1");
            }
        }

        /// <summary>
        /// Each answer row is counted once, by its first block "AnswerBlock{row}_0", which the dump
        /// tags with its owner, as in "AnswerBlock3_0 [opponent]". who goes into the pattern
        /// unescaped, so it must hold no regex metacharacters.
        /// </summary>
        public static int Rows(string screen, string who)
        {
            return Regex.Matches(screen, @"AnswerBlock\d+_0 \[" + who + @"\]").Count;
        }

        public static string Text(string screen, string path)
        {
            // When the path is absent the match fails and Groups[1].Value is the empty string, so
            // an element that is missing and one with empty text both give "".
            return Regex.Match(screen, Regex.Escape(path) + @" ""([^""]*)""").Groups[1].Value;
        }
    }

    public class AiMatchTests
    {
        [Fact]
        public void QuickMatchAgainstTheAiEndsWhenEveryWordIsClaimed()
        {
            using var g = new Game();
            MatchSteps.PastTutorial(g);
            // The AI's waits and emoji are drawn at random; this seed gives an emoji.
            Random.InitState(3);
            g.Do("tap HomeLayer OnQuickMatchClickListener");
            float t = 1 / 6f;
            string s;
            // Polls until the opponent's name text fills in or the MatchLayer leaves the screen; t
            // accumulates the game time the name took to appear.
            while ((s = g.Screen()).Contains("MatchLayer") && MatchSteps.Text(s, "playerTwoGo/playerTwoNameText") == "")
            {
                g.Do("wait 0.1");
                t += 0.1f;
            }
            // The bounds are inclusive, so the AI must have been shown between 11 and 16 game
            // seconds.
            Assert.InRange(t, 11, 16);
            string name = MatchSteps.Text(s, "playerTwoGo/playerTwoNameText");
            // The flag sprite is named by a two-letter lowercase code, and the AI's level must
            // read 1 or 2.
            Assert.Matches(@"playerTwoGo/nationalFlagGo/playerTwoNationFlagImage \[NationalFlag/[a-z]{2}\]", s);
            Assert.Matches(@"playerTwoGo/playerTwoLevelText ""[12]""", s);
            Assert.Contains("playerTwoGo/playerTwoLevelProgessBarImage fill=", s);

            g.Do("wait 3");
            s = g.Screen();
            // Three seconds later the board is up with all five rows still hidden, and the matched
            // name has carried over into the battle title.
            Assert.Equal(5, MatchSteps.Rows(s, "hidden"));
            Assert.Equal(name, MatchSteps.Text(s, "battleTitleGo/playerTwoNameText"));
            var claimedAt = new List<float>();
            bool emoji = false;
            // Samples every 0.5 s, for at most 100 s. A step whose count of opponent rows has
            // grown records its time once, so the next assertion fails if two claims land in the
            // same step.
            for (t = 0; !s.Contains("LosePanel"); t += 0.5f)
            {
                Assert.True(t < 100, "no settlement");
                g.Do("wait 0.5");
                s = g.Screen();
                // The |= keeps an emoji seen at any step, even if it is gone by the end.
                emoji |= Regex.IsMatch(s, @"opponentEmojiDialogGo/opponentEmojiImage \[(smile|glasses|cry|angry)\]");
                if (MatchSteps.Rows(s, "opponent") > claimedAt.Count) claimedAt.Add(t);
                Assert.Equal(claimedAt.Count, MatchSteps.Rows(s, "opponent"));
                // The LosePanel may only be on screen once no row is still hidden.
                Assert.True(!s.Contains("LosePanel") || MatchSteps.Rows(s, "hidden") == 0);
            }
            Assert.True(emoji);
            Assert.Equal(5, claimedAt.Count);
            // At level 1 the AI takes a word every 13 to 17 s.
            for (int i = 1; i < 5; i++) Assert.InRange(claimedAt[i] - claimedAt[i - 1], 12.5f, 17.5f);
            // The player never swiped, so the AI holds all five words.
            Assert.Contains(@"LosePanel/loseScoreText ""0 : 5""", s);
        }

        [Fact]
        public void SettlementShowsBothPlayersAndSavesTheResult()
        {
            using var g = new Game();
            MatchSteps.PastTutorial(g);
            MatchSteps.StartAiGame(g);
            string ai = MatchSteps.Text(g.Screen(), "battleTitleGo/playerTwoNameText");
            // Swiping every word on the board wins 5 : 0; the 1.2 s wait lets the settlement
            // appear.
            foreach (string w in GameInfo._instance.answerShowStrArr) g.Do("swipe " + w);
            g.Do("wait 1.2");
            string s = g.Screen();
            Assert.Contains(@"WinPanel/winPlayerOneNameText ""Guest_1""", s);
            Assert.Contains(@"WinPanel/winPlayerTwoNameText """ + ai + @"""", s);
            Assert.Contains(@"WinPanel/winScoreText ""5 : 0""", s);
            Assert.Contains(@"WinPanel/winExpText ""EXP + 18""", s);
            Assert.Contains(@"WinPanel/winPlayerOneLevelText ""1""", s);
            // The settlement opens with the level 1 bar empty and only fills it during the
            // following wait.
            Assert.Contains("WinPanel/winPlayerOneLevelProgessBarImage fill=0.00", s);
            g.Do("wait 5");
            s = g.Screen();
            // 18 exp passes level 1's 15: the bar fills, then the new level shows.
            Assert.Contains(@"WinPanel/winPlayerOneLevelText ""2""", s);
            Assert.Contains("WinPanel/playerOneParticle", s);
            Assert.Contains("levelUpClip", s);
            Assert.Matches(@"""winCount"":1,""totalNumber"":1", PlayerPrefs.GetString("infos"));

            // New Opponent returns to matching rather than to the board, and the second game is
            // lost 2 : 3 after only two swipes.
            g.Do("tap SettlemenPanel OnNewOpponentButtonClickListener", "wait 2");
            s = g.Screen();
            Assert.Contains("Canvas/MatchLayer", s);
            Assert.DoesNotContain("Canvas/GameLayer", s);
            MatchSteps.UntilTouchable(g);
            foreach (string w in GameInfo._instance.answerShowStrArr.Take(2)) g.Do("swipe " + w);
            // Session.Find is checked here instead of the screen dump; the extra 0.2 s lets the
            // panel's texts fill in.
            MatchSteps.WaitFor(g, () => Host.Session.Find("LosePanel") != null);
            g.Do("wait 0.2");
            s = g.Screen();
            Assert.Contains(@"LosePanel/losePlayerOneNameText ""Guest_1""", s);
            Assert.Contains(@"LosePanel/loseScoreText ""2 : 3""", s);
            Assert.Contains(@"LosePanel/loseExpText ""EXP + 12""", s);
            Assert.Contains(@"LosePanel/losePlayerOneLevelText ""2""", s);

            g.Do("tap SettlemenPanel OnCloseButtonClickListener", "wait 2", "tap HomeLayer OnPlayerIconClickListener");
            s = g.Screen();
            Assert.DoesNotContain("Canvas/GameLayer", s);
            Assert.Contains(@"HomeLayer/levelText ""2""", s);
            // Exp is 18 + 12 = 30. Level 2 runs from 15 to 44 exp, a tier of 30, so 30 − 15 = 15
            // into it fills 15 / 30 = 0.50 of the bar.
            Assert.Contains("HomeLayer/progressBarImage fill=0.50", s);
            Assert.Contains(@"ProfileLayer/winsText ""1""", s);
            Assert.Contains(@"ProfileLayer/losesText ""1""", s);
            Assert.Contains(@"ProfileLayer/winRatioText ""50%""", s);
            // One win and two games in total, with both games' exp added up in the saved "infos"
            // string.
            Assert.Matches(@"""exp"":30,.*""winCount"":1,""totalNumber"":2", PlayerPrefs.GetString("infos"));
        }

        [Fact]
        public void TheNextGameAgainstTheAiHasOneAiTakingWordsAtItsPace()
        {
            using var g = new Game();
            MatchSteps.PastTutorial(g);
            // A seed where the first game's AI wakes up after the next game began.
            Random.InitState(1);
            MatchSteps.StartAiGame(g);
            foreach (string w in GameInfo._instance.answerShowStrArr) g.Do("swipe " + w);
            // Winning the first game outright and asking for a new opponent starts a second AI
            // game while the first game's AI still has a pending move under this seed.
            g.Do("wait 1.2", "tap SettlemenPanel OnNewOpponentButtonClickListener", "wait 2");
            MatchSteps.UntilTouchable(g);
            // With last at −11, the first claim passes the gap check at any t ≥ 0; the next one
            // must then come more than 10.5 s after it.
            float last = -11;
            for (float t = 0; Host.Session.Find("LosePanel") == null; t += 0.1f)
            {
                Assert.True(t < 120, "no settlement");
                // The count is taken before and after each 0.1 s wait, so a change marks a claim
                // at t. A second claimer taking words would show up as two claims closer than 10.5
                // s.
                int claimed = MatchSteps.Rows(g.Screen(), "opponent");
                g.Do("wait 0.1");
                if (MatchSteps.Rows(g.Screen(), "opponent") == claimed) continue;
                // At level 2 the AI takes a word every 11 to 19 s.
                Assert.True(t - last > 10.5f, "two words " + (t - last) + " s apart");
                last = t;
            }
        }


        /// <summary>
        /// The settlement's bars are the exp into the level over the level's tier, so at every exp
        /// that share lies in [0, 1); and a level is one more than the tiers completed.
        /// </summary>
        static void AssertLevels(int fromExp, int toExp, params (int exp, int level)[] boundaries)
        {
            // One GamePlayer is reused and only its exp changes. The named boundaries are checked
            // first, then every exp in [fromExp, toExp) is swept.
            var p = new GamePlayer();
            foreach (var (exp, level) in boundaries)
            {
                p.exp = exp;
                Assert.Equal(level, p.getLevel());
            }
            for (int exp = fromExp; exp < toExp; exp++)
            {
                p.exp = exp;
                int level = p.getLevel();
                int into = p.getCurrentExpInThisLevel(level);
                Assert.True(into >= 0 && into < p.getAllExpInThisLevel(level), exp + " exp: " + into + " into level " + level);
            }
        }

        [Fact]
        public void LevelsFollowTheExpTiersTheSettlementBarsShow()
        {
            // 14 → 1 and 15 → 2 give level 1 a 15 exp tier, and 44 → 2 and 45 → 3 give level 2 a
            // tier of 30. 24809 is the last exp of level 95.
            AssertLevels(0, 24810, (0, 1), (14, 1), (15, 2), (44, 2), (45, 3), (224, 5), (225, 6), (2549, 20), (2550, 21), (24809, 95));
        }

        [Fact]
        public void LevelsPastNinetyFiveFollowTheirTiersToo()
        {
            // 24810 → 96 and 25170 → 97 give level 96 a tier of 25170 − 24810 = 360 exp.
            AssertLevels(24810, 27000, (24810, 96), (25169, 96), (25170, 97));
        }
    }
}
