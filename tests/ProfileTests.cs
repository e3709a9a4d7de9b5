/*
 * Plays rounds and then compares the profile card with the home screen and the saved best ranks. A
 * new player first shows an empty record; after two wins, a quit match and visits to both rank
 * lists the card must show those totals.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ProfileTests
    {
        /// <summary>
        /// Returns the quoted text after the path, or an empty string when the path is not on
        /// screen, since a failed match's group is empty.
        /// </summary>
        static string Text(string screen, string path) => Regex.Match(screen, Regex.Escape(path) + @" ""([^""]*)""").Groups[1].Value;

        [Fact]
        public void PlayerCardShowsLevelRankTitleRecordRatioAndBestRanks()
        {
            using var g = new Game();
            string p = g.Do("tap HomeLayer OnPlayerIconClickListener", "screen");
            Assert.Equal("0", Text(p, "ProfileLayer/winsText"));
            Assert.Equal("0", Text(p, "ProfileLayer/losesText"));
            Assert.Equal("0%", Text(p, "ProfileLayer/winRatioText"));
            // A player without ranks shows no best-rank field as "0".
            Assert.DoesNotContain(@"RankText ""0""", p);
            g.Do("tap ProfileLayer OnBackButtonClickListener", "wait 1");

            // Two wins and a quit game.
            GameRounds.Tutorial(g);
            GameRounds.Home(g);
            GameRounds.WinAi(g);
            // A win opens the rate panel, which Later dismisses before going home.
            g.Do("tap RatePanel OnLaterButtonClickListener");
            GameRounds.Home(g);
            GameRounds.StartAi(g);
            // Escape and then the reject button leave the AI match, which the card counts as the
            // one loss.
            g.Do("key escape", "tap PopUpPanel OnRejectButtonClickListener", "wait 2");
            g.Do("tap HomeLayer OnRankBtnClickListener");
            // Best ranks reach the prefs only once the server answers each list, so Until waits
            // for both.
            g.Until(() => PlayerPrefs.GetInt("bestWorldwideRank") != 0);
            g.Do("tap RankLayer OnCountryButtonClickListener");
            g.Until(() => PlayerPrefs.GetInt("bestCountryRank") != 0);
            g.Do("tap RankLayer OnBackBtnClick", "wait 1");

            string home = g.Screen();
            p = g.Do("tap HomeLayer OnPlayerIconClickListener", "screen");
            Assert.Equal(Text(home, "HomeLayer/levelText"), Text(p, "ProfileLayer/playerLevelText"));
            Assert.NotEqual("1", Text(p, "ProfileLayer/playerLevelText"));
            Assert.Equal(Text(home, "HomeLayer/randText"), Text(p, "ProfileLayer/rankText"));
            Assert.Equal("2", Text(p, "ProfileLayer/winsText"));
            Assert.Equal("1", Text(p, "ProfileLayer/losesText"));
            // Two wins in three games is 66.6%, shown as "66%", so the ratio is cut down, not
            // rounded.
            Assert.Equal("66%", Text(p, "ProfileLayer/winRatioText"));
            Assert.Equal("1", Text(p, "ProfileLayer/bestWorldwideRankText"));
            Assert.Equal("1", Text(p, "ProfileLayer/bestCountryRankText"));
        }
    }
}
