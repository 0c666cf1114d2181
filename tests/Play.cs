using System;
using System.Linq;
using System.Text.RegularExpressions;
using LitJson;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the scene as the program does and plays it as a player would: taps, then frames of game time.
public static class Play
{
    public const string Offline = "http://127.0.0.1:9";

    // A new scene for a new player, or for one saved as the given JSON fields.
    public static CGameLogic Start(string savedPlayer = null, string wwwHost = Offline)
    {
        PlayerPrefs.DeleteAll();
        if (savedPlayer != null) PlayerPrefs.SetString("Player", "{" + savedPlayer + "}");
        Environment.SetEnvironmentVariable("WWW_HOST", wwwHost);
        CAudioManager.Played.Clear();
        HZInterstitialAd.shown = 0;
        return Load();
    }

    // A player on the given level, past the tutorial.
    public static CGameLogic AtLevel(int level, string more = "", string wwwHost = Offline)
    {
        return Start("\"_Progress\":" + level + ",\"_SawTutorial\":true" + more, wwwHost);
    }

    // The player leaves the app, which pauses it, and starts it again.
    public static CGameLogic Restart()
    {
        EngineHost.Pause(true);
        return Load();
    }

    private static CGameLogic Load()
    {
        CGameLogic logic = GameScene.Load();
        Run(0.1f);
        return logic;
    }

    public static void Run(float seconds)
    {
        EngineHost.Run(seconds);
        Assert.Empty(EngineHost.Errors);
    }

    public static void Tap(Component part, float seconds = 0.5f)
    {
        Assert.True(EngineHost.Tap(part.gameObject), part.name + " can't be tapped");
        Run(seconds);
    }

    public static void Type(CGameLogic logic, string letters)
    {
        foreach (char letter in letters)
        {
            Tap(logic._GameScreen._Keyboard.First(k => k.gameObject.activeSelf && k._Label.text == letter.ToString()), 0.3f);
        }
    }

    public static string Answer(CGameLogic logic)
    {
        return Regex.Replace(logic._GameScreen.GetCurrentLevel().Name.ToUpper(), @"\W", "");
    }

    // The letter cells of both rows, blank ones left out.
    public static CGuessLetterGUI[] Slots(CGameLogic logic)
    {
        return new[] { logic._GameScreen._LetterGridFirstRow, logic._GameScreen._LetterGridSecondRow }
            .Where(row => row.gameObject.activeSelf).SelectMany(row => row.transform.Cast<Transform>())
            .Select(cell => cell.GetComponent<CGuessLetterGUI>()).Where(s => s._Dot.activeSelf || s._Letter.gameObject.activeSelf).ToArray();
    }

    public static string Shown(CGameLogic logic)
    {
        return string.Concat(Slots(logic).Select(s => s._Dot.activeSelf ? "_" : s._Letter.text));
    }

    public static string Keys(CGameLogic logic)
    {
        return string.Concat(logic._GameScreen._Keyboard.Where(k => k.gameObject.activeSelf).Select(k => k._Label.text).OrderBy(l => l));
    }

    public static string Sorted(string letters)
    {
        return string.Concat(letters.OrderBy(l => l));
    }

    public static CPlayer Saved()
    {
        return JsonMapper.ToObject<CPlayer>(PlayerPrefs.GetString("Player"));
    }

    // Solves the level and lets the coin fly.
    public static void Solve(CGameLogic logic)
    {
        Type(logic, string.Concat(Slots(logic).Where(s => s._Dot.activeSelf).Select(s => s._CorrectLetter)));
        Run(3);
    }
}
