using UnityEngine;

// A coloured sprite of the FUI widgets.
public class FUISpriteBase : MonoBehaviour
{
    public Color _Color = Color.white;

    public void ChangeColor(Color color)
    {
        _Color = color;
    }
}
