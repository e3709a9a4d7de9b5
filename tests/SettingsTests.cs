/*
 * Checks the settings layer's sound and music toggles, the PlayerPrefs values they write and
 * whether those values survive a restart. It also checks whether clips are then played, and what
 * the share, contact and how-to-play buttons do. Screens come back as text from the session, in
 * which each toggle prints its on/off state and image. A closing "sounds:" line lists the clips
 * played since the last screen.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
    public class SettingsTests
    {
        /// <summary>
        /// Cast to int for comparison with the (type, param) tuples that Session.Activity.Tasks
        /// holds.
        /// </summary>
        const int SendEmail = (int)PluginTaskType.SendEmail, Share = (int)PluginTaskType.Share;

        [Fact]
        public void TogglesAreStoredAndObeyedAndTheButtonsReachTheirTasks()
        {
            using var g = new Game();
            // With fresh prefs both toggles start on.
            string s = g.Do("tap HomeLayer OnSettingBtnClickListener", "screen");
            Assert.Contains("SettingLayer/soundToggle on\n", s);
            Assert.Contains("soundToggle/SoundOn", s);
            Assert.Contains("SettingLayer/musicToggle on\n", s);
            Assert.Contains("musicToggle/MusicOn", s);

            // All four taps run before a single screen, so that screen shows the toggles' final
            // state and every clip the taps played.
            s = g.Do("tap SettingLayer/soundToggle OnPointerClick", "tap SettingLayer/musicToggle OnPointerClick",
                "tap SettingLayer OnShareBtnClickListener", "tap SettingLayer OnContactUsBtnClickListener", "screen");
            Assert.Contains("SettingLayer/soundToggle off\n", s);
            Assert.Contains("soundToggle/SoundOff", s);
            Assert.DoesNotContain("SoundOn", s);
            Assert.Contains("SettingLayer/musicToggle off\n", s);
            Assert.Contains("musicToggle/MusicOff", s);
            // An empty sounds line: with sound off, the two button taps played no clip.
            Assert.Contains("sounds:\n", s);
            Assert.Equal(0, PlayerPrefs.GetInt("soundState"));
            Assert.Equal(0, PlayerPrefs.GetInt("musicState"));
            // Share sends the game's share text, and the contact button adds an email task.
            Assert.Contains((Share, GameInfo._instance.shareStr), g.Session.Activity.Tasks);
            Assert.Contains((SendEmail, "support@feedback.example"), g.Session.Activity.Tasks);

            // After a restart on the same prefs file, both toggles come back off.
            g.Restart();
            s = g.Do("tap HomeLayer OnSettingBtnClickListener", "screen");
            Assert.Contains("SettingLayer/soundToggle off\n", s);
            Assert.Contains("soundToggle/SoundOff", s);
            Assert.Contains("SettingLayer/musicToggle off\n", s);
            Assert.Contains("sounds:\n", s);

            s = g.Do("tap SettingLayer/soundToggle OnPointerClick", "tap SettingLayer OnHowToPlayBtnClickListener", "screen");
            Assert.Contains("SettingLayer/soundToggle on\n", s);
            Assert.Contains("soundToggle/SoundOn", s);
            Assert.Contains("HowToPlayLayer/Dot0 [buttonOn]", s);
            // Sound is on again, so the how-to-play tap plays the normal button clip.
            Assert.Contains("sounds: normalButtonClip\n", s);
            Assert.Equal(1, PlayerPrefs.GetInt("soundState"));
        }

        // The matching and progress-bar loops play on the background source, yet follow the sound
        // toggle, not the music one.
        [Fact]
        public void MatchAndProgressBarLoopsFollowTheSoundToggleNotTheMusicToggle()
        {
            using var g = new Game();
            // Sound is turned off while music stays on.
            g.Do("tap HomeLayer OnSettingBtnClickListener", "tap SettingLayer/soundToggle OnPointerClick", "screen", "tap SettingLayer OnBackBtnClickListener", "wait 1");
            GameRounds.Tutorial(g);
            // Sound off silences the whole tutorial even though music is still on.
            Assert.Contains("sounds:\n", g.Screen());
            GameRounds.Home(g);

            // Sound goes back on and music off; the loops checked below must still play.
            g.Do("tap HomeLayer OnSettingBtnClickListener", "tap SettingLayer/soundToggle OnPointerClick", "tap SettingLayer/musicToggle OnPointerClick",
                "tap SettingLayer OnBackBtnClickListener", "wait 1", "screen");
            GameRounds.WinAi(g);
            string s = g.Screen();
            Assert.Contains(" matchClip ", s);
            Assert.Contains(" progressBarAddClip", s);
        }
    }
}
