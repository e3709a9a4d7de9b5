/*
 * Runs rank-list tests against one shared server holding 25 guests, each created by its own Game
 * in order. The fixture keeps the games of the 5th and 23rd guests for the tests and disposes the
 * rest at once. Each test restarts its game, opens the rank layer and reads rows from the screen
 * text: Ranks turns each visible row into a number, medal rows counting as 1 to 3, and
 * AssertMedals checks that the top three rows show medals in place of numbers.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// 25 guests with the same score on one server: it ranks them by id, so Guest_5 is 5th.
    /// </summary>
    public sealed class TwentyFiveGuests : IDisposable
    {
        /// <summary>
        /// All 25 games join this one server, so they share the same lists.
        /// </summary>
        public readonly TestServer Server = new TestServer();
        public readonly Game Fifth, TwentyThird;

        public TwentyFiveGuests()
        {
            for (int id = 1; id <= 25; id++)
            {
                var g = new Game(server: Server);
                // Games other than 5 and 23 are disposed at once, yet the lists below still reach
                // rank 25.
                if (id == 5) Fifth = g;
                else if (id == 23) TwentyThird = g;
                else g.Dispose();
            }
        }

        /// <summary>
        /// The games are disposed before the server they use.
        /// </summary>
        public void Dispose()
        {
            Fifth.Dispose();
            TwentyThird.Dispose();
            Server.Dispose();
        }
    }

    public class RankTests : IClassFixture<TwentyFiveGuests>
    {
        readonly TwentyFiveGuests guests;

        public RankTests(TwentyFiveGuests guests)
        {
            this.guests = guests;
        }

        /// <summary>
        /// A format pattern where {0} is World, Country or Friend; the parentheses are escaped for
        /// regex use.
        /// </summary>
        const string Row = @"ScrollView/{0}ScrollView\(Clone\)/Viewport/Content/RankItem\(Clone\)/";

        static readonly string[] Medals = { "goldSprite", "sliverSprite", "bronzeSprite" };

        // The ranks of the rows the list shows, top to bottom (a medal row shows its medal instead).
        static int[] Ranks(string screen, string list)
        {
            // Group 1 is a medal sprite and group 2 a rank number; a medal maps to its place in
            // Medals plus one, e.g. bronzeSprite gives 3.
            return Regex.Matches(screen, string.Format(Row, list) + @"(?:medalImageGo/medalImage \[(\w+)\]|rankText ""(\d+)"")")
                .Select(m => m.Groups[2].Success ? int.Parse(m.Groups[2].Value) : Array.IndexOf(Medals, m.Groups[1].Value) + 1).ToArray();
        }

        static void AssertMedals(string screen, string list)
        {
            string row = string.Format(Row, list);
            // Exactly three rows carry a medal.
            Assert.Equal(3, Regex.Matches(screen, row + "medalImageGo/medalImage").Count);
            // A medal row shows no rank number: its medal comes right before the avatar.
            foreach (string medal in Medals)
            {
                Assert.Matches(row + @"medalImageGo/medalImage \[" + medal + @"\]\n[^\n]*" + row + "playerIconImage", screen);
            }
            // The fourth row shows the rank background followed by the number 4.
            Assert.Matches(row + @"rankBgGo \[rankBgGo\]\n[^\n]*/rankText ""4""", screen);
        }

        [Fact]
        public void RankListsComeFromTheServerPageByPageAndKeepTheBestRanks()
        {
            Game g = guests.Fifth;
            // Restart gives a fresh home screen; the pref written next is read when the rank list
            // opens.
            g.Restart();
            // A better country rank seen before is kept; no world rank yet.
            PlayerPrefs.SetInt("bestCountryRank", 3);

            g.Do("tap HomeLayer OnRankBtnClickListener");
            g.Until(() => Ranks(g.Screen(), "World").Length > 0);
            string s = g.Screen();
            // The view shows the first 19 rows, ranks 1 to 19.
            Assert.Equal(Enumerable.Range(1, 19), Ranks(s, "World"));
            AssertMedals(s, "World");
            Assert.Matches(string.Format(Row, "World") + @"playerNameText ""Guest_5""", s);
            Assert.Contains(@"RankLayer/rankText ""5""", s);
            Assert.Contains(@"RankLayer/playerOneNameText ""Guest_5""", s);
            Assert.Contains(@"RankLayer/winsText ""Wins:0""", s);
            Assert.Contains("RankLayer/worldBtnImage [worldBtnPressSprite]", s);

            // At the end of the first page of 20 the next one is asked for.
            g.Do("scroll WorldScrollView(Clone) 0");
            g.Until(() => Ranks(g.Screen(), "World").Contains(25));
            // A second scroll reaches the new bottom after the added rows.
            g.Do("scroll WorldScrollView(Clone) 0", "wait 0.5");
            s = g.Screen();
            int[] ranks = Ranks(s, "World");
            // The visible rows form one run ending at 25, e.g. a first rank of 7 gives 7 to 25.
            Assert.Equal(Enumerable.Range(ranks[0], 26 - ranks[0]), ranks);
            Assert.Matches(string.Format(Row, "World") + @"playerNameText ""Guest_25""", s);
            // No loading spinner is left once the second page is in.
            Assert.DoesNotContain("waitImageTf", s);
            // Back at the top, rows handed back by the pool show the first players again.
            g.Do("scroll WorldScrollView(Clone) 1");
            s = g.Screen();
            Assert.Equal(Enumerable.Range(1, 19), Ranks(s, "World"));
            AssertMedals(s, "World");

            g.Do("tap RankLayer OnCountryButtonClickListener");
            g.Until(() => Ranks(g.Screen(), "Country").Length > 0);
            s = g.Screen();
            Assert.Equal(Enumerable.Range(1, 19), Ranks(s, "Country"));
            AssertMedals(s, "Country");
            // Switching lists removes the world list's scroll view.
            Assert.DoesNotContain("WorldScrollView", s);
            Assert.Contains(@"RankLayer/rankText ""5""", s);

            g.Do("tap RankLayer OnFriendButtonClickListener");
            g.Until(() => Ranks(g.Screen(), "Friend").Length > 0);
            s = g.Screen();
            // A guest has no friends: the list is the player alone.
            Assert.Equal(new[] { 1 }, Ranks(s, "Friend"));
            Assert.Matches(string.Format(Row, "Friend") + @"medalImageGo/medalImage \[goldSprite\]", s);
            Assert.Matches(string.Format(Row, "Friend") + @"playerNameText ""Guest_5""", s);
            Assert.Contains(@"RankLayer/rankText ""1""", s);

            // The world best is saved as 5 since none was stored; the country best stays 3 because
            // the rank of 5 is worse.
            Assert.Equal(5, PlayerPrefs.GetInt("bestWorldwideRank"));
            Assert.Equal(3, PlayerPrefs.GetInt("bestCountryRank"));
            g.Do("tap RankLayer OnBackBtnClick", "wait 1", "tap HomeLayer OnPlayerIconClickListener");
            s = g.Screen();
            Assert.Contains(@"ProfileLayer/bestWorldwideRankText ""5""", s);
            Assert.Contains(@"ProfileLayer/bestCountryRankText ""3""", s);
        }

        [Fact]
        public void OwnRowOnALaterPageIsListedInItsPlace()
        {
            // Rank 23 falls on the second page of 20, so the row appears only after the scroll
            // loads it.
            Game g = guests.TwentyThird;
            g.Restart();
            g.Do("tap HomeLayer OnRankBtnClickListener");
            g.Until(() => Ranks(g.Screen(), "World").Length > 0);
            g.Do("scroll WorldScrollView(Clone) 0");
            g.Until(() => Ranks(g.Screen(), "World").Contains(25));
            string s = g.Screen();
            Assert.Contains(@"RankLayer/rankText ""23""", s);
            Assert.Equal(Enumerable.Range(Ranks(s, "World")[0], 26 - Ranks(s, "World")[0]), Ranks(s, "World"));
            Assert.Matches(string.Format(Row, "World") + @"playerNameText ""Guest_23""", s);
        }
    }
}
