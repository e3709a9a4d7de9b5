using Xunit;

namespace Tests
{
    public class BootTests
    {
        [Fact]
        public void FirstStartRegistersAGuestAndALaterStartSignsInAsTheSamePlayer()
        {
            using var game = new Game();
            string home = game.Screen();
            Assert.Matches(@"HomeLayer/nameText ""Guest_\d+""", home);
            Assert.Contains(@"HomeLayer/levelText ""1""", home);
            Assert.Contains(@"HomeLayer/randText ""Novice""", home);
            string name = System.Text.RegularExpressions.Regex.Match(home, @"Guest_\d+").Value;

            game.Restart();
            Assert.Contains(name, game.Screen());
        }
    }
}
