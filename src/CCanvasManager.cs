/*
 * Drives every UI panel of the game: the menu, store, options, pause, continue, game-over, win,
 * tutorial and mission displays. Most methods are button handlers or calls from game code that
 * toggle GameObjects, fill text fields, and forward actions to the CGame, CGameManager,
 * CAudioManager, AddManager, CIAPManager and CAnalytics singletons. Progress, currency and upgrade
 * levels are read from and written to CSaveGameData, with CSaveGameData.Save called after
 * purchases and heart use. Pop-ups close with an animator "out" flag, and a matching Inactivate
 * method runs 0.3 s later to clear the showing flag on CGameManager. Timed effects such as the
 * continue countdown, upgrade bar blinking and the win star sequence run as coroutines on this
 * component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CCanvasManager : CSingleton<CCanvasManager>
{
    [Header("Menu")]
    public GameObject _menuPanel = null;
    public Text _levelText = null;
    public GameObject _levelPopUpPanel = null;
    public GameObject _levelPopUpLockedPanel = null;
    public Text _levelLockedText = null;
    public TextMeshProUGUI _levelLockedDescriptionText = null;
    public GameObject _levelPopUpLockedStarsPanel = null;
    public Text _levelLockedStarsText = null;
    public Text _levelLockedStarsNeededText = null;

    public GameObject _endlessPopUpPanel = null;
    public GameObject _storePanel = null;
    public GameObject _notificationPanel = null;
    /// <summary>
    /// Only one of this object and _notificationPanelAdNotAvailable is active at a time, chosen by
    /// whether a rewarded video can be shown when the notification panel opens.
    /// </summary>
    public GameObject _notificationPanelAdAvailable = null;
    public GameObject _notificationPanelAdNotAvailable = null;
    public GameObject _noHeratsParent = null;
    public Text _menuNumberOfHearts = null;
    public Text _menuNumberOfHorseShoes = null;
    public Text _menuNumberOfGems = null;
    public Text _heartsTimer = null;
    public Image _heartsFillImage = null;
    /// <summary>
    /// Set by ShowNotificationPanel so that GotHeartNotificationPanel knows whether to restart
    /// endless mode or a regular level once a heart is granted.
    /// </summary>
    public bool _endless = false;

    public GameObject _optionsPanel = null;
    public Slider _musicSlider = null;
    public Slider _sfxSlider = null;
    public Slider _shakeSlider = null;
    /// <summary>
    /// Set by UpdateToggleGroup to match the saved button side; SetButtonDisplay reads _rightToggle
    /// back into CGame.
    /// </summary>
    public ToggleGroup _buttonAlignmentToggleGroup = null;
    public Toggle _rightToggle = null;
    public Toggle _leftToggle = null;
    /// <summary>
    /// These four objects have their x scale negated by InverGameplaydisplay to mirror the gameplay
    /// layout when buttons sit on the left.
    /// </summary>
    public GameObject _gameplayDisplayInverter = null;
    public GameObject _powerUp0DisplayInverter = null;
    public GameObject _powerUp1DisplayInverter = null;
    public GameObject _scoreDisplayInverter = null;
    public GameObject _goToPlayerButton = null;
    /// <summary>
    /// Its first six children each carry a Toggle whose child index is used directly as a
    /// QualitySettings level in HideOptionsPanel and UpdateToggleGroup.
    /// </summary>
    public GameObject _videoQualitySelector = null;

    [Header("Store")]
    public Color _orange;
    public Color _green;
    public CStoreTab _tab1 = null;
    public CStoreTab _tab3 = null;
    /// <summary>
    /// Indexed by skin index (0 to 3 in SelectSkinStore), so list order must match those indices.
    /// </summary>
    public List<CSkinInStore> _storeSkins = null;

    [Header("hearts")]
    public Text _storeNumberOfHearts = null;
    public GameObject _heartsNotMaxed = null;
    public GameObject _heartsMaxed = null;

    public Text _heartsUpgradeTimer = null;
    /// <summary>
    /// One image per hearts upgrade tier; UpdateBars paints the first (max lives - 5) of them
    /// green.
    /// </summary>
    public List<Image> _heartsBars = null;
    /// <summary>
    /// Holds the running BlinkBar for hearts so StopBlink can stop that exact coroutine.
    /// </summary>
    Coroutine _heartsBlinkCoroutine = null;
    public GameObject _heartsUpgradeNotMax = null;
    public GameObject _heartsUpgradeMax = null;
    public GameObject _heartsUpgradeTimerParent = null;
    public Text _heartsUpgradeGemPrice = null;
    public Text _heartsUpgradePrice = null;

    [Header("sword power up")]
    public Text _storeNumberOfSword = null;
    public Text _storePriceOfSword = null;
    public GameObject _swordNotMaxed = null;
    public GameObject _swordMaxed = null;

    public Text _swordUpgradeTimer = null;
    public List<Image> _swordBars = null;
    Coroutine _swordBlinkCoroutine = null;

    public GameObject _swordUpgradeNotMax = null;
    public GameObject _swordUpgradeMax = null;
    public GameObject _swordUpgradeTimerParent = null;
    public Text _swordUpgradeGemPrice = null;
    public Text _swordUpgradePrice = null;

    [Header("ice power up")]
    public Text _storeNumberOfIce = null;
    public Text _storePriceOfIce = null;
    public GameObject _iceNotMaxed = null;
    public GameObject _iceMaxed = null;

    public Text _iceUpgradeTimer = null;
    public List<Image> _iceBars = null;

    Coroutine _iceBlinkCoroutine = null;

    public GameObject _iceUpgradeNotMax = null;
    public GameObject _iceUpgradeMax = null;
    public GameObject _iceUpgradeTimerParent = null;
    public Text _iceUpgradeGemPrice = null;
    public Text _iceUpgradePrice = null;

    [Header("GameplayUI")]
    public Text _horseshoeValue = null;
    public Text _scoreValue = null;
    public GameObject _gameplayPanel = null;
    public GameObject _keyIcon = null;
    public Text _powerUp0Amount = null;
    public Text _powerUp1Amount = null;

    /// <summary>
    /// Set when NextLevel or Replay ran out of lives; ContinueWithExtraHeart reads the flags to
    /// retry the same action after the ad.
    /// </summary>
    public bool _notificationNextLevel = false;
    public bool _notificationReplay = false;

    public GameObject _missionPanel = null;
    public GameObject _missionsParent = null;
    public GameObject _missionPrefab = null;
    public List<CMissionView> _missionsView = null;

    public GameObject _heartParticle = null;

    [Space(2.0f)]
    public GameObject _pausedPanel;
    public GameObject[] _pausedPanelStars;
    public GameObject _pausedPanelKey;
    public TextMeshProUGUI _pauseNumberOfHorshoesCollected = null;
    public TextMeshProUGUI _pausedPanelText = null;


    [Space(2.0f)]
    [Header("Endless Mode")]
    public GameObject _gameOverPanelEndless;
    public GameObject _continueButton = null;
    public TextMeshProUGUI _highscoreGameOver = null;
    public TextMeshProUGUI _scoreGameOver = null;
    public TextMeshProUGUI _horseshoesGameOver = null;

    [Space(2.0f)]
    [Header("Levels Mode")]
    public GameObject _tutorialPanel = null;
    public Text _tutorialPanelTitle = null;
    public Text _tutorialPanelText = null;


    public GameObject _gameplayNotificationPanel = null;
    public GameObject _gameplayNoficationPanelAdAVailable = null;
    public GameObject _gameplayNoficationPanelNotAdAVailable = null;
    public GameObject _gameplayPopUpLockedStarsPanel = null;
    public Text _gameplayLockedStarsText = null;

    public GameObject _gameOverPanelLevels;
    public GameObject[] _stars;
    /// <summary>
    /// Button groups on the levels game-over panel; ShowGameOver uses indices 0 to 2, so each array
    /// needs at least three entries.
    /// </summary>
    public GameObject[] _middleButtonGroup;
    public GameObject[] _lowerButtonGroup;
    public Text _highscoreGameOverLevels = null;
    public Text _scoreGameOverLevels = null;
    public TextMeshProUGUI _gameOverNumberOfHorshoesCollected = null;

    public GameObject _winPanelLevels;
    public GameObject[] _winPanelstars;
    public Text _winHighscoreGameOverLevels = null;
    public Text _winScoreGameOverLevels = null;
    public TextMeshProUGUI _winNumberOfHorshoesCollected = null;
    public TextMeshProUGUI _winPanelLevelsText = null;
    public GameObject _winLock = null;
    public GameObject _winKey = null;
    /// <summary>
    /// When a star's flag is set, ShowWinRoutine treats it as newly earned and plays a scale
    /// ping-pong on it instead of showing it lit before the delay.
    /// </summary>
    public bool _showFirstStar = false;
    public bool _showSecondStar = false;
    public bool _showThirdStar = false;

    public GameObject _levelTitlePanel = null;
    public TextMeshProUGUI _levelTitleText = null;

    public GameObject _continuePanel = null;
    public Image _timerContinueBar = null;
    /// <summary>
    /// Handle of the running continue countdown, kept so HideContinue can stop it before it reaches
    /// game over.
    /// </summary>
    Coroutine _continueCorroutine = null;
    public GameObject _continueFromAdsPanel = null;

    void Awake()
    {
        base.Awake();
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    #region pause
    /// <summary>
    /// Pauses play, swaps the gameplay panel for the pause panel and shows the current level's
    /// saved stars and whether the key was picked up.
    /// </summary>
    public void ActivatePause()
    {
        CSingleton<CGameManager>.Inst._pause = true;
        _pausedPanel.active = true;
        _gameplayPanel.active = false;
        // Levels are grouped 15 per world and both values are 1-based: _currentLevel 0 gives world
        // 1, level 1; 14 gives world 1, level 15; 15 gives world 2, level 1.
        int world = (CSingleton<CGame>.Inst._currentLevel + 15) / 15;
        int level = (CSingleton<CGame>.Inst._currentLevel + 1) - (world - 1) * 15;
        _pausedPanelText.text = "Level " + (CSingleton<CGame>.Inst._currentLevel + 1);
        Debug.Log(world + " " + level + "adfa");
        // Each pause star reads the saved star entry with the same index, so the save data needs
        // at least as many star entries as there are pause stars. Earned stars become opaque
        // white; the rest become fully transparent.
        for (int i = 0; i < _pausedPanelStars.Length; i++)
        {
            int activated = CSaveGameData.Inst._worlds[world - 1]._levels[level - 1]._stars[i];
            if (activated == 1)
            {
                Debug.Log("activated star " + i);
                _pausedPanelStars[i].GetComponent<Image>().color = new Color(Color.white.r, Color.white.g, Color.white.b, 1.0f);
            }
            else
            {
                _pausedPanelStars[i].GetComponent<Image>().color = new Color(Color.black.r, Color.black.g, Color.black.b, 0.0f);
            }
        }

        if (CSingleton<CGameManager>.Inst._hasKey)
        {
            _pausedPanelKey.SetActive(true);
        }
        else
        {
            _pausedPanelKey.SetActive(false);
        }

    }

    /// <summary>
    /// Runs through a coroutine so the panels swap back and the pause flag clears only at the end
    /// of the current frame, not during the click that called this.
    /// </summary>
    public void DeactivatePause()
    {
        StartCoroutine(DeactivatePauseRoutine());
    }
    #endregion

    public void SetScoreText(int aScore)
    {
        _scoreValue.text = aScore.ToString();
    }

    public void SetHorseshoeText(int aValue)
    {
        _horseshoeValue.text = aValue.ToString();
    }

    #region continue
    /// <summary>
    /// Opens the continue panel and starts the countdown that ends in the game-over screen unless
    /// Continue or CancelContinue stops it first.
    /// </summary>
    public void ShowContinue()
    {
        _continuePanel.SetActive(true);
        _continueCorroutine = StartCoroutine(ContinueCorroutine());
    }

    public void HideContinue()
    {
        _continuePanel.SetActive(false);
        // Stops the countdown stored by ShowContinue, so this needs a prior ShowContinue call to
        // have a coroutine to stop.
        StopCoroutine(_continueCorroutine);
    }
    #endregion

    #region gameOver
    /// <summary>
    /// Shows the endless game-over panel with the global highscore, or the levels panel with the
    /// level's saved highscore and stars and a set of buttons picked by win or loss. Either way the
    /// gameplay panel is hidden at the end.
    /// </summary>
    public void ShowGameOver()
    {
        if (CSingleton<CGameManager>.Inst._endless)
        {
            _gameOverPanelEndless.active = true;
            _highscoreGameOver.text = CSaveGameData.Inst.highscore.ToString();
            _scoreGameOver.text = CSingleton<CGameManager>.Inst.GetScore().ToString();
            _horseshoesGameOver.text = "x" + CSingleton<CGameManager>.Inst._horseshoesGrabbedThisLevel.ToString();
            Debug.Log(CSingleton<CGameManager>.Inst._horseshoesGrabbedThisLevel + "adfadfadsf");
        }
        else
        {
            _gameOverPanelLevels.active = true;

            _gameOverNumberOfHorshoesCollected.text = "x" + CSingleton<CGameManager>.Inst._horseshoesGrabbedThisLevel.ToString();

            int world = (CSingleton<CGame>.Inst._currentLevel + 15) / 15;
            int level = (CSingleton<CGame>.Inst._currentLevel + 1) - (world - 1) * 15;

            _highscoreGameOverLevels.text = CSaveGameData.Inst._worlds[world - 1]._levels[level - 1]._highscore.ToString();
            _scoreGameOverLevels.text = CSingleton<CGameManager>.Inst.GetScore().ToString();
            // Every button is hidden first so that only the set chosen below is visible, whatever
            // the previous game-over showed.
            for (int i = 0; i < _middleButtonGroup.Length; i++)
            {
                _middleButtonGroup[i].SetActive(false);
            }
            for (int i = 0; i < _lowerButtonGroup.Length; i++)
            {
                _lowerButtonGroup[i].SetActive(false);
            }
            for (int i = 0; i < _stars.Length; i++)
            {
                int activated = CSaveGameData.Inst._worlds[world - 1]._levels[level - 1]._stars[i];
                if (activated == 1)
                {
                    Debug.Log("activated star " + i);
                    _stars[i].GetComponent<Image>().color = new Color(Color.white.r, Color.white.g, Color.white.b, 1.0f);
                }
                else
                {
                    _stars[i].GetComponent<Image>().color = new Color(Color.black.r, Color.black.g, Color.black.b, 0.0f);
                }

                Debug.Log(i + " " + activated);
            }

            // A win shows middle button 0 and lower buttons 0 to 2. A loss shows middle button 1,
            // adds middle button 2 only while the continue has not been used this run, and shows
            // lower buttons 0 and 2.
            if (CSingleton<CGameManager>.Inst._won)
            {
                _middleButtonGroup[0].SetActive(true);
                _lowerButtonGroup[0].SetActive(true);
                _lowerButtonGroup[1].SetActive(true);
                _lowerButtonGroup[2].SetActive(true);
            }
            else
            {
                _middleButtonGroup[1].SetActive(true);
                if (!CSingleton<CGameManager>.Inst._usedContinue)
                {
                    _middleButtonGroup[2].SetActive(true);
                }
                _lowerButtonGroup[0].SetActive(true);
                _lowerButtonGroup[2].SetActive(true);
            }
        }
        _gameplayPanel.active = false;
    }

    /// <summary>
    /// Restores gameplay and hides both game-over panels, so it can be called without knowing which
    /// mode was shown.
    /// </summary>
    public void HideGameOver()
    {
        _gameplayPanel.active = true;
        _gameOverPanelLevels.active = false;
        _gameOverPanelEndless.active = false;
    }
    #endregion

    #region win
    public void ShowWin()
    {
        StartCoroutine(ShowWinRoutine());
    }

    /// <summary>
    /// In endless mode it fills the win panel with the global highscore and score. In levels mode
    /// it sets the key or lock icon from saved stars 1 and 2, lights previously earned stars, waits
    /// 0.7 s, then reveals each earned star one by one with a sound and, for newly earned ones, a
    /// scale pulse, and finally runs the lock-to-key fade if needed.
    /// </summary>
    public IEnumerator ShowWinRoutine()
    {
        if (CSingleton<CGameManager>.Inst._endless)
        {
            _winPanelLevels.active = true;
            _winPanelLevelsText.text = "Level " + (CSingleton<CGame>.Inst._currentLevel + 1);
            _winHighscoreGameOverLevels.text = CSaveGameData.Inst.highscore.ToString();
            _winScoreGameOverLevels.text = CSingleton<CGameManager>.Inst.GetScore().ToString();
        }
        else
        {
            _winPanelLevels.active = true;
            // Both icons are hidden first so the branches below decide from a clean state which
            // one shows.
            _winKey.SetActive(false);
            _winLock.SetActive(false);
            _winNumberOfHorshoesCollected.text = "x" + CSingleton<CGameManager>.Inst._horseshoesGrabbedThisLevel.ToString();
            int world = (CSingleton<CGame>.Inst._currentLevel + 15) / 15;
            int level = (CSingleton<CGame>.Inst._currentLevel + 1) - (world - 1) * 15;

            _winHighscoreGameOverLevels.text = CSaveGameData.Inst._worlds[world - 1]._levels[level - 1]._highscore.ToString();
            _winScoreGameOverLevels.text = CSingleton<CGameManager>.Inst.GetScore().ToString();
            bool doLockTransition = false;
            // Saved stars 1 and 2 both earned shows the key at once. Star 1 without star 2 shows
            // the lock and marks it for the fade into the key after the stars are revealed.
            // Without star 1 only the lock shows.
            if (CSaveGameData.Inst._worlds[world - 1]._levels[level - 1]._stars[1] == 1)
            {
                if (CSaveGameData.Inst._worlds[world - 1]._levels[level - 1]._stars[2] == 1)
                {
                    _winKey.SetActive(true);
                    _winLock.SetActive(false);
                }
                else
                {
                    doLockTransition = true;
                    _winKey.SetActive(false);
                    _winLock.SetActive(true);
                }
            }
            else
            {
                _winKey.SetActive(false);
                _winLock.SetActive(true);
            }

            // All stars start transparent so that stars without a saved entry equal to 1 stay
            // hidden through the reveal.
            for (int i = 0; i < _winPanelstars.Length; i++)
            {
                _winPanelstars[i].GetComponent<Image>().color = new Color(Color.black.r, Color.black.g, Color.black.b, 0.0f);
            }
            for (int i = 0; i < _winPanelstars.Length; i++)
            {
                int activated = CSaveGameData.Inst._worlds[world - 1]._levels[level - 1]._stars[i];
                if (activated == 1)
                {
                    // Stars earned before this play are lit immediately; stars flagged as new stay
                    // hidden until the timed reveal below animates them.
                    if ((i == 0 && !_showFirstStar) || (i == 1 && !_showSecondStar) || (i == 2 && !_showThirdStar))
                    {
                        _winPanelstars[i].GetComponent<Image>().color = new Color(Color.white.r, Color.white.g, Color.white.b, 1.0f);
                    }
                }
            }
            yield return new WaitForSeconds(0.7f);
            for (int i = 0; i < _winPanelstars.Length; i++)
            {
                int activated = CSaveGameData.Inst._worlds[world - 1]._levels[level - 1]._stars[i];
                if (activated == 1)
                {
                    // Sound names are built from the 1-based star number, so star 0 plays
                    // "jump_1", star 1 "jump_2", and so on.
                    CAudioManager.Inst.PlaySFX("jump_" + (i + 1), false, false, 0f, null, 0.25f);
                    Debug.Log("activated star " + i);
                    _winPanelstars[i].GetComponent<Image>().color = new Color(Color.white.r, Color.white.g, Color.white.b, 1.0f);
                    // Only newly earned stars get the 0.3 s pulse; every earned star is followed
                    // by a 0.25 s wait, so three earned stars take at least 0.75 s after the first
                    // 0.7 s pause.
                    if ((i == 0 && _showFirstStar) || (i == 1 && _showSecondStar) || (i == 2 && _showThirdStar))
                    {
                        yield return GrowScalePingPong(_winPanelstars[i], 0.3f);
                    }
                    yield return new WaitForSeconds(0.25f);
                }
                else
                {
                    _winPanelstars[i].GetComponent<Image>().color = new Color(Color.black.r, Color.black.g, Color.black.b, 0.0f);
                }

                Debug.Log(i + " " + activated);
            }

            if (doLockTransition)
            {
                yield return LockTransition();
            }
        }
        // The gameplay panel is hidden only after all star and lock animations have finished.
        _gameplayPanel.active = false;
        yield return null;
    }

    public void HideWin()
    {
        _gameplayPanel.active = true;
        _winPanelLevels.active = false;
        _gameOverPanelEndless.active = false;
    }
    #endregion

    #region mainMenu
    public void ShowMenuPanel()
    {
        _menuPanel.SetActive(true);
    }
    public void HideMenuPanel()
    {
        _menuPanel.SetActive(false);
    }
    #endregion

    /// <summary>
    /// Reactivates the button and clears the animator's "exit" flag so its entry state can play
    /// again after HideGoToPlayerButton set it.
    /// </summary>
    public void ShowGoToPlayerButton()
    {
        _goToPlayerButton.SetActive(true);
        _goToPlayerButton.GetComponent<Animator>().SetBool("exit", false);
    }

    /// <summary>
    /// Only sets the animator flag; the object stays active here, and ShowGoToPlayerButton reverses
    /// the flag.
    /// </summary>
    public void HideGoToPlayerButton()
    {
        _goToPlayerButton.GetComponent<Animator>().SetBool("exit", true);
    }

    #region levelTitle
    /// <summary>
    /// The title shows the 1-based level number, e.g. _currentLevel 4 gives "Level 5".
    /// </summary>
    public void ShowLevelTiltle()
    {
        _levelTitlePanel.SetActive(true);
        _levelTitleText.text = "Level " + (CSingleton<CGame>.Inst._currentLevel + 1);
    }
    public void HideLevelTitle()
    {
        _levelTitlePanel.SetActive(false);
    }
    #endregion

    #region key
    /// <summary>
    /// Activates the key icon only if it is not already active, so repeated pickups change nothing.
    /// </summary>
    public void GrabKey()
    {
        if (!_keyIcon.active)
        { _keyIcon.SetActive(true); }
    }
    #endregion

    #region hideShowPanels
    /// <summary>
    /// Applies the quality level of whichever of the six toggles is on, then plays the panel's out
    /// animation and clears the options flag 0.3 s later.
    /// </summary>
    public void HideOptionsPanel()
    {
        // If several toggles were on, the highest index checked wins, because each match calls
        // SetQualityLevel again.
        for (int i = 0; i < 6; i++)
        {
            if (_videoQualitySelector.transform.GetChild(i).GetComponent<Toggle>().isOn)
            {
                QualitySettings.SetQualityLevel(i);
            }
        }
        _optionsPanel.GetComponent<Animator>().SetBool("out", true);
        // Invoke looks up the method by its name, so renaming InactivateOptionsPanel without
        // updating this string stops the flag from clearing. The same holds for the other Hide
        // methods below.
        Invoke("InactivateOptionsPanel", 0.3f);       
    }

    public void HideLevelPopUp()
    {
        _levelPopUpPanel.GetComponent<Animator>().SetBool("out", true);
        Invoke("InactivateLevelPopUp", 0.3f);
    }

    public void HideLevelLockedPopUp()
    {
        _levelPopUpLockedPanel.GetComponent<Animator>().SetBool("out", true);
        Invoke("InactivateLevelLockedPopUp", 0.3f);
    }

    public void HideLevelLockedStarsPopUp()
    {
        _levelPopUpLockedStarsPanel.GetComponent<Animator>().SetBool("out", true);
        Invoke("InactivateLevelLockedStarsPopUp", 0.3f);
    }

    public void HideEndlessPopUp()
    {
        _endlessPopUpPanel.GetComponent<Animator>().SetBool("out", true);
        Invoke("InactivateEndlessPopUp", 0.3f);
    }

    public void HideStorePanel()
    {
        _storePanel.GetComponent<Animator>().SetBool("out", true);
        Invoke("InactivateStorePanel", 0.3f);
    }

    public void HideNotificationPanel()
    {
        _notificationPanel.GetComponent<Animator>().SetBool("out", true);
        Invoke("InactivateNotificationPanel", 0.3f);
    }

    /// <summary>
    /// Unlike the menu pop-ups, the gameplay notification and locked-stars panels are deactivated
    /// outright by their Inactivate methods after the 0.3 s animation.
    /// </summary>
    public void HideGameplayNotificationPanel()
    {
        _gameplayNotificationPanel.GetComponent<Animator>().SetBool("out", true);
        Invoke("InactivateGameplayNotificationPanel", 0.3f);
    }

    public void HideGameplayLockedStarsPanel()
    {
        _gameplayPopUpLockedStarsPanel.GetComponent<Animator>().SetBool("out", true);
        Invoke("InactivateGameplayLockedStarsPanel", 0.3f);
    }
    #endregion

    #region tutorialPanel
    /// <summary>
    /// Picks a title and text for specific 1-based levels (2, 3, 4, 6, 8, 9, 11, 12). Any other
    /// level still activates the panel but with both fields set to empty strings.
    /// </summary>
    public void ShowTutorialPanel()
    {
        _tutorialPanel.SetActive(true);
        string title = string.Empty;
        string text = string.Empty;
        switch (CSingleton<CGame>.Inst._currentLevel + 1)
        {
            case 2:
                title = "Pawns";
                text = "Pawns move foward one tile and caputure one tile front diagonally";
                break;
            case 3:
                title = "Capture";
                text = "Take enemy pieces and get horseshoes to buy items and upgrade them";
                break;
            case 4:
                title = "Bishops";
                text = "Bishops move and capture in a diagonal way, always in the same tile color";
                break;
            case 6:
                title = "Rooks";
                text = "Rooks will move from side to side, but can capture either if you are beside or in front of them";
                break;
            case 8:
                title = "Sword";
                text = "The sword will destroy all enemies in front of you, use it wisely";
                break;
            case 9:
                title = "King";
                text = "The king can move and capture one tile in any direction";
                break;
            case 11:
                title = "Freeze";
                text = "This potion will explode and freeze all enemies around you";
                break;
            case 12:
                title = "Queen";
                text = "The queen can move and capture in any direction limitless, you  should stay at her back";
                break;
            default:
                break;
        }
        _tutorialPanelTitle.text = title;
        _tutorialPanelText.text = text;
    }

    public void HideTutorialPanel()
    {
        // Uses the "_exit" parameter, not "out" as the other panels do, so the tutorial panel's
        // animator must define that name.
        _tutorialPanel.GetComponent<Animator>().SetBool("_exit", true);
    }
    #endregion

    #region showPanels
    /// <summary>
    /// Marks a pop-up as showing on CGameManager, opens the panel and resets its out animation;
    /// aLevelIndex is 0-based and shown as 1-based.
    /// </summary>
    public void ShowLevelPopUp(int aLevelIndex)
    {
        CSingleton<CGameManager>.Inst._popUpShowing = true;
        _levelPopUpPanel.SetActive(true);
        _levelPopUpPanel.GetComponent<Animator>().SetBool("out", false);
        int level = (aLevelIndex + 1);

        _levelText.text = "Level " + level;
    }

    public void ShowLevelLockedPopUp(int aLevelIndex)
    {
        CSingleton<CGameManager>.Inst._popUpShowing = true;
        _levelPopUpLockedPanel.SetActive(true);
        _levelPopUpLockedPanel.GetComponent<Animator>().SetBool("out", false);
        int level = (aLevelIndex + 1);

        _levelLockedText.text = "Level " + level;
        // The description names the previous level; for aLevelIndex 4 the text shows level 5 and
        // asks to beat level 4, highlighted through a TextMeshPro color tag.
        _levelLockedDescriptionText.text = "Beat <#FFF9BDFF>Level " + (level - 1) + "</color > to unlock this level.";
    }

    public void ShowLevelLockedStarsPopUp(int aLevelIndex)
    {
        CSingleton<CGameManager>.Inst._popUpShowing = true;
        _levelPopUpLockedStarsPanel.SetActive(true);
        _levelPopUpLockedStarsPanel.GetComponent<Animator>().SetBool("out", false);
        int level = (aLevelIndex + 1);

        _levelLockedStarsText.text = "Level " + level;
        // Shows how many more stars are needed: requirement for this level minus total stars, e.g.
        // 12 required and 9 owned shows 3.
        _levelLockedStarsNeededText.text = (CSingleton<CGame>.Inst._levelStarRequirement[level - 1] - CSaveGameData.Inst._totalStars).ToString();
    }

    /// <summary>
    /// Refreshes the sliders and toggles from the current settings each time the panel opens, so
    /// they never show stale values.
    /// </summary>
    public void ShowOptionsPanel()
    {
        CSingleton<CGameManager>.Inst._optionsShowing = true;
        _optionsPanel.SetActive(true);
        _optionsPanel.GetComponent<Animator>().SetBool("out", false);
        UpdateSliderValues();
        UpdateToggleGroup();
    }

    public void ShowEndlessPopUp()
    {
        CSingleton<CGameManager>.Inst._popUpShowing = true;
        _endlessPopUpPanel.SetActive(true);
        _endlessPopUpPanel.GetComponent<Animator>().SetBool("out", false);
    }

    /// <summary>
    /// Refreshes all store contents, opens the first tab and hides the go-to-player button while
    /// the store is up.
    /// </summary>
    public void ShowStorePanel()
    {
        CSingleton<CGameManager>.Inst._storePanelShowing = true;
        _storePanel.SetActive(true);
        _storePanel.GetComponent<Animator>().SetBool("out", false);
        UpdateStore();
        _tab1.ClickTab();
        HideGoToPlayerButton();
    }

    /// <summary>
    /// The endless argument is kept in _endless so the later GotHeartNotificationPanel can resume
    /// the right mode.
    /// </summary>
    public void ShowNotificationPanel(bool endless = false)
    {
        _endless = endless;
        CSingleton<CGameManager>.Inst._notificationPanelShowing = true;
        _notificationPanel.SetActive(true);
        if (CSingleton<AddManager>.Inst.IsRewardedVideoAvailable())
        {
            _notificationPanelAdAvailable.SetActive(true);
            _notificationPanelAdNotAvailable.SetActive(false);
        }
        else
        {
            _notificationPanelAdAvailable.SetActive(false);
            _notificationPanelAdNotAvailable.SetActive(true);
        }

        _notificationPanel.GetComponent<Animator>().SetBool("out", false);
    }

    /// <summary>
    /// The endless parameter is not read here; the panel only switches between its ad-available and
    /// no-ad children.
    /// </summary>
    public void ShowGameplayNotificationPanel(bool endless = false)
    {
        _gameplayNotificationPanel.SetActive(true);
        if (CSingleton<AddManager>.Inst.IsRewardedVideoAvailable())
        {
            _gameplayNoficationPanelAdAVailable.SetActive(true);
            _gameplayNoficationPanelNotAdAVailable.SetActive(false);
        }
        else
        {
            _gameplayNoficationPanelAdAVailable.SetActive(false);
            _gameplayNoficationPanelNotAdAVailable.SetActive(true);
        }

        _gameplayNotificationPanel.GetComponent<Animator>().SetBool("out", false);
    }

    /// <summary>
    /// Uses index currentLevel + 1, the requirement of the level after the current one, which is
    /// the same entry NextLevel checks before showing this panel.
    /// </summary>
    public void ShowGameplayLockedStarsPanel(bool endless = false)
    {
        int level = (CSingleton<CGame>.Inst._currentLevel + 1);
        _gameplayLockedStarsText.text =  ( CSingleton<CGame>.Inst._levelStarRequirement[level] - CSaveGameData.Inst._totalStars).ToString();
        _gameplayPopUpLockedStarsPanel.SetActive(true);
        _gameplayPopUpLockedStarsPanel.GetComponent<Animator>().SetBool("out", false);
    }
    #endregion

    #region missions
    public void ShowMissionPanel()
    {
        _missionPanel.SetActive(true);
    }

    public void HideMissionPanel()
    {
        _missionPanel.SetActive(false);
    }

    /// <summary>
    /// Builds one mission view per mission of the current level under _missionsParent and records
    /// them in _missionsView. Nothing is built when CGame has no mission table.
    /// </summary>
    public void CreateMissions()
    {
        if (CSingleton<CGame>.Inst._levelMissions != null)
        {
            // A new list replaces any previous one, so UpdateMissionsView afterwards only
            // refreshes views created by this call.
            _missionsView = new List<CMissionView>();
            GridLayoutGroup missionsGrid = _missionsParent.GetComponent<GridLayoutGroup>();
            int missionCount = CSingleton<CGame>.Inst._levelMissions[CSingleton<CGame>.Inst._currentLevel]._missions.Count;

            // Exactly two missions get 50 units of horizontal spacing; any other count uses zero
            // spacing.
            missionsGrid.spacing = Vector2.zero;
            if (missionCount == 2)
            { missionsGrid.spacing = new Vector2(50.0f, 0.0f); }

            for (int i = 0; i < missionCount; i++)
            {
                GameObject go = Instantiate(_missionPrefab, _missionsParent.transform);
                // Each view is reset to the parent's origin and rotation and scaled to 0.75 in x
                // and y after being parented.
                go.transform.localScale = new Vector3(0.75f, 0.75f, 1.0f);
                go.transform.localPosition = Vector3.zero;
                go.transform.localRotation = Quaternion.Euler(Vector3.zero);
                CMissionView view = go.GetComponent<CMissionView>();
                view.SetType(CSingleton<CGame>.Inst._levelMissions[CSingleton<CGame>.Inst._currentLevel]._missions[i]._type,
                    CSingleton<CGame>.Inst._levelMissions[CSingleton<CGame>.Inst._currentLevel]._missions[i]._amountToCollect);
                _missionsView.Add(view);
            }
        }
    }
    /// <summary>
    /// Asks each view made by CreateMissions to refresh its value; it needs CreateMissions to have
    /// filled _missionsView first.
    /// </summary>
    public void UpdateMissionsView()
    {
        for (int i = 0; i < _missionsView.Count; i++)
        {
            _missionsView[i].UpdateValue();
        }
    }
    #endregion

    #region innactivatePanels
    /// <summary>
    /// These run through Invoke 0.3 s after the matching Hide call, once the out animation has had
    /// time to play.
    /// </summary>
    public void InactivateOptionsPanel()
    {
        CSingleton<CGameManager>.Inst._optionsShowing = false;
    }

    public void InactivateLevelPopUp()
    {
        CSingleton<CGameManager>.Inst._popUpShowing = false;
    }

    public void InactivateLevelLockedPopUp()
    {
        CSingleton<CGameManager>.Inst._popUpShowing = false;
    }

    public void InactivateLevelLockedStarsPopUp()
    {
        CSingleton<CGameManager>.Inst._popUpShowing = false;
    }

    public void InactivateEndlessPopUp()
    {
        CSingleton<CGameManager>.Inst._popUpShowing = false;
    }

    public void InactivateStorePanel()
    {
        CSingleton<CGameManager>.Inst._storePanelShowing = false;
    }

    public void InactivateNotificationPanel()
    {
        CSingleton<CGameManager>.Inst._notificationPanelShowing = false;
    }

    public void InactivateGameplayNotificationPanel()
    {
        _gameplayNotificationPanel.SetActive(false);
    }

    public void InactivateGameplayLockedStarsPanel()
    {
        _gameplayPopUpLockedStarsPanel.SetActive(false);
    }
    #endregion

    public void PlayLevel()
    {
        CSingleton<CGame>.Inst.PlayLevel();
    }

    public void CancelPlayLevel()
    {
        CSingleton<CGame>.Inst.CancelPlayLevel();
    }

    public void CancelNotification()
    {
        CSingleton<CGame>.Inst.CancelNotification();
    }

    public void PlayEndlessMode()
    {
        CSingleton<CGame>.Inst.PlayEndlessMode();
    }

    public void CancelPlayEndlessMode()
    {
        CSingleton<CGame>.Inst.CancelPlayEndlessMode();
    }

    #region menu
    public void UpdateMenuHorseShoeValue(int aValue)
    {
        _menuNumberOfHorseShoes.text = aValue.ToString();
    }

    public void UpdateMenuGemsValue(int aValue)
    {
        _menuNumberOfGems.text = aValue.ToString();

    }

    public void UpdateMenuHeartsValue(int aValue)
    {
        _menuNumberOfHearts.text = aValue.ToString();
        CheckHeartsMaxed();
    }

    public void UpdateStoreHeartsValue(int aValue)
    {
        _storeNumberOfHearts.text = aValue.ToString();
        CheckHeartsMaxed();
    }

    public void UpdateStoreSwordsValue(int aValue)
    {
        _storeNumberOfSword.text = aValue.ToString();
        CheckSwordMaxed();
    }

    public void UpdateStoreIceValue(int aValue)
    {
        _storeNumberOfIce.text = aValue.ToString();
        CheckIceMaxed();
    }

    /// <summary>
    /// Passing -1 for an argument means read the value from save data, so -1 itself cannot be
    /// shown. It also refreshes store prices and the maxed states.
    /// </summary>
    public void UpdateMenu(int horseshoes = -1, int hearts = -1, int gems = -1)
    {
        if(horseshoes == -1)
        { horseshoes = CSaveGameData.Inst.horseshoes; }
        if (hearts == -1)
        { hearts = CSaveGameData.Inst._lifes; }
        if (gems == -1)
        { gems = CSaveGameData.Inst._gems; }

        UpdateMenuHorseShoeValue(horseshoes);
        UpdateMenuHeartsValue(hearts);
        UpdateMenuGemsValue(gems);
        UpdateStorePrices();
    }
    #endregion

    public void UpdateStorePrices()
    {
        _storePriceOfIce.text = CConstans._powerUp1Price.ToString();
        _storePriceOfSword.text = CConstans._powerUp0Price.ToString();

        // The hearts tier is the max number of lives above 5, e.g. 8 max lives gives tier 3. Each
        // price label is only updated while the tier is inside its price table, so at the last
        // tier the old text stays.
        int tier = CSaveGameData.Inst._maxNumberOflifes - 5;

        if(tier < CConstans._heartsUpgradePrice.Length)
        {
            _heartsUpgradePrice.text = CConstans._heartsUpgradePrice[tier].ToString();
            _heartsUpgradeGemPrice.text = CConstans._heartsUpgradePriceGems[tier].ToString();
        }

        tier = CSaveGameData.Inst._powerUp0Level;
        if (tier < CConstans._powerUp0UpgradePrice.Length)
        {
            _swordUpgradePrice.text = CConstans._powerUp0UpgradePrice[tier].ToString();
            _swordUpgradeGemPrice.text = CConstans._powerUp0UpgradePriceGems[tier].ToString();
        }

        tier = CSaveGameData.Inst._powerUp1Level;
        if (tier < CConstans._powerUp1UpgradePrice.Length)
        {
            _iceUpgradePrice.text = CConstans._powerUp1UpgradePrice[tier].ToString();
            _iceUpgradeGemPrice.text = CConstans._powerUp1UpgradePriceGems[tier].ToString();
        }

        CheckSwordMaxed();
        CheckHeartsMaxed();
        CheckIceMaxed();
    }

    #region heartsTimer
    /// <summary>
    /// Ignored outside the menu; fill is written straight to Image.fillAmount, which takes values
    /// from 0 to 1.
    /// </summary>
    public void UpdateHeartsTimer(string aText, float fill)
    {

        if (!CSingleton<CGameManager>.Inst._isMenu)
        {
            return;
        }
        _heartsTimer.text = aText;
        _heartsFillImage.fillAmount = fill;
        
    }

    public void HideHeartsTimer()
    {
        _heartsTimer.gameObject.SetActive(false);
        _heartsFillImage.gameObject.SetActive(false);
    }

    public void ShowHeartsTimer()
    {
        _heartsTimer.gameObject.SetActive(true);
        _heartsFillImage.gameObject.SetActive(true);
    }
    #endregion

    #region gameplayUI
    public void UpdateGameplaySwords(int aNumber)
    {
        _powerUp0Amount.text = aNumber.ToString();
    }

    public void UpdateGameplayIce(int aNumber)
    {
        _powerUp1Amount.text = aNumber.ToString();
    }

    /// <summary>
    /// With a rewarded video ready it asks CGame to show the extra-heart ad; otherwise it closes
    /// the notification.
    /// </summary>
    public void GetHeartNotificationPanel()
    {
        if (CSingleton<AddManager>.Inst.IsRewardedVideoAvailable())
        {
            CSingleton<CGame>.Inst.ShowExtraHeartAdd();
        }
        else
        {
            CancelNotification();
        }
    }


    /// <summary>
    /// Only offers the ad when one is available and lives are below their maximum, so a full heart
    /// count does nothing.
    /// </summary>
    public void GetHeartMenuStore()
    {
        Debug.Log("entro a GetHeartMenuStore");
        if (CSingleton<AddManager>.Inst.IsRewardedVideoAvailable() && (CSaveGameData.Inst._lifes < CSaveGameData.Inst._maxNumberOflifes))
        {
            CSingleton<CGame>.Inst.ShowExtraHeartAdd();
        }
    }

    /// <summary>
    /// Closes the notification and starts endless mode or a level, depending on the mode saved by
    /// ShowNotificationPanel.
    /// </summary>
    public void GotHeartNotificationPanel()
    {
        CancelNotification();
        if (_endless)
        { PlayEndlessMode(); }
        else { PlayLevel(); }
    }

    /// <summary>
    /// Counts down _continueTimer seconds while shrinking the bar from 1 to 0, e.g. with a 5 s
    /// timer the bar is at 0.5 after 2.5 s. When time runs out it hides the panel, spawns a heart
    /// particle beside the player, waits 0.5 s and shows game over.
    /// </summary>
    IEnumerator ContinueCorroutine()
    {
        _timerContinueBar.fillAmount = 1.0f;
        _continuePanel.SetActive(true);
        float time = 0.0f;
        float maxTime = CSingleton<CGame>.Inst._continueTimer;
        // The loop runs until elapsed time passes maxTime. A zero timer makes the first ratio NaN,
        // which fails the check, so the countdown ends at once.
        while (time / maxTime <= 1.0f)
        {
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;
            _timerContinueBar.fillAmount = 1.0f - (time / maxTime);
        }
        _continuePanel.SetActive(false);
        GameObject heartPart = Instantiate(_heartParticle);
        heartPart.transform.position = CSingleton<CGameManager>.Inst._player.transform.position + new Vector3(0.5f, 0.0f, -0.815f);
        yield return new WaitForSeconds(0.5f);
        ShowGameOver();
        yield return null;
    }

    #endregion

    #region store

    /// <summary>
    /// Updates both menu and store heart labels; each update also rechecks the maxed state.
    /// </summary>
    public void GetHeart(int aValue)
    {
        UpdateMenuHeartsValue(aValue);
        UpdateStoreHeartsValue(aValue);
        CheckHeartsMaxed();
    }

    public void GetSword(int aValue)
    {
        UpdateStoreSwordsValue(aValue);
        CheckSwordMaxed();
        UpdateMenu();
    }

    public void GetIce(int aValue)
    {
        UpdateStoreIceValue(aValue);
        CheckIceMaxed();
        UpdateMenu();
    }


    #region storeButtonDisplay
    /// <summary>
    /// Swaps the sword buy button for its maxed state once the owned count reaches the maximum.
    /// </summary>
    public void CheckSwordMaxed()
    {
        if(CSaveGameData.Inst._numberOfPowerUp0 >= CSaveGameData.Inst._maxNumberOfPowerUp0)
        {
            _swordMaxed.SetActive(true);
            _swordNotMaxed.SetActive(false);
        }
        else
        {
            _swordMaxed.SetActive(false);
            _swordNotMaxed.SetActive(true);
        }
    }

    public void CheckIceMaxed()
    {
        if (CSaveGameData.Inst._numberOfPowerUp1 >= CSaveGameData.Inst._maxNumberOfPowerUp1)
        {
            _iceMaxed.SetActive(true);
            _iceNotMaxed.SetActive(false);
        }
        else
        {
            _iceMaxed.SetActive(false);
            _iceNotMaxed.SetActive(true);
        }
    }

    /// <summary>
    /// At full lives it also hides the menu hearts refill timer; below full only the button states
    /// switch back and the timer is left as is.
    /// </summary>
    public void CheckHeartsMaxed()
    {
        if (CSaveGameData.Inst._lifes >= CSaveGameData.Inst._maxNumberOflifes)
        {
            _heartsMaxed.SetActive(true);
            _heartsNotMaxed.SetActive(false);
            CSingleton<CCanvasManager>.Inst.HideHeartsTimer();

        }
        else
        {
            _heartsMaxed.SetActive(false);
            _heartsNotMaxed.SetActive(true);
        }
    }
    #endregion

    /// <summary>
    /// Rebuilds the whole store from save data: counts, maxed states, upgrade bars, upgrade timers
    /// or buy buttons for each upgrade depending on whether CTimeControl reports it running, prices
    /// and the selected skin.
    /// </summary>
    public void UpdateStore()
    {
        UpdateStoreHeartsValue(CSaveGameData.Inst._lifes);
        UpdateStoreSwordsValue(CSaveGameData.Inst._numberOfPowerUp0);
        UpdateStoreIceValue(CSaveGameData.Inst._numberOfPowerUp1);
        CheckSwordMaxed();
        CheckIceMaxed();
        CheckHeartsMaxed();
        UpdateBars();

        if (CSingleton<CTimeControl>.Inst._upgradingHearts)
        {
            ShowUpgradeHeartsTimer();
        }
        else
        {
            HideUpgradeHeartsTimer();
        }
        if (CSingleton<CTimeControl>.Inst._upgradingSword)
        {
            ShowUpgradeSwordTimer();
        }
        else
        {
            HideUpgradeSwordTimer();
        }
        if (CSingleton<CTimeControl>.Inst._upgradingIce)
        {
            ShowUpgradeIceTimer();
        }
        else
        {
            HideUpgradeIceTimer();
        }

        UpdateStorePrices();

        UpdateSkinsInStore();
    }

    /// <summary>
    /// index is the bar to blink; the coroutine is kept so StopBlink can end it when the upgrade
    /// finishes. Type 0 is hearts, 1 sword, 2 ice.
    /// </summary>
    public void UpgradeHearts(int index)
    {
        ShowUpgradeHeartsTimer();
        _heartsBlinkCoroutine = StartCoroutine(BlinkBar(index, 0));
    }

    public void UpgradeSword(int index)
    {
        ShowUpgradeSwordTimer();
        _swordBlinkCoroutine = StartCoroutine(BlinkBar(index, 1));
    }

    public void UpgradeIce(int index)
    {
        ShowUpgradeIceTimer();
        _iceBlinkCoroutine = StartCoroutine(BlinkBar(index, 2));
    }

    public void UpdateUpgradeHeartsTimer(string aText)
    {
        _heartsUpgradeTimer.text = aText;
    }

    public void UpdateUpgradeSwordTimer(string aText)
    {
        _swordUpgradeTimer.text = aText;
    }

    public void UpdateUpgradeIceTimer(string aText)
    {
        _iceUpgradeTimer.text = aText;
    }

    /// <summary>
    /// Hides the running-upgrade timer and shows either the maxed label (max lives 18 or more) or
    /// the buy button with the price of tier max lives - 5, e.g. 17 max lives gives tier 12.
    /// </summary>
    public void HideUpgradeHeartsTimer()
    {        
        _heartsUpgradeTimerParent.SetActive(false);

        if (CSaveGameData.Inst._maxNumberOflifes >= 18)
        {
            _heartsUpgradeMax.SetActive(true);
            _heartsUpgradeNotMax.SetActive(false);
        }
        else
        {
            _heartsUpgradeNotMax.SetActive(true);
            _heartsUpgradeMax.SetActive(false);
            int tier = CSaveGameData.Inst._maxNumberOflifes - 5;

            _heartsUpgradePrice.text = CConstans._heartsUpgradePrice[tier].ToString();
        }
    }

    /// <summary>
    /// Sword upgrades top out at level 4; below that the price comes from the table entry at the
    /// current level.
    /// </summary>
    public void HideUpgradeSwordTimer()
    {
        _swordUpgradeTimerParent.SetActive(false);

        if (CSaveGameData.Inst._powerUp0Level >= 4)
        {
            _swordUpgradeMax.SetActive(true);
            _swordUpgradeNotMax.SetActive(false);
        }
        else
        {
            _swordUpgradeMax.SetActive(false);
            _swordUpgradeNotMax.SetActive(true);

            _swordUpgradePrice.text = CConstans._powerUp0UpgradePrice[CSaveGameData.Inst._powerUp0Level].ToString();
        }
    }
    public void HideUpgradeIceTimer()
    {
        _iceUpgradeTimerParent.SetActive(false);

        if (CSaveGameData.Inst._powerUp1Level >= 4)
        {
            _iceUpgradeMax.SetActive(true);
            _iceUpgradeNotMax.SetActive(false);
        }
        else
        {
            _iceUpgradeMax.SetActive(false);
            _iceUpgradeNotMax.SetActive(true);

            _iceUpgradePrice.text = CConstans._powerUp1UpgradePrice[CSaveGameData.Inst._powerUp1Level].ToString();
        }
    }

    /// <summary>
    /// Shows the timer instead of both buy and maxed states, with the gem price for finishing the
    /// current tier.
    /// </summary>
    public void ShowUpgradeHeartsTimer()
    {
        _heartsUpgradeTimerParent.SetActive(true);
        _heartsUpgradeMax.SetActive(false);
        _heartsUpgradeNotMax.SetActive(false);
        int tier = CSaveGameData.Inst._maxNumberOflifes - 5;

        _heartsUpgradeGemPrice.text = CConstans._heartsUpgradePriceGems[tier].ToString();
    }

    public void ShowUpgradeSwordTimer()
    {
        _swordUpgradeTimerParent.SetActive(true);
        _swordUpgradeMax.SetActive(false);
        _swordUpgradeNotMax.SetActive(false);

        _swordUpgradeGemPrice.text = CConstans._powerUp0UpgradePriceGems[CSaveGameData.Inst._powerUp0Level].ToString();

    }
    public void ShowUpgradeIceTimer()
    {
        _iceUpgradeTimerParent.SetActive(true);
        _iceUpgradeMax.SetActive(false);
        _iceUpgradeNotMax.SetActive(false);

        _iceUpgradeGemPrice.text = CConstans._powerUp1UpgradePriceGems[CSaveGameData.Inst._powerUp1Level].ToString();
    }


    /// <summary>
    /// Paints completed tiers green: (max lives - 5) hearts bars and as many sword and ice bars as
    /// their levels. Bars beyond those counts are not touched here.
    /// </summary>
    public void UpdateBars()
    {
        int number = CSaveGameData.Inst._maxNumberOflifes - 5;

        for (int i = 0; i < number; i++)
        {            
                _heartsBars[i].color = _green;           
        }

        number = CSaveGameData.Inst._powerUp0Level;

        for (int i = 0; i < number; i++)
        {
            _swordBars[i].color = _green;            
        }

        number = CSaveGameData.Inst._powerUp1Level;

        for (int i = 0; i < number; i++)
        {
            _iceBars[i].color = _green;            
        }
    }

    /// <summary>
    /// type picks the list and the stored coroutine (0 hearts, 1 sword, 2 ice); the bar at index
    /// ends green. Any other type does nothing.
    /// </summary>
    public void StopBlink(int index, int type)
    {
        if (type == 0)
        {
            StopCoroutine(_heartsBlinkCoroutine);
            _heartsBars[index].color = _green;
        }
        if (type == 1)
        {
            StopCoroutine(_swordBlinkCoroutine);
            _swordBars[index].color = _green;
        }
        if (type == 2)
        {
            StopCoroutine(_iceBlinkCoroutine);
            _iceBars[index].color = _green;
        }
    }

    /// <summary>
    /// Loops forever, fading one bar from orange to white over 0.25 s and back, and only stops
    /// through StopBlink. Color.Lerp clamps its factor, so the last frame of each half lands
    /// exactly on the end colour.
    /// </summary>
    public IEnumerator BlinkBar(int index, int type)
    {
        while (true)
        {
            //orange to white transition
            float time = 0.0f;
            float maxTime = 0.25f;
            Color newColor = _orange;
            while (time / maxTime <= 1.0f)
            {
                time += Time.deltaTime;
                yield return new WaitForEndOfFrame();
                newColor = Color.Lerp(_orange, Color.white, time / maxTime);
                if (type == 0)
                {
                    _heartsBars[index].color = newColor;
                }
                else if (type == 1)
                {
                    _swordBars[index].color = newColor;
                }
                else if (type == 2)
                {
                    _iceBars[index].color = newColor;
                }
            }
            //white to orange transition
            time = 0.0f;
            newColor = Color.white;
            while (time / maxTime <= 1.0f)
            {
                time += Time.deltaTime;
                yield return new WaitForEndOfFrame();
                newColor = Color.Lerp(Color.white, _orange, time / maxTime);
                if (type == 0)
                {
                    _heartsBars[index].color = newColor;
                }
                else if (type == 1)
                {
                    _swordBars[index].color = newColor;
                }
                else if (type == 2)
                {
                    _iceBars[index].color = newColor;
                }
            }
        }
    }

    /// <summary>
    /// Selects a skin, first buying it with horseshoes if it is not yet unlocked. Skin 0 counts as
    /// always unlocked; an index outside 0 to 3 is never unlocked and cannot be bought, so it
    /// returns after the failed purchase.
    /// </summary>
    public void SelectSkinStore(int aSkinIndex)
    {
        
        bool unlocked = false;
        switch (aSkinIndex)
        {
            case 0:
                unlocked = true;
                break;
            case 1:
                unlocked = (CSaveGameData.Inst._skinPegasoUnlocked == 1) ? true : false;
                break;
            case 2:
                unlocked = (CSaveGameData.Inst._skinUnicornUnlocked == 1) ? true : false;
                break;
            case 3:
                unlocked = (CSaveGameData.Inst._skinSpartanUnlocked == 1) ? true : false;
                break;
            default:
                break;

        }

        if (!unlocked)
        {
            bool enoughMoney = false;
            switch (aSkinIndex)
            {
                case 0:
                    enoughMoney = true;
                    CSaveGameData.Inst._skinDefaultUnlocked = 1;
                    break;
                case 1:
                    // A purchase succeeds when the price is at most the horseshoes owned, e.g.
                    // price 300 with 300 owned succeeds and leaves 0.
                    enoughMoney = (CSaveGameData.Inst._skinPegasoPrice <= CSaveGameData.Inst.horseshoes) ? true : false;
                    if (enoughMoney)
                    {
                        CSaveGameData.Inst.horseshoes -= CSaveGameData.Inst._skinPegasoPrice;
                        CSaveGameData.Inst._skinPegasoUnlocked = 1;
                    }

                    break;
                case 2:
                    enoughMoney = (CSaveGameData.Inst._skinUnicornPrice <= CSaveGameData.Inst.horseshoes) ? true : false;
                    if (enoughMoney)
                    {
                        CSaveGameData.Inst.horseshoes -= CSaveGameData.Inst._skinUnicornPrice;
                        CSaveGameData.Inst._skinUnicornUnlocked = 1;
                    }

                    break;
                case 3:
                    enoughMoney = (CSaveGameData.Inst._skinSpartanPrice <= CSaveGameData.Inst.horseshoes) ? true : false;
                    if (enoughMoney)
                    {
                        CSaveGameData.Inst.horseshoes -= CSaveGameData.Inst._skinSpartanPrice;
                        CSaveGameData.Inst._skinSpartanUnlocked = 1;
                    }

                    break;
                default:
                    break;

            }

            // Save and menu refresh run whether or not the purchase went through; a failed
            // purchase then returns before the selection changes.
            CSaveGameData.Save();
            UpdateMenu();
            if (enoughMoney)
            {
                Debug.Log("unlocked skin " + aSkinIndex);
                if(aSkinIndex != 0)
                {
                    CSingleton<CAnalytics>.Inst.BuySkin(aSkinIndex);
                }
            }
            else
            {
                Debug.Log("Cant pay price");
                return;
                
            }
        }

        // Every store entry is deselected before the chosen one is selected, so exactly one shows
        // as selected.
        CSingleton<CGame>.Inst.SelectSkin(aSkinIndex);
        for (int i = 0; i < _storeSkins.Count; i++)
        {
            _storeSkins[i].Deselect(i);
        }
        _storeSkins[aSkinIndex].Select();
    }

    /// <summary>
    /// Reapplies the saved skin; since it is already unlocked, this only refreshes the selection
    /// without charging.
    /// </summary>
    public void UpdateSkinsInStore()
    {
        SelectSkinStore(CSaveGameData.Inst._skinIndex);
    }

    public void BuyGems(int numberOfGems)
    {
        CSingleton<CIAPManager>.Inst.BuyGems(numberOfGems);
    }

    /// <summary>
    /// Only the 500 horseshoe pack is handled here, costing 25 gems; with fewer than 25 gems it
    /// returns without refreshing. Any other amount just refreshes the menu.
    /// </summary>
    public void BuyHorseShoes(int numberOfHorseshoes)
    {
        if(numberOfHorseshoes == 500)
        {
            if(CSaveGameData.Inst._gems < 25)
            {
                return;
            }
            else
            {
                CSaveGameData.Inst.horseshoes += numberOfHorseshoes;
                CSaveGameData.Inst._gems -= 25;
                CSaveGameData.Save();
            }
        }
        UpdateMenu();
    }
    #endregion

    #region top controls
    /// <summary>
    /// With lives left it reloads the scene and spends one life; with none it opens the gameplay
    /// notification and remembers that Replay should be retried after an extra heart.
    /// </summary>
    public void Replay()
    {
        
        if(CSaveGameData.Inst._lifes > 0)
        {
            CSingleton<CGameManager>.Inst.ReloadScene();
            CSaveGameData.Inst._lifes--;
            CSaveGameData.Save();
        }
        else
        {
            ShowGameplayNotificationPanel(false);
            _notificationReplay = true;
        }    
    }

    /// <summary>
    /// The star requirement of the next level is checked first in both branches, so a lack of stars
    /// shows the locked-stars panel even with no lives left. E.g. requirement 10 with 7 stars shows
    /// the locked panel with 3.
    /// </summary>
    public void NextLevel()
    {
        if(CSaveGameData.Inst._lifes > 0)
        {
            if (CSingleton<CGame>.Inst._levelStarRequirement[CSingleton<CGame>.Inst._currentLevel + 1] - CSaveGameData.Inst._totalStars > 0)
            {
                ShowGameplayLockedStarsPanel(false);
            }
            else
            {
                CSingleton<CGameManager>.Inst.NextLevel();
                CSaveGameData.Inst._lifes--;
                CSaveGameData.Save();
            }
        }
        else 
        {
            if (CSingleton<CGame>.Inst._levelStarRequirement[CSingleton<CGame>.Inst._currentLevel + 1] - CSaveGameData.Inst._totalStars > 0)
            {
                ShowGameplayLockedStarsPanel(false);
            }
            else
            {
                ShowGameplayNotificationPanel(false);
                _notificationNextLevel = true;
            }
        }
    }

    /// <summary>
    /// Stops the countdown before resuming, so its game-over step never runs.
    /// </summary>
    public void Continue()
    {
        HideContinue();
        CSingleton<CGameManager>.Inst.ContinueGame();
    }

    public void GoToMenu()
    {
        CSingleton<CGameManager>.Inst.GoToMenu();
    }

    public void GoToLevels()
    {
        CSingleton<CGameManager>.Inst.GoToLevels();
    }

    public void UseSword()
    {
        CSingleton<CGameManager>.Inst.UseSwordPowerUp(true);
    }

    public void UseIce()
    {
        CSingleton<CGameManager>.Inst.UseFreezePowerUp(true);
    }

    public void TogglePause()
    {
        CSingleton<CGameManager>.Inst.TogglePause();
    }
    #endregion

    #region notificationPanels
    /// <summary>
    /// Skips the rest of the countdown and goes to game over at once.
    /// </summary>
    public void CancelContinue()
    {
        HideContinue();
        ShowGameOver();        
    }
    #endregion

    #region gameplayNotification
    public void WatchAddToPlay()
    {
        if (CSingleton<AddManager>.Inst.IsRewardedVideoAvailable())
        {
            CSingleton<CGame>.Inst.ShowExtraHeartAdd();
        }
        else
        {
            HideGameplayNotificationPanel();
        }
    }

    /// <summary>
    /// Each flag is cleared before its retry so a later call does not repeat the action; the
    /// next-level flag wins if both are set.
    /// </summary>
    public void ContinueWithExtraHeart()
    {
        if (_notificationNextLevel)
        {
            _notificationNextLevel = false;
            NextLevel();
        }
        else if (_notificationReplay)
        {
            _notificationReplay = false;
            Replay();
        }
    }
    #endregion

    #region winScreenCorroutines
    /// <summary>
    /// Scales the object up to 1.5 times in x and y over half the duration and back over the other
    /// half, keeping z. E.g. 0.3 s gives 0.15 s up and 0.15 s down. Vector3.Slerp clamps its
    /// factor, so each half ends exactly on its target scale.
    /// </summary>
    public IEnumerator GrowScalePingPong(GameObject aGameObject, float aDuration)
    {
        float time = 0.0f;
        float maxTime = aDuration / 2.0f;
        Vector3 startScale = aGameObject.transform.localScale;
        Vector3 finalScale = startScale * 1.5f;
        finalScale.z = startScale.z;
        while (time / maxTime <= 1.0f)
        {
            time += Time.deltaTime;
            aGameObject.transform.localScale = Vector3.Slerp(startScale, finalScale, time / maxTime);
            yield return new WaitForEndOfFrame();
        }
        time = 0.0f;
        while (time / maxTime <= 1.0f)
        {
            time += Time.deltaTime;
            aGameObject.transform.localScale = Vector3.Slerp(finalScale, startScale, time / maxTime);
            yield return new WaitForEndOfFrame();
        }
        yield return null;
    }

    /// <summary>
    /// Fades from the current colour's alpha to 0 over aDuration seconds, keeping the RGB values.
    /// </summary>
    public IEnumerator FadeOut(Image aImage, float aDuration)
    {
        float time = 0.0f;
        float maxTime = aDuration;
        Color startColor = aImage.color;
        Color finalColor = startColor;

        finalColor.a = 0.0f;
        while (time / maxTime <= 1.0f)
        {
            time += Time.deltaTime;
            aImage.color = Color.Lerp(startColor, finalColor, time / maxTime);
            yield return new WaitForEndOfFrame();
        }
        yield return null;
    }

    /// <summary>
    /// Activates the object and forces alpha to 0 before fading to fully opaque, so any starting
    /// alpha is ignored.
    /// </summary>
    public IEnumerator FadeIn(Image aImage, float aDuration)
    {
        aImage.gameObject.SetActive(true);
        float time = 0.0f;
        float maxTime = aDuration;
        Color startColor = aImage.color;
        startColor.a = 0.0f;
        Color finalColor = startColor;

        finalColor.a = 1.0f;
        while (time / maxTime <= 1.0f)
        {
            time += Time.deltaTime;
            aImage.color = Color.Lerp(startColor, finalColor, time / maxTime);
            yield return new WaitForEndOfFrame();
        }
        yield return null;
    }

    /// <summary>
    /// Fades the lock out, then the key in, 0.5 s each, one after the other.
    /// </summary>
    public IEnumerator LockTransition()
    {
        yield return FadeOut(_winLock.GetComponent<Image>(), 0.5f);
        yield return FadeIn(_winKey.GetComponent<Image>(), 0.5f);
        yield return null;
    }
    #endregion

    #region OptionsPanelAjustments
    public void AdjustMusicVolume()
    {
        CAudioManager.Inst.AdjustMusicVolume(_musicSlider.value);
    }

    public void AdjustSfxVolume()
    {
        CAudioManager.Inst.AdjustSfxVolume(_sfxSlider.value);
    }

    public void AdjustCameraShake()
    {
        CSingleton<CGameManager>.Inst._camera.AdjustShakeIntensity(_shakeSlider.value);
    }

    public void SetButtonDisplay()
    {
        CSingleton<CGame>.Inst._isRightButtonDisplay = _rightToggle.isOn ? 1 : 0;
    }

    /// <summary>
    /// Only acts when the saved display is left-sided, negating each object's x scale; calling it
    /// twice restores the original orientation.
    /// </summary>
    public void InverGameplaydisplay()
    {

        if (CSingleton<CGame>.Inst._isRightButtonDisplay == 0)
        {
            float value = 1.0f;
            value = _gameplayDisplayInverter.transform.localScale.x;
            _gameplayDisplayInverter.transform.localScale = new Vector3(-value, _gameplayDisplayInverter.transform.localScale.y, _gameplayDisplayInverter.transform.localScale.z);

            value = _powerUp0DisplayInverter.transform.localScale.x;
            _powerUp0DisplayInverter.transform.localScale = new Vector3(-value, _powerUp0DisplayInverter.transform.localScale.y, _powerUp0DisplayInverter.transform.localScale.z);

            value = _powerUp1DisplayInverter.transform.localScale.x;
            _powerUp1DisplayInverter.transform.localScale = new Vector3(-value, _powerUp1DisplayInverter.transform.localScale.y, _powerUp1DisplayInverter.transform.localScale.z);

            value = _scoreDisplayInverter.transform.localScale.x;
            _scoreDisplayInverter.transform.localScale = new Vector3(-value, _scoreDisplayInverter.transform.localScale.y, _scoreDisplayInverter.transform.localScale.z);
        }
    }

    /// <summary>
    /// Maps each stored value v to a slider position of 1 - v / 2, e.g. v 0 gives 1, v 1 gives 0.5
    /// and v 2 gives 0.
    /// </summary>
    public void UpdateSliderValues()
    {
        _musicSlider.value = 1.0f - (CAudioManager.Inst._musicVolume / 2.0f);
        _sfxSlider.value = 1.0f - (CAudioManager.Inst._sfxVolume / 2.0f);
        _shakeSlider.value = 1.0f - (CSingleton<CGameManager>.Inst._camera._shakeIntensity / 2.0f);
    }

    /// <summary>
    /// Sets the side toggles from the saved button display and tells the group which one is on,
    /// then turns on the quality toggle whose child index equals the current quality level.
    /// </summary>
    public void UpdateToggleGroup()
    {
        bool isRight = CSingleton<CGame>.Inst._isRightButtonDisplay == 1 ? true : false;
        _rightToggle.isOn = isRight;
        if (isRight)
        {
            _buttonAlignmentToggleGroup.NotifyToggleOn(_rightToggle);
            _rightToggle.isOn = true;
            _leftToggle.isOn = false;
        }
        else
        {
            _buttonAlignmentToggleGroup.NotifyToggleOn(_leftToggle);
            _rightToggle.isOn = false;
            _leftToggle.isOn = true;
        }

        _videoQualitySelector.transform.GetChild(QualitySettings.GetQualityLevel()).GetComponent<Toggle>().isOn = true;
    }
    #endregion

    public IEnumerator DeactivatePauseRoutine()
    {
        yield return new WaitForEndOfFrame();
        _gameplayPanel.active = true;
        _pausedPanel.active = false;
        CSingleton<CGameManager>.Inst._pause = false;
        yield return null;
    }

    public void PlayButtonSound()
    {

        CAudioManager.Inst.PlaySFX("tap",false,false,0f,null,0.1f);
    }
    #region analytics
    /// <summary>
    /// Opens the store and switches to the third tab; MainMenuPlusHorshoes does the same.
    /// </summary>
    public void MainMenuPlusGems()
    {
        ShowStorePanel();
        _tab3.ClickTab();
    }

    public void MainMenuPlusHorshoes()
    {
        ShowStorePanel();
        _tab3.ClickTab();
    }

    /// <summary>
    /// Reports the 1-based level number to analytics.
    /// </summary>
    public void ReportAnalyticsPlayLevel()
    {
        CSingleton<CAnalytics>.Inst.PlayLevel(CSingleton<CGame>.Inst._currentLevel + 1);
    }
    #endregion
}
