using System;
using UnityEngine;

// The colours of one level type.
[Serializable]
public class CColorScheme
{
    public Color _Primary;
    public Color _Icon;
    public Color _PressDown;
}
