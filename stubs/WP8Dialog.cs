// Stand-in for the Windows Phone dialog plug-in, which can't be had here. Nothing opens a dialog, so no
// listener is ever called.
using System;

public class WP8Dialog
{
    public void removeEventListener(string type, Action<CEvent> listener)
    {
    }
}
