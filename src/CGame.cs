/*
 * Holds game-wide tuning and progress in one singleton that outlives scene loads: world and level
 * counts, per-level star thresholds and missions, power-up settings, and the selected level. Awake
 * restores the last visited level from CSaveGameData. Start runs a one-time setup on a save that
 * has never been played: it unlocks the first level and saves. Its public methods are thin
 * forwarders into the CCanvasManager, CGameManager, AddManager and CSceneLoader singletons, so
 * what each one does depends on those managers in the loaded scene. LoadNextLevel is the only
 * method here that changes level and world together, and it saves before it loads the next scene.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Game-wide data and state, kept across scene loads. Never placed in a scene: the first Inst
/// makes it. The UI and the ad callbacks reach the scene's managers through it.
/// </summary>
public class CGame : CSingleton<CGame>
{
    /// <summary>
    /// Leaderboard key that ReportProgress posts the saved high score under.
    /// </summary>
    const string LEADERBOARD_ID = "LEADERBOARD_ID_PLACEHOLDER";

    /// <summary>
    /// 3 worlds of 15 levels make 45 levels, which matches the 45 entries of _levelMissions and the
    /// first 45 entries of _levelStarRequirement.
    /// </summary>
    public int _numberOfWorlds = 3;
    /// <summary>
    /// LoadNextLevel divides the zero-based level index by this to get the one-based world: index
    /// 29 gives 29 / 15 + 1 = 2, and index 30 gives 3.
    /// </summary>
    public int _numberOfLevels = 15;
    public int _numberOfStars = 3;

    /// <summary>
    /// Total stars a level needs before it can unlock, by zero-based level index. A level gives up
    /// to 3 stars (clear, missions, chest): clearing alone opens levels up to the 14th, later ones
    /// also need mission and chest stars. Winning reads the entry of the level after the current
    /// one, so the last level's is one more that no star total reaches.
    /// </summary>
    public int[] _levelStarRequirement =
    {
        0, 0, 0, 0, 0, 3, 4, 5, 6, 8, 9, 10, 12, 13, 15,
        17, 18, 20, 22, 24, 26, 28, 30, 32, 34, 36, 38, 40, 42, 45,
        47, 50, 52, 55, 57, 60, 62, 65, 67, 70, 72, 75, 78, 81, 85,
        136
    };

    /// <summary>
    /// By zero-based level index. Only the pieces and hazards the levels hold are asked for: no
    /// rooks or queens.
    /// </summary>
    public CLevelMissions[] _levelMissions =
    {
        // world 1
        new CLevelMissions { _missions = { new CMission { _type = CMission.Type.HORSHOES, _amountToCollect = 10 } } },
        new CLevelMissions { _missions = { new CMission { _type = CMission.Type.PAWNS, _amountToCollect = 1 } } },
        new CLevelMissions { _missions = { new CMission { _type = CMission.Type.PAWNS, _amountToCollect = 2 },
                                           new CMission { _type = CMission.Type.HORSHOES, _amountToCollect = 15 } } },
        new CLevelMissions { _missions = { new CMission { _type = CMission.Type.BISHOPS, _amountToCollect = 1 } } },
        new CLevelMissions { _missions = { new CMission { _type = CMission.Type.PAWNS, _amountToCollect = 3 } } },
        new CLevelMissions { _missions = { new CMission { _type = CMission.Type.HORSHOES, _amountToCollect = 20 } } },
        new CLevelMissions { _missions = { new CMission { _type = CMission.Type.CRACKS, _amountToCollect = 1 } } },
        new CLevelMissions { _missions = { new CMission { _type = CMission.Type.PAWNS, _amountToCollect = 4 } } },
        new CLevelMissions { _missions = { new CMission { _type = CMission.Type.KINGS, _amountToCollect = 1 } } },
        new CLevelMissions { _missions = { new CMission { _type = CMission.Type.BISHOPS, _amountToCollect = 2 },
                                           new CMission { _type = CMission.Type.PAWNS, _amountToCollect = 2 } } },
        new CLevelMissions { _missions = { new CMission { _type = CMission.Type.HORSHOES, _amountToCollect = 25 } } },
        new CLevelMissions { _missions = { new CMission { _type = CMission.Type.KINGS, _amountToCollect = 1 },
                                           new CMission { _type = CMission.Type.CRACKS, _amountToCollect = 1 } } },
        new CLevelMissions { _missions = { new CMission { _type = CMission.Type.PAWNS, _amountToCollect = 5 } } },
        new CLevelMissions { _missions = { new CMission { _type = CMission.Type.BISHOPS, _amountToCollect = 2 },
                                           new CMission { _type = CMission.Type.HORSHOES, _amountToCollect = 30 } } },
        new CLevelMissions { _missions = { new CMission { _type = CMission.Type.KINGS, _amountToCollect = 2 } } },
        // world 2
        new CLevelMissions { _missions = { new CMission { _type = CMission.Type.PAWNS, _amountToCollect = 4 },
                                           new CMission { _type = CMission.Type.CRACKS, _amountToCollect = 2 } } },
        new CLevelMissions { _missions = { new CMission { _type = CMission.Type.BISHOPS, _amountToCollect = 3 } } },
        new CLevelMissions { _missions = { new CMission { _type = CMission.Type.HORSHOES, _amountToCollect = 35 } } },
        new CLevelMissions { _missions = { new CMission { _type = CMission.Type.KINGS, _amountToCollect = 2 },
                                           new CMission { _type = CMission.Type.PAWNS, _amountToCollect = 3 } } },
        new CLevelMissions { _missions = { new CMission { _type = CMission.Type.CRACKS, _amountToCollect = 2 } } },
        new CLevelMissions { _missions = { new CMission { _type = CMission.Type.PAWNS, _amountToCollect = 6 } } },
        new CLevelMissions { _missions = { new CMission { _type = CMission.Type.BISHOPS, _amountToCollect = 3 },
                                           new CMission { _type = CMission.Type.HORSHOES, _amountToCollect = 35 } } },
        new CLevelMissions { _missions = { new CMission { _type = CMission.Type.KINGS, _amountToCollect = 2 } } },
        new CLevelMissions { _missions = { new CMission { _type = CMission.Type.CRACKS, _amountToCollect = 3 } } },
        new CLevelMissions { _missions = { new CMission { _type = CMission.Type.PAWNS, _amountToCollect = 5 },
                                           new CMission { _type = CMission.Type.BISHOPS, _amountToCollect = 2 } } },
        new CLevelMissions { _missions = { new CMission { _type = CMission.Type.HORSHOES, _amountToCollect = 40 } } },
        new CLevelMissions { _missions = { new CMission { _type = CMission.Type.KINGS, _amountToCollect = 2 },
                                           new CMission { _type = CMission.Type.CRACKS, _amountToCollect = 2 } } },
        new CLevelMissions { _missions = { new CMission { _type = CMission.Type.BISHOPS, _amountToCollect = 4 } } },
        new CLevelMissions { _missions = { new CMission { _type = CMission.Type.PAWNS, _amountToCollect = 6 },
                                           new CMission { _type = CMission.Type.HORSHOES, _amountToCollect = 40 } } },
        new CLevelMissions { _missions = { new CMission { _type = CMission.Type.KINGS, _amountToCollect = 3 } } },
        // world 3
        new CLevelMissions { _missions = { new CMission { _type = CMission.Type.CRACKS, _amountToCollect = 3 },
                                           new CMission { _type = CMission.Type.PAWNS, _amountToCollect = 4 } } },
        new CLevelMissions { _missions = { new CMission { _type = CMission.Type.BISHOPS, _amountToCollect = 4 },
                                           new CMission { _type = CMission.Type.KINGS, _amountToCollect = 2 } } },
        new CLevelMissions { _missions = { new CMission { _type = CMission.Type.HORSHOES, _amountToCollect = 45 } } },
        new CLevelMissions { _missions = { new CMission { _type = CMission.Type.PAWNS, _amountToCollect = 7 } } },
        new CLevelMissions { _missions = { new CMission { _type = CMission.Type.KINGS, _amountToCollect = 3 },
                                           new CMission { _type = CMission.Type.CRACKS, _amountToCollect = 2 } } },
        new CLevelMissions { _missions = { new CMission { _type = CMission.Type.BISHOPS, _amountToCollect = 5 } } },
        new CLevelMissions { _missions = { new CMission { _type = CMission.Type.HORSHOES, _amountToCollect = 50 },
                                           new CMission { _type = CMission.Type.PAWNS, _amountToCollect = 5 } } },
        new CLevelMissions { _missions = { new CMission { _type = CMission.Type.CRACKS, _amountToCollect = 4 } } },
        new CLevelMissions { _missions = { new CMission { _type = CMission.Type.KINGS, _amountToCollect = 3 },
                                           new CMission { _type = CMission.Type.BISHOPS, _amountToCollect = 3 } } },
        new CLevelMissions { _missions = { new CMission { _type = CMission.Type.PAWNS, _amountToCollect = 8 } } },
        new CLevelMissions { _missions = { new CMission { _type = CMission.Type.HORSHOES, _amountToCollect = 50 },
                                           new CMission { _type = CMission.Type.CRACKS, _amountToCollect = 3 } } },
        new CLevelMissions { _missions = { new CMission { _type = CMission.Type.BISHOPS, _amountToCollect = 5 },
                                           new CMission { _type = CMission.Type.KINGS, _amountToCollect = 2 } } },
        new CLevelMissions { _missions = { new CMission { _type = CMission.Type.PAWNS, _amountToCollect = 8 },
                                           new CMission { _type = CMission.Type.CRACKS, _amountToCollect = 4 } } },
        new CLevelMissions { _missions = { new CMission { _type = CMission.Type.KINGS, _amountToCollect = 4 } } },
        new CLevelMissions { _missions = { new CMission { _type = CMission.Type.HORSHOES, _amountToCollect = 60 },
                                           new CMission { _type = CMission.Type.BISHOPS, _amountToCollect = 5 } } },
    };

    public float _continueTimer = 5;
    public int _freezeTurns = 3;
    public int _freezeBaseRadius = 2;
    public int _freezeRadiusPerLevel = 1;
    public int _swordRangeBase = 1;
    public int _swordRangePerLevel = 2;
    public float _freezeCooldownMax = 1;
    public float _swordCooldownMax = 1;
    public float _shakeIntensity = 1;
    public int _isRightButtonDisplay = 1;
    public bool _firstTimeEntryMenu = true;

    /// <summary>
    /// Zero-based level index. Awake restores it from the save and LoadNextLevel advances and saves
    /// it. The level popups and PlayLevel act on whatever value it holds at the moment they are
    /// called.
    /// </summary>
    public int _currentLevel;
    /// <summary>
    /// One-based. Within this class only LoadNextLevel recomputes it from _currentLevel, so after
    /// Awake it keeps its default of 1 whatever level was restored.
    /// </summary>
    public int _currentWorld = 1;
    public int _specialLevel;
    public bool _isOnSpecialLevel;
    public bool _showingAdd;
    public bool _loggedIn;
    public bool _hasPlayedIntro;
    public float _freezeCooldown;
    public float _swordCooldown;

    protected override void Awake()
    {
        base.Awake();
        // Without this, the next LoadScene would destroy the object, and _currentLevel, the
        // cooldowns and the flags would lose their values.
        DontDestroyOnLoad(gameObject);
        // After base.Awake: a new save builds its worlds from CGame.Inst.
        _currentLevel = CSaveGameData.Inst._lastLevelVisited;
    }

    /// <summary>
    /// Runs on the first frame after Awake. _hasAlreadyPlayed is an int flag in the save that stays
    /// 0 until this block sets it to 1.
    /// </summary>
    void Start()
    {
        if (CSaveGameData.Inst._hasAlreadyPlayed == 0)
        {
            CSaveGameData.Inst.UnlockFirstLevel();
            CSaveGameData.Inst._hasAlreadyPlayed = 1;
            // Saving at once writes the flag together with the unlock, so the first-run setup
            // happens once per save instead of on each launch until some other save.
            CSaveGameData.Save();
        }
    }

    /// <summary>
    /// Each level popup shows _currentLevel as it stands at the call, so the level must be set
    /// before the popup is opened.
    /// </summary>
    public void ShowLevelPopUp()
    {
        CSingleton<CCanvasManager>.Inst.ShowLevelPopUp(_currentLevel);
    }

    public void ShowLevelLockedPopUp()
    {
        CSingleton<CCanvasManager>.Inst.ShowLevelLockedPopUp(_currentLevel);
    }

    public void ShowLevelLockedStarsPopUp()
    {
        CSingleton<CCanvasManager>.Inst.ShowLevelLockedStarsPopUp(_currentLevel);
    }

    public void ShowEndlessPopUp()
    {
        CSingleton<CCanvasManager>.Inst.ShowEndlessPopUp();
    }

    public void ShowStorePanel()
    {
        CSingleton<CCanvasManager>.Inst.ShowStorePanel();
    }

    public void ShowOptionsPanel()
    {
        CSingleton<CCanvasManager>.Inst.ShowOptionsPanel();
    }

    public void ShowNotification(bool aEndless = false)
    {
        CSingleton<CCanvasManager>.Inst.ShowNotificationPanel(aEndless);
    }

    /// <summary>
    /// The Cancel methods only hide the matching panel on CCanvasManager; none of them changes
    /// _currentLevel or the save.
    /// </summary>
    public void CancelPlayLevel()
    {
        CSingleton<CCanvasManager>.Inst.HideLevelPopUp();
    }

    public void CancelPlayEndlessMode()
    {
        CSingleton<CCanvasManager>.Inst.HideEndlessPopUp();
    }

    public void CancelLockedLevel()
    {
        CSingleton<CCanvasManager>.Inst.HideLevelLockedPopUp();
    }

    public void CancelLockedLevelStars()
    {
        CSingleton<CCanvasManager>.Inst.HideLevelLockedStarsPopUp();
    }

    public void CancelNotification()
    {
        CSingleton<CCanvasManager>.Inst.HideNotificationPanel();
    }

    public void PlayLevel()
    {
        // The coroutine runs on CGameManager, so it lives and stops with that manager's object
        // rather than with CGame; _currentLevel is read once, when the coroutine is created.
        CSingleton<CGameManager>.Inst.StartCoroutine(CSingleton<CGameManager>.Inst.PlayLevel(_currentLevel));
    }

    public void PlayEndlessMode()
    {
        CSingleton<CGameManager>.Inst.StartCoroutine(CSingleton<CGameManager>.Inst.PlayEndlessMode());
    }

    public void HideTutorial()
    {
        CSingleton<CCanvasManager>.Inst.HideTutorialPanel();
        CSingleton<CGameManager>.Inst.HideTutorial();
    }

    public void UpdateLockOnLevels()
    {
        // FindObjectsOfType skips inactive objects, so this call does not update icons that are
        // hidden at the time.
        foreach (CLevelIcon icon in FindObjectsOfType<CLevelIcon>())
        {
            icon.CheckIfUnlocked();
        }
    }

    /// <summary>
    /// Level index n is build scene n + 3.
    /// </summary>
    public void LoadNextLevel()
    {
        // Example: from index 14 the level becomes 15, the world becomes 15 / 15 + 1 = 2 and the
        // scene build index becomes 18. Because of the integer division, the world changes exactly
        // on multiples of 15.
        _currentLevel++;
        _currentWorld = _currentLevel / _numberOfLevels + 1;
        CSaveGameData.Inst._lastLevelVisited = _currentLevel;
        // Saving before LoadScene keeps the advanced level in the save even if the game closes
        // during the load.
        CSaveGameData.Save();
        CSingleton<CSceneLoader>.Inst.LoadScene(_currentLevel + 3);
    }

    /// <summary>
    /// The menu loaded next opens straight on the map, skipping the intro.
    /// </summary>
    public void GoToLevels()
    {
        _hasPlayedIntro = true;
    }

    public void SelectSkin(int aSkinIndex)
    {
        // The index is cast to CPlayer.Skin by its numeric value, so the indexes passed in must
        // follow the enum's order; the skin goes on the scene's current player.
        CSingleton<CGameManager>.Inst._player.SetSkin((CPlayer.Skin)aSkinIndex);
    }

    public void ShowContinueAdd()
    {
        // Only asks AddManager for the reward by its key; nothing here hands out the reward
        // itself.
        CSingleton<AddManager>.Inst.addReward("ContinueReward");
    }

    public void ShowExtraHeartAdd()
    {
        CSingleton<AddManager>.Inst.addReward("ExtraHeart");
    }

    /// <summary>
    /// The extra heart's ad came from the menu's notification (then its play goes on), the menu's
    /// store (only the heart), or a level's out-of-lives notice (then its replay or next level).
    /// </summary>
    public void ContinueWithExtraHeart()
    {
        // The heart is given first in every case; the branches below only decide which panel
        // reacts to it.
        CSingleton<CGameManager>.Inst.GetHeart();
        // _isMenu is tested before _notificationPanelShowing, so the notification flag only
        // matters on the menu.
        if (!CSingleton<CGameManager>.Inst._isMenu)
        {
            CSingleton<CCanvasManager>.Inst.ContinueWithExtraHeart();
        }
        else if (CSingleton<CGameManager>.Inst._notificationPanelShowing)
        {
            CSingleton<CCanvasManager>.Inst.GotHeartNotificationPanel();
        }
    }

    public void ReportProgress()
    {
        // The score comes from the saved highscore, not from the current run; the callback only
        // logs whether Social accepted it.
        Social.ReportScore(CSaveGameData.Inst.highscore, LEADERBOARD_ID, aSuccess => Debug.Log("highscore reported: " + aSuccess));
    }

    public void ShowLeaderboards()
    {
        Social.ShowLeaderboardUI();
    }

    public bool IsInternetAvailable()
    {
        // Only tells whether a carrier or local network is reachable; it does not check that any
        // server answers.
        return Application.internetReachability != NetworkReachability.NotReachable;
    }

    public bool CheckIfOverUi()
    {
        // Needs an EventSystem in the scene, since EventSystem.current is read directly. Called
        // without an id, IsPointerOverGameObject checks the mouse pointer.
        return EventSystem.current.IsPointerOverGameObject();
    }
}
