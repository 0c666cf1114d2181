/*
 * CGameLogic saves these public fields as JSON in PlayerPrefs and reads them back at start;
 * _Progress begins at level 1, and the three lists stay null until filled.
 */
using System.Collections.Generic;

// What the game keeps of the player between sessions.
public class CPlayer
{
    public int _Progress = 1;
    public int _Coins;
    public bool _OnNext;
    public bool _FinishedLastLevel;
    public bool _SawTutorial;
    public bool _LettersExposed;
    public List<int> _RemovedKeyIndices;
    public List<string> _KeyboardLabels;
    public List<int> _RandomKeys;
    public bool _EyeUsed;
    public bool _FacebookActive;
    public bool _NotifyRegistered;
    public int _UpdatePacksUnlocked;
    public bool _RateDone;
    public bool _AdFree;
    public int _NoAdShown;
}
