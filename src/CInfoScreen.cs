using UnityEngine;

// Folds over the game screen with the level's name and what Wikipedia says about it.
public class CInfoScreen : CBaseScreen
{
    public TextMesh _Title;
    public TextMesh _Text;

    public void UpdateInfo(CLevel level)
    {
        _Title.text = level.Name;
        _Text.text = string.Empty;
        _GameLogic._GameScreen.StartCoroutine("FetchWikiInfo", level.Name);
    }

    public void OnFetchedInfo(string text)
    {
        _Text.text = text;
    }
}
