/*
 * Checks that the on-screen log shows only messages of the level set on LogManager, and that
 * JudgeDeviceType and AnimatorUtils.GetClipLength give the expected results for set screen sizes
 * and clip names.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
    public class UtilityTests
    {
        [Fact]
        public void OnScreenLogShowsOnlyMessagesOfTheLevelSet()
        {
            using var game = new Game();
            LogManager log = Object.FindObjectOfType<LogManager>();
            Debug.Log("note 1");
            Debug.LogError("fault 1");
            // Before any level is set, neither message reaches the screen.
            Assert.DoesNotContain("gui:", game.Do("wait 0.1", "screen"));

            log.Level = LogLevel.Log;
            Debug.Log("note 2");
            Debug.LogError("fault 2");
            string shown = game.Do("wait 0.1", "screen");
            Assert.Contains("gui: ", shown);
            Assert.Contains("note 2", shown);
            Assert.DoesNotContain("fault 2", shown);

            log.Level = LogLevel.Error;
            Debug.Log("note 3");
            Debug.LogError("fault 3");
            shown = game.Do("wait 0.1", "screen");
            Assert.Contains("fault 3", shown);
            Assert.DoesNotContain("note", shown);
            // This fault was logged under Log level, so it stays hidden after the switch to Error.
            Assert.DoesNotContain("fault 2", shown);
        }

        [Fact]
        public void DeviceTypeComesFromTheScreenDiagonalAndClipLengthFromItsName()
        {
            try
            {
                // No screen values are set yet, so the default screen must judge as a phone.
                Assert.Equal(DeviceType.AndroidPhone, JudgeDeviceType.Judge());
                (Screen.width, Screen.height, Screen.dpi) = (1536, 2048, 264);
                Assert.Equal(DeviceType.AndroidPad, JudgeDeviceType.Judge());
                (Screen.width, Screen.height, Screen.dpi) = (420, 560, 100);
                // At 100 dpi, 420x560 is a 700-pixel, 7-inch diagonal; one pixel less in height
                // gives a phone, so the pair pins the boundary.
                Assert.Equal(DeviceType.AndroidPad, JudgeDeviceType.Judge());
                (Screen.width, Screen.height, Screen.dpi) = (420, 559, 100);
                Assert.Equal(DeviceType.AndroidPhone, JudgeDeviceType.Judge());

                Animator animator = new GameObject("Panel").AddComponent<Animator>();
                Assert.Equal(0f, AnimatorUtils.GetClipLength(null, "Open"));
                // An animator with no controller returns 0, like a null animator.
                Assert.Equal(0f, AnimatorUtils.GetClipLength(animator, "Open"));
                // The null first clip must be passed over for the lookups below.
                animator.runtimeAnimatorController = new RuntimeAnimatorController
                {
                    animationClips = new[] { null, new AnimationClip { name = "Open", length = 0.5f }, new AnimationClip { name = "Close", length = 1.25f } }
                };
                Assert.Equal(1.25f, AnimatorUtils.GetClipLength(animator, "Close"));
                Assert.Equal(0.5f, AnimatorUtils.GetClipLength(animator, "Open"));
                // An unmatched name also returns 0.
                Assert.Equal(0f, AnimatorUtils.GetClipLength(animator, "Fly"));
            }
            finally
            {
                // Sits in finally, so it runs even when an assertion throws.
                EngineLoop.Reset();
            }
        }
    }
}
