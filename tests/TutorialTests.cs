/*
 * Plays the first Quick Match, the scripted tutorial against Robot with the letters MEPT. It
 * checks the hand hint, the ME swipe, Robot's T after about three seconds, the popup before PET
 * and the win. A restart on the same prefs then shows that the guide is off and that Quick Match
 * leads to a real match. The second test swipes PET right after the popup and checks that the
 * guide ends without its hint.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
    public class TutorialTests
    {
        [Fact]
        public void FirstQuickMatchIsTheScriptedGameAgainstRobotAndThenTheGuideIsOff()
        {
            using var g = new Game();
            string s = g.Screen();
            // On first start a mask covers the home screen and the quick match button is hidden.
            Assert.Contains("HomeLayer/maskImageGo", s);
            Assert.DoesNotContain("HomeLayer/quickMatchBtnGo", s);

            g.Do("tap HomeLayer OnQuickMatchClickListener");
            g.UntilShown("ControlContainer/handImageGo");
            s = g.Screen();
            Assert.Contains(@"battleTitleGo/playerTwoNameText ""Robot""", s);
            Assert.Equal("MEPT", GameInfo._instance.letterStr);
            // Three rows of the scripted board start hidden.
            Assert.Equal(3, MatchSteps.Rows(s, "hidden"));
            Assert.Contains("ControlContainer/handImageGo", s);
            Assert.Contains(@"noviceGuidanceTipsText ""Swipe the word <color=#00FF00>""ME""", s);

            g.Do("swipe ME");
            s = g.Screen();
            Assert.Contains("SelectedWordPopup [green]", s);
            Assert.Contains(@"AnswerBlock0_1 [me]", s);
            Assert.Contains(@"scoreText ""1 : 0""", s);
            // After about three seconds Robot takes its word, turning AnswerBlock1_2 to the
            // opponent and making the score 1 : 1.
            g.Do("wait 3.2");
            s = g.Screen();
            Assert.Contains(@"AnswerBlock1_2 [opponent]", s);
            Assert.Contains(@"AnswerBlock1_2/Letter ""T""", s);
            Assert.Contains(@"scoreText ""1 : 1""", s);
            Assert.Contains("GameLayer/noviceGuidancePopUp2Go", s);

            // Closing the second popup and waiting 1.5 s brings up the PET hint.
            g.Do("tap GameLayer OnNoviceGuidancePopUp2OKBtnClick", "wait 1.5");
            Assert.Contains(@"""PET""", g.Screen());
            g.Do("swipe PET", "wait 1.2");
            s = g.Screen();
            Assert.Contains(@"AnswerBlock2_0/Letter ""P""", s);
            Assert.Contains("SettlemenPanel/WinPanel", s);
            Assert.Contains(@"WinPanel/winPlayerTwoNameText ""Robot""", s);
            Assert.Contains(@"WinPanel/winScoreText ""2 : 1""", s);
            // Waiting past the result panel lets the finished game be counted in playTime.
            g.Do("wait 5");
            Assert.Equal(1, PlayerPrefs.GetInt("playTime"));

            g.Restart();
            s = g.Screen();
            Assert.DoesNotContain("HomeLayer/maskImageGo", s);
            Assert.Contains("HomeLayer/quickMatchBtnGo", s);
            // Robot comes after 3 to 4 s; a real match waits at least 11 s for a player.
            g.Do("tap HomeLayer OnQuickMatchClickListener", "wait 6");
            s = g.Screen();
            Assert.Contains("Canvas/MatchLayer", s);
            // Six seconds in there is still no opponent name, although the tutorial's Robot came
            // after 3 to 4 s.
            Assert.Equal("", MatchSteps.Text(s, "playerTwoGo/playerTwoNameText"));
            // After 18 s in all, a named opponent other than Robot is there, with another board
            // and no hand.
            g.Do("wait 12");
            s = g.Screen();
            Assert.Matches(@"battleTitleGo/playerTwoNameText ""[^""]+""", s);
            Assert.DoesNotContain(@"""Robot""", s);
            Assert.NotEqual("MEPT", GameInfo._instance.letterStr);
            Assert.DoesNotContain("handImageGo", s);
        }

        [Fact]
        public void PetSwipedBeforeItsHintShowsEndsTheGuideWithoutTheHint()
        {
            using var g = new Game();
            g.Do("tap HomeLayer OnQuickMatchClickListener");
            g.UntilShown("ControlContainer/handImageGo");
            // PET is swiped right after the popup closes, without the 1.5 s wait that would show
            // its hint.
            g.Do("swipe ME", "wait 3.2", "tap GameLayer OnNoviceGuidancePopUp2OKBtnClick", "swipe PET", "wait 3");
            string s = g.Screen();
            Assert.Contains("SettlemenPanel/WinPanel", s);
            Assert.DoesNotContain("noviceGuidance", s);
        }
    }
}
