using System.Collections.Generic;
using UnityEngine;

// A screen of the game. CGameLogic makes one screen current at a time; the game screen stays active while
// another screen is folded over it, so Deactivate hides nothing.
public class CBaseScreen : MonoBehaviour
{
    public CGameLogic _GameLogic;

    public virtual void OnResize()
    {
    }

    public virtual void Activate()
    {
        gameObject.SetActive(true);
    }

    public virtual void Deactivate()
    {
    }

    public virtual void SetColorScheme(CColorScheme scheme)
    {
    }

    // Destroys every cell of a letter row, blank ones included, and empties the list of its letters.
    protected void Clear(Transform row, List<CGuessLetterGUI> letters)
    {
        foreach (Transform cell in row)
        {
            Destroy(cell.gameObject);
        }
        letters.Clear();
    }
}
