using UnityEngine;

// Folds over the game screen with the hints. Expose and remove letters can be used once a level; after
// a hint the screen folds back to the game.
public class CHintsScreen : CBaseScreen
{
    public FUIButton _ExposeButton;
    public FUIButton _RemoveLettersButton;
    public FUIButton _SolveButton;
    public FUIButton _AskButton;

    public void ResetHints()
    {
        _ExposeButton.SetEnabled(true);
        _RemoveLettersButton.SetEnabled(true);
    }

    public void SetUsedExpose()
    {
        _ExposeButton.SetEnabled(false);
    }

    public void SetUsedRemoveLetters()
    {
        _RemoveLettersButton.SetEnabled(false);
    }

    private void OnExpose()
    {
        SetUsedExpose();
        _GameLogic._GameScreen.HintExpose();
        Close();
    }

    private void OnRemoveLetters()
    {
        SetUsedRemoveLetters();
        _GameLogic._GameScreen.HintRemoveLetters();
        Close();
    }

    private void OnSolve()
    {
        _GameLogic._GameScreen.HintSolve();
        Close();
    }

    private void OnAsk()
    {
        _GameLogic._GameScreen.OnAskFacebook();
        Close();
    }

    private void Close()
    {
        _GameLogic.FoldInVertical(_GameLogic._GameScreen);
    }
}
