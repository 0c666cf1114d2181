/*
 * Checks what a load sets up before any tap: the saved player's level with its keyboard, badge,
 * bar and coins, the ad services, the layout for the screen aspect, and a new player's tutorial.
 * Static values that outlive a scene are reset before a load or restored after it:
 * HeyzapAds.publisherId, Vungle.appId and Camera.main.aspect.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartLoadsTheSavedPlayersLevelAndStartsTheAds()
    {
        // Both are nulled first, so the NotNull checks show that this load set them.
        HeyzapAds.publisherId = null;
        Vungle.appId = null;
        CGameLogic logic = Play.AtLevel(12, ",\"_Coins\":123");
        CGameScreen screen = logic._GameScreen;

        Assert.Same(screen, logic._CurrentScreen);
        Assert.Equal("SERIES", screen._TypeLabel.text);
        Assert.Equal("12.png", screen._Icon.GetComponent<Renderer>().material.mainTexture.name);
        Assert.Equal("___________", Play.Shown(logic));
        Assert.Equal(20, screen._Keyboard.Count(k => k.gameObject.activeSelf));
        // The fold removes one key for each letter of the answer, so a keyboard lacking any
        // letter, or holding too few of a repeated one, makes IndexOf return -1 and Remove throw.
        Assert.Empty(Play.Answer(logic).Aggregate(Play.Keys(logic), (keys, letter) => keys.Remove(keys.IndexOf(letter), 1))
            .Except(Play.Keys(logic)));
        // Progress 12 is the second group of ten, with 2 of its bars lit.
        Assert.Equal("02", screen._Level.text);
        Assert.Equal(2, screen._ProgressBar.Count(bar => bar._Color.a == 1));
        Assert.Equal("123", screen._CoinsLabel.text);
        Assert.NotNull(HeyzapAds.publisherId);
        Assert.NotNull(Vungle.appId);
    }

    [Theory]
    [InlineData(9f / 16, -396, -187, -696)]
    [InlineData(0.75f, -279, -100, -501.33f)]
    public void OnResizePlacesIconTypeAndLettersForTheAspect(float aspect, float icon, float type, float letters)
    {
        // The expected heights differ between the 9:16 and 3:4 aspects.
        Camera.main.aspect = aspect;
        try
        {
            CGameScreen screen = Play.AtLevel(2)._GameScreen;
            Assert.Equal(icon, screen._IconLayout.transform.localPosition.y);
            Assert.Equal(type, screen._TypeLayout.transform.localPosition.y);
            Assert.Equal(letters, screen._LettersLayout.transform.localPosition.y, 0.01f);
        }
        finally
        {
            // The aspect is restored even on failure, so later tests run at 9:16 again.
            Camera.main.aspect = 9f / 16;
        }
    }

    [Fact]
    public void TutorialTypesTheFirstAnswerOncePaysFiftyAndBlocksInput()
    {
        CGameLogic logic = Play.Start();
        CGameScreen screen = logic._GameScreen;
        // For a new player, the blocker stops every tap while the tutorial runs.
        Assert.True(screen._InputBlocker.activeSelf);
        Assert.False(EngineHost.Tap(screen._Keyboard[0].gameObject));

        // Within ten seconds, the tutorial types MADONNA, pays 50 and lifts the blocker.
        Play.Run(10);
        Assert.Equal("MADONNA", Play.Shown(logic));
        Assert.Equal("50", screen._CoinsLabel.text);
        Assert.False(screen._InputBlocker.activeSelf);
        Play.Tap(screen._NextButton, 2);

        // After a restart, TITANIC opens empty with no tutorial and no second payment.
        logic = Play.Restart();
        Assert.Equal("TITANIC".Length, Play.Shown(logic).Count(c => c == '_'));
        Assert.False(logic._GameScreen._InputBlocker.activeSelf);
        Assert.Equal("50", logic._GameScreen._CoinsLabel.text);
    }
}
