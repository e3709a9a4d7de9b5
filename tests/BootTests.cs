/*
 * At boot the game asks the plugin for the "share" and "rate" online parameters and sets the share
 * text and rate thresholds from the answers. It fills six puzzle lists and opens scene 1 on the
 * home layer. Changing the session's online config and restarting shows how both answers are
 * parsed.
 */
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    public class BootTests
    {
        [Fact]
        public void BootReadsRemoteSettingsAndPuzzleFilesThenOpensTheMainScene()
        {
            using var game = new Game();
            GameInfo info = GameInfo._instance;
            Assert.Contains(((int)PluginTaskType.GetOnlineConfigParam, "share"), game.Session.Activity.Tasks);
            Assert.Contains(((int)PluginTaskType.GetOnlineConfigParam, "rate"), game.Session.Activity.Tasks);
            Assert.StartsWith("Challenge this ", info.shareStr);
            // These are the values read from the session's default config answers.
            Assert.Equal((2, 2), (info.winRateOLConfigNum, info.dailyRateOLConfigNum));
            Assert.Equal(new[] { 5, 5 }, info.laterRateOLConfigNumArr);
            foreach (List<string> list in new[] { info.battleEasyList, info.battleNormalList, info.battleHardList, info.dailyEasyList, info.dailyNormalList, info.dailyHardList })
            {
                Assert.NotEmpty(list);
            }
            Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
            Assert.Contains("Canvas/HomeLayer [HomeLayer]", game.Screen());

            game.Settings.OnlineConfig["share"] = "Beat me at words";
            // The rate answer has '}'-separated key=value fields, and "later" takes a
            // comma-separated list, giving 3, 4 and {6, 7, 8}.
            game.Settings.OnlineConfig["rate"] = "win=3}daily=4}later=6,7,8";
            game.Restart();
            info = GameInfo._instance;
            Assert.Equal("Beat me at words", info.shareStr);
            Assert.Equal((3, 4), (info.winRateOLConfigNum, info.dailyRateOLConfigNum));
            Assert.Equal(new[] { 6, 7, 8 }, info.laterRateOLConfigNumArr);
            Assert.NotEmpty(info.battleEasyList);
        }
    }
}
