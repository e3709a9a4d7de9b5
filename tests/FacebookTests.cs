/*
 * Checks Facebook login on the home layer against the test server. A game made with a Facebook
 * user signs in as that player: name and avatar update, every Facebook button hides, and the same
 * player id comes back after a restart. Without such a user the tap is a cancelled login that
 * leaves screen, id and login type as they were.
 */
using System.Linq;
using PVPSdk;
using Xunit;

namespace Tests
{
    public class FacebookTests
    {
        [Fact]
        public void FacebookLoginSignsInAsThatPlayerAndHidesTheFacebookButtons()
        {
            using var game = new Game(facebookUser: "alice");
            Assert.Contains("HomeLayer/homeFacebookBtnGo", game.Screen());
            game.Do("tap HomeLayer OnFacebookLoginBtnClickListener");
            // The avatar comes from the test server's address, so its appearance shows that the
            // profile loaded.
            string avatar = "HomeLayer/playerIconImage [" + game.Server.Uri + "avatar/alice.png]";
            game.Until(() => game.Screen().Contains(avatar));
            string home = game.Screen();
            Assert.Contains("HomeLayer/nameText \"alice\"", home);
            Assert.DoesNotContain("FacebookBtnGo", home);
            GameController gc = GameController._instance;
            // All five Facebook buttons, on home, win, loss, profile and settings, are inactive.
            Assert.All(new[] { gc.homeFacebookBtnGo, gc.winFacebookBtnGo, gc.lostFacebookBtnGo, gc.profileFacebookBtnGo, gc.settingFacebookBtnGo }, b => Assert.False(b.activeSelf));
            Assert.Equal(PVPSdk.PVP.LoginType.Facebook, PVPGlobal.player.loginType);
            ulong id = PVPGlobal.player.playerId;
            game.Do("tap HomeLayer OnRankBtnClickListener");
            // The rank list shows the same avatar for the signed-in player.
            game.Until(() => game.Screen().Contains("RankItem(Clone)/playerIconImage [" + game.Server.Uri + "avatar/alice.png]"));

            game.Restart();
            Assert.Equal(id, PVPGlobal.player.playerId);
            Assert.DoesNotContain("FacebookBtnGo", game.Screen());
            Assert.Contains("HomeLayer/nameText \"alice\"", game.Screen());
        }

        [Fact]
        public void CancelledFacebookLoginChangesNothing()
        {
            using var game = new Game();
            ulong id = PVPGlobal.player.playerId;
            string before = game.Screen();
            game.Do("tap HomeLayer OnFacebookLoginBtnClickListener", "wait 1");
            Assert.Equal(Lines(before), Lines(game.Screen()));
            Assert.Equal(id, PVPGlobal.player.playerId);
            // Login type 1 stays in place, unlike the Facebook login type set by the test above.
            Assert.Equal(1, GameInfo._instance.loginType);
        }

        static string[] Lines(string screen)
        {
            // Lines starting "sounds:" are dropped so that a sound played by the tap does not
            // count as a change of screen.
            return screen.Split('\n').Where(l => !l.StartsWith("sounds:")).ToArray();
        }
    }
}
