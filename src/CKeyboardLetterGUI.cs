using UnityEngine;

// One of the 20 keys; _Index is its place on the keyboard.
[RequireComponent(typeof(BoxCollider2D))]
public class CKeyboardLetterGUI : MonoBehaviour
{
    public TextMesh _Label;
    public int _Index;

    void OnMouseUpAsButton()
    {
        CGameScreen.INSTANCE.OnKeyboardPress(this);
    }
}
