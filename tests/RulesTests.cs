/*
 * Each case loads a scene at a chosen level through Play.AtLevel. It then either reads the layout
 * that the load built, or calls one of CGameScreen's public methods directly on that scene
 * (CenterRow, SetPlayerLevel, SetProgressBar, LoadLevel). The expected positions, counts and
 * colours are fixed numbers taken from the shown levels.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The rules that the jobs rest on: letter layouts, row centring, level badge and progress bar, the coin
// label, colour schemes.
public class RulesTests
{
    /// <summary>
    /// Wider grids get narrower cells: 10 columns of 60, 14 of 42, 15 of 40. For example, level 5
    /// splits into 3 and 9 cells (THE and GODFATHER), while level 2's 7 cells leave the second row
    /// inactive. faded is true where the first and last cells of the first row show their letter at
    /// half alpha.
    /// </summary>
    [Theory]
    [InlineData(2, 10, 60, 7, 0, false)]
    [InlineData(5, 10, 60, 3, 9, false)]
    [InlineData(3, 10, 60, 6, 8, true)]
    [InlineData(7, 14, 42, 6, 14, true)]
    [InlineData(10, 14, 42, 14, 9, false)]
    [InlineData(13, 15, 40, 15, 5, false)]
    [InlineData(21, 14, 42, 9, 0, true)]
    public void LettersAreLaidOutInRowsForTheAnswer(int level, int columns, float cellWidth, int firstRow, int secondRow, bool faded)
    {
        CGameScreen screen = Play.AtLevel(level)._GameScreen;
        Transform first = screen._LetterGridFirstRow.transform;
        Assert.Equal(columns, screen._LetterGridFirstRow._Columns);
        Assert.Equal(cellWidth, screen._LetterGridFirstRow._CellWidth);
        Assert.Equal(firstRow, first.childCount);
        Assert.Equal(secondRow > 0, screen._LetterGridSecondRow.gameObject.activeSelf);
        if (secondRow > 0) Assert.Equal(secondRow, screen._LetterGridSecondRow.transform.childCount);
        TextMesh firstLetter = first.GetChild(0).GetComponent<CGuessLetterGUI>()._Letter;
        Assert.Equal(faded, firstLetter.gameObject.activeSelf && firstLetter.color.a == 0.5f);
        Assert.Equal(faded, first.GetChild(firstRow - 1).GetComponent<CGuessLetterGUI>()._Letter.color.a == 0.5f);
    }

    [Fact]
    public void CenterRowShiftsWholeCellsAndHalfACellForOddLengthsAndFifteenColumnsLeft()
    {
        CGameScreen screen = Play.AtLevel(2)._GameScreen;
        FUIEditorGrid row = screen._LetterGridSecondRow;
        // The position is reset before each call so that the result is the shift alone.
        row.transform.position = new Vector3(0, 0, 0);
        screen.CenterRow(row, 7);
        // Seven of ten 60-wide cells leave three free: one whole cell (60) plus half a cell for
        // the odd length gives 90.
        Assert.Equal(90, row.transform.position.x);

        row.transform.position = new Vector3(0, 0, 0);
        row._Columns = 15;
        row._CellWidth = 40;
        screen.CenterRow(row, 6);
        // Six of fifteen 40-wide cells leave nine free: four whole cells make 160 with no half for
        // an even length, and the fifteen-column grid lands 30 further left at 130.
        Assert.Equal(130, row.transform.position.x);
    }

    [Theory]
    [InlineData(10, "01", 10)]
    [InlineData(11, "02", 1)]
    [InlineData(100, "10", 10)]
    public void TheBadgeCountsGroupsOfTenAndTheBarTheLevelsInTheGroup(int progress, string badge, int bars)
    {
        CGameScreen screen = Play.AtLevel(2)._GameScreen;
        screen.SetPlayerLevel(progress);
        screen.SetProgressBar(progress);
        // The badge is the group of ten that the progress falls in, and the lit bars count levels
        // within it: 11 is group 02 with 1 bar, while 10 and 100 each fill their group's 10 bars.
        Assert.Equal(badge, screen._Level.text);
        Assert.Equal(bars, screen._ProgressBar.Count(bar => bar._Color.a == 1));
    }

    [Theory]
    [InlineData(5, " 5", 0)]
    [InlineData(1234, "1234", -40)]
    public void TheCoinLabelShiftsLeftForEachDigitFromTheThird(int coins, string label, float shift)
    {
        CGameLogic logic = Play.AtLevel(2, ",\"_Coins\":" + coins);
        // Coins below ten are padded to two characters; each digit from the third moves the icon
        // 20 left (1234: two digits, -40) and the progress panel half that right of its 220.
        Assert.Equal(label, logic._GameScreen._CoinsLabel.text);
        Assert.Equal(shift, logic._GameScreen._CoinIcon.transform.localPosition.x);
        Assert.Equal(-shift / 2, logic._GameScreen._ProgressPanel.transform.localPosition.x - 220);
    }

    [Fact]
    public void EachTypeOfLevelGivesTheScreensItsColourScheme()
    {
        CGameLogic logic = Play.AtLevel(21);
        // One level of each type, in the order of _ColorSchemes.
        int[] levelOfType = { 1, 3, 2, 4, 21 };
        for (int type = 0; type < levelOfType.Length; type++)
        {
            logic._GameScreen.LoadLevel(levelOfType[type]);
            Assert.Equal(logic._ColorSchemes[type]._Primary, logic._GameScreen.background._Color);
        }
    }
}
