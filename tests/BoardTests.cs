/*
 * Plays an AI match and a hard daily puzzle to check how the board judges swipes and indexes its
 * rows. A swipe is judged by its popup colour, its sound entry, the score text and block shakes,
 * which are read from each block's Animator. The second test checks that a word's row index counts
 * only the rows still hidden.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class BoardTests
    {
        static string Trigger(GameObject go)
        {
            // "Shake" as the last trigger marks a block shaken by the latest judgement.
            return go.GetComponent<Animator>().lastTrigger;
        }

        [Fact]
        public void SwipesAreJudgedGreenYellowOrRed()
        {
            using var g = new Game();
            MatchSteps.PastTutorial(g);
            MatchSteps.StartAiGame(g);
            GameInfo info = GameInfo._instance;
            string word = info.answerShowStrArr[0];
            Assert.Contains(@"scoreText ""0 : 0""", g.Screen());

            // A first find turns green: its letters fill row 0, the row becomes the player's, one
            // fewer row is hidden and the score goes to 1 : 0.
            g.Do("swipe " + word);
            string s = g.Screen();
            Assert.Contains("SelectedWordPopup [green]", s);
            Assert.Contains("rightOrderClip", s);
            for (int j = 0; j < word.Length; j++) Assert.Contains("AnswerBlock0_" + j + "/Letter \"" + word[j] + "\"", s);
            Assert.Contains("AnswerBlock0_0 [me]", s);
            Assert.Equal(info.answerShowStrArr.Length - 1, MatchSteps.Rows(s, "hidden"));
            Assert.Contains(@"scoreText ""1 : 0""", s);

            // The same word again is yellow: row 0's blocks shake and the score stays put.
            g.Do("swipe " + word);
            s = g.Screen();
            Assert.Contains("SelectedWordPopup [yellow]", s);
            Assert.Contains("repeatOrderClip", s);
            for (int j = 0; j < word.Length; j++) Assert.Equal("Shake", Trigger(Host.Session.Find("AnswerBlock0_" + j)));
            Assert.Contains(@"scoreText ""1 : 0""", s);

            // A word of the puzzle that the board does not hold.
            string extra = info.answerStrArr.First(w => !info.answerShowStrArr.Contains(w));
            g.Do("swipe " + extra);
            s = g.Screen();
            Assert.Contains("SelectedWordPopup [yellow]", s);
            Assert.Equal(info.answerShowStrArr.Length - 1, MatchSteps.Rows(s, "hidden"));
            Assert.Contains(@"scoreText ""1 : 0""", s);

            string letters = info.letterStr;
            // Builds every ordered pair of the puzzle's letters and takes the first one with two
            // different letters that is no answer. Only that pair's blocks shake; a letter
            // appearing twice among the blocks is checked on its first block only.
            string wrong = (from a in letters from b in letters select "" + a + b).First(w => w[0] != w[1] && !info.answerStrArr.Contains(w));
            g.Do("swipe " + wrong);
            s = g.Screen();
            Assert.Contains("SelectedWordPopup [red]", s);
            Assert.Contains("wrongOrderClip", s);
            GameObject[] blocks = ControlContainerController._instance.blockGoArr;
            foreach (char c in wrong) Assert.Equal("Shake", Trigger(blocks.First(b => b.GetComponent<BlockController>().letter == c)));
            Assert.All(blocks.Where(b => !wrong.Contains(b.GetComponent<BlockController>().letter)), b => Assert.NotEqual("Shake", Trigger(b)));
            Assert.Equal(info.answerShowStrArr.Length - 1, MatchSteps.Rows(s, "hidden"));
            Assert.Contains(@"scoreText ""1 : 0""", s);

            // A word the opponent claimed is a repeat too, and stays the opponent's.
            MatchSteps.WaitFor(g, () => MatchSteps.Rows(g.Screen(), "opponent") == 1);
            // The row number comes from the first opponent-owned row. Swiping that word shakes it
            // but leaves it the opponent's, and the score reads 1 : 1 with the AI's claim.
            int row = int.Parse(Regex.Match(g.Screen(), @"AnswerBlock(\d+)_0 \[opponent\]").Groups[1].Value);
            g.Do("swipe " + info.answerShowStrArr[row]);
            s = g.Screen();
            Assert.Contains("SelectedWordPopup [yellow]", s);
            Assert.Equal("Shake", Trigger(Host.Session.Find("AnswerBlock" + row + "_0")));
            Assert.Contains("AnswerBlock" + row + "_0 [opponent]", s);
            Assert.Contains(@"scoreText ""1 : 1""", s);
        }

        [Fact]
        public void RowIndexOfAWordIsItsPlaceAmongTheHiddenRowsAndMinusOneOnceShown()
        {
            using var g = new Game();
            MatchSteps.PastTutorial(g);
            g.Do("tap HomeLayer OnDailyPuzzleClickListener", "wait 1", "tap DailyChallengeLayer OnDayBtnClickListener 1", "tap DailyChallengeLayer OnHardBtnClickListener");
            MatchSteps.UntilTouchable(g);
            string[] words = GameInfo._instance.answerShowStrArr;
            AnswerContainerController board = AnswerContainerController._instance;
            // All rows start hidden, so each word's index is its board position, and a word not on
            // the board gives −1.
            for (int i = 0; i < words.Length; i++) Assert.Equal(i, board.GetAnswerBlockArrListShowIndex(words[i]));
            Assert.Equal(-1, board.GetAnswerBlockArrListShowIndex("ZZZ"));

            // Revealing words[1] makes it −1 and shifts each later word down by one. With four
            // words A B C D, revealing B leaves A 0, C 1 and D 2.
            g.Do("swipe " + words[1]);
            Assert.Equal(-1, board.GetAnswerBlockArrListShowIndex(words[1]));
            Assert.Equal(0, board.GetAnswerBlockArrListShowIndex(words[0]));
            for (int i = 2; i < words.Length; i++) Assert.Equal(i - 1, board.GetAnswerBlockArrListShowIndex(words[i]));

            // Revealing the rest from the end down leaves words[0] as the only hidden row, still
            // at index 0. The last swipe plus 2.2 s ends the puzzle on the daily settlement.
            for (int i = words.Length - 1; i >= 2; i--) g.Do("swipe " + words[i]);
            Assert.Equal(0, board.GetAnswerBlockArrListShowIndex(words[0]));
            Assert.Equal(1, MatchSteps.Rows(g.Screen(), "hidden"));
            g.Do("swipe " + words[0], "wait 2.2");
            Assert.All(words, w => Assert.Equal(-1, board.GetAnswerBlockArrListShowIndex(w)));
            Assert.Contains("SettlemenPanel/DailyPanel", g.Screen());
        }
    }
}
