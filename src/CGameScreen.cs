/*
 * Runs the main guessing screen of a picture puzzle: for each level it shows an icon, one or two
 * rows of letter slots for the answer, and a keyboard holding the answer's letters plus random
 * filler letters. LoadLevel drives each load through LoadData, which builds the keyboard or
 * restores the one saved on the player, then lays the answer out through PopulateLetters, SetupRow
 * and FillLetterRow. Key presses fill the lowest empty slot through a short flight animation. A
 * full correct answer leads to ShowWinPanel, which credits coins via IncrementPlayer, flies a coin
 * to the counter and waits for Next to fold to the following level. Hints, rewarded ads and the
 * eye toggle all change the same shared state: the _Letters slot list, the sorted _UnsetLetters
 * index list and the player's saved keyboard and hint fields. Progress, the on-next flag and
 * unlock state live on the shared player object, so the order of decrement, load and increment
 * around LoadLevel matters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using LitJson;


/// <summary>
/// Screen component that owns the level on show; other code reaches it through the static INSTANCE.
/// </summary>
public class CGameScreen : CBaseScreen
{
	/// <summary>
	/// Assigned in Awake, so it refers to the most recently awakened game screen.
	/// </summary>
	public	static	CGameScreen INSTANCE;

    public CLevelDAO _LevelData;

    public GameObject _LetterPrefab;
    public GameObject _KeyTextPrefab;
    public GameObject _FlightAnimatorPrefab;

    public FUISolidSprite background;
    /// <summary>
    /// Scheme last applied by SetColorScheme. RevealSolution, ExposeLetter and the wrong-answer
    /// reset colour locked letters with its icon colour, and ShowUnlockForm passes it to the unlock
    /// form.
    /// </summary>
    private CColorScheme _currentScheme;

    public CNotifyForm _NotifyForm;
    public FUIButton _NotifyButton;

    public CUnlockForm _UnlockForm;
    
    public FUIButton _ThumbsButton;
    public FUICheckbox _Eye;

    public GameObject _ProgressPanel;
    /// <summary>
    /// Start positions recorded in InitScreen. UpdateCoins puts the coin widgets and progress panel
    /// back to them before shifting for wide numbers, so its shifts do not pile up between calls.
    /// </summary>
    private Vector3 progressPanelStartPos;

    public GameObject _CoinIndicator;
    public GameObject _CoinIcon;
    private Vector3 coinIconStartPos;
    public TextMesh _CoinsLabel;
    private Vector3  coinsLabelStartPos;

    public GameObject _LevelIndicator;
    public TextMesh _Level;

    public FUISprite[] _ProgressBar;

    public FUIButton _Menu;
    public FUIButton _MenuBack;

    public TextMesh _TypeLabel;

    public GameObject _Icon;

    public FUIEditorGrid _LetterGridFirstRow;
    public FUIEditorGrid _LetterGridSecondRow;
    /// <summary>
    /// Row start positions. PopulateLetters restores them before CenterRow moves a row, because
    /// centring shifts a row relative to wherever it currently is.
    /// </summary>
    private Vector3 firstRowStartPos;
    private Vector3 secondRowStartPos;

    /// <summary>
    /// Letter cells of each row, used to clear the row on the next load. Unlike _Letters, they also
    /// hold the faded cells that are shown before any guessing.
    /// </summary>
    private List<CGuessLetterGUI> _LettersFirstRow = new List<CGuessLetterGUI>();
    private List<CGuessLetterGUI> _LettersSecondRow = new List<CGuessLetterGUI>();
    /// <summary>
    /// Guessable slots in answer order. Each slot's _Index equals its position here, because
    /// FillLetterRow hands out _Index from letterIndex and advances it only when a slot is added to
    /// this list.
    /// </summary>
    private List<CGuessLetterGUI> _Letters = new List<CGuessLetterGUI>();
    /// <summary>
    /// Indices into _Letters of the empty slots, kept sorted ascending, so a key press always fills
    /// the lowest empty slot.
    /// </summary>
    private List<int> _UnsetLetters = new List<int>();
    private Color letterDefaultColor = new Color(1, 1, 1);

    /// <summary>
    /// 1-based number of the level on screen. It can lag behind the player's progress when an older
    /// level is replayed from the thumbs grid.
    /// </summary>
    private int levelNo = 1;
    /// <summary>
    /// Cell widths in layout units: 10 standard cells span 600 units and 14 narrow cells span 588.
    /// </summary>
    private int cellWidthStandard = 60;
    private int cellWidthNarrow = 42;

    public GameObject _BottomPanel;

    public FUIButton _AskFacebookButton;
    public TextMesh _AskFacebookLabel;
    public FUIButton _UseHintButton;
    public TextMesh _UseHintLabel;

    public CKeyboardLetterGUI[] _Keyboard;
    /// <summary>
    /// Keys dealt a filler label instead of an answer letter; the remove-letters hint hides these.
    /// </summary>
    private List<CKeyboardLetterGUI> randomKeys;

    public GameObject _KeyboardPanel;

    public GameObject _NextPanel;
    public FUIButton _NextButton;
    public FUIButton _SeeAllButton;

	public GameObject _PlusCoin;
    private Vector3 plusCoinStartPos;
	public GameObject _PlusOne;
    public GameObject _PlusThirty;
	public FUIButton _Info;
	public	FUISpriteBase	_PlusCoinSprite;
	public	Color _PlusCoinColor;
	public	Color _PlusCoinFlyColor;

    public GameObject _InputBlocker;

    public GameObject _FoldDrag;

    public GameObject _IconLayout;
    public float _TypeLayoutMultiplier = 0.25f;
    public GameObject _TypeLayout;
    public float _LettersLayoutMultiplier = 0.25f;
    public GameObject _LettersLayout;
    public GameObject _InfoLayout;

    /// <summary>
    /// True while the eye toggle hides the solution of a solved level. When it is set, LoadLevel
    /// skips revealing the solution again.
    /// </summary>
    private	bool	hidden;
    public  CLevel currentLevel;
    private string lettersString;
    /// <summary>
    /// Set by the first LoadLevel that gets past its early return; from then on, a repeated load of
    /// the same level can be skipped.
    /// </summary>
    private bool levelLoaded = false;
    /// <summary>
    /// Counts wrong full answers on the current level. At three, the hint button is animated and
    /// the count starts over.
    /// </summary>
    private int wrongTries;
    /// <summary>
    /// True from InitScreen starting the tutorial until IncrementPlayer pays the tutorial bonus.
    /// </summary>
    private bool showingTutorial = false;
    private bool keyboardRestored = false;
	public int _CurrentSessionProgress = 0;

    public	static bool flag;

    /// <summary>
    /// Rewarded ads used on this level. Update refreshes the ask button only while this is below 2,
    /// and OnNext resets it.
    /// </summary>
    public int incentiveAdCount;
    /// <summary>
    /// Whether this level is seen for the first time, judged by the levelSeen preference. It must
    /// be true for the quick-solve achievement.
    /// </summary>
    private bool seenFirstTime;
    /// <summary>
    /// Set only by LoadLevel. levelLoadTime, by contrast, is also reset on resume and on return
    /// from the menu.
    /// </summary>
    private float realLoadTime;
    private bool promptedChartboost;
    /// <summary>
    /// Time when the last key animation finished; Update's interstitial prompt waits for a quiet
    /// spell after it.
    /// </summary>
    private float lastKeyPress;
    private float levelLoadTime;
    /// <summary>
    /// Key-flight coroutines still running. Thumbs, menu and hints stay blocked until this drops to
    /// zero.
    /// </summary>
    private int runningKeyPressCoroutines;
    private bool labelsChecked;
    /// <summary>
    /// Next slot index handed out while FillLetterRow builds the rows; PopulateLetters resets it to
    /// 0.
    /// </summary>
    private int letterIndex;

    /// <summary>
    /// Colours for the pre-shown first and last cells, one for people levels and one for all
    /// others; both are at half alpha.
    /// </summary>
    private Color peopleFaded = new Color(0.54f, 1f, 0.92f, 0.5f);
    private Color finalFaded = new Color(0.26f, 0.23f, 0.21f, 0.5f);

    /// <summary>
    /// Label colour of the help buttons while they are disabled on solved levels; SetColorScheme
    /// restores the scheme colour.
    /// </summary>
    private Color helpButtonsDisabledColor = new Color(0, 0, 0, 0.1f);


    public	override	void	OnResize()
	{
		base.OnResize();

        // Offsets are in a 640-unit-wide design space: the space kept clear above and below the
        // play area, and the icon width.
        float MENU_TOP_OFFSET = 60;
        float MENU_BOTTOM_OFFSET = 257;
        float ICON_W = 480;
        float GAME_SCREEN_H = (640 / Camera.main.aspect);
        float MAIN_INTERVAL = GAME_SCREEN_H - MENU_TOP_OFFSET - MENU_BOTTOM_OFFSET;

        // Any extra space, i.e when you have a long phone
        float EXTRA = Mathf.Max(0, GAME_SCREEN_H - 1136);

        // Now position icon to taste, denoting offset from top
        float icon_top = (int) (MENU_TOP_OFFSET + (0.41f * MAIN_INTERVAL));
        // Positions are in a 640-unit-wide space, so GAME_SCREEN_H is the screen height in those
        // units. At aspect 0.5625 it is about 1137.8, MAIN_INTERVAL is about 820.8 and icon_top is
        // (int)(60 + 336.5) = 396.
        _IconLayout.transform.localPosition = CUtils.WithY(_IconLayout.transform.localPosition, -icon_top);

        // Next position type label from bottom
        float type = Mathf.Max(100, icon_top - 209 - (int) (_TypeLayoutMultiplier * EXTRA));
        // The type label sits 209 units above the icon top and moves further up by a share of any
        // extra height, but it never goes higher than 100 units from the top. At aspect 0.5625,
        // EXTRA is about 1.8, its share truncates to 0, and type is 396 - 209 = 187.
        _TypeLayout.transform.localPosition = CUtils.WithY(_TypeLayout.transform.localPosition, - type);

        // And finally position guess from bottom
        float guess = Mathf.Min(GAME_SCREEN_H - MENU_BOTTOM_OFFSET - 95, icon_top + (ICON_W * 5 / 8) + (int) (_LettersLayoutMultiplier * EXTRA));
        // The guess rows go 300 units (5/8 of the icon width) below the icon top, but stop 95
        // units above the bottom offset. At aspect 0.5625 that is min(785.8, 696) = 696.
        _LettersLayout.transform.localPosition = CUtils.WithY(_LettersLayout.transform.localPosition, - guess);

        // The unlock form lays itself out again for the new size.
        _UnlockForm.OnResize();
	}

    void Awake()
    {
		INSTANCE = this;

        // Both ad SDKs are started in Awake, so they are running before Start initialises the
        // rewarded-ad helper.
        HeyzapAds.start("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_NO_OPTIONS);
        
        Vungle.init("YOUR_VUNGLE_APP_ID", "Test_iOS", "Test_Windows");

        // The four status bar controls are mirrored across the vertical axis of the 640-wide
        // layout.
        MirrorStatusBarElement(_ThumbsButton.gameObject);
        MirrorStatusBarElement(_Eye.gameObject);
        MirrorStatusBarElement(_Menu.gameObject);
        MirrorStatusBarElement(_MenuBack.gameObject);
    }

    void Start()
    {
        _GameLogic._HeyZapIncentiveAd.init();
    }

    private void MirrorStatusBarElement(GameObject element)
	{
        // x becomes 640 - x, so an element at x = 40 moves to 600.
        element.transform.localPosition = CUtils.WithX(element.gameObject.transform.localPosition, 640-element.gameObject.transform.localPosition.x);
        // The collider offset is flipped too, so the tap area follows the mirrored element.
        element.gameObject.GetComponent<BoxCollider2D>().offset = new Vector2(-element.gameObject.GetComponent<BoxCollider2D>().offset.x, element.gameObject.GetComponent<BoxCollider2D>().offset.y);
	}

    public void InitScreen()
	{
		_LevelData.Init();

		// Start positions are recorded before any level load, because UpdateCoins and
		// PopulateLetters later reset to them.
		progressPanelStartPos = _ProgressPanel.transform.localPosition;
        coinIconStartPos = _CoinIcon.transform.localPosition;
        coinsLabelStartPos = _CoinsLabel.transform.localPosition;
		firstRowStartPos = _LetterGridFirstRow.transform.localPosition;
		secondRowStartPos = _LetterGridSecondRow.transform.localPosition;
		plusCoinStartPos = _PlusCoin.transform.localPosition;
        _PlusThirty.SetActive(false);
		//Handle the scenario where the player has completed the last level, but hasn't claimed the final reward.
		//In this scenario, we need to ensure that they can proceed from that screen.
		if(_GameLogic._Player._FinishedLastLevel && _GameLogic._Player._Progress < _LevelData._LevelCount)
		{
			_GameLogic._Player._FinishedLastLevel = false;
		}

        // Progress past the last level falls back to loading the last level.
        if (_GameLogic._Player._Progress > _LevelData._LevelCount)
        {
            _GameLogic._ThumbsScreen.FillGrid(_LevelData);
            LoadLevel(_LevelData._LevelCount);
        }
		else if(!_GameLogic._Player._OnNext)
		{
			_GameLogic._ThumbsScreen.FillGrid(_LevelData);
			LoadLevel(_GameLogic._Player._Progress);
			
			if(_GameLogic._Player._Progress == _LevelData._LevelCount && _GameLogic._Player._FinishedLastLevel && _LevelData._UpdatePacks.Length > _GameLogic._Player._UpdatePacksUnlocked)
			{
				ShowUnlockForm();
			}
		}
		else
		{
			// The finally block restores progress even if FillGrid throws. IncrementPlayer(false)
			// adds one without paying coins or saving, and it clears the stored keyboard and hint
			// state.
			try
			{
				//We decrement progress before filling it to the thumbs screen, this way the most recent level is not marked as complete.
				//When this iteration is over, incrementing player will correct this.
				_GameLogic._Player._Progress -= 1;
				_GameLogic._ThumbsScreen.FillGrid(_LevelData);
			}
			finally
			{
                IncrementPlayer(false);
			}

			// Progress - 1 is the level just solved. LoadLevel sees the on-next flag and rebuilds
			// that level with its win panel.
			LoadLevel(_GameLogic._Player._Progress - 1);
		}

        // The tutorial runs only on level 1, and only for a player who has not seen it.
        if (!_GameLogic._Player._SawTutorial && _GameLogic._Player._Progress == 1)
        {
            showingTutorial = true;
            StartCoroutine(ShowTutorial()); 
        }
		
	}

    public override void Activate()
    {
        base.Activate();
        _FoldDrag.SetActive(true);
		// The thumbs button stays disabled while the unlock or notify form covers the screen.
		if (!_UnlockForm.gameObject.activeSelf && !_NotifyForm.gameObject.activeSelf)
		{
			_ThumbsButton.SetEnabled(true);
		}
        _Eye.GetComponent<Collider2D>().enabled = true;
        CAudioManager.MuteMusic();
    }

    public override void Deactivate()
    {
        _FoldDrag.SetActive(false);
        _ThumbsButton.SetEnabled(false);
        _Eye.GetComponent<Collider2D>().enabled = false;
		//If the player exits the app before the coin flies in, fly it immediatly
		if(levelNo == _GameLogic._Player._Progress - 1 && !coinFlown)
		{
			// If the flight already started, the animator runs are stopped and the counter is
			// updated at once; the coins themselves were already credited by IncrementPlayer.
			if(startedAnimating)
			{
				Debug.Log("Stopping flight animation, coinFlown set to true");
				_GameLogic._Animator.flightRun = false;
				_GameLogic._Animator.popCoinRun = false;
				_PlusCoin.gameObject.SetActive(false);
				UpdateCoins();
				coinFlown = true;
			}

			Debug.Log("Stopping Fly Coin!");
			StopCoroutine("FlyCoinCoroutine");
		}
		
        base.Deactivate();
    }

    void Update()
    {
        // After two rewarded ads on a level, the ask button is no longer refreshed here.
        if(incentiveAdCount < 2)
        {
            _AskFacebookButton.SetEnabled(HZIncentivizedAd.isAvailable("default")|| Vungle.isAdvertAvailable());
        }
		
        // Let t = y / -_GameScreenTransition be how far this screen has slid. The menu icons
        // rotate by -90·t degrees. At t ≤ 0 only the menu button shows, at t ≥ 1 only the back
        // button shows, and in between both cross-fade; for example, t = 0.25 gives the menu alpha
        // 0.75 and the back button 0.25.
        _Menu.gameObject.transform.localRotation = Quaternion.Euler(0f, 0f, -90 * (this.transform.localPosition.y / (-_GameLogic._GameScreenTransition)));
        _MenuBack.gameObject.transform.localRotation = Quaternion.Euler(0f, 0f, -90 * (this.transform.localPosition.y / (-_GameLogic._GameScreenTransition)));
        
        if (this.transform.localPosition.y / (-_GameLogic._GameScreenTransition) <= 0)
        {
            _Menu.gameObject.SetActive(true);
            _MenuBack.gameObject.SetActive(false);
        }
        else if (this.transform.localPosition.y / (-_GameLogic._GameScreenTransition) >= 1)
        {
            _Menu.gameObject.SetActive(false);
            _MenuBack.gameObject.SetActive(true);
        }
        else
        {
            _Menu.gameObject.SetActive(true);
            _MenuBack.gameObject.SetActive(true);
            
            _Menu._Sprite.ChangeColor(_Menu._Sprite._Color.WithAlpha(1.0f - (this.transform.localPosition.y / (-_GameLogic._GameScreenTransition))));
            _MenuBack._Sprite.ChangeColor(_MenuBack._Sprite._Color.WithAlpha(this.transform.localPosition.y / (-_GameLogic._GameScreenTransition)));
        }

        // An interstitial is offered at most once per level load: after 10 s on the level and 5 s
        // since the last key animation ended, and only while this screen is current. LoadLevel
        // clears the prompted flag.
        if(!promptedChartboost && this == _GameLogic._CurrentScreen && Time.time - levelLoadTime > 10 && Time.time - lastKeyPress > 5)
        {
            _GameLogic._Ads.PromptInterstitial();
            promptedChartboost = true;
        }

    }
	
	void OnApplicationPause(bool paused)
	{
        // On resume, the session counter and both idle timers restart. The hint nudge is
        // rescheduled only if the hint button is active, and stopping it first keeps a single
        // pending nudge.
        if (!paused)
        {
			_CurrentSessionProgress = 0;
            levelLoadTime = Time.time;
            lastKeyPress = Time.time;
            if (_UseHintButton.gameObject.GetComponent<Collider2D>().enabled)
            {
                StopCoroutine("AttractHints");
                StartCoroutine("AttractHints");
            }
        }
	}

	public void OnThumbButton()
    {
		CAudioManager.PlayMenuClick();
		if(_GameLogic._CurrentScreen == this)
		{
			_GameLogic.EnterThumbs();
			this.gameObject.SetActive(false);
		}
    }

	public void OnMenu()
    {
		CAudioManager.PlayMenuClick();
		if(_GameLogic._CurrentScreen == this)
		{
			_GameLogic.FoldOutVertical(_GameLogic._MenuScreen);
		}
		else
		{
			levelLoadTime = Time.time;
			lastKeyPress = Time.time;
			_GameLogic.FoldInVertical(_GameLogic._GameScreen);
		}
    }

	public void OnHint()
	{
		CAudioManager.PlayMenuClick();
		// The hints screen stays closed while key flights are still running.
		if(runningKeyPressCoroutines == 0)
		{
			_ThumbsButton.SetEnabled(false);
			_GameLogic.FoldOutVertical(_GameLogic._HintsScreen);
		}
	}

    public void OnAskFacebook()
    {
        CAudioManager.PlayMenuClick();
        // A screenshot is requested before posting or logging in, under the name that
        // CFacebook.screenShot gives.
        Application.CaptureScreenshot(CFacebook.screenShot.ToString());
        if (_GameLogic._Player._FacebookActive && _GameLogic._Facebook.IsLoggedIn)
        {
            AskFacebook();
        }
        else
        {
            // Subscribed before Login, so a successful login re-enters OnAskFacebook;
            // OnGameFBLogin unsubscribes in either case.
            _GameLogic._Facebook.LoginEvent += OnGameFBLogin;
            _GameLogic._Facebook.Login();
        }
    }

    private void OnAskFacebookDialog(CEvent e)
    {
        (e.dispatcher as WP8Dialog).removeEventListener("complete", OnAskFacebookDialog);
        // Only a YES answer goes on to post the request.
        if (e.data.ToString().Equals("YES"))
        {
            AskFacebook();
        }
    }

    private void AskFacebook()
    {
        string message = string.Empty;
        // The request carries the letters still on offer: the saved labels with the label of each
        // removed key taken out once.
        List<string> keyboard = new List<string>(_GameLogic._Player._KeyboardLabels);
        Debug.Log("Key Labels " + keyboard.Count);
        if (_GameLogic._Player._RemovedKeyIndices != null && _GameLogic._Player._RemovedKeyIndices.Count > 0)
        {
            foreach (var keyIndex in _GameLogic._Player._RemovedKeyIndices)
            {
                keyboard.Remove(_Keyboard[keyIndex]._Label.text);
            }
        }
        StringBuilder str = new StringBuilder();

        foreach (string letter in keyboard)
        {
            str.Append(letter);
        }

        // OnAskFacebookEvent unsubscribes itself, so each request handles one result.
        _GameLogic._Facebook.AskFacebookEvent += OnAskFacebookEvent;
        _GameLogic._Facebook.AskFacebook(_LevelData.GetLevel(levelNo), message, str.ToString());
    }

    private void OnAskFacebookEvent(bool result)
    {
        _GameLogic._Facebook.AskFacebookEvent -= OnAskFacebookEvent;
        if (result)
        {
            _GameLogic._PlayGameService.UnlockAchievement(CPlayGameService.Achievements.AskAFriend);
        }
    }

    private void OnGameFBLogin(bool loggedIn)
    {
        if (loggedIn)
        {
            _GameLogic._Player._FacebookActive = true;
            OnAskFacebook();
        }
        _GameLogic._Facebook.LoginEvent -= OnGameFBLogin;
    }

    public void OnEye(bool isChecked)
    {
		CAudioManager.PlayMenuClick();
        if (_GameLogic._CurrentScreen == this || _GameLogic._CurrentScreen == _GameLogic._ThumbsScreen)
        {
            // The checkbox state is inverted: checked means the solution is hidden.
            this.SetSolutionVisible(!isChecked);
        }
    }

    private void SetSolutionVisible(bool visible)
    {
        if (!visible)
        {
            HideSolution();
            // Hiding shows the keyboard panel with empty slots, so a solved level can be typed
            // again. Setting _EyeUsed stops the eye from blinking on later loads.
            _BottomPanel.SetActive(true);
			if(levelNo == _LevelData._LevelCount)
			{
				_NotifyButton.gameObject.SetActive(false);
			}
            hidden = true;
            _Eye.SetChecked(true, false);
			_GameLogic._Animator.blinkRun = false;
			_GameLogic._Player._EyeUsed = true;
        }
        else
        {
            RevealSolution();
            _BottomPanel.SetActive(false);
            hidden = false;
            _Eye.SetChecked(false, false);
			// On the last level, the notify button appears only once every update pack is unlocked
			// and the player has not registered.
			if(levelNo == _LevelData._LevelCount && _GameLogic._Player._UpdatePacksUnlocked >= _LevelData._UpdatePacks.Length && !_GameLogic._Player._NotifyRegistered)
			{
				_NotifyButton.gameObject.SetActive(true);
			}
        }
    }
	
	public void OnNotify()
	{
		// Hides the puzzle and keyboard while the notify form is open; OnNotifyClose reloads the
		// level to bring them back.
		_Eye.gameObject.SetActive(false);
		_ThumbsButton.SetEnabled(false);
		_Icon.SetActive(false);
		_LetterGridFirstRow.gameObject.SetActive(false);
		
		_NotifyButton.gameObject.SetActive(false);
		_BottomPanel.SetActive(true);
		_KeyboardPanel.SetActive(false);
		_NextPanel.SetActive(false);
		
		_NotifyForm.gameObject.SetActive(true);
	}

	public void ShowUnlockForm()
	{
        print("Unlock");
		_Eye.gameObject.SetActive(false);
		_ThumbsButton.SetEnabled(false);
		_Icon.SetActive(false);
		_LetterGridFirstRow.gameObject.SetActive(false);
		_LetterGridSecondRow.gameObject.SetActive(false);
		
		_BottomPanel.SetActive(true);
		_KeyboardPanel.SetActive(false);
		_NextPanel.SetActive(false);
		
		// The form receives the current scheme before Init, so it opens in the level's colours.
		_UnlockForm.SetColorScheme(_currentScheme);
		_UnlockForm.Init();
	}
	
	//Called when waiting is over and the update is either available or not.
	public void OnUnlockFormClose(bool updated)
	{
		_Icon.SetActive(true);
		_LetterGridFirstRow.gameObject.SetActive(true);
		_ThumbsButton.SetEnabled(true);
		
		// The reload is forced, because LoadLevel would otherwise skip a level that is already
		// loaded.
		LoadLevel(levelNo, true);
	}

    public void RevealSolution()
    {
        foreach (CGuessLetterGUI letter in _Letters)
        {
            // Each slot shows its correct letter in the icon colour and cannot be tapped; the
            // linked keys are left as they are.
            letter._Letter.text = letter._CorrectLetter;
            letter._Letter.color = _currentScheme._Icon;
            letter._Letter.gameObject.SetActive(true);
            letter._Dot.SetActive(false);
            letter.GetComponent<Collider2D>().enabled = false;
        }
    }

    public void HideSolution()
    {
        // Every slot goes back into a fresh unset list in _Letters order, and any key linked to a
        // slot is shown again.
        _UnsetLetters = new List<int>();
        foreach (CGuessLetterGUI letter in _Letters)
        {
            letter._Letter.color = letterDefaultColor;
            letter._Letter.gameObject.SetActive(false);
            letter._Dot.SetActive(true);
            // An empty slot can't be tapped; a key press enables it when it is filled.
            letter.GetComponent<Collider2D>().enabled = false;

            if(letter._Key != null)
            {
                letter._Key.gameObject.SetActive(true);
            }
            _UnsetLetters.Add(letter._Index);
        }
    }
    
    //INFO BUTTON

    public void OnInfo()	
	{
		CAudioManager.PlayMenuClick();
        _GameLogic.FoldOutVertical(_GameLogic._InfoScreen);
    }

    public void OnKeyboardPress(CKeyboardLetterGUI key)
    {
        // inKeypressCritical is true only while a press claims its slot and hides its key, which
        // the coroutine does before it first yields.
        if (_UnsetLetters.Count > 0 && !inKeypressCritical)
        {
            inKeypressCritical = true;
			CAudioManager.PlayKeyTap();
			// Counted here and decremented at the end of the coroutine, so thumbs, menu and hints
			// unlock only after the last flight ends.
			runningKeyPressCoroutines++;
            StartCoroutine(OnKeyboardPressCoroutine(key));
        }
    }

    private bool inKeypressCritical = false;
    IEnumerator OnKeyboardPressCoroutine(CKeyboardLetterGUI key)
    {
        // The lowest empty slot is claimed at once, so quick taps each get a different slot even
        // while earlier flights are still in the air.
        CGuessLetterGUI letterWidget = _Letters[_UnsetLetters[0]];
        _UnsetLetters.RemoveAt(0);
        GameObject keyFlyer = Instantiate(_KeyTextPrefab, key._Label.transform.position, Quaternion.identity) as GameObject;

        keyFlyer.GetComponent<TextMesh>().text = key._Label.text;
        keyFlyer.GetComponent<TextMesh>().color = key._Label.color;
        // The key is hidden now, so a repeated letter has to be typed from another key with the
        // same label.
        key.gameObject.SetActive(false);
        
        _ThumbsButton.GetComponent<Collider2D>().enabled = false;
        _Menu.GetComponent<Collider2D>().enabled = false;
        
        inKeypressCritical = false;
        
        GameObject flightAnimator = Instantiate(_FlightAnimatorPrefab) as GameObject;
        flightAnimator.GetComponent<CFlightAnimator>().Fly(keyFlyer.gameObject, letterWidget.gameObject, 0.25f);      
        
        // The letter lands 0.15 s into the 0.25 s flight, and the flying copy is hidden at that
        // point.
        yield return new WaitForSeconds(0.15f);
        keyFlyer.gameObject.SetActive(false);
        
        letterWidget._Letter.text = key._Label.text;
        letterWidget._Letter.gameObject.SetActive(true);
        letterWidget._Dot.SetActive(false);

        Destroy(flightAnimator);
        Destroy(keyFlyer);

        // A filled slot becomes tappable, and _Key records which key to give back when
        // OnLetterPress clears the slot.
        letterWidget.GetComponent<Collider2D>().enabled = true;

        letterWidget._Key = key;


        // The unset list must be empty and every slot letter visible before the answer is checked.
        bool allSet = true;
        foreach (var letter in _Letters)
        {
            if (!letter._Letter.gameObject.activeSelf)
            {
                allSet = false;
            }
        }

        if (_UnsetLetters.Count == 0 && allSet)
        {
            if (CheckSolution())
            {
                OnCorrect();
            }
            else
            {
                CAudioManager.PlayWrong();
                // Wrong answer: letters flash red and can't be tapped for 0.5 s, then they are
                // editable again. The locked letters are the ones exposed by a hint or an ad.
                List<CGuessLetterGUI> exposed = _Letters.FindAll(letter => !letter.GetComponent<Collider2D>().enabled);
                SetLetters(Color.red, false);
                _GameLogic._Animator.Wiggle(_Icon);
                
                yield return new WaitForSeconds(0.5f);

                SetLetters(Color.white, true);
                // Exposed letters must keep their icon colour and stay locked after the red flash
                // resets all slots.
                foreach (CGuessLetterGUI letter in exposed)
                {
                    letter._Letter.color = _currentScheme._Icon;
                    letter.GetComponent<Collider2D>().enabled = false;
                }
                // Only wrong answers on the player's current level count, and the count resets
                // after the third.
                if(++wrongTries == 3 && levelNo == _GameLogic._Player._Progress)
                {
                    if(!_GameLogic._Animator.attractRun)
                    {
                        _GameLogic._Animator.Attract(_UseHintButton.gameObject);
                    }
                    wrongTries = 0;
                }
            }
			
        }
		
		// Only the last flight to finish re-enables the thumbs and menu colliders and restarts the
		// idle timer.
		if(--runningKeyPressCoroutines == 0)
		{
			_ThumbsButton.GetComponent<Collider2D>().enabled = true;
			_Menu.GetComponent<Collider2D>().enabled = true;
			lastKeyPress = Time.time;
		}
    }

    public void OnLetterPress(CGuessLetterGUI letterWidget)
    {
        // Clearing a slot puts it back in the unset list and shows its key again. Sorting keeps
        // the next key press going to the lowest empty slot.
        _UnsetLetters.Add(letterWidget._Index);
        letterWidget._Letter.gameObject.SetActive(false);
        CAudioManager.PlayLetterTap();
        letterWidget._Letter.text = ".";
        letterWidget._Dot.SetActive(true);
        letterWidget.GetComponent<Collider2D>().enabled = false;
        letterWidget._Key.gameObject.SetActive(true);
        _UnsetLetters.Sort();
    }

    private bool CheckSolution()
    {
        // The answer is right only if every slot's shown text equals its correct letter.
        foreach (var letter in _Letters)
        {
            if (letter._Letter.text != letter._CorrectLetter)
            {
                return false;
            }
        }
        return true;
    }

    private void SetLetters(Color color, bool colliderEnabled)
    {
        foreach (var letter in _Letters)
        {
            letter._Letter.color = color;
            letter.GetComponent<Collider2D>().enabled = colliderEnabled;
        }
    }

    /// <summary>
    /// coinFlown is false while a won coin is still pending, nextPressed stops Next from acting
    /// twice, and startedAnimating marks that the coin flight has begun.
    /// </summary>
    bool coinFlown, nextPressed, startedAnimating;
    /// <summary>
    /// All slots are locked in the icon colour before the win panel appears.
    /// </summary>
    private void OnCorrect()
	{
        CAudioManager.PlayCorrect();
		_GameLogic._Animator.PopIcon(_Icon);
        SetLetters(_currentScheme._Icon, false);
        ShowWinPanel();
    }

    private void ShowWinPanel()
    {
        // The coin widget is reset because an earlier flight moved and shrank it.
        _PlusCoin.transform.localPosition = plusCoinStartPos;
        _PlusCoin.transform.localScale = Vector3.one;

        _KeyboardPanel.SetActive(false);
        _NextPanel.SetActive(true);
        _Eye.GetComponent<Collider2D>().enabled = false;

        StopCoroutine("AttractHints");

		if(!showingTutorial)
		{
			_PlusThirty.SetActive(false);
		}

		// coinFlown starts true, and only the branch that credits a new level clears it;
		// Deactivate and OnNext therefore wait for a coin only in that case.
		coinFlown = true;
        nextPressed = false;
        startedAnimating = false;

        // The level has been played back from thumbs grid
		if(levelNo < _GameLogic._Player._Progress)
        {
            _PlusCoin.SetActive(false);
            _PlusOne.SetActive(false);
            _Info.gameObject.SetActive(true);
            _NextButton.gameObject.SetActive(true);
            _SeeAllButton.gameObject.SetActive(false);
        }
        else if (_LevelData._LevelCount > _GameLogic._Player._Progress)
        {
            _PlusCoin.SetActive(true);
            _Info.gameObject.SetActive(false);
            
			//We need a different string when playing the first level.
			if(showingTutorial)
			{
				_PlusThirty.SetActive(true);
                _PlusOne.SetActive(false);
			}
			else
            {
                _PlusOne.SetActive(true);
            }
			
			//Keep the color illuminated so people don't have to explore and find it for themselves.
			_PlusCoinSprite.ChangeColor(_PlusCoinColor);
				
            _NextButton.gameObject.SetActive(true);
            _SeeAllButton.gameObject.SetActive(false);

            // Progress moves to the next level here, before Next is pressed. _OnNext records that
            // the win panel is up, so a restart returns to this panel through InitScreen.
            this.IncrementPlayer(true);
            _GameLogic._Player._OnNext = true;

			coinFlown = false;
			
            _GameLogic._Animator.RotateCoin(_PlusCoin);
            // Started by name so that Deactivate and OnNext can stop it by name; it waits out the
            // coin rotation before flying.
            StartCoroutine("FlyCoinCoroutine", _GameLogic._Animator._RotateCoinTime);
			
			// Progress was just incremented, so a remainder of 1 means a multiple of ten was
			// solved; for example, level 20 gives progress 21.
			if(_GameLogic._Player._Progress % 10 == 1)
			{
				CAudioManager.PlayLevelWin();
			}

            // QuickJudgement and AhaMoment Achievements
            if(seenFirstTime && _GameLogic._Player._Progress > 2 && Time.time - realLoadTime < 10)
            {
                _GameLogic._PlayGameService.UnlockAchievement(CPlayGameService.Achievements.QuickJudgment);
            }

            if(Time.time - levelLoadTime > 300)
            {
                _GameLogic._PlayGameService.UnlockAchievement(CPlayGameService.Achievements.AhaMoment);
            }
        }
        else
        {
            // Last level: no coin is paid, and the finish is recorded, saved and rewarded with an
            // achievement only the first time.
            _PlusCoin.SetActive(false);
			_PlusOne.SetActive(false);
			_Info.gameObject.SetActive(false);
			
            if(!_GameLogic._Player._FinishedLastLevel)
			{
				CPlayer player = _GameLogic._Player;
				player._FinishedLastLevel = true;
				//Saving is handled by OnThumbs, but we wan't to be safe.
				player._LettersExposed = false;
                player._RemovedKeyIndices = null;
				_GameLogic.SavePlayer();
				
				_GameLogic._PlayGameService.UnlockLevelAchievement(player._Progress);
			}

            // When every pack is unlocked and notifications are registered, See All replaces Next.
            if(_GameLogic._Player._UpdatePacksUnlocked >= _LevelData._UpdatePacks.Length && _GameLogic._Player._NotifyRegistered)
            {
                _NextButton.gameObject.SetActive(false);
                _SeeAllButton.gameObject.SetActive(true);
            }
            else
            {    
                _NextButton.gameObject.SetActive(true);
                _SeeAllButton.gameObject.SetActive(false);
            }
			
			CAudioManager.PlayFinalLevelWin();
		}
    }
	
	private IEnumerator FlyCoinCoroutine(float delay = 0)
	{
		yield return new WaitForSeconds(delay);

		// From here on, Deactivate treats the flight as started and completes it at once instead
		// of dropping it.
		startedAnimating = true;
		CAudioManager.PlayCoinEffect();
		_PlusCoinSprite.ChangeColor(_PlusCoinFlyColor);
		_PlusOne.SetActive(false);
		_PlusThirty.SetActive(false);
		// The coin flies to the counter over 0.5 s while shrinking. The counter then pops, and its
		// label updates halfway through the pop.
		_GameLogic._Animator.Fly(_PlusCoin, _CoinIcon.gameObject, 0.5f);
		_GameLogic._Animator.Resize(_PlusCoin, 0.3f, 0.5f);
		yield return new WaitForSeconds(0.5f);
		_PlusCoin.gameObject.SetActive(false);
		_GameLogic._Animator.PopCoin(_CoinIndicator);
		yield return new WaitForSeconds(_GameLogic._Animator._PopCoinTime / 2f);
		UpdateCoins();
		yield return new WaitForSeconds(_GameLogic._Animator._PopCoinTime / 2f);
		
		// OnContinueNext advances only if Next was already pressed; otherwise it shows the info
		// button and waits for Next.
		OnContinueNext();
	}
	
	private void IncrementPlayer(bool realProgress)
    {
		CPlayer player = _GameLogic._Player;
		
		// The tutorial win pays 50 coins whatever realProgress is, and it ends the tutorial; a
		// normal real win pays 10.
		if(showingTutorial)
		{
			player._Coins += 50;
			showingTutorial = false;
			_GameLogic._Player._SawTutorial = true;
		}
		else if(realProgress)
		{
			player._Coins += 10;
		}
		
		player._Progress += 1;
		
		if(realProgress)
		{
			_GameLogic._PlayGameService.UnlockLevelAchievement(player._Progress - 1);
		}
		
        // The saved keyboard and hint state belonged to the finished level, so it is cleared for
        // the next one.
        player._KeyboardLabels = null;
        player._RandomKeys = null;
		player._LettersExposed = false;
        player._RemovedKeyIndices = null;
		// Only real progress is saved. The calls with false in InitScreen and LoadLevel only undo
		// a temporary decrement.
		if(realProgress)
		{
			_GameLogic.SavePlayer();
			_CurrentSessionProgress += 1;
		}
        
    }
    
    /// <summary>
    /// Zero until the first OnNext, so LoadLevel shows no interstitial before Next has been pressed
    /// once after start.
    /// </summary>
    int adshow;

    public void OnNext()
    {
        adshow = 1;
        CAudioManager.PlayMenuClick();
        // Next acts once per win panel; on the last level it opens the notify form instead.
        if (levelNo != _LevelData._LevelCount && !nextPressed)
        {
            incentiveAdCount = 0;
            nextPressed = true;
            _AskFacebookButton.SetEnabled(_GameLogic._HeyZapIncentiveAd.isAvailable());  

			// Playing at or past the frontier unlocks the next thumb and clears the on-next flag.
			if(levelNo >= _GameLogic._Player._Progress - 1)
			{
				_GameLogic._Player._OnNext = false;
				_GameLogic._ThumbsScreen.Unlock(levelNo + 1);	
			}


			// If the coin has not left yet, it is sent now without the rotation delay. If it is
			// already in flight, its coroutine calls OnContinueNext on arrival, which finds
			// nextPressed set.
			if(levelNo == _GameLogic._Player._Progress - 1 && !coinFlown)
			{
				if(!startedAnimating)
				{
					Debug.Log("Restarting FlyCoin");
					StopCoroutine("FlyCoinCoroutine");
					StartCoroutine(FlyCoinCoroutine());
				}
				else
				{
					Debug.Log("Waiting for fly coin to finish");
				}
			}
			else
			{
				OnContinueNext();
			}		
            
        }
        else 
        { 
		    if(!nextPressed)
			{
				nextPressed = true;
				OnNotify();
			}
		}
            
    }

    private void OnContinueNext()
    {
        // From here the coin counts as delivered, so Deactivate no longer tries to finish it.
        coinFlown = true;
		
        if(nextPressed)
        { 
			_GameLogic._Player._NoAdShown++;

            NextAfterAd();
        }
        else
		{
			_Info.gameObject.SetActive(true);
		}
	}
	
	public	void	OnSeeAll()
	{
		OnThumbButton();
	}

    private void NextAfterAd()
    {
        // The fold animator calls LoadNextLevel once its screenshot of the old level exists, so
        // the new level is built underneath the fold. DeregisterAnimator removes both handlers
        // when the fold completes.
        _GameLogic._FoldAnimator._OnDoneScreenshot += LoadNextLevel;
        _GameLogic._FoldAnimator._OnCompleted += DeregisterAnimator;

        _GameLogic.FoldInHorizontal(this, true);
    }

    private void LoadNextLevel()
    {
        CAudioManager.PlayNext();
        // Loads the next level while the fold screenshot covers the screen, then starts the fold
        // animation.
        LoadLevel(levelNo + 1);
        _GameLogic._FoldAnimator.StartFolding();
    }

    private void DeregisterAnimator()
    {
        _GameLogic._FoldAnimator._OnCompleted -= DeregisterAnimator;
        _GameLogic._FoldAnimator._OnDoneScreenshot -= LoadNextLevel;

        // On entering the first level of a new block of ten, the indicator briefly shows the
        // previous block and then pops to the new one; at level 21 it shows 02, then 03.
        if (_GameLogic._Player._Progress == levelNo && (_GameLogic._Player._Progress % 10) == 1)
        {
            SetPlayerLevel(levelNo - 1);
            StartCoroutine(PopProgressCoroutine());
        }
    }

    private IEnumerator PopProgressCoroutine()
    {
        _GameLogic._Animator.PopProgress(_LevelIndicator);
        // The label switches halfway through the pop, so the change is hidden by the animation.
        yield return new WaitForSeconds(_GameLogic._Animator._PopProgressLevelTime / 2);
        SetPlayerLevel(levelNo);
        yield return new WaitForSeconds(_GameLogic._Animator._PopProgressLevelTime / 2);
    }

    public void LoadLevel(int lvlNumber, bool forceLoad = false)
    {

		//Handle case when we're loading the last level, but we passed it and the coin is flying in.
		//We need to ensure that the game doesn't not reload, but also don't break when trying to reenter the level.
		if(lvlNumber == levelNo && levelLoaded && !forceLoad)
		{
			Debug.Log("Skipping level load, already loaded");
			return;
		}
		
		// This handles a restart with the win panel up. Progress drops by one so the solved level
		// loads as the current level; the finally block then restores progress and the flag, and
		// the level is shown solved with its panel.
		if(_GameLogic._Player._OnNext && lvlNumber == _GameLogic._Player._Progress - 1)
		{
			Debug.Log("Configuring on next screen");
			try
			{
				_GameLogic._Player._Progress -= 1;
				_GameLogic._Player._OnNext = false;
				LoadLevel(_GameLogic._Player._Progress);
			}
			finally
			{
				this.IncrementPlayer(false);
				_GameLogic._Player._OnNext = true;
			}
			this.RevealSolution();
			this.ShowWinPanel();
			this.coinFlown = true;
			return;
		}
		
		Debug.Log("Loading level " + lvlNumber);
        CPlayer player = _GameLogic._Player;
        _GameLogic._Etcetera.AskForReview();		

        // Every fifth level above 3 shows an interstitial to players who are not ad-free, once
        // Next has been pressed since start.
        if (lvlNumber % 5 == 0 && !player._AdFree && lvlNumber > 3 && adshow !=0 )
        {
			if(Vungle.isAdvertAvailable())
            {
                Vungle.playAd(false, string.Empty, 6);
            }
			else
            {
				HZInterstitialAd.show("default");
            }
        }
        // Every twentieth level above 3 asks for a review until rating is done.
        if (lvlNumber % 20 == 0 && !player._AdFree && lvlNumber > 3 && !_GameLogic._Player._RateDone)
        {
            print("inReview");
            
            _GameLogic._Etcetera.AskForReviewNow();
        }
	
        levelLoaded = true;
		wrongTries = 0;
		
		
        // progress is read before levelNo changes; the level indicator and bar show the player's
        // progress, not the loaded level.
        int progress = _GameLogic._Player._Progress;
        levelNo = lvlNumber;

        UpdateCoins();
		
		LoadData(lvlNumber);
        SetPlayerLevel(progress);
        SetProgressBar(progress);
            
        _BottomPanel.SetActive(true);
        _NextPanel.SetActive(false);
        _KeyboardPanel.SetActive(true);
        _NotifyButton.gameObject.SetActive(false);
        _NotifyForm.gameObject.SetActive(false);

        StopCoroutine("AttractHints");
        _GameLogic._Animator.blinkRun = false;
        _Eye._Sprite.ChangeColor(Color.white);

        // Solved levels, and the last level once it is finished, get the eye toggle and disabled
        // help buttons. Unsolved levels get the hint buttons and the hint nudge.
        if (lvlNumber < progress || (progress == _LevelData._LevelCount && _GameLogic._Player._FinishedLastLevel))
        {
            _Eye.gameObject.SetActive(true);
            _Eye.GetComponent<Collider2D>().enabled = true;
            
            if (!hidden)
            {
                SetSolutionVisible(true);
                if (!_GameLogic._Player._EyeUsed)
                {
                    _GameLogic._Animator.Blink(_Eye._Sprite);
                }
                
            }
            
            _AskFacebookButton.gameObject.GetComponent<Collider2D>().enabled = false;
            _AskFacebookLabel.color = helpButtonsDisabledColor;
            _UseHintButton.gameObject.GetComponent<Collider2D>().enabled = false;
            _UseHintLabel.color = helpButtonsDisabledColor;
            
        }
        else
        {
            _Eye.gameObject.SetActive(false);

			hidden = false;
            _AskFacebookButton.gameObject.GetComponent<Collider2D>().enabled = true;
            _UseHintButton.gameObject.GetComponent<Collider2D>().enabled = true;
			
            
            // GetInt returns 0 when the key is unset, so a first run counts as first sight. For
            // example, a stored 7 with level 8 loading gives true, while reloading level 7 gives
            // false.
            int levelSeen = PlayerPrefs.GetInt("levelSeen");
            if (levelSeen == 0)
            {
                seenFirstTime = true;
            }
            else if (levelSeen < lvlNumber)
            {
                seenFirstTime = true;
            }
            else
            {
                seenFirstTime = false;
            }
            PlayerPrefs.SetInt("levelSeen", lvlNumber);
            StartCoroutine("AttractHints");
        }

        // Each load allows a new interstitial prompt and restarts both level timers.
        promptedChartboost = false;
        levelLoadTime = Time.time;
        realLoadTime = Time.time;
    }
	
	
    
    public void LoadData(int lvlNumber)
    {

        // Level numbers beyond the count leave the level display as it was; only the hint check
        // and the thumbs marker still run.
        if (lvlNumber <= _LevelData._LevelCount)
		{
		
            CLevel level = _LevelData.GetLevel(lvlNumber);
			//Make sure the GameScreen knows what the current level is.
			currentLevel = level;
			
            string type = level.Type.ToUpper();


            switch (type)
            {
                case "FINAL":
                    _TypeLabel.text = "THE END";
                    break;
                default:
                    _TypeLabel.text = type;
                    break;
            }

            // In high-res mode, the previous icon texture is unloaded before the next one is
            // loaded from Icons/ plus the level ID.
            if (SceneLoader._IsHires)
            {
                if (_Icon.GetComponent<Renderer>().material.mainTexture != null)
                {
                    Resources.UnloadAsset(_Icon.GetComponent<Renderer>().material.mainTexture);
                }

                _Icon.GetComponent<Renderer>().material.mainTexture = Resources.Load("Icons/" + level.ID) as Texture2D;
            }
            else
            {
                _Icon.GetComponent<Renderer>().material.mainTexture = Resources.Load("Icons/" + level.ID) as Texture2D;
            }



            // The slot lists are rebuilt here because PopulateLetters only appends to them.
            _Letters = new List<CGuessLetterGUI>();
            _UnsetLetters = new List<int>();

            _GameLogic._HintsScreen.ResetHints();

            keyboardRestored = false;
            // The saved keyboard is reused only on the player's current level, and only if its
            // labels still cover every letter of the answer, repeats included.
            if (lvlNumber == _GameLogic._Player._Progress && !_GameLogic._Player._KeyboardLabels.IsNullOrEmpty()
                && (labelsChecked || KeyboardLabelsValid(level.Name.ToUpper())))
            {
                RestoreKeyboard();
            }
            else
            {
                SetKeyboard(level.Name.ToUpper());

                // For the current level, the new labels and filler key indices are saved, so a
                // restart rebuilds the same keyboard.
                if (lvlNumber == _GameLogic._Player._Progress)
                {

                    _GameLogic._Player._KeyboardLabels = new List<string>();
                    for (int i = 0; i < _Keyboard.Length; i++)
                    {
                        _GameLogic._Player._KeyboardLabels.Add(_Keyboard[i]._Label.text);
                    }

                    _GameLogic._Player._RandomKeys = new List<int>();

                    foreach (var item in randomKeys)
                    {
                        _GameLogic._Player._RandomKeys.Add(item._Index);
                    }
                }
            }

			// The letters must exist before CheckHints below, because its exposures index
			// _Letters.
			PopulateLetters(level.Name.ToUpper(), level.Type);
			UpdateGlobalColorScheme(level.Type);
            _GameLogic._InfoScreen.UpdateInfo(level);
        }
        
        if (lvlNumber == _GameLogic._Player._Progress)
        {
            // Saved hints apply only to the player's current level.
            CheckHints();
        }

        _GameLogic._ThumbsScreen.SetCurrent(lvlNumber);
    }

    public   void  UpdateCoins()
    {
        int coins = _GameLogic._Player._Coins;

		// Positions go back to their start values first, so repeated calls do not add up shifts.
		_CoinIcon.transform.localPosition = coinIconStartPos;
        _CoinsLabel.transform.localPosition = coinsLabelStartPos;
        _ProgressPanel.transform.localPosition = progressPanelStartPos;

        // Below 10 the count is padded with a space. Each digit from the third on moves the icon
        // and label 20 left and the panel 10 right, so 1234 moves them 40 and 20.
        if (coins < 10)
        {
            _CoinsLabel.text = " " + coins.ToString();
        }
        else
        {
            string str = coins.ToString();
            for (int i = 3; i <= str.Length; i++)
            {
                _CoinIcon.gameObject.transform.position += Vector3.left * 20;
                _CoinsLabel.transform.position += Vector3.left * 20;
                _ProgressPanel.transform.position += Vector3.right * 10;
            }

            _CoinsLabel.text = coins.ToString();
        }
    }

    IEnumerator AttractHints()
    {
        // After 20 s on an unsolved level, the hint button is animated unless an attract animation
        // is already running.
        yield return new WaitForSeconds(20);
        if (!_GameLogic._Animator.attractRun)
        {
            _GameLogic._Animator.Attract(_UseHintButton.gameObject);
        }
    }

    private IEnumerator FetchWikiInfo(string title)
    {
        
        // Asks the Wikipedia API for an extract of up to 350 characters for the given title.
        string url = "https://en.wikipedia.org/w/api.php?action=query&prop=extracts&format=json&exchars=350&titles=" + title;
        WWW www = new WWW(url);

        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            JsonReader reader = new JsonReader(www.text);

            string data = string.Empty;
            // Walks the JSON tokens to the first one named extract and takes the value after it;
            // HTML tags are then stripped with a regex.
            while (reader.Read())
            {
                if (reader.Value != null && reader.Value.ToString().Equals("extract"))
                {
                    if (reader.Read())
                    {
                        data = reader.Value.ToString();
                        data = Regex.Replace(data, @"<[^>]*>", String.Empty);
                        break;
                    }
                }
            }
            
            _GameLogic._InfoScreen.OnFetchedInfo(data);

        }
        else
        {            
            _GameLogic._InfoScreen.OnFetchedInfo("Wikipedia appears to be " +
                                    "offline or under attack right now!");
        }
    }

	private void UpdateGlobalColorScheme(string type)
	{
        CGameLogic.EColorSchemeType scheme;
		// Unknown types fall back to the music scheme.
		switch(type.ToUpper())
		{
			case "MUSIC":
                scheme = CGameLogic.EColorSchemeType.Music;
				break;
			case "PEOPLE":
                scheme = CGameLogic.EColorSchemeType.People;
				break;
			case "MOVIE":
                scheme = CGameLogic.EColorSchemeType.Movie;
				break;
			case "SERIES":
                scheme = CGameLogic.EColorSchemeType.Series;
				break;
			case "FINAL":
                scheme = CGameLogic.EColorSchemeType.Final;
				break;
			default:
                scheme = CGameLogic.EColorSchemeType.Music;
				break;
		}
		
		_GameLogic.SetColorScheme(scheme);
	}
	
    public override void SetColorScheme(CColorScheme scheme)
    {
        base.SetColorScheme(scheme);
        background.ChangeColor(scheme._Primary);
        
        FUIPlane iconPlane = _Icon.GetComponent<FUIPlane>();
        iconPlane._Color = scheme._Icon;
        iconPlane.CreateMesh();

        _AskFacebookLabel.color = scheme._Primary;
        _UseHintLabel.color = scheme._Primary;
        foreach (CKeyboardLetterGUI key in _Keyboard)
        {
            key._Label.color = scheme._Primary;
        }
        _NextButton._NormalColor = scheme._Primary;
        _NextButton._PressColor = scheme._PressDown;
        _NextButton.UpdateState();

        _Info._NormalColor = scheme._Primary;
        _Info._PressColor = scheme._PressDown;
        _Info.UpdateState();

        // Stored last, for the letter colouring that reads it later.
        _currentScheme = scheme;
    }

    public void PopulateLetters(string name, string type)
    {
        
        //Splits everything but numbers and letters.
        String[] words = Regex.Split(name, @"\W+")
                              .Where(s => !string.IsNullOrEmpty(s)).ToArray();

        // Total cells for the answer: its letters plus one gap between each pair of words.
        int total = GetTotalLength(words);
		letterIndex = 0;
		lettersString = string.Empty;
		
		int sum = 0;
		foreach (var word in words)
		{
			sum += word.Length;
		}
		
		// An answer of exactly 20 letters fills every key of the keyboard and leaves no filler
		// keys, so the remove-letters hint is marked used.
		if(sum == 20)
		{
			_GameLogic._HintsScreen.SetUsedRemoveLetters();
		}

        if (total == 0)
        {
            return;
        }

        // Final level: one row of 14 narrow columns, with the first and last cells shown faded.
        if (type.ToLower().Equals("final"))
        {
            _LetterGridFirstRow.gameObject.SetActive(true);
            _LetterGridSecondRow.gameObject.SetActive(false);

            
            Clear(_LetterGridFirstRow.transform, _LettersFirstRow);
            _LetterGridFirstRow.transform.localPosition = firstRowStartPos;

            _LetterGridFirstRow._CellWidth = cellWidthStandard;
            _LetterGridFirstRow._Columns = 10;
            _LetterGridFirstRow._CellWidth = cellWidthNarrow;
            _LetterGridFirstRow._Columns = 14;
            _LetterGridFirstRow.transform.position += Vector3.down * 40;

            SetupRow(_LetterGridFirstRow, _LettersFirstRow, words, false, true);
        }
		else if (type.ToLower().Equals("people") 
			&& !words[0].ToLower().Equals("tiger") && !words[0].ToLower().Equals("donald"))
        {
            _LetterGridFirstRow.gameObject.SetActive(true);
            _LetterGridSecondRow.gameObject.SetActive(true);

            
            Clear(_LetterGridFirstRow.transform, _LettersFirstRow);
            Clear(_LetterGridSecondRow.transform, _LettersSecondRow);
            _LetterGridFirstRow.transform.localPosition = firstRowStartPos;
            _LetterGridSecondRow.transform.localPosition = secondRowStartPos;

            _LetterGridFirstRow._CellWidth = cellWidthStandard;
            _LetterGridSecondRow._CellWidth = cellWidthStandard;
            _LetterGridFirstRow._Columns = 10;
            _LetterGridSecondRow._Columns = 10;

            int rowOneCount = words.Length - 1;
            int rowTwoCount = 1;
            

            string[] subWords1 = words.SubArray(0, rowOneCount);
            string[] subWords2 = words.SubArray(rowOneCount, rowTwoCount);


            // A last word longer than 10 cells switches both rows to 14 narrow columns and
            // re-splits the words by what fits in 14.
            if (GetTotalLength(subWords2) > 10)
            {
                _LetterGridFirstRow._CellWidth = cellWidthNarrow;
                _LetterGridSecondRow._CellWidth = cellWidthNarrow;
                _LetterGridFirstRow._Columns = 14;
                _LetterGridSecondRow._Columns = 14;

                rowOneCount = GetRowWordCount(words, 14);
                rowTwoCount = words.Length - rowOneCount;
                subWords1 = words.SubArray(0, rowOneCount);
                subWords2 = words.SubArray(rowOneCount, rowTwoCount);

                SetupRow(_LetterGridFirstRow, _LettersFirstRow, subWords1, false, true);
                SetupRow(_LetterGridSecondRow, _LettersSecondRow, subWords2, false, false);
            }
            else
            {
                SetupRow(_LetterGridFirstRow, _LettersFirstRow, subWords1, true, true);
                SetupRow(_LetterGridSecondRow, _LettersSecondRow, subWords2, true, false);
            }

        }
        else if(total <= 10)
        {
            
            _LetterGridFirstRow.gameObject.SetActive(true);
            _LetterGridSecondRow.gameObject.SetActive(false);
            
            Clear(_LetterGridFirstRow.transform, _LettersFirstRow);
            _LetterGridFirstRow.transform.localPosition = firstRowStartPos;

            _LetterGridFirstRow._CellWidth = cellWidthStandard;
            _LetterGridFirstRow._Columns = 10;
            _LetterGridFirstRow.transform.position += Vector3.down * 40;

            SetupRow(_LetterGridFirstRow, _LettersFirstRow, words, true, false);
        }
        else
        {
           
            _LetterGridFirstRow.gameObject.SetActive(true);
            _LetterGridSecondRow.gameObject.SetActive(true);

            Clear(_LetterGridFirstRow.transform, _LettersFirstRow);
            Clear(_LetterGridSecondRow.transform, _LettersSecondRow);
            _LetterGridFirstRow.transform.localPosition = firstRowStartPos;
            _LetterGridSecondRow.transform.localPosition = secondRowStartPos;

            _LetterGridFirstRow._CellWidth = cellWidthStandard;
            _LetterGridSecondRow._CellWidth = cellWidthStandard;
            _LetterGridFirstRow._Columns = 10;
            _LetterGridSecondRow._Columns = 10;

            // Two rows: try 10 standard columns, then 14 narrow, then 15. For example, with
            // {"ONE","TWO","THREE","FOUR"}, ONE TWO fits in 10 and THREE FOUR takes 10 cells, so
            // the standard layout is kept.
            int rowOneCount = GetRowWordCount(words, 10);
            int rowTwoCount = words.Length - rowOneCount;
            string[] subWords1 = words.SubArray(0, rowOneCount);
            string[] subWords2 = words.SubArray(rowOneCount, rowTwoCount);

            if(rowOneCount == 0 || GetTotalLength(subWords2) > 10)
            {
                rowOneCount = GetRowWordCount(words, 14);
                rowTwoCount = words.Length - rowOneCount;
                subWords1 = words.SubArray(0, rowOneCount);
                subWords2 = words.SubArray(rowOneCount, rowTwoCount);

                if(GetTotalLength(subWords2) > 14)
                {
                    rowOneCount = GetRowWordCount(words, 15);
                    rowTwoCount = words.Length - rowOneCount;
                    subWords1 = words.SubArray(0, rowOneCount);
                    subWords2 = words.SubArray(rowOneCount, rowTwoCount);
					// 15 columns of 40 units fill the same 600 units as 10 standard cells.
					_LetterGridFirstRow._CellWidth = cellWidthStandard/15f*10;
					_LetterGridSecondRow._CellWidth = cellWidthStandard/15f*10;
					_LetterGridFirstRow._Columns = 15;
					_LetterGridSecondRow._Columns = 15;
                }
                else
                {
                    _LetterGridFirstRow._CellWidth = cellWidthNarrow;
                    _LetterGridSecondRow._CellWidth = cellWidthNarrow;
                    _LetterGridFirstRow._Columns = 14;
                    _LetterGridSecondRow._Columns = 14;
                }

                SetupRow(_LetterGridFirstRow, _LettersFirstRow, subWords1, false, false);
                // Two spaces mark the row break in the text form of the grid.
                lettersString += "  ";
                SetupRow(_LetterGridSecondRow, _LettersSecondRow, subWords2, false, false);
            }
            else
            {
                SetupRow(_LetterGridFirstRow, _LettersFirstRow, subWords1, true, false);
                lettersString += "  ";
                SetupRow(_LetterGridSecondRow, _LettersSecondRow, subWords2, true, false);

            }
        }
    }

    private void SetupRow(FUIEditorGrid letterGrid, List<CGuessLetterGUI> letters, string[] words, bool standardLayout, bool peopleName)
    {
        int totalLength = GetTotalLength(words);
        // The row is centred before its cells are added and laid out afterwards; the starting
        // position was just restored by PopulateLetters.
        CenterRow(letterGrid, totalLength);
        FillLetterRow(letterGrid, letters, words, totalLength, standardLayout, peopleName);
        letterGrid.Layout();
    }

    private int GetTotalLength(string[] words)
    {
        int total = 0;
        foreach (string word in words)
        {
            total += word.Length;
        }
        // For example, {"THE","BIG","DOG"} gives 9 letters plus 2 gaps, so 11.
        total += words.Length - 1;
        return total;
    }

    /// <summary>
    /// This returns how many leading words fit in a row of the given length, counting a space after
    /// each word while there is room. For {"THE","BIG","DOG"} and 10: 4, then 8, then DOG needs 11,
    /// so it returns 2. It returns 0 when the first word is not shorter than the row, and the count
    /// of all words when they all fit.
    /// </summary>
    private int GetRowWordCount(string[] words, int length)
    {
        int wordCount = 0;
        int chars = 0;

        foreach (var word in words)
        {
            //First word of a row.
            if(wordCount == 0)
            {
                //First word is too long for the row. Split on word wrap.
                if(word.Length < length)
                {
                    chars++;
                }
                else
                {
                    return 0;
                }
                wordCount++;
                chars += word.Length;
            }
            else if(word.Length + chars <= length)
            {
                wordCount++;
                chars += word.Length;

                // A trailing space is counted only while the row still has room, so an exactly
                // filled row stays at length.
                if(chars < length)
                {
                    chars++; //Count for the space.
                }
            }
            else
            {
                return wordCount;
            }
        }
        //All words fit.
        return wordCount;
    }

    public void CenterRow(FUIEditorGrid row, int length)
    {
        // Rows of more than 14 columns start half a standard cell further left.
        if(row._Columns > 14)
        {
            row.transform.position += Vector3.left * cellWidthStandard/2;
        }
        // Odd lengths take an extra half-cell step, and the line below moves the row by half the
        // unused columns.
        if (length % 2 != 0)
        {
            row.transform.position += Vector3.right * (row._CellWidth / 2);
        }
        row.transform.position += Vector3.right * (row._CellWidth * ((row._Columns - length) / 2));
    }

    public void FillLetterRow(FUIEditorGrid row, List<CGuessLetterGUI> letterList, string[] words, int totalLength, bool standardLayout, bool peopleName)
    {
        int curr = 0;
        int currWordIndex = 0;

        for (int i = 0; i < totalLength; i++)
		{
            // One child is created per cell, gaps included.
            CGuessLetterGUI letterWidget = CUtils.InstantiateIndexedChild<CGuessLetterGUI>(row.transform, _LetterPrefab, i, "Letter");
            if(!standardLayout)
            {
                // Outside the standard layout, the tap area is resized to the cell width, 80 units
                // high.
                letterWidget.GetComponent<BoxCollider2D>().size = new Vector2(row._CellWidth, 80);
            }

            // Once currWordIndex passes the end of the current word, the cell is the gap, and curr
            // moves to the next word.
            if (words[curr].Length > currWordIndex)
            {
                letterWidget._CorrectLetter = words[curr][currWordIndex].ToString();
                letterWidget._Dot.SetActive(true);
                letterWidget._Letter.gameObject.SetActive(false);
                letterWidget._Letter.text = ".";
                letterWidget.GetComponent<Collider2D>().enabled = false;
                // letterIndex is not advanced for pre-shown cells, so the next slot reuses it and
                // slot indices stay equal to positions in _Letters.
                letterWidget._Index = letterIndex;

                ++currWordIndex;

                letterList.Add(letterWidget);
               
                if (peopleName)
                {
                    // With peopleName, the row's first and last cells show their letter faded and
                    // stay out of _Letters, so they are never guessed.
                    if (i == 0 || i == totalLength - 1)
                    {
                        letterWidget._Letter.text = letterWidget._CorrectLetter;
                        if (currentLevel.Type.ToLower().Equals("people"))
                        {
                            letterWidget._Letter.color = peopleFaded;
                        }
                        else
                        {
                            letterWidget._Letter.color = finalFaded;
                        }

                        letterWidget._Letter.gameObject.SetActive(true);
                        letterWidget._Dot.SetActive(false);
                        letterWidget.GetComponent<Collider2D>().enabled = false;
                        lettersString += letterWidget._CorrectLetter;
                        lettersString += " ";
                    }
					//This is so the flight complete function doesn't trip.
                    else
                    {
						_Letters.Add(letterWidget);
                        _UnsetLetters.Add(letterIndex++);
                        lettersString += "_ ";
                    }
                }
                else
                {
                    _Letters.Add(letterWidget);
                    _UnsetLetters.Add(letterIndex++);
                    lettersString += "_ ";
                }
            }
            else
            {
                letterWidget._Dot.SetActive(false);
                letterWidget._Letter.gameObject.SetActive(false);
                letterWidget.GetComponent<Collider2D>().enabled = false;
                lettersString += "  ";
                ++curr;
                currWordIndex = 0;
            }
            
        }
    }

    //KEYBOARD SECTION

    public void SetKeyboard(string name)
    {
        // Grab letters only...
        String nameLetters = Regex.Replace(name, @"\W+", String.Empty);
        // The answer's letters, with spaces and punctuation dropped, go first, and the remaining
        // keys get random A to Z letters; for example, a 7-letter answer leaves 13 random labels.
        char[] keyLabels = new char[20];
        nameLetters.ToCharArray().CopyTo(keyLabels, 0);
        System.Random rand = new System.Random();
        for (int i = nameLetters.Length; i < _Keyboard.Length; i++)
        {
            int letterOffset = rand.Next(0, 26);
            keyLabels[i] = (char)('A' + letterOffset);
        }

        // Labels are then dealt to keys in shuffled order, so answer letters land on random keys;
        // keys dealt a filler label are collected as randomKeys.
        int[] randomOrder = new int[20];
        for (int i = 0; i < 20; i++)
        {
            randomOrder[i] = i;
        }

        rand.Shuffle(randomOrder);
        randomKeys = new List<CKeyboardLetterGUI>();
        for (int z = 0; z < _Keyboard.Length; z++)
        {
            _Keyboard[randomOrder[z]].gameObject.SetActive(true);
            _Keyboard[randomOrder[z]]._Label.text = keyLabels[z].ToString();
            if (z >= nameLetters.Length)
            {
                randomKeys.Add(_Keyboard[randomOrder[z]]);
            }
            
        }

    }

    private void RestoreKeyboard()
    {
        for (int z = 0; z < _Keyboard.Length; z++)
        {
            // Labels are restored by key position, so the saved list needs one entry per key.
            _Keyboard[z]._Label.text = _GameLogic._Player._KeyboardLabels[z];
            _Keyboard[z].gameObject.SetActive(true);
        }
        // Filler keys are rebuilt from the saved indices only when no keys have been removed.
        if (_GameLogic._Player._RemovedKeyIndices.IsNullOrEmpty())
        {
            randomKeys = new List<CKeyboardLetterGUI>();
            foreach (int keyIndex in _GameLogic._Player._RandomKeys)
            {
                randomKeys.Add(_Keyboard[keyIndex]);
            }
        }

        keyboardRestored = true;
    }

    public void SetPlayerLevel(int progress)
    {
		// Blocks of ten: progress 1 to 10 gives 1 and 11 gives 2, shown with two digits as 01 and
		// 02. This local variable shadows the levelNo field.
		int levelNo = (int) System.Math.Floor((double)(progress-1) / 10) + 1;
        
        if (levelNo < 10)
        {
            _Level.text = "0" + levelNo.ToString();
        }
        else
        {
            _Level.text = levelNo.ToString();
        }
    }

    public void SetProgressBar(int progress)
    {
        // Counts the lit segments within the block; progress 23 lights 3, and progress 20 lights
        // all 10.
        int progressBeyondLevel = progress % 10;
        if (progressBeyondLevel == 0)
        {
            progressBeyondLevel = 10;
        }

        for (int i = 0; i < 10; i++)
        {
            _ProgressBar[i].ChangeColor(progressBeyondLevel > i ? Color.white : new Color(1, 1, 1, 0.3f));
        }
    }



    //HINTS SECTION
    public void HintExpose()
    {
        // Exposes the lowest and highest unset slots, if any; ExposeLetter checks whether that
        // completes the answer. The hint is recorded first, as a win clears it for the next level.
        _GameLogic._Player._LettersExposed = true;
        if (_UnsetLetters.Count > 0)
        {
            ExposeLetter(_UnsetLetters[0]);
        }
        if (_UnsetLetters.Count > 0)
        {
            ExposeLetter(_UnsetLetters[_UnsetLetters.Count - 1]);
        }
    }

    public int GetFirstLetterIndexAfterArticle()
    {
        int firstLetterIndex = 0;
        // Slot indices skip spaces, so after "the " the next word begins at slot 3, and after "a "
        // at slot 1.
        if(currentLevel.Name.ToLower().StartsWith("the "))
        {
            firstLetterIndex = 3;
        }
        else if(currentLevel.Name.ToLower().StartsWith("a "))
        {
            firstLetterIndex = 1;
        }
        return firstLetterIndex;
    }

    public void ExposeLetter(int index)
    {
        var letter = _Letters[index];
        // A slot that was not empty held a typed letter, so its key is shown again.
        if (!_UnsetLetters.Remove(letter._Index))
        {
            letter._Key.gameObject.SetActive(true);
        }
        letter._Letter.text = letter._CorrectLetter;
        letter._Letter.gameObject.SetActive(true);
        letter._Dot.SetActive(false);
        letter._Letter.color = _currentScheme._Icon;
        letter.GetComponent<Collider2D>().enabled = false;

        // One visible key with the correct letter is hidden, so the keyboard keeps only what the
        // other slots still need.
        bool keyFound = false;

        foreach (var key in _Keyboard)
        {
            if (key._Label.text.Equals(letter._CorrectLetter) && key.gameObject.activeSelf)
            {
                key.gameObject.SetActive(false);
                keyFound = true;
                break;
            }
        }

        // If no such key is visible, that letter was typed into a wrong slot. That slot is
        // cleared, and its key stays hidden because the exposed slot now uses it.
        if (!keyFound)
        {
            for (int i = 0; i < _Letters.Count; i++)
            {
                var guessLetter = _Letters[i];
                if (guessLetter._Letter.text != guessLetter._CorrectLetter && guessLetter._Letter.text.Equals(letter._CorrectLetter))
                {
                    _UnsetLetters.Add(i);
                    guessLetter._Letter.gameObject.SetActive(false);
                    guessLetter._Letter.text = ".";
                    guessLetter._Dot.SetActive(true);
                    guessLetter.GetComponent<Collider2D>().enabled = false;
                    _UnsetLetters.Sort();
                    break;
                }
            }
        }

        // A full answer wins only when it is right.
        if (_UnsetLetters.Count == 0 && CheckSolution())
        {
            OnCorrect();
        }
        if (incentiveAdCount == 1)
        {
            _AskFacebookButton.SetEnabled(false);
        }
    }

    

    public void HintRemoveLetters()
    {
        
        // The hidden keys are saved on the player so that CheckHints can hide them again after a
        // restart.
        _GameLogic._Player._RemovedKeyIndices = new List<int>();
        for (int i = 0; i < randomKeys.Count; i++)
        {
            // A visible filler key is simply hidden.
            if (randomKeys[i].gameObject.activeSelf)
            {
                randomKeys[i].gameObject.SetActive(false);
                _GameLogic._Player._RemovedKeyIndices.Add(randomKeys[i]._Index);
            }
            else
            {
                // A hidden filler key was either typed into a slot or taken by an exposure. In
                // that case, a visible non-filler key with the same label is hidden instead;
                // failing that, the slot holding the filler key is cleared.
                bool labelFound = false;
                foreach (CKeyboardLetterGUI key in _Keyboard)
                {
                    if (key._Label.text.Equals(randomKeys[i]._Label.text) && key.gameObject.activeSelf && !randomKeys.Contains(key))
                    {
                        key.gameObject.SetActive(false);
                        labelFound = true;
                        _GameLogic._Player._RemovedKeyIndices.Add(key._Index);
                        break;
                    }
                }
                if (!labelFound)
                {
                    foreach (CGuessLetterGUI letter in _Letters)
                    {
                        if (letter._Key != null && letter._Key.Equals(randomKeys[i]))
                        {
                            _UnsetLetters.Add(letter._Index);
                            letter._Letter.gameObject.SetActive(false);
                            CAudioManager.PlayLetterTap();
                            letter._Letter.text = ".";
                            letter._Dot.SetActive(true);
                            letter.GetComponent<Collider2D>().enabled = false;
                            _UnsetLetters.Sort();
                            break;
                        }

                    }
                }

            }
        }

    }
    
    

    public	void	HintSolve()
	{
        RevealSolution();
        // Clearing seenFirstTime keeps a hint solve from earning the quick-solve achievement.
        seenFirstTime = false;
        ShowWinPanel();
	}

	private void CheckHints()
	{
		//If the player has used a hint, but exited the app, ensure the hint stays used.
		if(_GameLogic._Player._LettersExposed)
		{
			// Reapplies the expose hint to the first letter after a leading article and to the
			// last slot.
			ExposeLetter(GetFirstLetterIndexAfterArticle());
			ExposeLetter(_Letters.Count-1);
            _GameLogic._HintsScreen.SetUsedExpose();
		}
		
		if(!_GameLogic._Player._RemovedKeyIndices.IsNullOrEmpty())
		{
			foreach(var keyIndex in _GameLogic._Player._RemovedKeyIndices)
			{
				// Keys removed by the hint are hidden again by their saved index.
				_Keyboard[keyIndex].gameObject.SetActive(false);
			}
            _GameLogic._HintsScreen.SetUsedRemoveLetters();

        }
	}
	
	//TUTORIAL
    IEnumerator ShowTutorial()
    {
		// Input is blocked while the game types the answer by itself.
		_InputBlocker.SetActive(true);
        yield return new WaitForSeconds(1.0f);
        foreach (CGuessLetterGUI letter in _Letters)
        {
            foreach (CKeyboardLetterGUI key in _Keyboard)
            {
                // For each slot in order, the first visible key with its letter is pressed.
                // Presses fill the lowest empty slot and hide the key, so repeated letters use
                // separate keys and the last press completes the answer.
                if (key._Label.text.Equals(letter._CorrectLetter) && key.gameObject.activeSelf)
                {
					OnKeyboardPress(key);
                    break;
                }
            }
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.2f,0.6f));
        }
		_InputBlocker.SetActive(false);
	}

    public void OnNotifyClose(bool seeAll)
    {
        _ThumbsButton.SetEnabled(true);
        _Icon.SetActive(true);
        _LetterGridFirstRow.gameObject.SetActive(true);
        // The reload is forced so the screen is rebuilt after the form hid the puzzle.
        LoadLevel(levelNo, true);
        if (!(_GameLogic._Player._RateDone))
        {
            _GameLogic._Etcetera.AskForReviewNow();
        }
        if (!_GameLogic._Player._NotifyRegistered)
        {
            _NotifyButton.gameObject.SetActive(true);
        }

        if(seeAll)
        {
            OnThumbButton();
        }
    }

    public CLevel GetCurrentLevel()
    {
        return currentLevel;
    }

    private bool KeyboardLabelsValid(string name)
    {
        // Works on a copy and removes each matched label, so repeated letters need as many keys;
        // AAB needs two A labels and one B.
        List<string> keyboardLabels = new List<string>(_GameLogic._Player._KeyboardLabels);
        String nameLetters = Regex.Replace(name, @"\W+", String.Empty);
        for (int i = 0; i < nameLetters.Length; i++)
        {
            bool done = false;
            foreach (var key in keyboardLabels)
            {
                if (nameLetters[i].ToString().Equals(key))
                {
                    keyboardLabels.Remove(key);
                    done = true;
                    break;
                }
            }
            if (!done)
            {
                return false;
            }

        }
        return true;
    }
	public	void	OnExposeAd() 
	{
		
		if (Vungle.isAdvertAvailable()) 
        {
            Dictionary<string, System.Object> options = new Dictionary<string, System.Object>();
            options ["incentivized"] = true;
           
            Vungle.playAdWithOptions(options);
        }
		
		else 
        {
			_GameLogic._HeyZapIncentiveAd.showRewardAd();
        }
        // A rewarded ad exposes one random unset slot, if any. This happens right after the ad is
        // started, without waiting for it to finish.
        int randomLetterIndex=UnityEngine.Random.Range(0,_UnsetLetters.Count);
		if (_UnsetLetters.Count > 0)
		{
			ExposeLetter(_UnsetLetters[randomLetterIndex]);
		}
        // Counted once per call, whether or not a slot was exposed; Update stops refreshing the
        // ask button at 2.
        incentiveAdCount++;
    }
}
