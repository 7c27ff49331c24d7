/*
 * Runs one scene of a turn-based board game: either the level-select menu or a level, fixed or
 * endless. A single State value drives it, and SetState runs the entry work for each state,
 * preparing the board, camera, player and UI. Start loads the save, picks the first state and
 * builds the board. Update then advances turns (ENEMY_TURN hands back to PLAYER_TURN once the
 * player is idle and enemies have stopped) and handles menu taps, while the touch callbacks pan
 * the menu camera. Losing enters GAME_OVER, which banks pickups and kills and fires EndGame;
 * winning enters WIN, which fires WinGame. Progress lives in CSaveGameData, and levels use a
 * zero-based index split into 15-level worlds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Random = UnityEngine.Random;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class CGameManager : CSingleton<CGameManager>, IAnimationEvent
{
    /// <summary>
    /// Game phases. SetState has entry work for START, TUTORIAL, PLAYER_TURN, ENEMY_TURN,
    /// GAME_OVER, WIN and MENU. Update does work only in TUTORIAL, ENEMY_TURN and MENU. WAITING is
    /// the one state in which SetPause refuses to act.
    /// </summary>
    public enum State
    {
        WAITING,
        START,
        TUTORIAL,
        PLAYER_TURN,
        ADJUST_CAMERA,
        ENEMY_TURN,
        GAME_OVER_SEQUENCE,
        GAME_OVER,
        WIN,
        MENU
    }

    //public
    public bool _won = false;
    /// <summary>
    /// Set at the end of ResetToContinue; the knight's first move after it (which jumps the camera
    /// to the knight) and the start of EndGameRoutine clear it.
    /// </summary>
    public bool _continued = false;
    /// <summary>
    /// Set by ResetToContinue for the rest of the run, so a second death goes straight to the
    /// game-over panel.
    /// </summary>
    public bool _usedContinue = false;

    [Header("Debug Mode")]
    public bool _debugMode = true;
    //Levels Mode
    [Header("Levels Mode")]
    public bool _showPossibleTiles=false;

    /// <summary>
    /// When set in a level scene, Start enters TUTORIAL instead of START. The next mouse release in
    /// Update hides the tutorial through CGame.
    /// </summary>
    public bool _hasTutorial = false;
    /// <summary>
    /// Hidden by HideTutorial just before the scene switches to START.
    /// </summary>
    public GameObject _tutorialObjectsParent;

    //endless mode
    [Header("Endless Mode")]
    public bool _endless = true;
    public int _mapLength = 20;

    [Header("Menu")]
    public bool _isMenu = false;

    //touch controlls
    
    Vector3 _startTouchPosition;
    Vector3 _finalTouchPosition;
    /// <summary>
    /// Touch position at the previous hold callback. Each hold moves the camera by the distance
    /// from this point and then replaces it, so panning follows the motion between callbacks rather
    /// than the whole drag.
    /// </summary>
    Vector3 _framebeforeTouchPosition;

    /// <summary>
    /// Camera z added per unit of touch movement on each hold callback. _speedSwipe is applied once
    /// on release, and only after a long enough drag.
    /// </summary>
    public float _speedHold = 0.025f;
    public float _speedSwipe = 0.010f;

    //levels
    public int _currentLevel;
    /// <summary>
    /// Menu icons indexed by zero-based level index. SetState(MENU) places the player on one of
    /// them, and MoveToLevelIcon walks across them tile by tile.
    /// </summary>
    public List<CLevelIcon> _levelTiles;
    /// <summary>
    /// Menu icons for tiles that are not levels, indexed by CGame._specialLevel. Each carries flags
    /// that MoveToLevelIcon turns into the endless, store, options or leaderboard panels.
    /// </summary>
    public List<CLevelIcon> _specialLevleTiles;

    public bool _optionsShowing=false;
    public bool _popUpShowing = false;
    /// <summary>
    /// Set by OnHandleHold once a hold lasts over 0.25 s and travels over about 0.87 units (squared
    /// distance 0.75). OnHandleUp clears it. While it is set, Update ignores taps and closes any
    /// open popup.
    /// </summary>
    public bool _isDragging = false;
    public bool _isSwipping = false;
    public bool _isOverUi = false;
    public Vector3 _startingMousePosition;


    /// <summary>
    /// Seconds the current touch has been held. OnHandleDown and a completed swipe reset it to
    /// zero, and each hold callback adds the frame time.
    /// </summary>
    public float _dragginTime;

    /// <summary>
    /// True while MoveToLevelIcon runs, so Update ignores taps on other icons until the walk and
    /// its popup are done.
    /// </summary>
    public bool _movingToTile = false;

    public bool _overUiLastFrame = false;

    public bool _storePanelShowing = false;
    public bool _notificationPanelShowing = false;
    public bool _playingIntro=false;
    public bool _enteringLevel=false;

    public CCamera _camera;
    public CPlayer _player;
    [SerializeField] int _score;
    /// <summary>
    /// Banked horseshoe count. Pickups from the current level stay in _horseshoesGrabbedThisLevel
    /// until entering GAME_OVER or WIN adds them through SetHorseshoes.
    /// </summary>
    int _horseshoes;
    public int _horseshoesGrabbedThisLevel = 0;

    /// <summary>
    /// Per-level kill counters, raised only outside endless mode. SaveCollected adds them to the
    /// saved totals.
    /// </summary>
    public int _pawnsKilledThisLevel = 0;
    public int _bishopsKilledThisLevel = 0;
    public int _rooksKilledThisLevel = 0;
    public int _kingsKilledThisLevel = 0;
    public int _queensKilledThisLevel = 0;
    public int _cracksCrackedThisLevel = 0;
    /// <summary>
    /// Grants the third star in WinLevel when it is set at the time the level is won.
    /// </summary>
    public bool _chestCollected = false;

    public bool _pause;

    public GameObject _iceRingParticleBig;
    public GameObject _iceRingParticleMedium;
    public GameObject _iceRingParticleSmall;

    public GameObject _swordParticle;

    /// <summary>
    /// In fixed levels, Start activates the key and chest only once the level's first two stars are
    /// saved.
    /// </summary>
    public CKey _levelKey;
    public CChest _levelChest;

    public bool _hasKey = false;
    public Animator _doorAnim;

    /// <summary>
    /// Maps a slowdown fraction to how far Time.timeScale moves from 1 toward 0.25 in SlowDowntime.
    /// </summary>
    public AnimationCurve SlowTimeCurve;

    /// <summary>
    /// Seconds the left mouse button has been held since its last press. ClickedFast compares it
    /// against one second.
    /// </summary>
    private float _clickTimer;
    [Space(1)]
    [Header("Variables")]
    public int _map_lenght = 15;
    public int _map_width = 6;
    public int _map_start = 12;

    /// <summary>
    /// The only reader is GetEnemyMaxVerticalAwareness.
    /// </summary>
    private int _maxVerticalEnemyAwareness=7;

    public int _instantiateLimit = 28;

    //private variables
    public float _height = 0;
    [SerializeField]
    public State _state;
    /// <summary>
    /// Holds the state left by the last SetState call. The START entry code uses it to skip setup
    /// that TUTORIAL already did.
    /// </summary>
    private State _previousState;
    /// <summary>
    /// Seconds since the last SetState, counted only while unpaused. The MENU branch of Update acts
    /// during its first 0.05 s.
    /// </summary>
    private float _timeInState;

    /// <summary>
    /// Invoked on entering PLAYER_TURN, GAME_OVER and WIN. Start adds EndGame and WinGame; more
    /// game-over handlers can be added through AddOnGameOverCallback.
    /// </summary>
    private System.Action _onTurn;
    private System.Action _onGameOver;
    private System.Action _onWin;

    /// <summary>
    /// Runs base.Awake first. If no camera was assigned in the inspector, it falls back to the
    /// CCamera on the main camera, since most methods here use _camera without a null check.
    /// </summary>
    public void Awake()
    {
        base.Awake();

        if (_camera == null)
        {
            _camera = Camera.main.GetComponent<CCamera>();
        }

        _height = Screen.height;

    }
    void Start()
    {

        // Load, version check and save run before any other code here reads CSaveGameData, so
        // later reads see the checked data.
        CSaveGameData.Load();
        CSaveGameData.CheckVersion();
        
        
        CSaveGameData.Save();

        Debug.Log(_currentLevel + "_currentLevel ," + CSaveGameData.Inst._lastLevelUnlocked + "CSaveGameData.Inst._lastLevelUnlocked");
        Debug.Log("CSaveGameData.Inst.highscore " + CSaveGameData.Inst.highscore);
        Debug.Log(CSaveGameData.Inst._totalStars);

        _won = false;

        // When CGame records that the intro has already played, the intro camera jumps straight to
        // its end.
        if (CSingleton<CGame>.Inst._hasPlayedIntro)
        {
            CCameraIntroMenu _introMenu = _camera.GetComponent<CCameraIntroMenu>();

            if (_introMenu != null)
            {
                _introMenu.goToEnd();
            }
        }

        if (_isMenu)
        {
            CAudioManager.Inst.PlayMusic("amb", 1.0f, true, null,false, 2.0f);
             
            
            // Overwrites the previous state that SetState just recorded, so the first state reads
            // as its own previous state instead of the default WAITING.
            SetState(State.MENU);
            _previousState = State.MENU;
            CSingleton<CCanvasManager>.Inst.UpdateMenu(-1, -1, -1);
        }
        else
        {
            CAudioManager.Inst.PlayMusic("l", 0.125f, true, null, false, 2.0f);

            if (_hasTutorial)
            {
                SetState(State.TUTORIAL);
                _previousState = State.TUTORIAL;
            }
            else
            {
                SetState(State.START);
                _previousState = State.START;
            }
            
        }

        // Dimensions are set before Create or CreateMenu. Hazards are prepared and enemies ordered
        // only after the board exists.
        CSingleton<CBoard>.Inst.SetDimensions(_map_lenght, _map_width,_map_start);
        if (!_isMenu)
        {
            CSingleton<CBoard>.Inst.Create();
        }
        else
        {
            CSingleton<CBoard>.Inst.CreateMenu();
        }
        
        CSingleton<CHazardManager>.Inst.PrepareAll();
        
        // Subscribed once per scene load. Entering GAME_OVER or WIN invokes these through
        // _onGameOver and _onWin.
        _onGameOver += EndGame;

        _onWin += WinGame;

        CSingleton<CEnemyManager>.Inst.OrderEnemies();
        CSingleton<CEnemyManager>.Inst.EvaluateEnemyPositions();
        SetScore(0);

        // Reloaded before copying the saved horseshoe count into the banked value shown in the
        // HUD.
        CSaveGameData.Load();
        _horseshoes = CSaveGameData.Inst.horseshoes;
        UpdateHorseshoe();

        // Cooldowns start at zero, so both power-ups can be used on the first turn. Update counts
        // them down from there.
        CSingleton<CGame>.Inst._swordCooldown = 0;
        CSingleton<CGame>.Inst._freezeCooldown = 0;
        Debug.Log(CSingleton<CGame>.Inst._currentWorld+ " current world");

        if (!_endless)
        {
            CSingleton<CGame>.Inst._currentWorld = CSingleton<CGame>.Inst._currentLevel /
                CSingleton<CGame>.Inst._numberOfLevels + 1;
            // Turns the zero-based level index into a one-based world and a one-based level within
            // it, 15 per world. For _currentLevel 16, _world is (16+15)/15 = 2 and _level is
            // 16+1-15 = 2.
            int _world = ((CSingleton<CGame>.Inst._currentLevel + 15) / 15);
            int _level = CSingleton<CGame>.Inst._currentLevel + 1 - (_world - 1) * 15;
            Debug.Log(_world + " l " + _level);

            if (CSaveGameData.Inst._worlds[_world - 1]._levels[_level - 1]._stars[0] == 1 &&
                CSaveGameData.Inst._worlds[_world - 1]._levels[_level - 1]._stars[1] == 1)
            {
                _levelKey.SetActive(true);
                _levelChest.SetActive(true);
            }
            else
            {
                _levelKey.SetActive(false);
                _levelChest.SetActive(false);
            }
           
        }
          
    }

    public State GetState()
    {
        return _state;
    }


    void Update()
    {

        // While paused, this whole block stops, including the cooldowns and _timeInState. The
        // mouse-press timing at the end still runs.
        if (!_pause)
        {
            _timeInState += Time.deltaTime;

            // The cooldowns keep falling below zero. The power-ups treat any value at or below
            // zero as ready.
            CSingleton<CGame>.Inst._freezeCooldown -= Time.deltaTime;
            CSingleton<CGame>.Inst._swordCooldown -= Time.deltaTime;

            if (_state == State.START)
            {
                return;
            }

            else if (_state == State.TUTORIAL)
            {
                // Any mouse release during the tutorial ends it and moves the game to START.
                if (Input.GetMouseButtonUp(0))
                {
                    CSingleton<CGame>.Inst.HideTutorial();
                    return;
                }
            }

            else if (_state == State.PLAYER_TURN)
            {

            }

            else if ((_state == State.ADJUST_CAMERA))
            {

            }

            else if (_state == State.ENEMY_TURN)
            {

                // The enemy turn lasts until the player is idle and every enemy has finished
                // moving. The player then gets the next turn.
                if (_player.GetState() == CPiece.State.IDLE &&
                    CSingleton<CEnemyManager>.Inst.FinishedMoving())
                {
                    SetState(State.PLAYER_TURN);
                    return;
                }
            }

            else if (_state == State.GAME_OVER_SEQUENCE)
            {

            }

            else if (_state == State.MENU)
            {
                if(_timeInState<0.05f)
                {
                    CheckFpsForBendingEnableing();
                }
                

                if (_playingIntro)
                {
                    return;
                }

                // Starting a drag while a popup is open closes every level, endless and
                // locked-level popup.
                if (_isDragging && _popUpShowing)
                {

                    CSingleton<CGame>.Inst.CancelPlayLevel();
                    CSingleton<CGame>.Inst.CancelPlayEndlessMode();
                    CSingleton<CGame>.Inst.CancelLockedLevel();
                    CSingleton<CGame>.Inst.CancelLockedLevelStars();
                    return;
                }

                if (!_storePanelShowing && !_popUpShowing && !_notificationPanelShowing)
                {
                    // A squared distance over 120 means the camera is more than about 10.95 units
                    // from the player, which brings up the button that pans back.
                    float dist = (_player.transform.position - _camera.transform.position).sqrMagnitude ;
                    if (dist > 120)
                    {
                        CSingleton<CCanvasManager>.Inst.ShowGoToPlayerButton();
                    }
                    else
                    {
                        CSingleton<CCanvasManager>.Inst.HideGoToPlayerButton();
                    }
                }


                // A tap counts only when it is released without dragging, swiping (over 50 pixels
                // from the press), walking to a tile or an open panel or level entry. A tap while
                // a popup is open closes it instead.
                if (Input.GetMouseButtonUp(0) && !_enteringLevel && !_isOverUi && !_isDragging && !_movingToTile && !Swipping() && 
                    !_storePanelShowing && !_notificationPanelShowing)
                {

                    if (_popUpShowing)
                    {
                        CSingleton<CGame>.Inst.CancelPlayLevel();
                        CSingleton<CGame>.Inst.CancelPlayEndlessMode();
                        CSingleton<CGame>.Inst.CancelLockedLevel();
                        CSingleton<CGame>.Inst.CancelLockedLevelStars();
                        return;
                    }

                    if (_optionsShowing)
                    {
                        return;
                    }

                    if (CSingleton<CGame>.Inst.CheckIfOverUi())
                    {
                        return;
                    }

                    if (_overUiLastFrame)
                    {
                        return;
                    }
    
                    
                    
                    // RaycastAll does not sort its hits, so the first entry whose object has a
                    // CLevelIcon in its parents wins, which is not necessarily the nearest.
                    RaycastHit[] hits = Physics.RaycastAll(Camera.main.ScreenPointToRay(Input.mousePosition), 100.0f);
                        for(int i=0;i<hits.Length;i++)
                    {
                        if (hits[i].collider != null)
                        {
                            CLevelIcon _levelTileClicked = hits[i].collider.gameObject.GetComponentInParent<CLevelIcon>();
                            if (_levelTileClicked != null)
                            {
                                // Icon indexes start at 1, so one is subtracted to get the
                                // zero-based level index. The tile coordinates are truncated to
                                // ints.
                                StartCoroutine(MoveToLevelIcon(_levelTileClicked._levelIndex - 1, (int)_levelTileClicked._currentTileX,
                                    (int)_levelTileClicked._currentTileY,_levelTileClicked._isSpecialLevel));
                                break;
                            }

                        }
                    }

                }

            }

            
           
            
        }

        if (_state == State.GAME_OVER)
        {
            
        }

        // Resets the hold timer and the press position on each press. ClickedFast and Swipping
        // measure from here.
        if (Input.GetMouseButtonDown(0))
        {
            _clickTimer = 0;
            _startingMousePosition = Input.mousePosition;
        }

        if (Input.GetMouseButton(0))
        {
            _clickTimer += Time.deltaTime;
        }

    }

    /// <summary>
    /// Ignored in the menu and once GAME_OVER has been entered, so repeated death triggers run the
    /// sequence only once. A camera already zooming in is left alone; otherwise it goes idle.
    /// Entering GAME_OVER then banks pickups and starts EndGameRoutine through _onGameOver.
    /// </summary>
    public void GameOver()
    {
        if(_state==State.MENU)
        {
            return;
        }

        if (_state == State.GAME_OVER)
        {
            return;
        }

        _player.SetState(CPiece.State.DYING);

        Debug.Log("Game over");

        if (_camera.GetState() != CCamera.State.ZOOM_IN)
        {
            _camera.SetState(CCamera.State.IDLE);
        }
        

        SetState(State.GAME_OVER);
    }

    /// <summary>
    /// Awards up to three stars: the first on the first win, the second when the level's mission is
    /// complete (checked only while that star is unearned), and the third when the chest was
    /// collected. Each new star raises _totalStars and sets the matching CCanvasManager flag for
    /// the win screen; a star already held clears its flag. Entering WIN then runs WinGame.
    /// </summary>
    public void WinLevel()
    {
        Debug.Log("Win level "+CSaveGameData.Inst._totalStars);
        CAudioManager.Inst.PlayMusic("341578__sfxartist__success", 0.15f, false, null, true, 0.6f);

        _player.SetState(CPiece.State.WIN);
        Debug.Log("Win");

        _camera.SetState(CCamera.State.WIN);


        // Same split as in Start. _currentLevel 29 gives _world (29+15)/15 = 2 and _level 29+1-15
        // = 15, the last level of world 2.
        int _world = ((CSingleton<CGame>.Inst._currentLevel + 15) / 15);
        int _level = CSingleton<CGame>.Inst._currentLevel + 1 - (_world  - 1)*15;

        if (CSaveGameData.Inst._worlds[_world-1]._levels[_level-1]._stars[0] == 0)
        {
            CSaveGameData.Inst._worlds[_world - 1]._levels[_level - 1]._stars[0] = 1;
            CSingleton<CCanvasManager>.Inst._showFirstStar = true;
           
            CSaveGameData.Inst._totalStars += 1;
            CSaveGameData.Save();
        }
        else
        {
            CSingleton<CCanvasManager>.Inst._showFirstStar = false;
        }


        if (!_endless)
        {
            if(CSaveGameData.Inst._worlds[CSingleton<CGame>.Inst._currentWorld - 1]._levels[_level - 1]._highscore<_score)
            {
                CSaveGameData.Inst._worlds[CSingleton<CGame>.Inst._currentWorld - 1]._levels[_level - 1]._highscore = _score;
            }

            if (CSaveGameData.Inst._worlds[CSingleton<CGame>.Inst._currentWorld - 1]._levels[_level - 1]._stars[1] == 0)
            {
                bool missionCompleted = CSingleton<CGame>.Inst._levelMissions[CSingleton<CGame>.Inst._currentLevel].CheckCompleted();
                // Saves the mission result as the second star and keeps a local copy to choose the
                // flag and the star total.
                int secondStar = CSaveGameData.Inst._worlds[CSingleton<CGame>.Inst._currentWorld - 1]._levels[_level - 1]._stars[1] = (missionCompleted) ? 1 : 0;

                if (secondStar == 1)
                {
                    CSingleton<CCanvasManager>.Inst._showSecondStar = true;

                    CSaveGameData.Inst._totalStars += 1;
                }
                else
                {
                    CSingleton<CCanvasManager>.Inst._showSecondStar = false;
                }
            }
            else
            {
                CSingleton<CCanvasManager>.Inst._showSecondStar = false;
            }

            if(_chestCollected)
            {
                if (CSaveGameData.Inst._worlds[_world - 1]._levels[_level - 1]._stars[2] == 0)
                {
                    CSaveGameData.Inst._worlds[_world - 1]._levels[_level - 1]._stars[2] = 1;
                    CSingleton<CCanvasManager>.Inst._showThirdStar = true;
                    CSaveGameData.Inst._totalStars += 1;
                }
                else
                {
                    CSingleton<CCanvasManager>.Inst._showThirdStar = false;
                }
            }
            else
            {
                CSingleton<CCanvasManager>.Inst._showThirdStar = false;
            }
           

            // A single save records the stars, the highscore and _totalStars together.
            CSaveGameData.Save();
        }


        SetState(State.WIN);
    }

    /// <summary>
    /// Shows the continue offer when no continue was used yet and a rewarded video is ready,
    /// otherwise game over. It then zooms in and stores the highscore: per level, or the global
    /// one in endless.
    /// </summary>
    public IEnumerator EndGameRoutine()
    {
        _continued = false;
        CSingleton<CCanvasManager>.Inst._gameplayPanel.SetActive(false);
        if (!_usedContinue)
        {
            if (CSingleton<AddManager>.Inst.IsRewardedVideoAvailable())
            {
                CSingleton<CCanvasManager>.Inst.ShowContinue();

            }
            else
            {
                CSingleton<CCanvasManager>.Inst.ShowGameOver();
            }
        }
        else
        {
            CSingleton<CCanvasManager>.Inst.ShowGameOver();
        }

        // Zooms in and waits for the zoom to finish only if the camera is not already in ZOOM_IN.
        if (_camera.GetState() != CCamera.State.ZOOM_IN)
        {

            Debug.Log("Enters the end game routine and the camera zoom in");
            CSingleton<CGameManager>.Inst._camera.SetState(CCamera.State.ZOOM_IN);
            yield return StartCoroutine(CSingleton<CGameManager>.Inst._camera.ZoomInRoutine());
        }

        int _world = ((CSingleton<CGame>.Inst._currentLevel + 15) / 15);
        int _level = CSingleton<CGame>.Inst._currentLevel + 1 - (_world - 1) * 15;

        if (!_endless)
        {
            if (CSaveGameData.Inst._worlds[CSingleton<CGame>.Inst._currentWorld - 1]._levels[_level - 1]._highscore < _score)
            {
                CSaveGameData.Inst._worlds[CSingleton<CGame>.Inst._currentWorld - 1]._levels[_level - 1]._highscore = _score;
            }

            CSaveGameData.Save();
        }
        else
        {
            Debug.Log("entro al save highscore");
            Debug.Log("highscore " + CSaveGameData.Inst.highscore + " score " + _score);
            if (CSaveGameData.Inst.highscore < _score)
            {
                Debug.Log("saves highscore");
                CSaveGameData.Inst.highscore = _score;
                CSaveGameData.Save();
                CSingleton<CGame>.Inst.ReportProgress();
            }
            else
            {
                Debug.Log("no new highscore");
            }
        }



        // A scaled wait, so it lasts longer in real time while Time.timeScale is below 1.
        yield return new WaitForSeconds(.45f);



        Debug.Log("reloading scene");

        // After a used continue the panel came up before the highscore was stored; it is shown
        // again with it.
        if (_usedContinue)
        {
            CSingleton<CCanvasManager>.Inst.ShowGameOver();
        }



        yield return null;
    }

    /// <summary>
    /// Subscribed to _onGameOver in Start, so it runs each time GAME_OVER is entered.
    /// </summary>
    public void EndGame()
    {
        StartCoroutine(EndGameRoutine());
    }

    public IEnumerator WinGameRoutine()
    {
        // Once _won is set, entering PLAYER_TURN no longer sets the player to READY.
        _won = true;

        CSingleton<CCanvasManager>.Inst._gameplayPanel.SetActive(false);

        yield return _player.StartCoroutine(_player.WinRoutine());
        yield return null;
    }



    /// <summary>
    /// Runs on entering WIN. It adds one life capped at the maximum, reports the win to analytics,
    /// may unlock the next level, saves, and then plays the player's win routine.
    /// </summary>
    public void WinGame()
    {

        CSaveGameData.Inst._lifes += 1;
        if (CSaveGameData.Inst._lifes > CSaveGameData.Inst._maxNumberOflifes)
        {
            CSaveGameData.Inst._lifes = CSaveGameData.Inst._maxNumberOflifes;
        }

        CSaveGameData.Save();


         CSingleton<CAnalytics>.Inst.WinLevel(CSingleton<CGame>.Inst._currentLevel+1);

         Debug.Log(_currentLevel + "_currentLevel ," + CSaveGameData.Inst._lastLevelUnlocked + "CSaveGameData.Inst._lastLevelUnlocked");

        // Winning the newest unlocked level unlocks the next one if the star total meets its
        // requirement. With _lastLevelUnlocked 3 and _currentLevel 2, level 4 unlocks when
        // _totalStars is at least _levelStarRequirement[3].
        if (_currentLevel + 1 == CSaveGameData.Inst._lastLevelUnlocked)
        {
            if (CSaveGameData.Inst._totalStars >= CSingleton<CGame>.Inst._levelStarRequirement[CSaveGameData.Inst._lastLevelUnlocked])
            {
                CSaveGameData.Inst.UnlockLevel(CSaveGameData.Inst._lastLevelUnlocked + 1);

            }
        
        }
        else
        {
           
            // Replaying an older level can still unlock the next one. This happens when the newest
            // unlocked level already has its first star and the star total has since reached the
            // requirement. For _lastLevelUnlocked 3, the index is 2, which gives world 1, level 3.
            int lastUnlockedIndex = CSaveGameData.Inst._lastLevelUnlocked -1;

            int _world = ((lastUnlockedIndex + 15) / 15);
            int _level = lastUnlockedIndex + 1 - (_world - 1) * 15;
            Debug.Log("check if won level : world " + _world + " level " + _level);

            if (CSaveGameData.Inst._worlds[_world - 1]._levels[_level - 1]._stars[0] == 1 &&
                CSaveGameData.Inst._totalStars >= CSingleton<CGame>.Inst._levelStarRequirement[CSaveGameData.Inst._lastLevelUnlocked])
            {
                CSaveGameData.Inst.UnlockLevel(CSaveGameData.Inst._lastLevelUnlocked + 1);

            }

        }

        CSaveGameData.Save();
        StartCoroutine(WinGameRoutine());
        
    }

    public void ContinueGame()
    {
        StartCoroutine(ContinueRoutine());
    }

    /// <summary>
    /// Plays a rewarded video and waits frame by frame while CGame reports it as showing, leaving
    /// early once AddManager marks it completed. With no video available, it goes straight to the
    /// game-over panel.
    /// </summary>
    public IEnumerator ContinueRoutine()
    {

        if (CSingleton<AddManager>.Inst.IsRewardedVideoAvailable())
        {
            CSingleton<CGame>.Inst.ShowContinueAdd();

            while (CSingleton<CGame>.Inst._showingAdd)
            {
                if (CSingleton<AddManager>.Inst._completedContinueAdd)
                {
                    break;
                }
                else
                {
                    yield return new WaitForEndOfFrame();
                }
                   
            }

        }
        else
        {
            CSingleton<CCanvasManager>.Inst.ShowGameOver();
            yield return null;
            yield break;
        }


        // If the ad closed without completing, the run ends on the game-over panel. A completed ad
        // leads to the board reset.
        if (!CSingleton<CGame>.Inst._showingAdd && !CSingleton<AddManager>.Inst._completedContinueAdd)
        {
            CSingleton<CCanvasManager>.Inst.ShowGameOver();
            yield return null;
            yield break;
        }



        CSingleton<CCanvasManager>.Inst.HideGameOver();

        yield return ResetToContinue();



        yield return null;

    }

    public IEnumerator ResetToContinue()
    {

        _camera.SetState(CCamera.State.ZOOM_OUT);
        yield return StartCoroutine(_camera.ZoomOutRoutine());

        // The camera's target z is held at no more than 12. At or below 12, the board checks tiles
        // at the player's z plus 4 and the camera goes to the player; above 12, only the camera's
        // z is clamped.
        if (_player.transform.position.z <= 12.0f)
        {
            CSingleton<CBoard>.Inst.CheckForTiles(_player.transform.position.z + 4.0f);

            _camera.GoToPosition(_player.transform.position);
        }
        else
        {
            Vector3 _position = _player.transform.position;
            _position.z = 12.0f;
            _camera.GoToPosition(_position);
        }

        // Clears enemies and hazards within radius 2 of the player, so the revived player is not
        // killed again at once.
        CSingleton<CEnemyManager>.Inst.DestroyEnemiesArroundPlayer(2);
        CSingleton<CHazardManager>.Inst.DestroyHazardsArroundPlayer(2);

        _player.SetState(CPiece.State.CONTINUE);

        yield return new WaitForSeconds(0.8f);

        _camera.SetState(CCamera.State.IDLE);

        Debug.Log("Continue");

        // _continued lets the first move re-centre the camera. _usedContinue makes the next death
        // skip the continue offer.
        _continued = true;
        _usedContinue = true;

        SetState(State.PLAYER_TURN);



        yield return null;
    }

    public void ReloadScene()
    {
        CSingleton<CSceneLoader>.Inst.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    /// <summary>
    /// Records the old state, resets _timeInState and calls ExitState with the old state, then runs
    /// the entry work for the new one. There is no equality check, so setting the current state
    /// again reruns its entry code.
    /// </summary>
    public virtual void SetState(State aState)
    {
        _previousState = _state;
        _state = aState;
        _timeInState = 0;
        Debug.Log("GameManager enters state " + aState.ToString());

        ExitState(_previousState);

        if (_state == State.START)
        {
            CheckFpsForBendingEnableing();

            // Coming from TUTORIAL skips the display switch and the start position, because
            // entering TUTORIAL already did both.
            if (_previousState != State.TUTORIAL)
            {
                CSingleton<CCanvasManager>.Inst.InverGameplaydisplay();

            }

            // Analytics receive the one-based level number.
            CSingleton<CAnalytics>.Inst.PlayLevel(CSingleton<CGame>.Inst._currentLevel+1);

            if (_previousState != State.TUTORIAL)
            {
                _player.SetStartPosition();
            }
            

            _camera.SetState(CCamera.State.START);

            _player.StartCoroutine(_player.StartGameRoutine());

            if (!_endless)
            {
                CSingleton<CCanvasManager>.Inst.ShowLevelTiltle();
            }

            
            // Endless mode seeds enemies and collectibles here. Fixed levels show their mission
            // panel instead.
            if (_endless)
            {
                CSingleton<CEnemyManager>.Inst.InitialEndlessSetUp();
                CSingleton<CCollectibleManager>.Inst.InitialEndlessSetUp();
            }
            else
            {
                int _world = ((CSingleton<CGame>.Inst._currentLevel + 15) / 15);
                int _level = CSingleton<CGame>.Inst._currentLevel + 1 - (_world - 1) * 15;

                if (CSaveGameData.Inst._worlds[CSingleton<CGame>.Inst._currentWorld - 1]._levels[_level-1]._stars[1] == 0)
                {
                   
                        CSingleton<CCanvasManager>.Inst.ShowMissionPanel();
                        CSingleton<CCanvasManager>.Inst.CreateMissions();
                }
                else
                {
                    CSingleton<CCanvasManager>.Inst.ShowMissionPanel();
                    CSingleton<CCanvasManager>.Inst.CreateMissions();
                }

            }


            // Refreshes the HUD counts of sword and ice power-ups from the save.
            CSingleton<CCanvasManager>.Inst.UpdateGameplaySwords(CSaveGameData.Inst._numberOfPowerUp0);
            CSingleton<CCanvasManager>.Inst.UpdateGameplayIce(CSaveGameData.Inst._numberOfPowerUp1);

        }
        else if (_state == State.TUTORIAL)
        {
            CheckFpsForBendingEnableing();
            CSingleton<CCanvasManager>.Inst.ShowTutorialPanel();

            CSingleton<CCanvasManager>.Inst.InverGameplaydisplay();
            _player.SetStartPosition();

            // The tutorial camera sits 2 units above and 5 units forward of its starting position
            // and is tilted 7 degrees less. Both values are also stored as the camera's unaltered
            // pose.
            _camera.transform.position = new Vector3(_camera.transform.localPosition.x, _camera._startingPosition.y + 2, _camera._startingPosition.z + 5);
            _camera._unalteredePosition = _camera.transform.position;
            _camera.transform.localEulerAngles = new Vector3(_camera._startingRotation.x - 7, _camera._startingRotation.y, _camera.transform.localEulerAngles.z);
            _camera._unalteredRotation = _camera.transform.localEulerAngles;
        }
        else if (_state == State.PLAYER_TURN)
        {
            // After a win, the player keeps its WIN state instead of being readied.
            if (_won == false)
            {
                _player.SetState(CPiece.State.READY);
            }
            
            if (_onTurn != null)
            {
                _onTurn();
            }
        }
        else if (_state == State.ADJUST_CAMERA)
        {
        }

        else if (_state == State.ENEMY_TURN)
        {
            // The board row moves first. If a hazard or an enemy kills the player, the entry work
            // stops there, so hazards, enemies, collectibles and power-ups do not move that turn.
            CSingleton<CBoard>.Inst.moveRow();

            if (CSingleton<CHazardManager>.Inst.TryToKill())
            {
                return;
            }

            if (CSingleton<CEnemyManager>.Inst.TryToKill())
            {
                return;
            }

            CSingleton<CHazardManager>.Inst.UpdateHazards();
            CSingleton<CEnemyManager>.Inst.MoveEnemies();

            CSingleton<CCollectibleManager>.Inst.UpdateCollectibles();

            CSingleton<CPowerUpManager>.Inst.UpdatePowerUps();


            if (_endless)
            {
            
                //endless mode
                if (_player.transform.position.z < -20)
                {
                    CSingleton<CHazardManager>.Inst.SetMax(4);
                   

                }

                if (_player.transform.position.z < -39)
                {
                  
                    CSingleton<CEnemyManager>.Inst.SetMax(6);

                }

                if (_player.transform.position.z < -57)
                {
                    CSingleton<CEnemyManager>.Inst.SetMax(7);

                }

                if (_player.transform.position.z < -77)
                {
                    CSingleton<CEnemyManager>.Inst.SetMax(8);

                }

                if (_player.transform.position.z < -107)
                {
                   
                    CSingleton<CEnemyManager>.Inst.SetMax(9);
                    CSingleton<CHazardManager>.Inst.SetMax(5);

                }

                if (_player.transform.position.z < -137)
                {
                   
                    CSingleton<CHazardManager>.Inst.SetMax(6);
                }

                if (_player.transform.position.z < -167)
                {
                    CSingleton<CEnemyManager>.Inst.SetMax(10);
               
                }

                if (_player.transform.position.z < -197)
                {
                   
                    CSingleton<CEnemyManager>.Inst.SetMax(11);
                }

                if (_player.transform.position.z < -227)
                {
                   
                    CSingleton<CHazardManager>.Inst.SetMax(7);

                }

                if (_player.transform.position.z < -245)
                {
                 
                    CSingleton<CEnemyManager>.Inst.SetMax(12);
                    CSingleton<CHazardManager>.Inst.SetMax(8);

                }

                if (_player.transform.position.z < -280)
                {
               
                    CSingleton<CEnemyManager>.Inst.SetMax(13);
                    CSingleton<CHazardManager>.Inst.SetMax(10);

                }


                if (_player.transform.position.z < -300)
                {
               
                    CSingleton<CEnemyManager>.Inst.SetMax(15);
                    CSingleton<CHazardManager>.Inst.SetMax(15);

                }
                
            }

        }

        else if (_state == State.GAME_OVER_SEQUENCE)
        {

        }

        else if (_state == State.GAME_OVER)
        {
            // Adds this level's horseshoes to the banked count and the kill counts to the saved
            // totals before the game-over handlers run.
            SetHorseshoes(_horseshoes + _horseshoesGrabbedThisLevel);

            SaveCollected();

            if (_onGameOver != null)
            {
                _onGameOver();
            }
        }
        else if (_state == State.WIN)
        {
            // Banks pickups and kills before WinGame runs.
            SetHorseshoes(_horseshoes + _horseshoesGrabbedThisLevel);

            SaveCollected();

            if (_onWin != null)
            {
                _onWin();
            }
        }
        else if (_state == State.MENU)
        {
            CheckFpsForBendingEnableing();
            CSingleton<CGame>.Inst.UpdateLockOnLevels();

            if (!CSingleton<CGame>.Inst._isOnSpecialLevel)
            {
                // Places the player on the icon of the current level, keeping its height, and
                // copies x and z into its tile coordinates.
                _currentLevel = CSingleton<CGame>.Inst._currentLevel;
                _player.transform.position = new Vector3(_levelTiles[CSingleton<CGame>.Inst._currentLevel]._currentTileX, _player.transform.position.y,
                   _levelTiles[CSingleton<CGame>.Inst._currentLevel]._currentTileY);
                _player._currentTileX = _player.transform.position.x;
                _player._currentTileY = _player.transform.position.z;
            }
            else
            {
                // On a special tile, _currentLevel becomes 0 and the player stands on the icon at
                // CGame._specialLevel.
                _currentLevel = 0;
                _player.transform.position = new Vector3(_specialLevleTiles[CSingleton<CGame>.Inst._specialLevel]._currentTileX, _player.transform.position.y,
                  _specialLevleTiles[CSingleton<CGame>.Inst._specialLevel]._currentTileY);
                _player._currentTileX = _player.transform.position.x;
                _player._currentTileY = _player.transform.position.z;
            }
            
            if (_playingIntro)
            {
                _camera.SetState(CCamera.State.INTRO);
            }
            else
            {
                _camera.SetState(CCamera.State.MENU);
            }
            
            
           
           


            // Touch handlers are hooked up only on entering MENU. Each one also checks for MENU
            // itself.
            CTouchManager.Inst.SubscribeOnHandleDown(OnHandleDown);
            CTouchManager.Inst.SubscribeOnHandleUp(OnHandleUp);
            CTouchManager.Inst.SubscribeOnHandleHold(OnHandleHold);

            CSingleton<BendControllerRadial>.Inst.SetActive(false);
            CSingleton<BendControllerRadial>.Inst.SetActive(true);

            _player.SetState(CPiece.State.MENU);
            UpdateLevels();

            CSingleton<CCanvasManager>.Inst.UpdateMenu(CSaveGameData.Inst.horseshoes,CSaveGameData.Inst._lifes,
                CSaveGameData.Inst._gems);
        }


    }

    protected virtual void ExitState(State aExitState)
    {
        if (_previousState == State.WAITING)
        {
        }
        else if (_state == State.START)
        {
        }
        else if (_state == State.PLAYER_TURN)
        {
        }
        else if (_state == State.ADJUST_CAMERA)
        {
        }
        else if (_state == State.ENEMY_TURN)
        {
        }
        else if (_state == State.GAME_OVER_SEQUENCE)
        {
        }
        else if (_state == State.GAME_OVER)
        {
        }
    }

    /// <summary>
    /// Removing first means adding the same handler twice still leaves a single subscription.
    /// </summary>
    public void AddOnGameOverCallback(System.Action aCallback)
    {
        RemoveOnGameOverCallback(aCallback);
        _onGameOver += aCallback;
    }

    public void RemoveOnGameOverCallback(System.Action aCallback)
    {
        _onGameOver -= aCallback;
    }

    public void TogglePause()
    {
        SetPause(!_pause);
    }

    /// <summary>
    /// Outside WAITING, it either pauses the camera and shows the pause UI, or restores the
    /// camera's previous state and hides that UI, and returns true. In WAITING nothing changes and
    /// it returns false.
    /// </summary>
    public bool SetPause(bool aPause)
    {
        if (_state != State.WAITING)
        {
            if (aPause == true)
            {
                _camera.SetState(CCamera.State.PAUSED);
                CSingleton<CCanvasManager>.Inst.ActivatePause();
            }
            else
            {
                _camera.SetState(_camera.GetPreviousState());
                CSingleton<CCanvasManager>.Inst.DeactivatePause();
            }
            return true;
        }
        return false;
    }

    public bool IsPaused()
    {
        return _pause;
    }

    public void GoToMenu()
    {
        CSingleton<CSceneLoader>.Inst.LoadScene(0);
    }

    public void GoToLevels()
    {
        CSingleton<CSceneLoader>.Inst.LoadScene(0);
        CSingleton<CGame>.Inst.GoToLevels();
    }

    public void NextLevel()
    {
        Debug.Log("Go to next level");
        CSingleton<CGame>.Inst.LoadNextLevel();
    }

    /// <summary>
    /// Every score change goes through here, so the HUD text always matches _score.
    /// </summary>
    public void SetScore(int aScoreValue)
    {
        _score = aScoreValue;
        CSingleton<CCanvasManager>.Inst.SetScoreText(_score);
    }

    public int GetScore()
    {
        return _score;
    }

    public void AddScore(int aValue)
    {
        SetScore( _score + aValue);
    }

   /// <summary>
   /// The saved count only rises through this method. With 50 saved, banking 40 leaves 50, while
   /// banking 60 writes and saves 60.
   /// </summary>
   public void SetHorseshoes(int aScoreValue)
    {
         _horseshoes = aScoreValue;
        if(CSaveGameData.Inst.horseshoes < _horseshoes)
        {
            CSaveGameData.Inst.horseshoes = _horseshoes;
            CSaveGameData.Save();
        }
    }

    public int GetHorseshoes()
    {
        return _horseshoes;
    }

    public void AddHorseshoe(int aValue)
    {
        // Shows the banked count, which excludes this level's pickups until they are banked.
        CSingleton<CCanvasManager>.Inst.SetHorseshoeText(_horseshoes);
        _horseshoesGrabbedThisLevel += aValue;
    }

    public void AddPawnCollected(int aValue)
    {
        // Only fixed levels count kills, so endless runs add nothing to the saved totals.
        if (!_endless)
        {
            _pawnsKilledThisLevel += aValue;
        }

        if(_pawnsKilledThisLevel + CSaveGameData.Inst._totalPawnsCaptured>=5)
        {           
        }
    }

    public void AddBishopCollected(int aValue)
    {
        if (!_endless)
        {
            _bishopsKilledThisLevel += aValue; 
        }
    }
    public void AddRookCollected(int aValue)
    {
        if (!_endless)
        {
            _rooksKilledThisLevel += aValue;
        }
        
    }

    public void AddKingCollected(int aValue)
    {
        if (!_endless)
        {
            _kingsKilledThisLevel += aValue;
        }
        
    }

    public void AddQueenCollected(int aValue)
    {
        if (!_endless)
        {
            _queensKilledThisLevel += aValue;
        }
        
    }

    public void AddCrackCracked(int aValue)
    {
        if (!_endless)
        {
            _cracksCrackedThisLevel += aValue;
        }

    }

    /// <summary>
    /// Runs on entering GAME_OVER and WIN. It adds the per-level counters to the saved lifetime
    /// totals and saves once.
    /// </summary>
    public void SaveCollected()
    {
        CSaveGameData.Inst._totalPawnsCaptured += _pawnsKilledThisLevel;
        CSaveGameData.Inst._totalBishopsCaptured += _bishopsKilledThisLevel;
        CSaveGameData.Inst._totalRooksCaptured += _rooksKilledThisLevel;
        CSaveGameData.Inst._totalKingsCaptured += _kingsKilledThisLevel;
        CSaveGameData.Inst._totalQueensCaptured += _queensKilledThisLevel;
        CSaveGameData.Inst._totalCracksCracked += _cracksCrackedThisLevel;

        CSaveGameData.Save();
    }

    /// <summary>
    /// Type 0 is swords and type 1 is ice. Each is capped by its saved maximum, and an amount that
    /// would pass the cap is refused in full. With 2 of 3 held, amount 2 fails, while amount 1
    /// succeeds. Any other type returns false.
    /// </summary>
    public bool AddPowerUp(int type, int amount = 1)
    {
        Debug.Log("AddPowerUp");
        bool _added = false;
        if (type == 0)
        {
            if (CSaveGameData.Inst._numberOfPowerUp0 + amount <= CSaveGameData.Inst._maxNumberOfPowerUp0)
            {
                CSaveGameData.Inst._numberOfPowerUp0 += amount;

                CSingleton<CCanvasManager>.Inst.UpdateGameplaySwords(CSaveGameData.Inst._numberOfPowerUp0);
                _added = true;
            }
                
        }
        if (type == 1)
        {
            if (CSaveGameData.Inst._numberOfPowerUp1 + amount <= CSaveGameData.Inst._maxNumberOfPowerUp1)
            {
                CSaveGameData.Inst._numberOfPowerUp1 += amount;

                CSingleton<CCanvasManager>.Inst.UpdateGameplayIce(CSaveGameData.Inst._numberOfPowerUp1);
                _added = true;
            }
                
        }

        if (_added)
        {
            return true;
        }
        return false;
    }

    public void UpdateScore()
    {
        CSingleton<CCanvasManager>.Inst.SetScoreText(_score);
    }

    public void UpdateHorseshoe()
    {
        CSingleton<CCanvasManager>.Inst.SetHorseshoeText(_horseshoes);
    }

    public void UseFreezePowerUp(bool removePowerUp=true)
    {
        // Power-ups work only during the player's turn, and only before the player has moved.
        if (_state != State.PLAYER_TURN || _player.HasMoved())
        {
            return;
        }

        {
            if(CSingleton<CGame>.Inst._freezeCooldown <= 0 && CSaveGameData.Inst._numberOfPowerUp1 > 0)
            {
                Debug.Log("use freeze power up "+ CSaveGameData.Inst._powerUp1Level);

                // The radius grows with the upgrade level, capped at 3. For example, base 2, 1 per
                // level and level 5 give 2 + 1·3 = 5.
                int _range = CSingleton<CGame>.Inst._freezeBaseRadius + 
                    CSingleton<CGame>.Inst._freezeRadiusPerLevel * Mathf.Clamp(CSaveGameData.Inst._powerUp1Level, 0, 3);

                Debug.Log(_range + " range is " +CSaveGameData.Inst._powerUp1Level + " level "+ 
                    CSingleton<CGame>.Inst._freezeBaseRadius+" base");

                CSingleton<CEnemyManager>.Inst.FreezeAllEnemiesInArea(_range);

                // Particle size follows the clamped level: 0.4 at level 0, rising by 0.15 to 0.85
                // at level 3.
                int _particleScale = Mathf.Clamp(CSaveGameData.Inst._powerUp1Level, 0, 3);



                CAudioManager.Inst.PlaySFX("SFX_Dead_02", false, false, 0, null, 0.1f);

                GameObject _particles = Instantiate(_iceRingParticleBig,
                    _player.transform.position + new Vector3(0.5f, 0.2f, 0.5f), Quaternion.identity);

                _particles.transform.localRotation = Quaternion.Euler(new Vector3(-90, 0, 0)); 

                if(_particleScale == 0)
                {
                    _particles.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
                }
                else if(_particleScale == 1)
                {
                    _particles.transform.localScale = new Vector3(0.55f, 0.55f, 0.55f);
                }
                else if (_particleScale == 2)
                {
                    _particles.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                }
                else if (_particleScale == 3)
                {
                    _particles.transform.localScale = new Vector3(0.85f, 0.85f, 0.85f);
                }

                CSingleton<CGame>.Inst._freezeCooldown = CSingleton<CGame>.Inst._freezeCooldownMax;

                // Passing false fires the effect without spending a charge. The HUD still
                // refreshes either way.
                if (removePowerUp)
                {
                    CSaveGameData.Inst._numberOfPowerUp1 -= 1;
                    CSaveGameData.Save();

                    _player.CheckForPowerUp();
                }


                CSingleton<CCanvasManager>.Inst.UpdateGameplayIce(CSaveGameData.Inst._numberOfPowerUp1);

            }

            
                
        }
    }

    public void UseSwordPowerUp(bool removePowerUp = true)
    {
        Debug.Log("UseSwordPowerUp");
        if (_state != State.PLAYER_TURN || _player.HasMoved())
        {
            return;
        }


        if (CSingleton<CGame>.Inst._swordCooldown <= 0 && CSaveGameData.Inst._numberOfPowerUp0 > 0)
        {

            Debug.Log("use sword power up, level " + CSaveGameData.Inst._powerUp0Level);

            // Levels 1 to 3 scale the range by _swordRangePerLevel, and level 0 uses
            // _swordRangeBase instead. At level 5 with 2 per level, the range is 2·3 = 6 rows.
            int _range = CSingleton<CGame>.Inst._swordRangePerLevel * Mathf.Clamp(CSaveGameData.Inst._powerUp0Level, 1, 3);

            if (CSaveGameData.Inst._powerUp0Level == 0)
            {
                _range = CSingleton<CGame>.Inst._swordRangeBase;
            }

            // Clears the rows from one below the player's row down to the range. With the player
            // at Y 10 and range 3, rows 9 down to 7 are hit.
            CSingleton<CEnemyManager>.Inst.KillEnemiesInRows((int)_player._currentTileY-1, (int)_player._currentTileY - _range,true);
            CSingleton<CHazardManager>.Inst.KillHazardsInRows((int)_player._currentTileY - 1, (int)_player._currentTileY - _range);

            CSingleton<CGame>.Inst._swordCooldown = CSingleton<CGame>.Inst._swordCooldownMax;
            StartCoroutine(CreateSwordParticles(_range));

            if (removePowerUp)
            {
                CSaveGameData.Inst._numberOfPowerUp0 -= 1;
                CSaveGameData.Save();

                _player.CheckForPowerUp();
            }


            CSingleton<CCanvasManager>.Inst.UpdateGameplaySwords(CSaveGameData.Inst._numberOfPowerUp0);
        }
    }

    /// <summary>
    /// Spawns one particle per board column in each row from 1 to aRange behind the player's z,
    /// with 0.08 s between rows.
    /// </summary>
    private IEnumerator CreateSwordParticles(int aRange)
    {

        CAudioManager.Inst.PlaySFX("SFX_FireMagic_02", false, false, 0,null,0.1f);

        for (int i=1;i<= aRange;i++)
        {
            for(int j = 0; j < _map_width; j++)
            {
                Instantiate(_swordParticle, new Vector3(j, _player.transform.position.y, _player.transform.position.z - i), Quaternion.identity);
            }
            
            yield return new WaitForSeconds(0.08f);
        }

        

        yield return null;
    }

    /// <summary>
    /// The animation-event callback. It shows the win panel.
    /// </summary>
    public void TriggerEvent()
    {
          CSingleton<CCanvasManager>.Inst.ShowWin();
    }

    /// <summary>
    /// A tile counts as occupied if any manager reports an enemy, hazard, collectible or power-up
    /// on it. The player's own tile counts only when includePlayer is set.
    /// </summary>
    public bool CheckIfTileOccupied(int tilex,int tiley,bool includePlayer=false)
    {
        if (CSingleton<CEnemyManager>.Inst.CheckIfTileOccupiedByEnemy(tilex, tiley) != null)
        {
            return true;
        }

        if (CSingleton<CHazardManager>.Inst.CheckIfTileOccupiedByHazard(tilex, tiley) != null)
        {
            return true;
        }

        if (CSingleton<CCollectibleManager>.Inst.CheckIfTileOccupiedByCollectible(tilex, tiley) != null)
        {
            return true;
        }

        if(CSingleton<CPowerUpManager>.Inst.CheckIfTileOccupiedByPowerUp(tilex, tiley) != null)
        {
            return true;
        }

        if(includePlayer)
        {
            if(_player._currentTileX==tilex && _player._currentTileY == tiley)
            {
                return true;
            }
        }

        return false;
    }

    public void SlowDowntime(float fraction)
    {
        // The curve output lerps the time scale from 1 to 0.25. An output of 0.5 gives 0.625. The
        // camera zoom follows the same fraction.
        Time.timeScale = Mathf.Lerp(1f, 0.25f, SlowTimeCurve.Evaluate(fraction));
        _camera.ZoomIn(fraction);

    }

    public float ReturnSlowedtime(float fraction)
    {
        // Divides by 4, which matches the 0.25 floor of SlowDowntime.
        return fraction / 4f;

    }

    public IEnumerator ReturnToNormalTime()
    {
        // This wait is scaled. At a time scale of 0.25 it lasts two real seconds before normal
        // speed returns.
        yield return new WaitForSeconds(0.5f);
        Time.timeScale = 1f;
        yield return null;
    }

    public void OnLevelWasLoaded()
    {

        Debug.Log("Start to fade out");
        CSingleton<CTransitionManager>.Inst.FadeOut();
    }

    public void OnHandleDown(int index, Vector3 position)
    {
        // Resets the drag time on every press, before any of the checks.
        _dragginTime = 0;

        if (_state != State.MENU)
        {
            return;
        }

        // Only pointer indexes 0 and 10 are handled.
        if (index != 0 && index != 10)
        {
            return;
        }

        if (_storePanelShowing || _notificationPanelShowing)
        {
            return;
        }

        if (_playingIntro)
        {
            return;
        }


        _startTouchPosition = position;
        _framebeforeTouchPosition = position;
    }

    public void OnHandleUp(int index, Vector3 position)
    {
        // Cleared before the checks, so a drag always ends on release, even outside the menu.
        _isDragging = false;

        if (_state != State.MENU)
        {
            return;
        }

        if (index != 0 && index!=10)
        {
            return;
        }

        if (_storePanelShowing || _notificationPanelShowing)
        {
            return;
        }

        if (_playingIntro)
        {
            return;
        }

        _finalTouchPosition = position;

        float _dist = (_startTouchPosition - _finalTouchPosition).sqrMagnitude;

        // Only a release after more than 0.25 s and squared travel over 0.75 adds a final swipe
        // step. Short taps return here.
        if(_dragginTime>0.25f && _dist>0.75f)
        {
            
        }
        else
        {
            return;
        }

        Vector3 _movement = _finalTouchPosition - _framebeforeTouchPosition;
        float _magnitude = _movement.magnitude;

        // Mathf.Sign returns 1 for zero, so a move with no vertical component pans the camera
        // toward positive z.
        _camera._desiredPosition += new Vector3(0.0f, 0.0f, _magnitude * _speedSwipe * Mathf.Sign(_movement.y));

        _framebeforeTouchPosition = position;
        _dragginTime = 0;
    }

    /// <summary>
    /// Each hold frame pans the camera's target z by the movement since the last frame times
    /// _speedHold. Once the hold passes the time and distance limits, it also marks the touch as a
    /// drag.
    /// </summary>
    public void OnHandleHold(int index, Vector3 position)
    {

        if (_state != State.MENU)
        {
            return;
        }

        if (index != 0 && index!=10)
        {
            return;
        }

        if (_storePanelShowing || _notificationPanelShowing)
        {
            return;
        }

        if (_playingIntro)
        {
            return;
        }


        if (_optionsShowing)
        {
            return;
        }

        if (_popUpShowing)
        {
            return;
        }



        _finalTouchPosition = position;
        _dragginTime += Time.deltaTime;

        float _dist = (_startTouchPosition - _finalTouchPosition).sqrMagnitude;

        if (_dragginTime > 0.25f && _dist > 0.75f)
        {
            _isDragging = true;
        }

        Vector3 _movement = _finalTouchPosition - _framebeforeTouchPosition;
        float _magnitude = _movement.magnitude;

        _camera._desiredPosition += new Vector3(0.0f, 0.0f, _magnitude * _speedHold * Mathf.Sign(_movement.y));

        _framebeforeTouchPosition = position;
    }

    /// <summary>
    /// Walks the menu player to a tapped icon, updates the current level, then opens the popup that
    /// fits the tile.
    /// </summary>
    public IEnumerator MoveToLevelIcon(int aLevelIndex,int aLevelX, int aLevelY,bool aIsSpecialLevel)
    {
        _movingToTile = true;

        if (!aIsSpecialLevel)
        {

            // Leaving a special tile resets the current level to 0 first, so the step distance is
            // measured from the first level.
            if(CSingleton<CGame>.Inst._isOnSpecialLevel)
            {
                Debug.Log("adsf");
                CSingleton<CGame>.Inst._currentLevel = 0;
                _currentLevel = 0;
            }

            var levelDifference = _currentLevel - aLevelIndex;
            Debug.Log(levelDifference + " is the level difference");

            _camera.SetState(CCamera.State.MENU_MOVE_TO_LEVEL);
            _camera._desiredPosition = new Vector3(_camera.transform.position.x, _camera.transform.position.y, 3 + aLevelY);

            // For targets 1 to 6 levels away, the player walks icon by icon, one step per level.
            // Further jumps, and a tap on the current level, use a single move.
            if (Math.Abs(levelDifference) <= 6 && Math.Abs(levelDifference) > 0)
            {
                if (aLevelIndex > _currentLevel)
                {
                    for (int i = _currentLevel + 1; i <= aLevelIndex; i++)
                    {
                        aLevelY = (int)_levelTiles[i]._currentTileY;
                        aLevelX = (int)_levelTiles[i]._currentTileX;

                        // The move is passed as the player's tile minus the target tile.
                        yield return StartCoroutine(_player.MoveToTileRoutine((int)_player._currentTileX - aLevelX, (int)_player._currentTileY - aLevelY, 1.4f, 0.4f, 0, 0, true, true));
                    }

                }
                else if (_currentLevel > aLevelIndex)
                {
                    for (int i = _currentLevel - 1; i >= aLevelIndex; i--)
                    {
                        aLevelY = (int)_levelTiles[i]._currentTileY;
                        aLevelX = (int)_levelTiles[i]._currentTileX;

                        yield return StartCoroutine(_player.MoveToTileRoutine((int)_player._currentTileX - aLevelX, (int)_player._currentTileY - aLevelY, 1.4f, 0.4f, 0, 0, true, true));
                    }
                }
            }
            else
            {
                yield return StartCoroutine(_player.MoveToTileRoutine((int)_player._currentTileX - aLevelX, (int)_player._currentTileY - aLevelY, 1.4f, 0.4f, 0, 0, true, true));
            }

        }
        else
        {

            _camera.SetState(CCamera.State.MENU_MOVE_TO_LEVEL);
            _camera._desiredPosition = new Vector3(_camera.transform.position.x, _camera.transform.position.y, 3 + aLevelY);

            yield return StartCoroutine(_player.MoveToTileRoutine((int)_player._currentTileX - aLevelX, (int)_player._currentTileY - aLevelY, 1.4f, 0.4f, 0, 0, true, true));

        }


       
        if (!aIsSpecialLevel)
        {
            CSingleton<CGame>.Inst._isOnSpecialLevel = false;
            _currentLevel = aLevelIndex;
            CSingleton<CGame>.Inst._currentLevel = aLevelIndex;
            // The world is recomputed from the new index with CGame._numberOfLevels.
            CSingleton<CGame>.Inst._currentWorld = aLevelIndex / CSingleton<CGame>.Inst._numberOfLevels + 1; 
        }
        else
        {
            CSingleton<CGame>.Inst._specialLevel = aLevelIndex;
            CSingleton<CGame>.Inst._isOnSpecialLevel = true;
        }
       
        Debug.Log("a level index " + aLevelIndex);


        if (!aIsSpecialLevel)
        {
            int _level = aLevelIndex;

            int _world = ((_level + 15) / 15);
            int levelInWorld = _level + 1 - (_world - 1) * 15;
            // Index 20 is world 2, level 6. That level opens the play popup if unlocked. Otherwise
            // the locked popup appears when the star total already meets its requirement, and the
            // stars popup when it does not.
            if (CSaveGameData.Inst._worlds[_world - 1]._levels[levelInWorld - 1]._unlocked == 1)
            {
                CSingleton<CGame>.Inst.ShowLevelPopUp();
            }
            else if (CSingleton<CGame>.Inst._levelStarRequirement[aLevelIndex] - CSaveGameData.Inst._totalStars <= 0)
            {
                CSingleton<CGame>.Inst.ShowLevelLockedPopUp();

            }
            else
            {
                CSingleton<CGame>.Inst.ShowLevelLockedStarsPopUp();
            }
        }
        else
        {
            // The flags are checked independently, so a tile with several flags opens each
            // matching panel.
            if(_specialLevleTiles[aLevelIndex]._isEndlessMode)
            {
                CSingleton<CGame>.Inst.ShowEndlessPopUp();
            }

            if (_specialLevleTiles[aLevelIndex]._isStore)
            {
                CSingleton<CGame>.Inst.ShowStorePanel();
            }

            if (_specialLevleTiles[aLevelIndex]._isOptions)
            {
                CSingleton<CGame>.Inst.ShowOptionsPanel();
            }

            if (_specialLevleTiles[aLevelIndex]._isAchievements)
            {
                CSingleton<CGame>.Inst.ShowLeaderboards();
            }
            
        }

        _movingToTile = false;



        yield return null;

    }

    /// <summary>
    /// Spends a life and zooms in for about a second, then loads the level's scene. Without lives,
    /// it cancels the popup and shows a notification after 0.5 s.
    /// </summary>
    public IEnumerator PlayLevel(int aLevelIndex)
    {

        Debug.Log("play level " + aLevelIndex);

        if (CSaveGameData.Inst._lifes > 0)
        {
            // The heart timer is scheduled only when lives drop from full.
            if(CSaveGameData.Inst._lifes == CSaveGameData.Inst._maxNumberOflifes)
            {
                CSingleton<CTimeControl>.Inst.ScheduleTimer("timerHearts");
            }

            CSingleton<CCanvasManager>.Inst.ShowHeartsTimer();

            CSaveGameData.Inst._lifes -= 1;
            CSaveGameData.Save();
            CSingleton<CCanvasManager>.Inst.UpdateMenu(-1, -1, -1);

            CSingleton<CCanvasManager>.Inst.HideMenuPanel();
        }
        else
        {
            CSingleton<CGame>.Inst.CancelPlayLevel();

            yield return new WaitForSeconds(0.5f);
            CSingleton<CGame>.Inst.ShowNotification();
            yield return null;
            yield break;
        }

        _enteringLevel = true;

        _camera.SetState(CCamera.State.ZOOM_IN,true);

        var _currTime = 0.0f;
        // Runs until more than one second has passed, feeding ZoomIn a fraction that ends slightly
        // above 1.
        while (_currTime / 1.0f <= 1)
        {
            _currTime += Time.deltaTime;
            _camera.ZoomIn(_currTime / 1.0f);
            yield return new WaitForEndOfFrame();
        }

        CSingleton<CGame>.Inst._currentWorld = CSingleton<CGame>.Inst._currentLevel /
                CSingleton<CGame>.Inst._numberOfLevels + 1;

        CSaveGameData.Inst._lastLevelVisited = CSingleton<CGame>.Inst._currentLevel;
        CSaveGameData.Save();
        Debug.Log("save current level " + CSingleton<CGame>.Inst._currentLevel);

        // Level scenes start at build index 3. Index 0 is loaded by GoToMenu and index 1 by
        // PlayEndlessMode.
        CSingleton<CSceneLoader>.Inst.LoadScene(aLevelIndex + 3);

    }

    /// <summary>
    /// Same life and zoom flow as PlayLevel. The notification passes true, and build scene 1 is
    /// loaded.
    /// </summary>
    public IEnumerator PlayEndlessMode()
    {
        Debug.Log("play endless mode");

        if (CSaveGameData.Inst._lifes > 0)
        {
            if (CSaveGameData.Inst._lifes == CSaveGameData.Inst._maxNumberOflifes)
            {
                CSingleton<CTimeControl>.Inst.ScheduleTimer("timerHearts");
            }

            CSaveGameData.Inst._lifes -= 1;
            CSaveGameData.Save();
            CSingleton<CCanvasManager>.Inst.UpdateMenu(-1, -1, -1);
        }
        else
        {
            CSingleton<CGame>.Inst.CancelPlayEndlessMode();

            yield return new WaitForSeconds(0.5f);
            CSingleton<CGame>.Inst.ShowNotification(true);
            yield return null;
            yield break;
        }

        _camera.SetState(CCamera.State.ZOOM_IN,true);

        var _currTime = 0.0f;
        while (_currTime / 1.0f <= 1)
        {
            _currTime += Time.deltaTime;
            _camera.ZoomIn(_currTime / 1.0f);
            yield return new WaitForEndOfFrame();
        }

        CSingleton<CSceneLoader>.Inst.LoadScene(1);

    }

    public bool ClickedFast()
    {
        // True when the last press was held for less than one second.
        if (_clickTimer < 1.0f)
        {
            return true;
        }
        return false;
    }

    public void GoToPlayer()
    {
        _camera.SetState(CCamera.State.MENU_MOVE_TO_LEVEL);
        // The camera target keeps its x and y and moves to the player's z plus the camera's
        // offset.
        _camera._desiredPosition = new Vector3(_camera.transform.position.x, _camera.transform.position.y, _player.transform.position.z + _camera._offset.z);
    }

    public bool CheckIfOverUi()
    {
        return false;
    }

    public bool Swipping()
    {
        // More than 2500 squared pixels means the pointer has moved over 50 pixels since the
        // press.
        float _dist = (_startingMousePosition - Input.mousePosition).sqrMagnitude;

        if(_dist>2500)
        {
            return true;
        }


        return false;
     
    }

    public void UpdateLevels()
    {
        for(int i=0;i<_levelTiles.Count;i++)
        {
            _levelTiles[i].UpdateStars();
        }

    }

    public int GetEnemyMaxVerticalAwareness()
    {
        return _maxVerticalEnemyAwareness;
    }

    /// <summary>
    /// Adds one life unless lives are already at the maximum, then saves and updates the UI.
    /// </summary>
    public void GetHeart()
    {
        Debug.Log("Get Heart");
        if (CSaveGameData.Inst._lifes >= CSaveGameData.Inst._maxNumberOflifes)
        {
            Debug.Log("lifes are full allready");
            return;
        }

        CSaveGameData.Inst._lifes += 1;
        CSaveGameData.Save();

        CSingleton<CCanvasManager>.Inst.GetHeart(CSaveGameData.Inst._lifes);
    }

    public void GetSword()
    {

        Debug.Log("Get Sword");

        // The cap is checked before payment, so a full stock costs nothing.
        if (CSaveGameData.Inst._numberOfPowerUp0 >= CSaveGameData.Inst._maxNumberOfPowerUp0)
        {
            Debug.Log("swords are full allready");
            return;
        }

        // Payment is saved before the sword is added, and a second save follows the increment.
        if (CSaveGameData.Inst.horseshoes >= CConstans._powerUp0Price)
        {
            CSaveGameData.Inst.horseshoes -= CConstans._powerUp0Price;
            CSaveGameData.Save();
        }
        else
        {
            Debug.Log("not enought coins");
            return;
        }

        CSaveGameData.Inst._numberOfPowerUp0 += 1;
        CSaveGameData.Save();

        CSingleton<CCanvasManager>.Inst.GetSword(CSaveGameData.Inst._numberOfPowerUp0);
    }

    /// <summary>
    /// Same flow as GetSword, paying the ice price and adding one ice charge.
    /// </summary>
    public void GetIce()
    {

        if (CSaveGameData.Inst._numberOfPowerUp1 >= CSaveGameData.Inst._maxNumberOfPowerUp1)
        {
            Debug.Log("ice are full allready");
            return;
        }

        if (CSaveGameData.Inst.horseshoes >= CConstans._powerUp1Price)
        {
            CSaveGameData.Inst.horseshoes -= CConstans._powerUp1Price;
            CSaveGameData.Save();
        }
        else
        {
            Debug.Log("not enought coins");
            return;
        }

        Debug.Log("Get Ice");

        CSaveGameData.Inst._numberOfPowerUp1 += 1;
        CSaveGameData.Save();

        CSingleton<CCanvasManager>.Inst.GetIce(CSaveGameData.Inst._numberOfPowerUp1);
    }

    public void UpgradeHearts()
    {
        Debug.Log("UpgradeHearts");

        // Upgrades stop once the life maximum reaches 18.
        if (CSaveGameData.Inst._maxNumberOflifes >= 18)
        {
            Debug.Log("hearts upgrades are full allready");
            return;
        }

        // Indexes the price arrays by the maximum minus 5. A maximum of 5 uses index 0, and 17
        // uses index 12.
        int _level = CSaveGameData.Inst._maxNumberOflifes - 5;

        // While an upgrade timer is running, paying gems calls the timer's upgrade handler.
        // Otherwise horseshoes pay to start the timer.
        if(CSingleton<CTimeControl>.Inst._upgradingHearts)
        {
            if (CSaveGameData.Inst._gems >= CConstans._heartsUpgradePriceGems[_level])
            {
                CSaveGameData.Inst._gems -= CConstans._heartsUpgradePriceGems[_level];
                CSaveGameData.Save();

                CSingleton<CTimeControl>.Inst.OnTimerHeartsUpgrade();

                CSingleton<CCanvasManager>.Inst.UpdateMenu(-1, -1, -1);
            }
            else
            {
                Debug.Log("not enought gems");
                return;
            }
            return;
        }

        if (CSaveGameData.Inst.horseshoes >= CConstans._heartsUpgradePrice[_level])
        {
            CSaveGameData.Inst.horseshoes -= CConstans._heartsUpgradePrice[_level];
            CSaveGameData.Save();

            CSingleton<CCanvasManager>.Inst.UpdateMenu(-1, -1, -1);
        }
        else
        {
            Debug.Log("not enought coins");
            return;
        }

        Debug.Log("UpgradeHearts");
        CSingleton<CTimeControl>.Inst._upgradingHearts = true;
        CSingleton<CTimeControl>.Inst.ScheduleTimer("timerUpgradeHearts");

        CSingleton<CCanvasManager>.Inst.UpgradeHearts(_level);
    }

    public void UpgradeSword()
    {
        Debug.Log("UpgradeSword");
        Debug.Log("power up current level " + CSaveGameData.Inst._powerUp0Level);

        // Considered complete only when the level is at least 4 and the maximum stock is at least
        // 3.
        if (CSaveGameData.Inst._powerUp0Level >= 4 && CSaveGameData.Inst._maxNumberOfPowerUp0>=3)
        {
            Debug.Log("sword upgrades are complete");
            return;
        }

        // The current level indexes both the gem and the horseshoe price arrays.
        int _level = CSaveGameData.Inst._powerUp0Level;

        if(CSingleton<CTimeControl>.Inst._upgradingSword)
        {
            if (CSaveGameData.Inst._gems >= CConstans._powerUp0UpgradePriceGems[_level])
            {
                CSaveGameData.Inst._gems -= CConstans._powerUp0UpgradePriceGems[_level];
                CSaveGameData.Save();

                CSingleton<CTimeControl>.Inst.OnTimerSwordsUpgrade();
                CSingleton<CCanvasManager>.Inst.UpdateMenu(-1, -1, -1);
            }
            else
            {
                Debug.Log("not enought gems");
                return;
            }

            return;
        }

        if (CSaveGameData.Inst.horseshoes >= CConstans._powerUp0UpgradePrice[_level])
        {
            CSaveGameData.Inst.horseshoes -= CConstans._powerUp0UpgradePrice[_level];
            CSaveGameData.Save();

            CSingleton<CCanvasManager>.Inst.UpdateMenu(-1, -1, -1);
        }
        else
        {
            Debug.Log("not enought coins");
            return;
        }

        Debug.Log("UpgradeSword");
        CSingleton<CTimeControl>.Inst._upgradingSword = true;
        CSingleton<CTimeControl>.Inst.ScheduleTimer("timerUpgradeSword");

        CSingleton<CCanvasManager>.Inst.UpgradeSword(_level);
    }

    public void UpgradeIce()
    {
        Debug.Log("UpgradeIce");
        Debug.Log("power up current level " + CSaveGameData.Inst._powerUp1Level);

        if (CSaveGameData.Inst._powerUp1Level >= 4 && CSaveGameData.Inst._maxNumberOfPowerUp1 >= 3)
        {
            Debug.Log("ice upgrades are complete");
            return;
        }

        int _level = CSaveGameData.Inst._powerUp1Level;

        // Same two paths as UpgradeSword: gems while the ice timer runs, horseshoes to start it.
        if (CSingleton<CTimeControl>.Inst._upgradingIce)
        {
            if (CSaveGameData.Inst._gems >= CConstans._powerUp1UpgradePriceGems[_level])
            {
                CSaveGameData.Inst._gems -= CConstans._powerUp1UpgradePriceGems[_level];
                CSaveGameData.Save();

                CSingleton<CTimeControl>.Inst.OnTimerIceUpgrade();
                CSingleton<CCanvasManager>.Inst.UpdateMenu(-1, -1, -1);
            }
            else
            {
                Debug.Log("not enought gems");
                return;
            }
            return;
        }

        if (CSaveGameData.Inst.horseshoes >= CConstans._powerUp1UpgradePrice[_level])
        {
            CSaveGameData.Inst.horseshoes -= CConstans._powerUp1UpgradePrice[_level];
            CSaveGameData.Save();

            CSingleton<CCanvasManager>.Inst.UpdateMenu(-1, -1, -1);
        }
        else
        {
            Debug.Log("not enought coins");
            return;
        }

        Debug.Log("UpgradeIce");
        CSingleton<CTimeControl>.Inst._upgradingIce = true;
        CSingleton<CTimeControl>.Inst.ScheduleTimer("timerUpgradeIce");

        CSingleton<CCanvasManager>.Inst.UpgradeIce(_level);
    }

    /// <summary>
    /// Hides the tutorial objects, then enters START. START skips the display switch and reset that
    /// TUTORIAL already did.
    /// </summary>
    public void HideTutorial()
    {
        _tutorialObjectsParent.SetActive(false);
        SetState(State.START);
    }

    public void CheckFpsForBendingEnableing()
    {
    }

}
