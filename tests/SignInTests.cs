/*
 * Checks sign-in against the in-process test server: a guest is registered on first start and the
 * same player signs in on the next. When the server does not know the saved credentials, a new
 * guest is registered instead. Other tests choose between local and server progress by versionCode
 * and id, and page through the global leaderboard. Progress is the JSON string "infos" in
 * PlayerPrefs, read as GamePlayer. StartWith stops the session, rewrites that string and, for a
 * new player, empties the saved sign-in before starting again. As the asserts show, guests on one
 * server get ids 1, 2, 3 in the order they register.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PVPSdk;
using PVPSdk.Leaderboards;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class SignInTests
    {
        [Fact]
        public void FirstStartRegistersAGuestSavesItAndALaterStartSignsInAsTheSamePlayer()
        {
            using var game = new Game();
            ulong id = PVPGlobal.player.playerId;
            string home = game.Screen();
            // The home screen shows "Guest_" plus the id, while the saved name is "guest" plus the
            // id.
            Assert.Contains("HomeLayer/nameText \"Guest_" + id + "\"", home);
            Assert.Contains("HomeLayer/levelText \"1\"", home);
            Assert.Contains("HomeLayer/randText \"Novice\"", home);
            string saved = PlayerPrefs.GetString("infos");
            GamePlayer p = JsonUtility.FromJson<GamePlayer>(saved);
            Assert.Equal((id, "guest" + id, 1UL), (p.id, p.name, p.versionCode));

            // The server's leaderboard holds the score and the level sent with the user info.
            game.Do("tap HomeLayer OnRankBtnClickListener");
            // The rank list comes from the server, so frames run until a row appears.
            game.UntilShown("RankItem(Clone)/levelText");
            string rank = game.Screen();
            Assert.Contains("RankItem(Clone)/playerNameText \"Guest_" + id + "\"", rank);
            Assert.Contains("RankItem(Clone)/levelText \"1\"", rank);
            Assert.Contains("RankLayer/rankText \"1\"", rank);

            // The custom data comes back from the server when the next start connects.
            string online = null;
            // Reads the custom data from NetWorkManager at the moment the restart connects, so it
            // is the server's copy from the previous start.
            PVPSdk.PVP.Handler.ConnectedToGameServerEventHandler h = e => online = Encoding.UTF8.GetString(NetWorkManager.GetInfo()["infos"]);
            PVPGlobal.handlerRegister.connectedToGameServerEventHandler += h;
            // The handler is removed in finally because the SDK's register is static and would
            // keep it for later tests.
            try { game.Restart(); }
            finally { PVPGlobal.handlerRegister.connectedToGameServerEventHandler -= h; }
            Assert.Equal(saved, online);
            Assert.Equal(id, PVPGlobal.player.playerId);
            Assert.Contains("HomeLayer/nameText \"Guest_" + id + "\"", game.Screen());
        }

        [Fact]
        public void SavedCredentialsAFreshServerDoesNotKnowFallBackToANewGuest()
        {
            using var game = new Game();
            // A second guest on the same server gets id 2.
            StartWith(game, "", newPlayer: true);
            Assert.Contains("HomeLayer/nameText \"Guest_2\"", game.Screen());

            using var fresh = new TestServer();
            // Points the saved prefs at a server with no players, where the saved credentials are
            // unknown.
            game.Settings.Server = fresh.Uri;
            game.Restart();
            game.Until(() => NetWorkManager.IsConnectPVP);
            game.Do("wait 0.2");
            string home = game.Screen();
            // The fresh server gives a new guest, id 1, and no wifi warning shows.
            Assert.Contains("HomeLayer/nameText \"Guest_1\"", home);
            Assert.DoesNotContain("wifi", home);
            game.Restart();
            // The new guest's credentials work on the following start.
            Assert.True(NetWorkManager.IsConnectPVP);
            Assert.Contains("HomeLayer/nameText \"Guest_1\"", game.Screen());
        }

        [Fact]
        public void SignInTakesTheServersProgressOnlyWhenItIsNewerAndThePlayersOwn()
        {
            using var game = new Game();
            // Local newer than the server's copy: kept (and uploaded, as the rank list shows).
            StartWith(game, "{\"id\":1,\"exp\":100,\"versionCode\":5}");
            // versionCode 5 beats the server's copy of player 1, so exp 100 stays, which shows as
            // level 4.
            Assert.Contains("HomeLayer/levelText \"4\"", game.Screen());
            game.Do("tap HomeLayer OnRankBtnClickListener");
            game.UntilShown("RankItem(Clone)/levelText");
            Assert.Contains("RankItem(Clone)/levelText \"4\"", game.Screen());

            // Local older: the server's copy wins.
            StartWith(game, "{\"id\":1,\"exp\":0,\"versionCode\":1}");
            // versionCode 1 loses to the 5 now on the server, so the server's exp 100 replaces the
            // local 0 and the level stays 4.
            Assert.Contains("HomeLayer/levelText \"4\"", game.Screen());
            Assert.Contains("HomeLayer/randText \"Beginner\"", game.Screen());

            // Another player's record, however old, is not overwritten by this one's.
            StartWith(game, "{\"id\":99,\"exp\":20,\"versionCode\":0}");
            // The local record with id 99 is kept despite versionCode 0, and its exp 20 shows as
            // level 2.
            Assert.Contains("HomeLayer/levelText \"2\"", game.Screen());
        }

        [Fact]
        public void LeaderboardPagesComeOrderedByScoreThenIdAndEndWithNextOffsetMinusOne()
        {
            using var game = new Game();
            // Three new players with 40, 4 and 0 wins get ids 2, 3 and 4 after id 1, the game's
            // first guest.
            StartWith(game, "{\"winCount\":40,\"totalNumber\":80}", newPlayer: true);
            StartWith(game, "{\"winCount\":4,\"totalNumber\":8}", newPlayer: true);
            StartWith(game, "", newPlayer: true);
            game.Do("tap HomeLayer OnRankBtnClickListener");
            game.UntilShown("RankItem(Clone)/levelText");
            // Closed, so that its scroll view asks for no pages of its own.
            game.Do("tap RankLayer OnBackBtnClick");

            var pages = new List<LeaderboardData>();
            // Holding the delegate in a variable lets the same instance be removed afterwards.
            System.Action<LeaderboardData> add = pages.Add;
            NetWorkManager.Instance.onUpdateLeaderboard += add;
            // The call must return true; the page itself arrives later through
            // onUpdateLeaderboard.
            Assert.True(NetWorkManager.Instance.GetGlobalLeaderboardList(0, 3));
            game.Until(() => pages.Count == 1);
            // The second request starts at the offset the first page handed back.
            Assert.True(NetWorkManager.Instance.GetGlobalLeaderboardList(pages[0].nextOffset, 3));
            game.Until(() => pages.Count == 2);
            NetWorkManager.Instance.onUpdateLeaderboard -= add;

            // Pages are ordered by wins, highest first; players 1 and 4 tie at 0, and the lower id
            // comes first, so player 1 ends the first page.
            Assert.Equal(new[] { (2UL, 1L, 40), (3UL, 2L, 4), (1UL, 3L, 0) }, pages[0].list.Select(m => (m.playerId, m.order, m.winTimes)));
            Assert.Equal(3, pages[0].nextOffset);
            Assert.Equal(new[] { (4UL, 4L) }, pages[1].list.Select(m => (m.playerId, m.order)));
            // The last page holds only player 4 and marks the end with -1.
            Assert.Equal(-1, pages[1].nextOffset);
        }

        // Starts again with this saved progress; a new player has no saved sign-in, so the game
        // registers a new guest.
        static void StartWith(Game game, string infos, bool newPlayer = false)
        {
            // The prefs are changed between Stop and Start, so the next start reads these values.
            game.Session.Stop();
            if (newPlayer) PlayerPrefs.SetString("PVPSdk.AutoLoginInfo", "");
            PlayerPrefs.SetString("infos", infos);
            game.Session.Start(game.Settings);
        }
    }
}
