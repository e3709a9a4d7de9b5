using UnityEngine;

namespace Tests
{
    /// <summary>
    /// Whole rounds typed as a player plays them: the first-game tutorial, a won game against the
    /// AI, a cleared daily puzzle.
    /// </summary>
    static class GameRounds
    {
        public static void Tutorial(Game g)
        {
            g.Do("tap HomeLayer OnQuickMatchClickListener", "wait 10", "swipe ME", "wait 6",
                "tap GameLayer OnNoviceGuidancePopUp2OKBtnClick", "wait 1", "swipe PET", "wait 8");
        }

        public static void StartAi(Game g)
        {
            g.Do("tap HomeLayer OnQuickMatchClickListener");
            g.UntilShown("GameLayer/battleTitleGo", 30);
            g.Do("wait 1");
        }

        // Every board word swiped at once, before the AI takes more than a few.
        public static void WinAi(Game g)
        {
            StartAi(g);
            foreach (string w in GameInfo._instance.answerShowStrArr) g.Do("swipe " + w);
            g.Do("wait 8");
        }

        public static void Daily(Game g)
        {
            g.Do("tap HomeLayer OnDailyPuzzleClickListener", "wait 1", "tap DailyChallengeLayer OnDayBtnClickListener 1",
                "tap DailyChallengeLayer OnEasyBtnClickListener", "wait 1");
            foreach (string w in GameInfo._instance.answerShowStrArr) g.Do("swipe " + w);
            g.Do("wait 8");
        }

        public static void Home(Game g)
        {
            g.Do("tap SettlemenPanel OnCloseButtonClickListener", "wait 2");
        }
    }
}
