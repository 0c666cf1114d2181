using UnityEngine;

// A button: a tap sends _Message to _Target, with the button as its value. A disabled button is drawn
// faded and takes no tap.
[RequireComponent(typeof(BoxCollider2D))]
public class FUIButton : MonoBehaviour
{
    public FUISpriteBase _Sprite;
    public Color _NormalColor = Color.white;
    public Color _PressColor = Color.white;
    public GameObject _Target;
    public string _Message;

    public void SetEnabled(bool isEnabled)
    {
        enabled = isEnabled;
        UpdateState();
    }

    public void UpdateState()
    {
        _Sprite.ChangeColor(enabled ? _NormalColor : _NormalColor.WithAlpha(0.3f));
    }

    protected virtual void OnMouseUpAsButton()
    {
        _Target.SendMessage(_Message, this);
    }
}
