/*
 * Runs several clients against one TestServer: Game instances plus players driven through text
 * commands. It checks the friend list, sending and answering challenges, and the saved score
 * against each friend. Friend rows are located by splitting the screen dump at each row's button
 * line; the tap index for a challenge is that row's place among the cloned items. The same steps
 * then cover guests, stacked challenges, challenges during a game and a dropped connection.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    public class FriendTests
    {
        const string List = "tap HomeLayer OnPlayWithFriendsBtnClickListener";
        /// <summary>
        /// The \\n matches a literal backslash-n sequence in the dumped dialog text.
        /// </summary>
        const string Asked = "twoButtonPanelText \"bob\\nrequests to challenge you\"";

        /// <summary>
        /// The lines of the friend list's row that shows that name.
        /// </summary>
        static string Row(string screen, string name)
        {
            // Skip(1) drops the screen before the first row, so only friend rows can match. A
            // missing row gives "", which makes later Contains checks fail rather than throw.
            return Rows(screen).Skip(1).FirstOrDefault(r => r.Contains("playerNameText \"" + name + "\"")) ?? "";
        }

        /// <summary>
        /// The screen cut before each friend row (the part before the first row comes first).
        /// </summary>
        static string[] Rows(string screen)
        {
            // The multiline lookahead splits before each line whose path reaches an item's
            // lockPlayerBtnGo or playerBtnGo, keeping that line at the head of its row.
            return Regex.Split(screen, @"(?m)^(?=\S*InviteFriendItem\(Clone\)/(?:lockP|p)layerBtnGo )");
        }

        /// <summary>
        /// The tap that challenges the friend of that name on a shown friend list.
        /// </summary>
        static string Challenge(string screen, string name)
        {
            // Rows puts the screen head at index 0, so row − 1 is the clone's index: a name in the
            // second row is found at 2 and tapped as "#1".
            int row = Array.FindIndex(Rows(screen), r => r.Contains("playerNameText \"" + name + "\""));
            return "tap InviteFriendItem(Clone)#" + (row - 1) + " OnPlayerBtnClickListener";
        }

        static void LogIn(Game g, string name)
        {
            g.Do("tap HomeLayer OnFacebookLoginBtnClickListener");
            g.Until(() => g.Screen().Contains("HomeLayer/nameText \"" + name + "\""));
        }

        static OtherPlayer Other(TestServer s, string name, bool tutorial = false)
        {
            var o = new OtherPlayer(s, name);
            // The tutorial commands run before the login tap when requested.
            if (tutorial) o.Do(TwoPlayerTests.Tutorial);
            o.Do("tap HomeLayer OnFacebookLoginBtnClickListener");
            o.WaitFor("HomeLayer/nameText \"" + name + "\"");
            return o;
        }

        /// <summary>
        /// Opens the friend list and runs until it shows that friend's row.
        /// </summary>
        static string Friends(Game g, string name)
        {
            g.Do(List);
            // A row showing its score text means that friend's data has arrived.
            g.Until(() => Row(g.Screen(), name).Contains("scoreText"));
            return g.Screen();
        }

        [Fact]
        public void AGuestIsAskedToLogInAndAFacebookPlayerSeesEveryOtherFacebookPlayerAndInvites()
        {
            using var s = new TestServer();
            using (var g = new Game(server: s))
            {
                // A guest's friends tap leaves the home layer as it is, with the login button and
                // no friend list.
                string home = g.Do(List, "wait 1") + g.Screen();
                Assert.Contains("HomeLayer/nameText \"Guest_1\"", home);
                Assert.Contains("HomeLayer/homeFacebookBtnGo", home);
                Assert.DoesNotContain("InviteFriendsLayer", home);
            }
            // carol plays the tutorial, logs in and closes, leaving her on the server for alice's
            // list.
            using (var c = new Game("carol", s))
            {
                c.Do(TwoPlayerTests.Tutorial);
                LogIn(c, "carol");
            }
            using var b = Other(s, "bob");
            using var a = new Game("alice", s);
            // The list is tapped before alice's login completes, and no friend list opens from it.
            a.Do(List);
            a.Until(() => a.Screen().Contains("HomeLayer/nameText \"alice\""));
            Assert.DoesNotContain("homeFacebookBtnGo", a.Screen());
            Assert.DoesNotContain("InviteFriendsLayer", a.Screen());

            string list = Friends(a, "bob");
            a.Until(() => Row(a.Screen(), "bob").Contains("playerIconImage [" + s.Uri + "avatar/bob.png]"));
            // alice sees exactly the other two players. carol, whose client has closed, has the
            // locked button and level 2; bob has the open button and level 1.
            Assert.Equal(2, Regex.Matches(list, "playerNameText").Count);
            string carol = Row(list, "carol"), bob = Row(list, "bob");
            Assert.Contains("lockPlayerBtnGo", carol);
            Assert.Contains("levelText \"2\"", carol);
            Assert.Contains("scoreText \"0 : 0\"", carol);
            Assert.Contains("/playerBtnGo", bob);
            Assert.DoesNotContain("lockPlayerBtnGo", bob);
            Assert.Contains("levelText \"1\"", bob);

            a.Do("tap InviteFriendsLayer OnInviteFriendBtnClickListener");
            var design = a.Session.Activity.Tasks.Where(t => t.Type == (int)PluginTaskType.SendDesignEvent).Select(t => t.Param);
            // One invite tap sends both design events.
            Assert.Contains("InviteBtn", design);
            Assert.Contains("Invitesuccess", design);

            // With the connection gone, a challenge fails at once.
            s.Stand.Stop();
            a.Until(() => !NetWorkManager.IsConnectPVP);
            a.Do(Challenge(list, "bob"));
            Assert.Contains("oneButtonPanelText \"Challenge failed Please try again!\"", a.Screen());
        }

        [Fact]
        public void AFriendChallengeIsDeclinedWithdrawnOrAcceptedAndTheScoreAgainstThatFriendIsSaved()
        {
            using var s = new TestServer();
            using var b = Other(s, "bob", true);
            using var a = new Game("alice", s);
            a.Do(TwoPlayerTests.Tutorial);
            LogIn(a, "alice");

            // alice never opens her friend list: each challenge comes to her on the home layer.
            b.Do(List);
            string challenge = Challenge(b.WaitFor("playerNameText \"alice\""), "alice");
            // Issuing the challenge shows bob the waiting panel.
            string sb = b.Do(challenge);
            Assert.Contains("waittingPanelText \"Waiting your friend to join\"", sb);
            a.Until(() => a.Screen().Contains(Asked));
            a.Do("tap PopUpPanel OnRejectButtonClickListener");
            b.WaitFor("oneButtonPanelText \"Your friend has declined\"");
            // Asked again while the first dialog still closes, she can decline again.
            b.Do("tap PopUpPanel OnOkButtonClickListener", "wait 1", challenge);
            // The check is on cacheChallenge, not on the dialog text, because the first dialog may
            // still be on screen.
            a.Until(() => NetWorkManager.Instance.cacheChallenge != null);
            a.Do("tap PopUpPanel OnRejectButtonClickListener", "wait 1");
            b.WaitFor("oneButtonPanelText \"Your friend has declined\"");
            b.Do("tap PopUpPanel OnOkButtonClickListener", "wait 1");

            // bob challenges and then cancels, so alice agrees to a withdrawn challenge, which
            // must lead into no game.
            b.Do(challenge, "tap PopUpPanel OnCancelButtonClickListener", "wait 1");
            a.Until(() => a.Screen().Contains(Asked));
            a.Do("tap PopUpPanel OnAgreeButtonClickListener");
            sb = TwoPlayerTests.Together(a, b, "oneButtonPanelText \"Your friend has declined\"", "");
            Assert.DoesNotContain("PopUpPanel", sb);
            Assert.DoesNotContain("Canvas/GameLayer", sb);

            a.Do("tap PopUpPanel OnOkButtonClickListener", "wait 1");
            b.Do(challenge);
            a.Until(() => a.Screen().Contains(Asked));
            a.Do("tap PopUpPanel OnAgreeButtonClickListener");
            sb = TwoPlayerTests.Together(a, b, "battleTitleGo/playerTwoNameText \"bob\"", "battleTitleGo/playerTwoNameText \"alice\"");
            a.Do("wait 1");
            sb = b.Do("wait 1");
            // Both boards must be built from the same letters.
            Assert.Equal(TwoPlayerTests.Letters(a.Screen()), TwoPlayerTests.Letters(sb));
            TwoPlayerTests.Finish(a, b);
            Assert.DoesNotContain("winNewOpponentBtnGo", a.Screen());
            GameFriends bob = GameInfo._instance.friendDic.Values.Single(f => f.name == "bob");
            // A friend game has no New Opponent button. The saved score against bob is 0 to him
            // and 1 to alice.
            Assert.Equal((0, 1), (bob.friendScore, bob.myScore));

            a.Do("tap SettlemenPanel OnCloseButtonClickListener", "wait 2");
            a.Restart();
            // After the restart alice's row for bob reads "0 : 1", the friend's score first. bob's
            // row for alice reads "1 : 0".
            Assert.Contains("scoreText \"0 : 1\"", Row(Friends(a, "bob"), "bob"));
            b.Do("tap SettlemenPanel OnCloseButtonClickListener", "wait 2", List);
            Assert.Contains("scoreText \"1 : 0\"", Row(b.WaitFor("scoreText \"1 : 0\""), "alice"));
        }

        [Fact]
        public void AChallengeIsIgnoredWhileAnotherIsPendingAndDeclinedWhileInAGame()
        {
            using var s = new TestServer();
            using var b = Other(s, "bob");
            using var c = Other(s, "carol");
            using var a = new Game("alice", s);
            LogIn(a, "alice");
            int received = 0;
            // Counts every challenge broadcast that alice's client receives; the handler is
            // removed in finally so that later tests are not affected.
            PVPSdk.PVP.Handler.SocialReceivedChallengeBroadcastHandler count = (e, ch) => received++;
            PVPSdk.PVPGlobal.handlerRegister.socialReceivedChallengeBroadcastHandler += count;
            try
            {
                Friends(a, "bob");
                b.Do(List);
                b.Do(Challenge(b.WaitFor("playerNameText \"alice\""), "alice"));
                a.Until(() => a.Screen().Contains("twoButtonPanelText \"bob\\nrequests"));
                c.Do(List);
                c.Do(Challenge(c.WaitFor("playerNameText \"alice\""), "alice"));
                // carol's challenge has reached alice, yet bob's dialog stays up and the cached
                // challenge is still bob's.
                a.Until(() => received == 2);
                a.Do("wait 0.5");
                Assert.Contains("twoButtonPanelText \"bob\\nrequests", a.Screen());
                Assert.Equal("bob", NetWorkManager.Instance.cacheChallenge.challengeName);

                a.Do("tap PopUpPanel OnRejectButtonClickListener");
                b.WaitFor("oneButtonPanelText \"Your friend has declined\"");
                // Rejecting bob answers only him; carol is still waiting.
                Assert.Contains("waittingPanelText", c.Do("wait 0.5"));

                // A player matching or in a game declines without being asked.
                a.Restart();
                a.Do("tap HomeLayer OnQuickMatchClickListener", "wait 1");
                // alice is matching, so bob's challenge is declined for her and she never sees the
                // request.
                b.Do("tap PopUpPanel OnOkButtonClickListener", "wait 1", Challenge(b.Screen(), "alice"));
                TwoPlayerTests.Together(a, b, "", "oneButtonPanelText \"Your friend has declined\"");
                Assert.DoesNotContain("requests to challenge you", a.Screen());
            }
            finally
            {
                PVPSdk.PVPGlobal.handlerRegister.socialReceivedChallengeBroadcastHandler -= count;
            }
        }

        [Fact]
        public void AChallengeThatEndedLeavesBothSidesFreeForTheNext()
        {
            using var s = new TestServer();
            using var b = Other(s, "bob", true);
            using var a = new Game("alice", s);
            a.Do(TwoPlayerTests.Tutorial);
            LogIn(a, "alice");

            // alice's own challenge, declined, does not answer bob's for her.
            a.Do(Challenge(Friends(a, "bob"), "bob"));
            b.WaitFor("alice\\nrequests to challenge you");
            b.Do("tap PopUpPanel OnRejectButtonClickListener");
            // alice's own challenge, which bob declined, leaves her able to receive his.
            a.Until(() => a.Screen().Contains("oneButtonPanelText \"Your friend has declined\""));
            a.Do("tap PopUpPanel OnOkButtonClickListener", "wait 1");
            b.Do(List);
            string challenge = Challenge(b.WaitFor("playerNameText \"alice\""), "alice");
            b.Do(challenge);
            a.Until(() => a.Screen().Contains(Asked));
            // Until alice agrees, no game opens.
            Assert.DoesNotContain("Canvas/GameLayer", a.Do("wait 1"));

            // Once the game is over, bob's next challenge reaches alice.
            a.Do("tap PopUpPanel OnAgreeButtonClickListener");
            TwoPlayerTests.Together(a, b, "battleTitleGo/playerTwoNameText \"bob\"", "battleTitleGo/playerTwoNameText \"alice\"");
            a.Do("wait 1");
            b.Do("wait 1");
            TwoPlayerTests.Finish(a, b);
            a.Do("tap SettlemenPanel OnCloseButtonClickListener", "wait 2");
            b.Do("tap SettlemenPanel OnCloseButtonClickListener", "wait 2", List);
            b.Do(Challenge(b.WaitFor("playerNameText \"alice\""), "alice"));
            // After both close the finished game, a new challenge from bob reaches alice again.
            a.Until(() => a.Screen().Contains(Asked));
        }
    }
}
