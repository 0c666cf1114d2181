using System.Linq;
using UnityEngine;
using LitJson;

// The levels in play order. Resources/Levels.json holds the base levels first, then each update pack; the
// levels of the packs that the player has unlocked follow the base levels.
public class CLevelDAO : MonoBehaviour
{
    public CGameLogic _GameLogic;
    public CLevel[][] _UpdatePacks;
    public int _LevelCount;

    private CLevel[] levels;

    public void Init()
    {
        CLevel[][] packs = JsonMapper.ToObject<CLevel[][]>((Resources.Load("Levels") as TextAsset).text);
        _UpdatePacks = packs.Skip(1).ToArray();
        levels = packs.Take(1 + _GameLogic._Player._UpdatePacksUnlocked).SelectMany(pack => pack).ToArray();
        _LevelCount = levels.Length;
    }

    // n counts from 1.
    public CLevel GetLevel(int n)
    {
        return levels[n - 1];
    }
}
