// Stand-in for the game's sound player: there is no sound device here, so it notes the sounds played.
using System.Collections.Generic;

public static class CAudioManager
{
    public static readonly List<string> Played = new List<string>();

    public static void PlayMenuClick() { Played.Add("MenuClick"); }
    public static void MuteMusic() { Played.Add("MuteMusic"); }
    public static void PlayKeyTap() { Played.Add("KeyTap"); }
    public static void PlayWrong() { Played.Add("Wrong"); }
    public static void PlayLetterTap() { Played.Add("LetterTap"); }
    public static void PlayCorrect() { Played.Add("Correct"); }
    public static void PlayLevelWin() { Played.Add("LevelWin"); }
    public static void PlayCoinEffect() { Played.Add("CoinEffect"); }
    public static void PlayFinalLevelWin() { Played.Add("FinalLevelWin"); }
    public static void PlayNext() { Played.Add("Next"); }
}
