// Plays the engine's part for the game, as a player would see it: starts the Wikipedia replacement and
// points WWW at it, loads the scene and starts it, then reads typed taps and prints the screen after each.
//   a letter       taps that key              a number N   taps the N-th letter slot
//   a button name  taps that button           thumb N      taps the thumb of level N
//   wait S         lets S seconds pass        pause        pauses the game and resumes it
//   quit           leaves the game, which pauses it
// Each command lets one second of game time pass after it.
using System;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Program
{
    public static void Main()
    {
        using (WikiServer wiki = new WikiServer())
        {
            Environment.SetEnvironmentVariable("WWW_HOST", wiki.Url);
            CGameLogic logic = GameScene.Load();
            EngineHost.Run(1);
            Print(logic);
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim().ToLower() != "quit")
            {
                string command = line.Trim().ToLower();
                if (command.Length == 0) continue;
                if (Command(command)) EngineHost.Run(1);
                else Console.WriteLine("Nothing to tap for '" + command + "'.");
                Print(logic);
            }
            EngineHost.Pause(true);
        }
    }

    private static bool Command(string command)
    {
        string[] words = command.Split(' ');
        int number;
        if (words[0] == "wait" && words.Length == 2)
        {
            EngineHost.Run(float.Parse(words[1]));
            return true;
        }
        if (command == "pause")
        {
            EngineHost.Pause(true);
            EngineHost.Pause(false);
            return true;
        }
        if (words[0] == "thumb" && words.Length == 2)
        {
            return Tap(Object.FindObjectsOfType<FUIButton>().FirstOrDefault(b => b.name == words[1] && b._Message == "OnThumb"));
        }
        if (int.TryParse(command, out number))
        {
            return Tap(Slots().ElementAtOrDefault(number - 1));
        }
        if (command.Length == 1)
        {
            return Tap(Object.FindObjectsOfType<CKeyboardLetterGUI>().FirstOrDefault(k => k._Label.text.ToLower() == command && EngineHost.CanTap(k.gameObject)));
        }
        return Tap(Buttons().FirstOrDefault(b => Name(b) == command));
    }

    private static bool Tap(Component part)
    {
        return part != null && EngineHost.Tap(part.gameObject);
    }

    private static CGuessLetterGUI[] Slots()
    {
        return Object.FindObjectsOfType<CGuessLetterGUI>().Where(s => s._Dot.activeSelf || s._Letter.gameObject.activeSelf).ToArray();
    }

    private static FUIButton[] Buttons()
    {
        return Object.FindObjectsOfType<FUIButton>().Where(b => b.enabled && b._Message != "OnThumb" && EngineHost.CanTap(b.gameObject)).ToArray();
    }

    private static string Name(FUIButton button)
    {
        return button.name.Replace("Button", "").ToLower();
    }

    private static void Print(CGameLogic logic)
    {
        CGameScreen screen = logic._GameScreen;
        CPlayer player = logic._Player;
        Console.WriteLine(new string('-', 60));
        if (screen.gameObject.activeSelf)
        {
            string bar = new string(screen._ProgressBar.Select(s => s._Color.a == 1 ? '#' : '.').ToArray());
            Console.WriteLine("Level {0} [{1}]   Coins {2}   {3}   icon {4}", screen._Level.text, bar, screen._CoinsLabel.text.Trim(),
                screen._TypeLabel.text, screen._Icon.GetComponent<Renderer>().material.mainTexture.name);
            Console.WriteLine("Slots: " + string.Join(" ", Slots().Select((s, i) => (i + 1) + ":" + (s._Dot.activeSelf ? "_" : s._Letter.text)))
                + (Slots().Any(s => s._Letter.color.Equals(Color.red)) ? "   WRONG!" : ""));
            if (screen._KeyboardPanel.activeInHierarchy)
            {
                Console.WriteLine("Keys:  " + string.Join(" ", screen._Keyboard.Select(k => k.gameObject.activeSelf ? k._Label.text : "·")));
            }
            if (screen._PlusOne.activeInHierarchy || screen._PlusThirty.activeInHierarchy)
            {
                Console.WriteLine("Solved! " + (screen._PlusThirty.activeSelf ? "+50" : "+10") + " coins");
            }
        }
        if (screen._NotifyForm.gameObject.activeInHierarchy) Console.WriteLine("No more levels for now: register to hear of new ones.");
        if (screen._UnlockForm.gameObject.activeInHierarchy) Console.WriteLine("Unlocking new levels...");
        if (logic._CurrentScreen == logic._ThumbsScreen)
        {
            Console.WriteLine("Thumbs: " + string.Join("  ", logic._ThumbsScreen._Grid.transform.Cast<Transform>().Select(t => t.GetComponent<TextMesh>().text)));
        }
        if (logic._CurrentScreen == logic._InfoScreen)
        {
            Console.WriteLine("Info: " + logic._InfoScreen._Title.text + "\n  " + logic._InfoScreen._Text.text);
        }
        Console.WriteLine("Screen: {0}   Buttons: {1}", logic._CurrentScreen.name, string.Join(" ", Buttons().Select(Name)));
        Console.Write("> ");
    }
}
