using UnityEngine;

// Shown after the last level: register to hear of new levels, close, or see all levels.
public class CNotifyForm : MonoBehaviour
{
    public CGameLogic _GameLogic;
    public FUIButton _RegisterButton;
    public FUIButton _CloseButton;
    public FUIButton _SeeAllButton;

    private void OnRegister()
    {
        _GameLogic._Player._NotifyRegistered = true;
        _GameLogic.SavePlayer();
        _GameLogic._GameScreen.OnNotifyClose(false);
    }

    private void OnClose()
    {
        _GameLogic._GameScreen.OnNotifyClose(false);
    }

    private void OnSeeAll()
    {
        _GameLogic._GameScreen.OnNotifyClose(true);
    }
}
