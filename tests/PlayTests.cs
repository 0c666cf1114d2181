/*
 * Typing goes through Play.Type, which taps the first active key bearing each letter and runs 0.3
 * s per key. Play.Solve types the letters behind the remaining dots, then runs three seconds so
 * the coin can land. Shown reads the slots with '_' for each empty one. The Keyboard constant
 * fixes level 2's keys, so tests that type decoys by name (B, D, E, F, G, H) know those keys
 * exist; the other tests take whatever keyboard the game deals. The timing thresholds in the
 * asserts count the seconds passed to Run and Tap, which defaults to half a second.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Playing a level: guessing, winning, Next, restart, hints, idle and pause.
public class PlayTests
{
    // Level 2's saved keyboard: TITANIC's letters, then decoys.
    private const string Keyboard = ",\"_RandomKeys\":[7,8,9,10,11,12,13,14,15,16,17,18,19],\"_KeyboardLabels\":[\"C\",\"I\",\"N\",\"A\",\"T\",\"I\",\"T\",\"B\",\"D\",\"E\",\"F\",\"G\",\"H\",\"J\",\"K\",\"L\",\"M\",\"O\",\"P\",\"Q\"]";

    [Fact]
    public void KeysFillTheLowestEmptySlotAndTheThirdWrongGuessAttractsTheHint()
    {
        CGameLogic logic = Play.AtLevel(2);
        Play.Type(logic, "TI");
        Play.Tap(Play.Slots(logic)[0]);
        Assert.Equal("_I_____", Play.Shown(logic));
        Assert.Equal(19, logic._GameScreen._Keyboard.Count(k => k.gameObject.activeSelf));

        for (int wrong = 1; wrong <= 3; wrong++)
        {
            Assert.False(logic._Animator.attractRun);
            // In round one, slot 1 still holds I, so the six letters fill slot 0 and then slots 2
            // to 6, lowest empty first; in both cases the result spells TICINAT, a wrong order of
            // TITANIC's letters.
            Play.Type(logic, wrong == 1 ? "TCINAT" : "TICINAT");
            Assert.Equal("TICINAT", Play.Shown(logic));
            Assert.All(Play.Slots(logic), s => Assert.Equal(Color.red, s._Letter.color));
            // A wrong guess turns every letter red, and half a second later the slots take taps
            // again.
            Play.Run(0.5f);
            Assert.All(Play.Slots(logic), s => Assert.True(s.GetComponent<Collider2D>().enabled));
            // Rounds one and two clear every slot for the next guess; the third wrong guess must
            // start the hint's attract animation.
            if (wrong < 3) Play.Slots(logic).ToList().ForEach(s => Play.Tap(s, 0.1f));
        }
        Assert.True(logic._Animator.attractRun);
    }

    [Fact]
    public void ARightGuessShowsTheWinPanelFliesTheCoinAndSavesTheProgress()
    {
        CGameLogic logic = Play.AtLevel(10, ",\"_Coins\":40");
        CGameScreen screen = logic._GameScreen;
        // The panel and the +1 show at once, but the label keeps 40 until the coin lands.
        Play.Type(logic, Play.Answer(logic));
        Assert.True(screen._NextPanel.activeSelf);
        Assert.True(screen._PlusOne.activeSelf);
        Assert.Equal("40", screen._CoinsLabel.text);

        // Three seconds later the coin has landed: 40 + 10 = 50 is shown and saved with progress
        // 11, and only QuickJudgment is unlocked.
        Play.Run(3);
        Assert.Equal("50", screen._CoinsLabel.text);
        Assert.False(screen._PlusCoin.activeSelf);
        Assert.Equal(11, Play.Saved()._Progress);
        Assert.Equal(50, Play.Saved()._Coins);
        Assert.Contains("LevelWin", CAudioManager.Played);
        Assert.Equal(new[] { CPlayGameService.Achievements.QuickJudgment }, logic._PlayGameService._Unlocked);
    }

    [Fact]
    public void ASlowSolveIsAnAhaMomentNotAQuickJudgment()
    {
        CGameLogic logic = Play.AtLevel(3);
        // Waiting 301 s before solving unlocks AhaMoment instead of QuickJudgment, and the
        // LevelWin sound is not played.
        Play.Run(301);
        Play.Solve(logic);
        Assert.Equal(new[] { CPlayGameService.Achievements.AhaMoment }, logic._PlayGameService._Unlocked);
        Assert.DoesNotContain("LevelWin", CAudioManager.Played);
    }

    [Fact]
    public void NextLoadsTheLevelBehindTheFoldWithTheInterstitialAndReviewOfItsNumber()
    {
        CGameLogic logic = Play.AtLevel(19);
        Play.Solve(logic);
        int screenshots = Application.Screenshots.Count;
        // Moving from level 19 to 20 records one screenshot, opens a 14-letter SERIES level, shows
        // the interstitial once and asks for a review once.
        Play.Tap(logic._GameScreen._NextButton, 1);
        Assert.Equal(screenshots + 1, Application.Screenshots.Count);
        Assert.Equal("SERIES", logic._GameScreen._TypeLabel.text);
        Assert.Equal(new string('_', 14), Play.Shown(logic));
        Assert.Equal(1, HZInterstitialAd.shown);
        Assert.Equal(1, logic._Etcetera._ReviewNowAsks);
    }

    [Fact]
    public void TheBadgeChangesDuringItsPopWhenAGroupOfTenStarts()
    {
        CGameLogic logic = Play.AtLevel(10);
        Play.Solve(logic);
        // Progress 11 opens the second group of ten; 0.6 s into Next the badge still reads 01, and
        // 0.3 s later it reads 02.
        Play.Tap(logic._GameScreen._NextButton, 0.6f);
        Assert.Equal("01", logic._GameScreen._Level.text);
        Play.Run(0.3f);
        Assert.Equal("02", logic._GameScreen._Level.text);
        // Unlike the move to level 20, this move shows no interstitial.
        Assert.Equal(0, HZInterstitialAd.shown);
    }

    [Fact]
    public void ARestartFindsTheWinPanelWithTheCoinCountedOnceAndTheUsedHints()
    {
        CGameLogic logic = Play.AtLevel(3, ",\"_Coins\":5");
        Play.Solve(logic);
        // The restart still shows the win panel and the answer, and the coins are 5 + 10 = 15,
        // paid once and not again on load.
        logic = Play.Restart();
        Assert.True(logic._GameScreen._NextPanel.activeSelf);
        Assert.Equal("ALBERTEINSTEIN", Play.Shown(logic));
        Assert.Equal("15", logic._GameScreen._CoinsLabel.text);

        Play.Tap(logic._GameScreen._NextButton, 1);
        Play.Tap(logic._GameScreen._UseHintButton);
        Play.Tap(logic._HintsScreen._ExposeButton);
        // Expose gives the first and last letters of level 4's seven, and both they and the
        // disabled button survive a restart with the coins still at 15.
        Assert.Equal("F_____S", Play.Shown(logic));
        logic = Play.Restart();
        Assert.Equal("F_____S", Play.Shown(logic));
        Assert.False(logic._HintsScreen._ExposeButton.enabled);
        Assert.Equal(15, logic._Player._Coins);
    }

    [Fact]
    public void ARestartKeepsTheSavedKeyboardOnlyWhileItHoldsEveryLetterOfTheAnswer()
    {
        string keyboard = ",\"_RandomKeys\":[7,8,9,10,11,12,13,14,15,16,17,18,19],\"_KeyboardLabels\":[\"C\",\"I\",\"N\",\"A\",\"T\",\"I\",\"{0}\",\"B\",\"D\",\"E\",\"F\",\"G\",\"H\",\"J\",\"K\",\"L\",\"M\",\"O\",\"P\",\"Q\"]";
        // With T in place, the saved labels hold TITANIC's letters C, I, N, A, T, I, T, so the
        // saved keyboard is kept in its order.
        CGameLogic logic = Play.AtLevel(2, string.Format(keyboard, "T"));
        Assert.Equal("CINATITBDEFGHJKLMOPQ", string.Concat(logic._GameScreen._Keyboard.Select(k => k._Label.text)));

        // With X instead, only one T is left, so the game deals a new keyboard, which must hold at
        // least two T's.
        logic = Play.AtLevel(2, string.Format(keyboard, "X"));
        Assert.True(Play.Keys(logic).Count(letter => letter == 'T') >= 2);
    }

    [Fact]
    public void TheHintsScreenExposesRemovesTheDecoysAndSolvesWithoutAQuickJudgment()
    {
        CGameLogic logic = Play.AtLevel(5, ",\"_Coins\":20");
        Play.Tap(logic._GameScreen._UseHintButton);
        Assert.Same(logic._HintsScreen, logic._CurrentScreen);
        Play.Tap(logic._HintsScreen._ExposeButton);
        Assert.Same(logic._GameScreen, logic._CurrentScreen);
        // Expose gives the first and last letters, T and R, of the twelve in THEGODFATHER.
        Assert.Equal("T__________R", Play.Shown(logic));

        Play.Tap(logic._GameScreen._UseHintButton);
        Play.Tap(logic._HintsScreen._RemoveLettersButton);
        // Removing letters leaves only the answer's letters still needed: THEGODFATHER without the
        // exposed T and R is HEGODFATHE.
        Assert.Equal(Play.Sorted("HEGODFATHE"), Play.Keys(logic));

        Play.Tap(logic._GameScreen._UseHintButton);
        // The solve hint fills the answer and pays 20 + 10 = 30 but unlocks no achievement.
        Play.Tap(logic._HintsScreen._SolveButton, 3);
        Assert.Equal("THEGODFATHER", Play.Shown(logic));
        Assert.Equal("30", logic._GameScreen._CoinsLabel.text);
        Assert.Empty(logic._PlayGameService._Unlocked);
    }

    [Fact]
    public void RemovingTheDecoysFreesTheSlotThatAUsedDecoyFills()
    {
        CGameLogic logic = Play.AtLevel(2);
        CKeyboardLetterGUI decoy = logic._GameScreen._Keyboard.First(k => !"TITANIC".Contains(k._Label.text));
        // A decoy typed into slot 0 is cleared back out of it when the decoys are removed.
        Play.Tap(decoy, 0.3f);
        Play.Tap(logic._GameScreen._UseHintButton);
        Play.Tap(logic._HintsScreen._RemoveLettersButton);
        Assert.Equal("_______", Play.Shown(logic));
        Assert.Equal(Play.Sorted("TITANIC"), Play.Keys(logic));
    }

    [Fact]
    public void TheRewardedAdExposesOneSlotAndTheHintAttractsAfterTwentySeconds()
    {
        CGameLogic logic = Play.AtLevel(2, Keyboard);
        // The rewarded ad exposes one slot, leaving six blanks of seven.
        Play.Tap(logic._GameScreen._AskFacebookButton);
        Assert.Equal(1, logic._HeyZapIncentiveAd._RewardAdsShown);
        Assert.Equal(6, Play.Shown(logic).Count(c => c == '_'));
        // The attract waits for twenty idle seconds: 18.5 s after the tap is short of it, and 20.5
        // s is past it.
        Play.Run(18);
        Assert.False(logic._Animator.attractRun);
        Play.Run(2);
        Assert.True(logic._Animator.attractRun);
        // With every slot filled by a wrong guess, an ad has nothing to expose.
        Play.Type(logic, "BDEFGH");
        Play.Tap(logic._GameScreen._AskFacebookButton);
        Assert.Equal(2, logic._HeyZapIncentiveAd._RewardAdsShown);
    }

    [Fact]
    public void TheIdleInterstitialIsOfferedOnceAndResumingRestartsTheTimers()
    {
        CGameLogic logic = Play.AtLevel(2);
        Play.Run(9);
        EngineHost.Pause(true);
        // Pausing and resuming restarts the timers, so the 9 s before the pause don't count.
        EngineHost.Pause(false);
        Play.Run(9);
        Assert.Equal(0, HZInterstitialAd.shown);
        // The idle interstitial comes between nine and eleven seconds after resuming; the attract
        // follows by 21 s, and no second interstitial is shown.
        Play.Run(2);
        Assert.Equal(1, HZInterstitialAd.shown);
        Assert.False(logic._Animator.attractRun);
        Play.Run(10);
        Assert.True(logic._Animator.attractRun);
        Assert.Equal(1, HZInterstitialAd.shown);
    }

    [Fact]
    public void AnAnswerCompletedByExposingWinsOnlyWhenRightAndItsExposedLettersStayLocked()
    {
        CGameLogic logic = Play.AtLevel(2, Keyboard);
        Play.Type(logic, "BDEFG");
        Play.Tap(logic._GameScreen._UseHintButton);
        Play.Tap(logic._HintsScreen._ExposeButton);
        Assert.Equal("BDEFGIC", Play.Shown(logic));
        Assert.False(logic._GameScreen._NextPanel.activeSelf);

        Play.Tap(Play.Slots(logic)[0]);
        // Slot 0 is cleared and refilled; afterwards the typed decoy in slot 4 can be tapped, but
        // the exposed slots 5 and 6 can't.
        Play.Type(logic, "T");
        Play.Run(0.5f);
        Assert.True(EngineHost.CanTap(Play.Slots(logic)[4].gameObject));
        Assert.False(EngineHost.CanTap(Play.Slots(logic)[5].gameObject));
        Assert.False(EngineHost.CanTap(Play.Slots(logic)[6].gameObject));
    }

    [Fact]
    public void ExposingTheLastEmptySlotWinsOnceAndTheHintStaysOnItsLevel()
    {
        CGameLogic logic = Play.AtLevel(2);
        Play.Type(logic, "TITANI");
        Play.Tap(logic._GameScreen._UseHintButton);
        // Exposing the last empty slot, C, completes TITANIC and wins once: progress 3 and 10
        // coins, not 20.
        Play.Tap(logic._HintsScreen._ExposeButton, 3);
        Assert.Equal(3, logic._Player._Progress);
        Assert.Equal("10", logic._GameScreen._CoinsLabel.text);

        Play.Tap(logic._GameScreen._NextButton, 1);
        // Level 3 opens with only A and T given, the ends of its first row ALBERT, and Expose is
        // enabled again, so the hint used on level 2 stays with that level.
        Assert.Equal("A____T________", Play.Shown(logic));
        Assert.True(logic._HintsScreen._ExposeButton.enabled);
    }
}
