using UnityEngine;

// The grid of levels. A solved level's thumb shows its answer, the newest unlocked one a question mark and
// a locked one a hash; the current level is marked with '>'. A tap on an unlocked thumb plays that level on
// the game screen.
public class CThumbsScreen : CBaseScreen
{
    public FUIEditorGrid _Grid;

    private CLevelDAO levelData;
    private int unlocked;
    private int current;

    public void FillGrid(CLevelDAO levelData)
    {
        this.levelData = levelData;
        unlocked = _GameLogic._Player._Progress;
        foreach (Transform thumb in _Grid.transform)
        {
            Destroy(thumb.gameObject);
        }
        for (int n = 1; n <= levelData._LevelCount; n++)
        {
            GameObject thumb = new GameObject(n.ToString());
            thumb.transform.parent = _Grid.transform;
            thumb.AddComponent<TextMesh>();
            FUIButton button = thumb.AddComponent<FUIButton>();
            button._Sprite = thumb.AddComponent<FUISprite>();
            button._Target = gameObject;
            button._Message = "OnThumb";
        }
        _Grid.Layout();
        Refresh();
    }

    public void Unlock(int n)
    {
        unlocked = System.Math.Max(unlocked, n);
        Refresh();
    }

    public void SetCurrent(int n)
    {
        current = n;
        Refresh();
    }

    private void OnThumb(FUIButton thumb)
    {
        CAudioManager.PlayMenuClick();
        _GameLogic.FoldInVertical(_GameLogic._GameScreen);
        _GameLogic._GameScreen.LoadLevel(int.Parse(thumb.name));
    }

    private void Refresh()
    {
        for (int n = 1; n <= _Grid.transform.childCount; n++)
        {
            Transform thumb = _Grid.transform.GetChild(n - 1);
            string label = n < unlocked ? levelData.GetLevel(n).Name.ToUpper() : n == unlocked ? "?" : "#";
            thumb.GetComponent<TextMesh>().text = (n == current ? ">" : "") + n + " " + label;
            thumb.GetComponent<FUIButton>().SetEnabled(n <= unlocked);
        }
    }
}
