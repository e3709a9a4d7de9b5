/*
 * Opens the how-to-play pages from settings and checks paging by forward and back buttons and by
 * horizontal drags. Page reads the lit dot from the screen text and the scroll position from the
 * live scroll rect, so each assertion checks that the dots and the view agree. Open builds a new
 * Game and navigates to the layer, and each test disposes it with using.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Host;
using Xunit;

namespace Tests
{
    public class HowToPlayTests
    {
        // The lit dot's number, and the page the view shows (0, 0.5, 1 = pages 1, 2, 3).
        static string Page(Game g)
        {
            // Collects the digit of every dot showing buttonOn; two lit dots would read "0,1" and
            // fail the equality checks.
            var on = Regex.Matches(g.Screen(), @"HowToPlayLayer/Dot(\d) \[buttonOn\]").Select(m => m.Groups[1].Value);
            float at = GameController._instance.howToPlayLayerController.scrollRect.horizontalNormalizedPosition;
            // "0.###" with the invariant culture keeps the text stable: 0.5 prints "0.5" and 1
            // prints "1" in any locale.
            return string.Join(",", on) + " at " + at.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture);
        }

        static Game Open()
        {
            var g = new Game();
            // The how-to-play layer opens over the settings layer, which stays open underneath.
            g.Do("tap HomeLayer OnSettingBtnClickListener", "tap SettingLayer OnHowToPlayBtnClickListener");
            return g;
        }

        [Fact]
        public void ThreePagesTurnByButtonsAndDragsWithTheDotsFollowing()
        {
            using var g = Open();
            Assert.Equal("0 at 0", Page(g));
            g.Do("tap HowToPlayLayer OnForwardButtonClick");
            Assert.Equal("1 at 0.5", Page(g));
            g.Do("tap HowToPlayLayer OnForwardButtonClick");
            Assert.Equal("2 at 1", Page(g));
            // Two back taps from the third page return to the first.
            g.Do("tap HowToPlayLayer OnBackButtonClick", "tap HowToPlayLayer OnBackButtonClick");
            Assert.Equal("0 at 0", Page(g));
            // A negative drag turns toward later pages; the wait lets the snap finish before Page
            // reads the position.
            g.Do("drag HowToPlayLayer -700", "wait 1");
            Assert.Equal("1 at 0.5", Page(g));
            g.Do("drag HowToPlayLayer -700", "wait 1");
            Assert.Equal("2 at 1", Page(g));
            g.Do("drag HowToPlayLayer 700", "wait 1");
            Assert.Equal("1 at 0.5", Page(g));
            g.Do("tap HowToPlayLayer OnCloseButtonClickListener", "wait 1");
            // Closing removes only this layer; settings stay open below.
            Assert.Null(Session.Find("Canvas/HowToPlayLayer"));
            Assert.NotNull(Session.Find("Canvas/SettingLayer"));
        }

        [Fact]
        public void PagesStopAtBothEndsAndAShortDragSnapsBack()
        {
            using var g = Open();
            // A back tap and a rightward drag on the first page both leave it there.
            g.Do("tap HowToPlayLayer OnBackButtonClick", "drag HowToPlayLayer 700", "wait 1");
            Assert.Equal("0 at 0", Page(g));
            // A 150 drag snaps back but a 250 drag turns the page, in both directions.
            g.Do("drag HowToPlayLayer -150", "wait 1");
            Assert.Equal("0 at 0", Page(g));
            g.Do("drag HowToPlayLayer -250", "wait 1");
            Assert.Equal("1 at 0.5", Page(g));
            g.Do("drag HowToPlayLayer 150", "wait 1");
            Assert.Equal("1 at 0.5", Page(g));
            // On the last page, forward taps and a further leftward drag leave it there.
            g.Do("tap HowToPlayLayer OnForwardButtonClick", "tap HowToPlayLayer OnForwardButtonClick", "drag HowToPlayLayer -700", "wait 1");
            Assert.Equal("2 at 1", Page(g));
        }

        // A second tap on close during its animation is ignored: one click sound, and the settings
        // below stay open and closable by the back key.
        [Fact]
        public void ASecondCloseTapDuringTheAnimationIsIgnored()
        {
            using var g = Open();
            g.Screen();
            string s = g.Do("tap HowToPlayLayer OnCloseButtonClickListener", "tap HowToPlayLayer OnCloseButtonClickListener", "wait 1", "screen");
            // The sounds line ends after a single clip name, so the second tap played nothing.
            Assert.Contains("sounds: normalButtonClip\n", s);
            Assert.Null(Session.Find("Canvas/HowToPlayLayer"));
            // Escape still reaches the settings layer and closes it.
            g.Do("key escape", "wait 1");
            Assert.Null(Session.Find("Canvas/SettingLayer"));
        }

        [Fact]
        public void AButtonTappedWhileADragSnapsShowsThePageItsDotNames()
        {
            using var g = Open();
            // The drag already moves the dot to the second page while it snaps, so the forward tap
            // lands on the third and the view follows.
            g.Do("drag HowToPlayLayer -700", "tap HowToPlayLayer OnForwardButtonClick", "wait 1");
            Assert.Equal("2 at 1", Page(g));
        }
    }
}
