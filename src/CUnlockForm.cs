using System.Collections;
using UnityEngine;

// Shown while the next update pack is unlocked; it closes itself when that is done, or when no pack is left.
public class CUnlockForm : CBaseScreen
{
    public CLevelDAO _LevelData;
    public float _WaitTime = 2f;

    public void Init()
    {
        gameObject.SetActive(true);
        StartCoroutine(UnlockNextPack());
    }

    private IEnumerator UnlockNextPack()
    {
        yield return new WaitForSeconds(_WaitTime);
        CPlayer player = _GameLogic._Player;
        bool updated = player._UpdatePacksUnlocked < _LevelData._UpdatePacks.Length;
        if (updated)
        {
            player._UpdatePacksUnlocked++;
            _LevelData.Init();
            // As InitScreen would: the last level is no longer the last one.
            player._FinishedLastLevel = false;
            _GameLogic._ThumbsScreen.FillGrid(_LevelData);
            _GameLogic.SavePlayer();
        }
        gameObject.SetActive(false);
        _GameLogic._GameScreen.OnUnlockFormClose(updated);
    }
}
