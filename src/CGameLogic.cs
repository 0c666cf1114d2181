using System.Collections;
using UnityEngine;
using LitJson;

// Starts the game and switches between its screens. The player is kept as JSON in PlayerPrefs.
public class CGameLogic : MonoBehaviour
{
    public enum EColorSchemeType { Music, People, Movie, Series, Final }

    public CPlayer _Player;

    public CGameScreen _GameScreen;
    public CThumbsScreen _ThumbsScreen;
    public CHintsScreen _HintsScreen;
    public CInfoScreen _InfoScreen;
    public CBaseScreen _MenuScreen;
    public CBaseScreen _CurrentScreen;

    public CAnimator _Animator;
    public CFoldAnimator _FoldAnimator;

    public CFacebook _Facebook;
    public CPlayGameService _PlayGameService;
    public CAds _Ads;
    public CEtcetera _Etcetera;
    public CHeyZapIncentiveAd _HeyZapIncentiveAd;

    // How far the game screen slides down when a screen is folded out above it.
    public float _GameScreenTransition = 1000;
    public float _FoldTime = 0.3f;

    // One scheme for each EColorSchemeType, in the enum's order.
    public CColorScheme[] _ColorSchemes;

    private const string PLAYER_KEY = "Player";

    void Start()
    {
        string saved = PlayerPrefs.GetString(PLAYER_KEY);
        _Player = string.IsNullOrEmpty(saved) ? new CPlayer() : JsonMapper.ToObject<CPlayer>(saved);

        _GameScreen.OnResize();
        _GameScreen.InitScreen();
        ShowScreen(_GameScreen);
    }

    // Leaving the app saves where the player is: on a win panel, the keyboard, the hints used.
    void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            SavePlayer();
        }
    }

    public void SetColorScheme(EColorSchemeType type)
    {
        foreach (CBaseScreen screen in new CBaseScreen[] { _GameScreen, _ThumbsScreen, _HintsScreen, _InfoScreen, _MenuScreen })
        {
            screen.SetColorScheme(_ColorSchemes[(int)type]);
        }
    }

    public void SavePlayer()
    {
        PlayerPrefs.SetString(PLAYER_KEY, JsonMapper.ToJson(_Player));
    }

    // Saving here keeps the current keyboard and hints for a restart.
    public void EnterThumbs()
    {
        SavePlayer();
        ShowScreen(_ThumbsScreen);
    }

    public void FoldOutVertical(CBaseScreen screen)
    {
        ShowScreen(screen);
        StopCoroutine("SlideGameScreen");
        StartCoroutine("SlideGameScreen", -_GameScreenTransition);
    }

    public void FoldInVertical(CBaseScreen screen)
    {
        ShowScreen(screen);
        StopCoroutine("SlideGameScreen");
        StartCoroutine("SlideGameScreen", 0f);
    }

    // The fold animator takes a screenshot, then the caller builds the next view behind it and starts the
    // fold. Which side it folds from only matters to the renderer.
    public void FoldInHorizontal(CBaseScreen screen, bool fromRight)
    {
        ShowScreen(screen);
        _FoldAnimator.StartCoroutine("TakeScreenshot");
    }

    private void ShowScreen(CBaseScreen screen)
    {
        if (_CurrentScreen != null)
        {
            _CurrentScreen.Deactivate();
            if (_CurrentScreen != _GameScreen)
            {
                _CurrentScreen.gameObject.SetActive(false);
            }
        }
        _CurrentScreen = screen;
        screen.Activate();
    }

    private IEnumerator SlideGameScreen(float y)
    {
        Transform screen = _GameScreen.transform;
        float from = screen.localPosition.y;
        return CAnimator.Animate(_FoldTime, () => true, t => screen.localPosition = CUtils.WithY(screen.localPosition, from + (y - from) * t));
    }
}
