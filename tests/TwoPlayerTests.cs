/*
 * Plays matches between two players on one TestServer: a is this process's Game and b is an
 * OtherPlayer in its own process. Both first play the tutorial, because a new player's first Quick
 * Match is against Robot. Match or Pair then taps Quick Match on each side, and Together advances
 * both in small slices until each screen names the other. a's state is read from its statics
 * (GameInfo, AnswerContainerController, PVPGlobal) and b's from its printed screen. The tests
 * cover word and emoji relay, rematch accepted and declined, quitting and dropping, rematch
 * against the AI, and a cancelled match request.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    public class TwoPlayerTests
    {
        // A new player's first Quick Match is the tutorial against the robot: played through here.
        internal static readonly string[] Tutorial =
        {
            "tap HomeLayer OnQuickMatchClickListener", "wait 7.5", "swipe ME", "wait 3.5",
            "tap GameLayer OnNoviceGuidancePopUp2OKBtnClick", "wait 1.5", "swipe PET", "wait 5.5",
            "tap SettlemenPanel OnCloseButtonClickListener", "wait 2",
        };

        /// <summary>
        /// Runs both players, a slice at a time, until a's screen holds aText and b's holds bText;
        /// returns b's screen.
        /// </summary>
        internal static string Together(Game a, OtherPlayer b, string aText, string bText, float realSeconds = 20)
        {
            var clock = Stopwatch.StartNew();
            string bs = b.Screen();
            // a's screen is read afresh on every pass, while b's comes from its last command,
            // because each b.Do already prints a screen.
            while (!a.Screen().Contains(aText) || !bs.Contains(bText))
            {
                Assert.True(clock.Elapsed.TotalSeconds < realSeconds, "timed out:\n" + a.Screen() + "\n---\n" + bs);
                // Six frames of a, then 0.2 s of b, so neither side runs far ahead while server
                // messages travel.
                a.Session.Frames(6);
                bs = b.Do("wait 0.2");
            }
            return bs;
        }

        internal static string Name(string screen)
        {
            // Gives an empty string when no home name is on the screen.
            return Regex.Match(screen, @"HomeLayer/nameText ""([^""]+)""").Groups[1].Value;
        }

        internal static string Letters(string screen)
        {
            // Joins the letters printed as Block(Clone) [X] in screen order into one string.
            return string.Concat(Regex.Matches(screen, @"Block\(Clone\) \[([A-Z])\]").Select(m => m.Groups[1].Value));
        }

        static int Count(string screen, string text)
        {
            // Escape makes brackets such as those in [hidden] match literally.
            return Regex.Matches(screen, Regex.Escape(text)).Count;
        }

        /// <summary>
        /// Both players play the tutorial, then tap Quick Match (b first) and run until both boards show.
        /// </summary>
        static void Match(Game a, OtherPlayer b, out string aName, out string bName)
        {
            // b's Do ends with a screen, so its name comes from the tutorial's own output, while a
            // needs a separate Screen call.
            bName = Name(b.Do(Tutorial));
            a.Do(Tutorial);
            aName = Name(a.Screen());
            Pair(a, b, aName, bName);
        }

        static void Pair(Game a, OtherPlayer b, string aName, string bName)
        {
            b.Do("tap HomeLayer OnQuickMatchClickListener");
            a.Do("tap HomeLayer OnQuickMatchClickListener");
            // Each side must show the other as player two.
            Together(a, b, "battleTitleGo/playerTwoNameText \"" + bName + "\"", "battleTitleGo/playerTwoNameText \"" + aName + "\"");
            // The layers take 0.7 s to settle; the blocks take touches after 0.5 s.
            a.Do("wait 1");
            b.Do("wait 1");
        }

        /// <summary>
        /// a claims every word still hidden; both run until their result panels show.
        /// </summary>
        internal static void Finish(Game a, OtherPlayer b)
        {
            foreach (string w in GameInfo._instance.answerShowStrArr)
            {
                // Words whose index is -1 are skipped, which leaves out those already claimed.
                if (AnswerContainerController._instance.GetAnswerBlockArrListShowIndex(w) != -1) a.Do("swipe " + w);
            }
            // a, holding every remaining word, must reach the win panel and b the lose panel.
            Together(a, b, "WinPanel [WinPanel]", "LosePanel [LosePanel]");
        }

        [Fact]
        public void QuickMatchPairsTwoPlayersOnOneBoardAndRelaysWordsAndEmoji()
        {
            // Disposal runs in reverse order: a, then b, then the server.
            using var s = new TestServer();
            using var b = new OtherPlayer(s);
            using var a = new Game(server: s);
            Match(a, b, out string aName, out string bName);
            string sa = a.Screen(), sb = b.Screen();
            // GameInfo, a's screen and b's screen carry the same letters, and both show the same
            // number of hidden blocks.
            Assert.Equal(GameInfo._instance.letterStr, Letters(sa));
            Assert.Equal(Letters(sa), Letters(sb));
            Assert.Equal(Count(sa, "[hidden]"), Count(sb, "[hidden]"));
            // b sees its own name as player one.
            Assert.Contains("playerOneNameText \"" + bName, sb);

            string word = GameInfo._instance.answerShowStrArr[0];
            a.Do("swipe " + word);
            // a shows one [me] block per letter of the word; b shows the same count as [opponent]
            // and the score 0 : 1 from its side.
            Assert.Equal(word.Length, Count(a.Screen(), "[me]"));
            sb = b.WaitFor("[opponent]");
            Assert.Equal(word.Length, Count(sb, "[opponent]"));
            Assert.Contains("scoreText \"0 : 1\"", sb);

            // a sends emoji 2 (cry), and b answers with emoji 3 (angry).
            a.Do("tap GameLayer OnEmojiButtonClickListener", "tap GameLayer OnEmoji2BtnClickListener");
            Assert.Contains("myEmojiDialogGo/myEmojiImage [cry]", a.Screen());
            b.WaitFor("opponentEmojiDialogGo/opponentEmojiImage [cry]");
            b.Do("tap GameLayer OnEmojiButtonClickListener", "tap GameLayer OnEmoji3BtnClickListener");
            a.Until(() => a.Screen().Contains("opponentEmojiDialogGo/opponentEmojiImage [angry]"));

            // Past the 11-15 s after which an AI would take over a match that found nobody.
            a.Do("wait 16");
            // b also runs 16 s, and afterwards both still name each other, with the same board and
            // the same claimed word.
            sb = b.Do("wait 16");
            sa = a.Screen();
            Assert.Contains("battleTitleGo/playerTwoNameText \"" + bName + "\"", sa);
            Assert.Contains("battleTitleGo/playerTwoNameText \"" + aName + "\"", sb);
            Assert.Equal(Letters(sb), Letters(sa));
            Assert.Equal(word.Length, Count(sb, "[opponent]"));

            Finish(a, b);
            // Emoji still relay after the game, shown inside the result panels.
            a.Do("tap WinPanel OnEmojiButtonClickListener", "tap GameLayer OnEmoji0BtnClickListener");
            Assert.Contains("WinPanel/myEmojiDialogGo/myEmojiImage [smile]", a.Screen());
            b.WaitFor("LosePanel/opponentEmojiDialogGo/opponentEmojiImage [smile]");
        }

        [Fact]
        public void RematchAcceptedStartsANewBoardOnBothAndDeclinedSendsBothHome()
        {
            using var s = new TestServer();
            using var b = new OtherPlayer(s);
            using var a = new Game(server: s);
            Match(a, b, out string aName, out string bName);
            Finish(a, b);

            // a asks for a rematch, and b gets a two-button popup with a's name and an Accept
            // button.
            a.Do("tap SettlemenPanel OnRematchButtonClickListener");
            string sb = b.WaitFor("twoButtonPanelText");
            Assert.Contains("twoButtonPanelText \"" + PVPSdk.PVPGlobal.player.name + "\\nrequests to challenge you\"", sb);
            Assert.Contains("twoButtonPanelAgreeBtnText \"Accept\"", sb);
            b.Do("tap PopUpPanel OnAgreeButtonClickListener");
            // Both sides reset to 0 : 0 with no settlement panel left.
            sb = Together(a, b, "scoreText \"0 : 0\"", "scoreText \"0 : 0\"");
            string sa = a.Screen();
            Assert.DoesNotContain("SettlemenPanel", sa);
            Assert.DoesNotContain("SettlemenPanel", sb);
            Assert.Equal(GameInfo._instance.letterStr, Letters(sa));
            Assert.Equal(Letters(sa), Letters(sb));
            // Every letter of every answer word is hidden again on b.
            Assert.Equal(GameInfo._instance.answerShowStrArr.Sum(w => w.Length), Count(sb, "[hidden]"));

            // The new board gets a second before a swipes, as after Pair.
            a.Do("wait 1");
            Finish(a, b);
            a.Do("tap SettlemenPanel OnRematchButtonClickListener");
            b.WaitFor("requests to challenge you");
            // b declines and goes home, while a is told its opponent has left, loses the rematch
            // button and shows the leave image.
            sb = b.Do("tap PopUpPanel OnRejectButtonClickListener", "wait 1.5");
            a.Until(() => a.Screen().Contains("oneButtonPanelText \"Your opponent has left!\""));
            sa = a.Screen();
            Assert.Contains("WinPanel/winLeftImageGo", sa);
            Assert.DoesNotContain("winRematchBtnTf", sa);
            // The refused side goes home by itself two seconds later.
            a.Do("wait 4");
            Assert.Contains("HomeLayer/nameText", a.Screen());
            Assert.DoesNotContain("Canvas/GameLayer", a.Screen());
            Assert.Contains("HomeLayer/nameText", sb);
            Assert.DoesNotContain("Canvas/GameLayer", sb);
        }

        [Fact]
        public void QuittingCountsAGameAndTheOneWhoStaysWinsWhenTheOpponentLeavesOrDrops()
        {
            using var s = new TestServer();
            using var b = new OtherPlayer(s);
            using var a = new Game(server: s);
            Match(a, b, out string aName, out string bName);
            // Counts taken before quitting, to show that the quit adds a game but no win.
            int games = GameInfo._instance.gamePlayer.totalNumber, wins = GameInfo._instance.gamePlayer.winCount;
            // Back asks for confirmation, and its Quit is the popup's reject button.
            a.Do("tap GameLayer OnBackButtonClickListener");
            string sa = a.Screen();
            Assert.Contains("twoButtonPanelText \"Are you sure to quit the game?\"", sa);
            Assert.Contains("twoButtonPanelRejectBtnText \"Quit\"", sa);
            a.Do("tap PopUpPanel OnRejectButtonClickListener");
            // a has left the room once isInRoom turns false.
            a.Until(() => !PVPSdk.PVPGlobal.isInRoom);
            a.Do("wait 1");
            Assert.Contains("HomeLayer/nameText", a.Screen());
            Assert.False(NetWorkManager.IsPlayerMatched);
            GamePlayer saved = UnityEngine.JsonUtility.FromJson<GamePlayer>(UnityEngine.PlayerPrefs.GetString("infos"));
            Assert.Equal((games + 1, wins), (saved.totalNumber, saved.winCount));

            // b is told it already won, and the popup's reject button takes it on to a 0 : 0 win
            // panel with the leave image.
            string sb = b.WaitFor("Your opponent has left. You already won this game.");
            Assert.Contains("twoButtonPanelAgreeBtnText \"Continue\"", sb);
            sb = b.Do("tap PopUpPanel OnRejectButtonClickListener", "wait 0.5");
            Assert.Contains("WinPanel/winScoreText \"0 : 0\"", sb);
            Assert.Contains("WinPanel/winLeftImageGo", sb);

            // A second match; b claims most words, then its process dies.
            b.Do("tap SettlemenPanel OnCloseButtonClickListener", "wait 2");
            // Pair is used without the tutorial, since both players have already played it.
            Pair(a, b, aName, bName);
            string[] words = GameInfo._instance.answerShowStrArr;
            // b claims one more than half the words, and a's score reaches that count before b's
            // process dies.
            b.Do(words.Take(words.Length / 2 + 1).Select(w => "swipe " + w).ToArray());
            a.Until(() => a.Screen().Contains("scoreText \"0 : " + (words.Length / 2 + 1) + "\""));
            // Kill sends no leave, so a learns of it only through the dropped connection.
            b.Kill();
            a.Until(() => a.Screen().Contains("Your opponent has lost connection. You already won this game."));
            a.Do("tap PopUpPanel OnAgreeButtonClickListener", "wait 1");
            Assert.DoesNotContain("TwoButtonPanel", a.Screen());
            // wins is read after the drop message, so the +1 below comes from finishing the board.
            wins = GameInfo._instance.gamePlayer.winCount;
            // a claims the rest. With 5 words, b took 3 and a takes 2, so the panel reads 2 : 3
            // and a still wins.
            foreach (string w in words.Skip(words.Length / 2 + 1)) a.Do("swipe " + w);
            a.Do("wait 1.5");
            sa = a.Screen();
            Assert.Contains("WinPanel [WinPanel]", sa);
            Assert.Contains("winScoreText \"" + (words.Length - words.Length / 2 - 1) + " : " + (words.Length / 2 + 1) + "\"", sa);
            Assert.Equal(wins + 1, GameInfo._instance.gamePlayer.winCount);
        }

        [Fact]
        public void RematchAgainstTheAiSaysTheOpponentHasLeft()
        {
            // No shared server: a is alone on its own server, so its match falls to the AI.
            using var a = new Game();
            a.Do(Tutorial);
            // The AI comes 11-15 s after nobody was found, its first word 11-19 s after that.
            a.Do("tap HomeLayer OnQuickMatchClickListener", "wait 19");
            Assert.True(GameInfo._instance.playerList[0].isAI);
            // Claiming every word ends the game, and against the AI the result shows the leave
            // image and no rematch button.
            foreach (string w in GameInfo._instance.answerShowStrArr) a.Do("swipe " + w);
            string sa = a.Do("wait 1.5") + a.Screen();
            Assert.Contains("WinPanel/winLeftImageGo", sa);
            Assert.DoesNotContain("winRematchBtnTf", sa);
            // Tapping rematch anyway gives a one-button popup saying the opponent has left, and OK
            // takes a home.
            a.Do("tap SettlemenPanel OnRematchButtonClickListener");
            Assert.Contains("oneButtonPanelText \"Your opponent has left!\"", a.Screen());
            sa = a.Do("tap PopUpPanel OnOkButtonClickListener", "wait 2") + a.Screen();
            Assert.Contains("HomeLayer/nameText", sa);
            Assert.DoesNotContain("Canvas/GameLayer", sa);
        }

        [Fact]
        public void ACancelledMatchRequestIsNotPairedWhileANewOneIs()
        {
            using var s = new TestServer();
            using var b = new OtherPlayer(s);
            using var a = new Game(server: s);
            string bName = Name(b.Do(Tutorial));
            a.Do(Tutorial);
            // b asks for a match and backs out of the match layer after a second.
            b.Do("tap HomeLayer OnQuickMatchClickListener", "wait 1", "tap MatchLayer OnBackButtonClick", "wait 1");
            bool? finished = null;
            // Records the finished flag of a's match answer; the handler is on the static
            // register, so finally removes it.
            PVPSdk.PVP.Handler.RoomMatchOpponentResponseHandler answer = (e, f, l) => finished = f;
            PVPSdk.PVPGlobal.handlerRegister.roomMatchOpponentResponseHandler += answer;
            try
            {
                a.Do("tap HomeLayer OnQuickMatchClickListener");
                a.Until(() => finished != null);
                // a's request is answered as not finished and a is in no room, so b's cancelled
                // request was not paired.
                Assert.False(finished.Value);
                Assert.False(PVPSdk.PVPGlobal.isInRoom);
                // b's new request pairs with a.
                b.Do("tap HomeLayer OnQuickMatchClickListener");
                // For b, the check is only that some opponent name shows.
                Together(a, b, "battleTitleGo/playerTwoNameText \"" + bName + "\"", "battleTitleGo/playerTwoNameText");
            }
            finally
            {
                PVPSdk.PVPGlobal.handlerRegister.roomMatchOpponentResponseHandler -= answer;
            }
        }
    }
}
