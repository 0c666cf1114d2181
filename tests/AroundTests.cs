/*
 * Each test builds a fresh scene through Play.AtLevel, which splices its extra argument into the
 * saved player as further JSON fields after _Progress and _SawTutorial. It then drives the scene
 * with taps and seconds of game time, and checks the current screen, the shown slots, the labels
 * and the player saved in PlayerPrefs. Play.Start clears PlayerPrefs, the played sounds and the
 * interstitial counter first, and the assembly runs tests one at a time, so this shared static
 * state never leaks between tests. Only the info test swaps the Play.Offline host for a local
 * WikiServer.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Around the level: thumbs and replay, menu, info, asking a friend, the end of the levels.
public class AroundTests
{
    [Fact]
    public void AThumbReplaysASolvedLevelWhoseAnswerTheEyeHidesAndShows()
    {
        // The player stands on level 4 with 30 coins, so levels 1 to 3 are solved and can be
        // replayed.
        CGameLogic logic = Play.AtLevel(4, ",\"_Coins\":30");
        CGameScreen screen = logic._GameScreen;
        Play.Tap(screen._ThumbsButton);
        Assert.Same(logic._ThumbsScreen, logic._CurrentScreen);
        Assert.False(screen.gameObject.activeSelf);
        Transform grid = logic._ThumbsScreen._Grid.transform;
        // Thumbs 1 to 3 show their solved answers, '>' marks the current level 4 whose answer
        // stays '?', and level 5 shows '#'; the next tap proves that thumb opens nothing.
        Assert.Equal(new[] { "1 MADONNA", "2 TITANIC", "3 ALBERT EINSTEIN", ">4 ?", "5 #" },
            grid.Cast<Transform>().Take(5).Select(thumb => thumb.GetComponent<TextMesh>().text));
        Play.Tap(grid.GetChild(4));
        Assert.Same(logic._ThumbsScreen, logic._CurrentScreen);

        // Child 1 is the TITANIC thumb, and a solved level opens with its answer already in the
        // slots.
        Play.Tap(grid.GetChild(1));
        Assert.Same(screen, logic._CurrentScreen);
        Assert.Equal("TITANIC", Play.Shown(logic));
        // The eye hides the answer as seven blanks, and while it is hidden the slots can't be
        // tapped; a second tap shows it again, and a third hides it so Solve has dots to type
        // into.
        Play.Tap(screen._Eye);
        Assert.Equal("_______", Play.Shown(logic));
        Assert.False(EngineHost.CanTap(Play.Slots(logic)[0].gameObject));
        Play.Tap(screen._Eye);
        Assert.Equal("TITANIC", Play.Shown(logic));
        Play.Tap(screen._Eye);
        // Replaying a solved level shows Next but pays nothing: the coins stay at 30 and progress
        // stays at 4.
        Play.Solve(logic);
        Assert.True(screen._NextButton.gameObject.activeInHierarchy);
        Assert.Equal("30", screen._CoinsLabel.text);
        Assert.Equal(4, logic._Player._Progress);
    }

    [Fact]
    public void TheMenuFoldsTheGameScreenDownAndBackTurningAndFadingItsIcons()
    {
        CGameLogic logic = Play.AtLevel(2);
        CGameScreen screen = logic._GameScreen;
        // Only 0.15 s is run, so the fold is caught midway, with both icons active and their
        // alphas summing to 1 as one fades into the other.
        Play.Tap(screen._Menu, 0.15f);
        Assert.True(screen._Menu.gameObject.activeSelf && screen._MenuBack.gameObject.activeSelf);
        Assert.Equal(1, screen._Menu._Sprite._Color.a + screen._MenuBack._Sprite._Color.a, 3);
        // After 0.45 s in all, the fold is over: the screen sits _GameScreenTransition lower, the
        // menu icon is gone and the back icon is turned a quarter.
        Play.Run(0.3f);
        Assert.Same(logic._MenuScreen, logic._CurrentScreen);
        Assert.Equal(-logic._GameScreenTransition, screen.transform.localPosition.y);
        Assert.False(screen._Menu.gameObject.activeSelf);
        Assert.Equal(-90, screen._MenuBack.transform.localRotation.eulerAngles.z);

        // MenuBack lifts the screen back to y 0 and hides itself.
        Play.Tap(screen._MenuBack);
        Assert.Same(screen, logic._CurrentScreen);
        Assert.Equal(0, screen.transform.localPosition.y);
        Assert.False(screen._MenuBack.gameObject.activeSelf);
    }

    [Fact]
    public void LeavingTheScreenWhileTheCoinFliesFinishesIt()
    {
        CGameLogic logic = Play.AtLevel(2, ",\"_Coins\":7");
        Play.Type(logic, Play.Answer(logic));
        // One second in, the coin is still flying, so the label still shows the old 7, padded to
        // two characters.
        Play.Run(1);
        Assert.Equal(" 7", logic._GameScreen._CoinsLabel.text);
        // Leaving through the menu finishes the flight at once: 7 plus the 10 paid gives 17, and
        // the flying coin is hidden.
        Play.Tap(logic._GameScreen._Menu);
        Assert.Equal("17", logic._GameScreen._CoinsLabel.text);
        Assert.False(logic._GameScreen._PlusCoin.activeSelf);
    }

    [Fact]
    public void InfoShowsTheLevelsNameWithItsWikipediaExtractOrTheOfflineSentence()
    {
        // The using block closes the server's listener before the offline check below runs.
        using (WikiServer wiki = new WikiServer())
        {
            // The server's Url becomes WWW_HOST, so the game's extracts query reaches the local
            // page files.
            CGameLogic logic = Play.AtLevel(2, "", wiki.Url);
            Play.Solve(logic);
            Play.Tap(logic._GameScreen._Info);
            Assert.Same(logic._InfoScreen, logic._CurrentScreen);
            // The title is the level's name as stored, not the upper-case answer.
            Assert.Equal("Titanic", logic._InfoScreen._Title.text);
            string text = logic._InfoScreen._Text.text;
            Assert.StartsWith("Titanic is a 1997 American romantic disaster film", text);
            // WikiServer.Cut closes the extract with '...</p>', so these checks need the shown
            // text to keep the ellipsis while no tag survives.
            Assert.DoesNotContain("<", text);
            Assert.EndsWith("...", text);
            Assert.InRange(text.Length, 340, 353);
        }
        // With the default Play.Offline host, the info screen shows this fixed sentence instead.
        Assert.Equal("Wikipedia appears to be offline or under attack right now!", Play.AtLevel(2)._InfoScreen._Text.text);
    }

    [Fact]
    public void AskingAFriendLogsInFirstAndSendsTheKeyboardLessTheRemovedKeys()
    {
        CGameLogic logic = Play.AtLevel(2);
        Play.Tap(logic._GameScreen._UseHintButton);
        Play.Tap(logic._HintsScreen._RemoveLettersButton);
        Play.Tap(logic._GameScreen._UseHintButton);
        Play.Tap(logic._HintsScreen._AskButton);
        // Asking with no session logs in before sending, so both the login and the player's saved
        // flag are set.
        Assert.True(logic._Facebook.IsLoggedIn);
        Assert.True(logic._Player._FacebookActive);
        string request = Assert.Single(logic._Facebook._Requests);
        Assert.StartsWith("Titanic: ", request);
        // "Titanic: " is nine characters, so Substring(9) is the sent keyboard; after the decoys
        // are removed, it holds exactly TITANIC's letters.
        Assert.Equal(Play.Sorted("TITANIC"), Play.Sorted(request.Substring(9)));
        Assert.Equal(new[] { CPlayGameService.Achievements.AskAFriend }, logic._PlayGameService._Unlocked);
    }

    [Fact]
    public void TheLastLevelEndsInTheNotifyFormAndARestartUnlocksTheUpdatePack()
    {
        // Level 21 is the last level, here with 100 coins.
        CGameLogic logic = Play.AtLevel(21, ",\"_Coins\":100");
        CGameScreen screen = logic._GameScreen;
        Assert.Equal("THE END", screen._TypeLabel.text);
        Play.Solve(logic);
        // Solving the last level shows WELLDONE but flies no coin and pays nothing, so the label
        // stays at 100.
        Assert.Equal("WELLDONE", Play.Shown(logic));
        Assert.False(screen._PlusCoin.activeSelf);
        Assert.Equal("100", screen._CoinsLabel.text);
        Assert.True(Play.Saved()._FinishedLastLevel);
        Assert.Contains("FinalLevelWin", CAudioManager.Played);

        // Next opens the notify form, and registering hides it and saves _NotifyRegistered while
        // the answer stays shown.
        Play.Tap(screen._NextButton);
        Play.Tap(screen._NotifyForm._RegisterButton);
        Assert.False(screen._NotifyForm.gameObject.activeSelf);
        Assert.True(Play.Saved()._NotifyRegistered);
        Assert.Equal("WELLDONE", Play.Shown(logic));

        // After a restart, a finished and registered player gets the unlock form, which is gone
        // after 2.5 s with one update pack saved as unlocked.
        logic = Play.Restart();
        screen = logic._GameScreen;
        Assert.True(screen._UnlockForm.gameObject.activeSelf);
        Play.Run(2.5f);
        Assert.False(screen._UnlockForm.gameObject.activeSelf);
        Assert.Equal(1, Play.Saved()._UpdatePacksUnlocked);
        // The unlocked level opens with eight cells and only the first and last letters given;
        // solving it pays 10 (100 to 110) and Next leads to a MUSIC level.
        Assert.Equal("W______E", Play.Shown(logic));
        Play.Solve(logic);
        Assert.Equal("110", screen._CoinsLabel.text);
        Play.Tap(screen._NextButton, 1);
        Assert.Equal("MUSIC", screen._TypeLabel.text);
        Assert.Equal("________", Play.Shown(logic));
    }

    [Fact]
    public void SeeAllReplacesNextOnceEveryPackIsUnlockedAndThePlayerIsRegistered()
    {
        // With every pack unlocked and the player registered, solving level 23 hides Next and
        // offers See all, which opens the thumbs.
        CGameLogic logic = Play.AtLevel(23, ",\"_UpdatePacksUnlocked\":1,\"_NotifyRegistered\":true");
        Play.Solve(logic);
        Assert.False(logic._GameScreen._NextButton.gameObject.activeSelf);
        Play.Tap(logic._GameScreen._SeeAllButton);
        Assert.Same(logic._ThumbsScreen, logic._CurrentScreen);
    }
}
