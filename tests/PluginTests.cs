/*
 * Checks that game actions reach the native plugin as (type, param) tasks recorded by the
 * session's activity, and that a purchase check comes back through the registered billing handler.
 * Step runs a batch of lines, asserts each expected task was recorded in any order, then clears
 * the list so the next batch sees only its own tasks.
 */
using System.Collections.Generic;
using PVPSdk;
using Xunit;

namespace Tests
{
    public class PluginTests
    {
        [Fact]
        public void AdsAnalyticsShareMailStorePageAndBackReachThePlugin()
        {
            using var game = new Game();
            // The list is held by reference, so tasks added during Do show up here and Clear
            // empties the recorder itself.
            List<(int Type, string Param)> tasks = game.Session.Activity.Tasks;
            void Step(string[] lines, params (PluginTaskType Type, string Param)[] want)
            {
                game.Do(lines);
                // Only presence is required; extra tasks in a step do not fail it.
                foreach (var w in want) Assert.Contains(((int)w.Type, w.Param), tasks);
                tasks.Clear();
            }
            // With no lines run, startup alone must already have asked for the home interstitial
            // and the banner.
            Step(new string[0], (PluginTaskType.ShowInterstitialHome, ""), (PluginTaskType.ShowBanner, ""));
            Step(new[] { "tap HomeLayer OnDailyPuzzleClickListener", "wait 1" },
                (PluginTaskType.SendAdjustEvent, "Daily"), (PluginTaskType.SendDesignEvent, "Daily"), (PluginTaskType.ShowBanner, ""));
            Step(new[] { "key escape", "wait 1", "tap HomeLayer OnRankBtnClickListener" }, (PluginTaskType.ShowBanner, ""), (PluginTaskType.HideBanner, ""));
            // Leaving a match with escape asks for the interstitial with the "backmain" parameter.
            Step(new[] { "tap RankLayer OnBackBtnClick", "tap HomeLayer OnQuickMatchClickListener", "wait 1", "key escape", "wait 1" },
                (PluginTaskType.SendAdjustEvent, "Match"), (PluginTaskType.SendDesignEvent, "Match"), (PluginTaskType.ShowInterstitialParam, "backmain"));
            // The final escape on the home screen is passed on as a back press.
            Step(new[] { "tap Canvas OnShareButtonClickListener", "tap Canvas OnContactUsButtonClicklistener", "tap HomeLayer OnRateBtnClickListener", "key escape" },
                (PluginTaskType.Share, GameInfo._instance.shareStr), (PluginTaskType.SendEmail, "support@feedback.example"),
                (PluginTaskType.RateUs, "https://play.google.com/store/apps/details?id=com.example.puzzleapp"), (PluginTaskType.OnBackPressed, ""));
        }

        [Fact]
        public void PurchaseCheckReachesTheBillingHandlerAsNotValid()
        {
            using var game = new Game();
            (int, bool, string)? answer = null;
            // The handler stores the callback's three arguments so they can be compared after
            // Until returns.
            PVPSdk.PVP.Handler.PaymentCheckGooglePlayBillingHandler h = (e, valid, data) => answer = (e, valid, data);
            PVPGlobal.handlerRegister.paymentCheckGooglePlayBillingHandler += h;
            try
            {
                Payment.CheckGooglePlayBilling("{\"orderId\":\"7\"}", "signature");
                game.Until(() => answer != null);
            }
            finally
            {
                // Removed in finally so a timed-out Until does not leave it on the shared
                // register.
                PVPGlobal.handlerRegister.paymentCheckGooglePlayBillingHandler -= h;
            }
            // Expected: code 0, not valid, and the purchase data handed back unchanged.
            Assert.Equal((0, false, "{\"orderId\":\"7\"}"), answer);
        }
    }
}
