/*
 * Drives the home screen through the Game harness and checks its rendered text: the player card
 * built from a saved "infos" record, and the wifi indicator and connection popup when the device
 * or the server is offline. Each Game sits in its own using block, so one session ends before the
 * next starts. The second test flips Application.internetReachability and starts and stops the
 * server's Stand, and it waits with Until for the connection to change before asserting.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
    public class HomeTests
    {
        /// <summary>
        /// The failure popup line as Screen renders it; both blocked buttons below expect it.
        /// </summary>
        const string Failed = "oneButtonPanelText \"Network connection failed,please try again\"";

        [Fact]
        public void HomeShowsThePlayerCardAndWhileOfflineTheWifiIconsAndTheConnectionPopup()
        {
            using (var game = new Game())
            {
                // The session is stopped before the prefs are written and started again
                // afterwards, so the home layer reads the edited record on startup.
                game.Session.Stop();
                // The card assertions below expect level "2", "Novice" and fill 0.17 from this
                // record of exp 20.
                PlayerPrefs.SetString("infos", "{\"id\":1,\"exp\":20,\"versionCode\":5}");
                game.Session.Start(game.Settings);
                string home = game.Screen();
                Assert.Contains("HomeLayer/playerIconImage [Avatar/Guest1]", home);
                Assert.Contains("HomeLayer/levelText \"2\"", home);
                Assert.Contains("HomeLayer/randText \"Novice\"", home);
                Assert.Contains("HomeLayer/progressBarImage fill=0.17", home);
                Assert.Contains("HomeLayer/nationFlagImage [NationalFlag/us]", home);
                // With the server up, none of the wifi icons are on screen.
                Assert.DoesNotContain("wifi", home);
            }

            // With serverUp false no server answers, so the indicator keeps cycling between
            // spinner and cross.
            using (var game = new Game(serverUp: false))
            {
                // The spinner turns for 4 s, then the cross shows for 6 s, and again.
                game.UntilShown("HomeLayer/wifiCircleImageTf");
                // Just after the spinner appears the cross is still hidden; only after the 4 s
                // wait do they swap.
                Assert.DoesNotContain("wifiCloseImageTf", game.Screen());
                string home = game.Do("wait 4", "screen");
                Assert.Contains("HomeLayer/wifiCloseImageTf", home);
                Assert.DoesNotContain("wifiCircleImageTf", home);
                // Quick match while offline opens the one-button failure popup instead of a match.
                Assert.Contains(Failed, game.Do("tap HomeLayer OnQuickMatchClickListener", "screen"));
                // The wait lets the popup finish closing before the screen is read.
                Assert.DoesNotContain("OneButtonPanel", game.Do("tap PopUpPanel OnOkButtonClickListener", "wait 1", "screen"));
                Assert.Contains(Failed, game.Do("tap HomeLayer OnPlayWithFriendsBtnClickListener", "screen"));
                // Play with friends is blocked the same way: no match layer opens.
                Assert.DoesNotContain("MatchLayer", game.Screen());
            }
        }

        [Fact]
        public void HomeShowsOfflineWhenTheDeviceOrTheServerDropsAndConnectedOnceTheServerIsBack()
        {
            using (var offline = new Game(serverUp: false))
            {
                // The server starts only after launch; Until waits for the guest name, and the
                // icons are gone once it connects.
                offline.Server.Stand.Start();
                offline.Until(() => offline.Screen().Contains("HomeLayer/nameText \"Guest_1\""));
                Assert.DoesNotContain("wifi", offline.Do("wait 0.1", "screen"));
            }

            using var game = new Game();
            // Device reachability alone brings back the spinner, even while the server stays up.
            Application.internetReachability = NetworkReachability.NotReachable;
            Assert.Contains("wifiCircleImageTf", game.Do("wait 0.1", "screen"));
            Assert.Contains(Failed, game.Do("tap HomeLayer OnQuickMatchClickListener", "screen"));
            game.Do("tap PopUpPanel OnOkButtonClickListener", "wait 1");
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Assert.DoesNotContain("wifi", game.Do("wait 0.1", "screen"));

            // Until waits for the PVP flag to drop, so the spinner check does not run before the
            // game notices.
            game.Server.Stand.Stop();
            game.Until(() => !NetWorkManager.IsConnectPVP);
            Assert.Contains("wifiCircleImageTf", game.Do("wait 0.1", "screen"));
            game.Server.Stand.Start();
            // After the restart the loop waits until every wifi icon is gone before checking the
            // flag and name.
            game.Until(() => !game.Screen().Contains("wifi"));
            Assert.True(NetWorkManager.IsConnectPVP);
            Assert.Contains("HomeLayer/nameText \"Guest_1\"", game.Screen());
        }
    }
}
