using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class PuzzleDataTests
    {
        /// <summary>
        /// Each entry as the game parsed it: its words are made of the wheel's letters (each used at
        /// most as often as it is on the wheel), none twice, and a swipe of the whole wheel fits the
        /// line's nine blocks.
        /// </summary>
        static void AssertEntries(List<string> list, int minWords)
        {
            Assert.NotEmpty(list);
            foreach (string entry in list)
            {
                string[] f = entry.Split(',');
                string[] words = f.Skip(1).ToArray();
                Assert.True(f[0].Length <= 9, entry);
                Assert.True(words.Length >= minWords, entry);
                Assert.True(words.Distinct().Count() == words.Length, entry);
                foreach (string w in words)
                {
                    var left = f[0].ToList();
                    Assert.True(w.Length > 0 && w.All(c => left.Remove(c)), w + " in " + entry);
                }
            }
        }

        [Fact]
        public void PuzzleFilesHoldWordsOfTheirLettersAndEnoughForEachDifficulty()
        {
            using var g = new Game();
            GameInfo info = GameInfo._instance;
            // A battle board shows 5, 7, and 9 or 11 of an entry's words.
            AssertEntries(info.battleEasyList, 6);
            AssertEntries(info.battleNormalList, 8);
            AssertEntries(info.battleHardList, 12);
            Assert.True(info.battleEasyList.Count >= 10);
            AssertEntries(info.dailyEasyList, 1);
            AssertEntries(info.dailyNormalList, 1);
            AssertEntries(info.dailyHardList, 1);
        }

        [Fact]
        public void EachOfTheFirstTenEasyGamesTakesItsOwnBlockOfPuzzlesThenTheLevelPicksTheList()
        {
            using var g = new Game();
            GameInfo info = GameInfo._instance;
            info.isNoviceGuidance = false;
            List<string> easy = info.battleEasyList;
            int block = easy.Count / 10;
            for (int k = 0; k < 10; k++)
            {
                Assert.Equal(k, PlayerPrefs.GetInt("BattleEasyNum"));
                Assert.Equal(easy[block * k + k % block].Replace(',', '_'), GameData.GetBattleLevelData(k));
                Assert.Equal(BattleLevel.BattleEasy, info.battleLevel);
            }
            Assert.Equal(easy[23 % easy.Count].Replace(',', '_'), GameData.GetBattleLevelData(23));
            Assert.Equal(10, PlayerPrefs.GetInt("BattleEasyNum"));
            Assert.Equal(easy[23 % easy.Count].Split(',').Skip(1), info.answerStrArr);

            // Levels 1-4 play easy, 5-14 normal, 15 on hard (level 5 starts at 150 exp, 15 at
            // 1350); the board shows 5, 7, or 9 or 11 of the entry's words.
            var picks = new[] { (149f, info.battleEasyList, BattleLevel.BattleEasy, 5), (150f, info.battleNormalList, BattleLevel.BattleNormal, 7),
                (1349f, info.battleNormalList, BattleLevel.BattleNormal, 7), (1350f, info.battleHardList, BattleLevel.BattleHard, 9) };
            foreach (var (exp, list, level, shown) in picks)
            {
                info.gamePlayer.exp = exp;
                Assert.Equal(list[23 % list.Count].Replace(',', '_'), GameData.GetBattleLevelData(23));
                Assert.Equal(level, info.battleLevel);
                string[] board = GameData.GetPVPAnswerStrArr(info.answerStrArr).Split('_');
                Assert.True(board.Length == shown || shown == 9 && board.Length == 11, board.Length + " words");
                Assert.Equal(board.Length, board.Distinct().Count());
                Assert.All(board, w => Assert.Contains(w, info.answerStrArr));
            }
        }
    }
}
