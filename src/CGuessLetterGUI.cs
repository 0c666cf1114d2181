using UnityEngine;

// One cell of the answer: a dot while empty, then the letter put there.
[RequireComponent(typeof(BoxCollider2D))]
public class CGuessLetterGUI : MonoBehaviour
{
    public string _CorrectLetter;
    public GameObject _Dot;
    public TextMesh _Letter;
    public int _Index;
    public CKeyboardLetterGUI _Key;

    void OnMouseUpAsButton()
    {
        CGameScreen.INSTANCE.OnLetterPress(this);
    }
}
