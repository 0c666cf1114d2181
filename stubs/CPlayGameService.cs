// Stand-in for the Play Games achievements service, which can't be had here: it records what was unlocked.
using System.Collections.Generic;
using UnityEngine;

public class CPlayGameService : MonoBehaviour
{
    public enum Achievements { AskAFriend, QuickJudgment, AhaMoment }

    public readonly List<Achievements> _Unlocked = new List<Achievements>();
    public int _LevelReached;

    public void UnlockAchievement(Achievements achievement)
    {
        if (!_Unlocked.Contains(achievement)) _Unlocked.Add(achievement);
        Debug.Log("Achievement unlocked: " + achievement);
    }

    public void UnlockLevelAchievement(int level)
    {
        _LevelReached = System.Math.Max(_LevelReached, level);
    }
}
