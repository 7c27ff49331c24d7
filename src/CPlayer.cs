/*
 * Drives the player piece, which moves only in L-shaped hops (two tiles on one axis, one on the
 * other). Clicks pick a target tile and MoveToTile checks it. Update then animates the jump over
 * 0.6 s, captures enemies, picks up items and power-ups partway through, awards score on landing,
 * and hands the turn to the enemies. SetState ties each state to side effects: tile hints,
 * collider toggling, animator flags, hiding on death. The coroutines play scripted hops for the
 * level intro and the win celebration. Progress runs toward lower Y, so score and the win check
 * both compare the current row with _startingY.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CPlayer : CPiece
{
    /// <summary>
    /// Each value is an index into _skinPrefabs and is stored as the saved skin index.
    /// </summary>
    public enum Skin
    {
        NORMAL = 0,
        PEGASUS = 1,
        UNICORN = 2,
        SPARTAN = 3,
    }

    /// <summary>
    /// Reference row for score and winning. It is set from the z position in Awake, then replaced
    /// by the starting tile row in Start.
    /// </summary>
    public float _startingY = 10f;
    /// <summary>
    /// Best progress so far, measured as current row minus _startingY. Because progress goes to
    /// lower rows, this only becomes more negative.
    /// </summary>
    float _maxYReached = 0;
    /// <summary>
    /// Picks the "jump_N" landing clip. It cycles 1 to _maxStepNumber and restarts at 1 after an
    /// illegal click.
    /// </summary>
    int _stepNumber = 1;
    int _maxStepNumber = 13;
    public bool _firstMove = true;
    bool _hasMoved = false;
    /// <summary>
    /// Fraction of a jump at which the landing particle, sound and shake fire, once per jump.
    /// </summary>
    public float _landingTime = 0.7f;

    public Transform _rotationPivot;
    /// <summary>
    /// Enabled only while a jump is in flight, and disabled again on landing and in IDLE.
    /// </summary>
    public GameObject _collider;

    /// <summary>
    /// Requests set by UsePowerUpAfterLanding; CheckForMustDoActions uses each one once and clears
    /// it.
    /// </summary>
    bool _mustUsePowerUp0;
    bool _mustUsePowerUp1;

    public Skin _skin;
    public List<GameObject> _skinPrefabs;
    public Animator _anim;
    public GameObject _flipParent;
    public GameObject _landParticle;
    public GameObject _landParticlev2;
    public bool _landed = false;
    int _numberOfMistakes = 0;


    private void Awake()
    {
        base.Awake();
        _startingY = transform.position.z;

        _collider.SetActive(false);
    }
    void Start()
    {
        base.Start();
        // Scales every camera shake. For example, 1.5 × 0.015 gives 0.0225 on a normal landing and
        // 1.5 × 0.03 gives 0.045 on a capture.
        _weight = 1.5f;
        _startingY = _currentTileY;

        // SetSkin also writes the choice back to the save data and rebinds _anim to the chosen
        // skin's Animator.
        SetSkin((Skin)CSaveGameData.Inst._skinIndex);
    }

    // Update is called once per frame
    void Update()
    {
        _timeInState += Time.deltaTime;

        // Clearing the jump and fall flags every frame makes a flag set by MoveToTile last only
        // until the next Update. The scripted states and the menu are left alone because their
        // coroutines manage the flags themselves.
        if(_state != State.SETTINGPOSITION && _state != State.WIN && CGameManager.Inst._state != CGameManager.State.MENU)
        {
            _anim.SetBool("jumpWide", false);
            _anim.SetBool("jumpLong", false);
            _anim.SetBool("fall", false);
        }

        if (_state == State.MOVING)
        {
            time += Time.deltaTime;
            // A board move always takes 0.6 s. For example, after 0.36 s the fraction is 0.6 and
            // enemy capture checks begin.
            float fraction = time / 0.6f;

            if (fraction <= 1f)
            {
                _collider.SetActive(true);
                float tempX = Mathf.Lerp(_lastTileX, _currentTileX, _sideCurve.Evaluate(fraction));
                float tempZ = Mathf.Lerp(_lastTileY, _currentTileY, _dephCurve.Evaluate(fraction));
                float height = Mathf.Lerp(_startingHeight, _finalHeight, fraction);
                float tempY = Mathf.Lerp(0, 1, _hightCurve.Evaluate(fraction)) + height;
                transform.position = new Vector3(tempX, tempY, tempZ);

                // Each check runs on every frame past its threshold, not just once: captures from
                // 0.6, pickups and power-ups from 0.8.
                if(fraction >= 0.6f)
                {
                    CheckForEnemyPiece();
                }

                if (fraction >= 0.8f)
                {
                    CheckForCollectible();
                    CheckForPowerUp();
                }

                if (fraction >= _landingTime)
                {
                    // _landed is reset in MoveToTile, so the landing effects fire once per jump
                    // even though the threshold stays true for several frames.
                    if (!_landed)
                    {
                        _landed = true;
                        Instantiate(_landParticle, new Vector3(0.5f, -0.37f, 0.5f) + new Vector3(_currentTileX, _finalHeight, _currentTileY), Quaternion.Euler(-90, 0, 0));
                        CAudioManager.Inst.PlaySFX("jump_" + _stepNumber,false,false,0f,null, 0.2f);
                        _stepNumber+=1 ;
                        if (_stepNumber > _maxStepNumber)
                        {
                            _stepNumber = 1;
                        }
                        CGameManager.Inst._camera.AddShake(_weight * 0.015f, 0.1f);
                    }
                }
            }
            else
            {
                _collider.SetActive(false);
                
                // Past fraction 1 the piece snaps exactly onto the target tile, which removes any
                // drift left by the curves.
                transform.position = new Vector3(_currentTileX, _finalHeight, _currentTileY);

                // agregar score
                float positiveDif = _maxYReached - (_currentTileY - _startingY);
                // Score is paid only for new best progress. With _startingY 10 and _maxYReached 0,
                // landing on row 8 gives progress −2 and a difference of 2, so 2 points are added
                // and −2 is stored. Then hopping back to row 9 gives a difference of −1, which
                // pays nothing.
                if (positiveDif > 0)
                {
                    _maxYReached = (_currentTileY - _startingY);
                    CGameManager.Inst.AddScore((int)positiveDif);
                }

                // Outside endless mode, reaching _mapLength rows past the start wins. The early
                // return skips the enemy-turn handoff.
                if(!CGameManager.Inst._endless && _currentTileY <= _startingY - CGameManager.Inst._mapLength)
                {
                    CGameManager.Inst.WinLevel();
                    return;
                }


                // The enemy turn is set before the piece goes to IDLE, which redraws the hint
                // tiles for the next player move.
                CGameManager.Inst.SetState(CGameManager.State.ENEMY_TURN);
                SetState(State.IDLE);
                return;
            }
        }
        else if (_state == State.DYING)
        {

        }
        else if(_state == State.READY)
        {
            // After 2.5 s of waiting for input, the legal target tiles are highlighted as a hint.
            if(_timeInState > 2.5f)
            {
                ShowPossibleTiles(true);
            }
        }

        if (CGameManager.Inst._isOverUi) return;

        if (Input.GetMouseButtonUp(0))
        {
            // Moves are accepted only on release, only in READY, and only while the game isn't
            // paused.
            if (_state == State.READY && !CGameManager.Inst.IsPaused())
            {
                Debug.Log("clicks anywhere");
                bool overCanvas = false;
                overCanvas = CGame.Inst.CheckIfOverUi();

                if (overCanvas)
                {
                    Debug.Log("clicks the screen");
                    return;
                }

                Debug.Log("clicks the level");
                RaycastHit hit;
                Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit);
                if (hit.collider != null)
                {
                    // The collider's parent position is used as tile coordinates. MoveToTile
                    // decides whether the tile is a legal target.
                    MoveToTile(hit.collider.transform.parent.transform.position.x, hit.collider.transform.parent.transform.position.z);

                }
            }
        }

        if (Input.GetMouseButton(0))
        {
            bool overCanvas = false;
            if (overCanvas) return;
            RaycastHit hit;
            Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit);
            // While the button is held, the tile under the pointer turns green if it is a legal
            // target and shows the default hover otherwise.
            if (hit.collider != null && hit.collider.gameObject.GetComponentInParent<CTile>() != null)
            {
                float dephTile = hit.collider.transform.parent.transform.position.z;
                if(LegalFinalPosition(hit.collider.transform.parent.transform.position.x, dephTile))
                {
                    hit.collider.gameObject.GetComponentInParent<CTile>().Hover((int)CTile.TileColor.Green);
                }
                else
                {
                    hit.collider.gameObject.GetComponentInParent<CTile>().Hover();
                }
            }
        }
    }

    public override void MoveToTile(float tileX, float tileY)
    {
        // These offsets are written before the legality check, so they change even when the click
        // is rejected.
        _amountToMove.y = _currentTileY - tileY;
        _amountToMove.x = _currentTileX - tileX;


        Debug.Log("moe to tile");
        if (LegalFinalPosition(tileX, tileY))
        {
            CSingleton<CHazardManager>.Inst.BreakSteppedCracks();

            _landed = false;
            // A positive x offset means moving toward a lower column, so the model is mirrored to
            // face that way.
            if (_amountToMove.x > 0)
            {
                _flipParent.transform.localScale = new Vector3(-1, 1, 1);
            }
            else
            {
                _flipParent.transform.localScale = new Vector3(1, 1, 1);
            }

            _lastTileX = _currentTileX;
            _lastTileY = _currentTileY;
            _currentTileX = tileX;
            _currentTileY = tileY;

            _startingHeight = transform.position.y;
            // The jump height is taken from the board's height table at the new tile.
            _finalHeight = CSingleton<CBoard>.Inst.GetTileTable((int)_currentTileX, (int)_currentTileY)._height;

            CCollectible collected = CCollectibleManager.Inst.CheckIfTileOccupiedByCollectible(_currentTileX, _currentTileY);
            if(collected != null && collected.GetState() != CCollectible.State.COLLECTED && collected.GetState() != CCollectible.State.DEAD)
            {
                // A locked chest (no key held) can't be collected, so the piece lands 0.4 higher,
                // on top of it.
                if(collected._type == CCollectible.CollectibleType.LEVEL_CHEST && !CGameManager.Inst._hasKey)
                {
                    _finalHeight = _finalHeight + 0.4f;
                }
            }

            time = 0f;

            CGameManager.Inst._camera.FollowTarget(new Vector3(tileX, 0f, tileY));
            if (CGameManager.Inst._continued)
            {
                // After a continue, the camera jumps straight to the player with z capped at 12.
                // Only when z is at most 12 is CheckForTiles also called, four rows ahead.
                if (transform.position.z <= 12)
                {
                    CBoard.Inst.CheckForTiles(transform.position.z + 4);
                    CGameManager.Inst._camera.GoToPosition(transform.position);
                }
                else
                {
                    Vector3 cappedPosition = transform.position;
                    cappedPosition.z = 12f;
                    CGameManager.Inst._camera.GoToPosition(cappedPosition);
                }
                CGameManager.Inst._continued = false;
            }

            // Only the first accepted move starts the camera follow.
            if (_firstMove)
            {
                _firstMove = false;
                CGameManager.Inst._camera.StartFollowing(new Vector3(tileX, 0f, tileY));
            }
            // A two-column hop uses the wide jump animation, and a one-column hop uses the long
            // jump.
            if (Mathf.Abs(_amountToMove.x) >= 2f)
            {
                _anim.SetBool("jumpWide", true);
            }
            else
            {
                _anim.SetBool("jumpLong", true);
            }

            SetState(State.MOVING);
        }
        else
        {
            // Any rejected click shows the hint tiles at once, because the threshold is a single
            // mistake, and restarts the landing-sound cycle.
            _numberOfMistakes++;
            _stepNumber = 1;
            if(_numberOfMistakes >= 1)
            {
                ShowPossibleTiles(true);
            }
        }
    }

    public override bool LegalFinalPosition(float tileX, float tileY)
    {
        // After the base piece's own checks, only the eight knight offsets pass. For example, from
        // (2,5) the tile (3,7) is legal but (4,7) is not.
        if (!base.LegalFinalPosition(tileX, tileY)) return false;
        if (Mathf.Abs(_currentTileX - tileX) == 2f && Mathf.Abs(_currentTileY - tileY) == 1f)
        {
            return true;
        }
        else if (Mathf.Abs(_currentTileX - tileX) == 1f && Mathf.Abs(_currentTileY - tileY) == 2f)
        {
            return true;
        }
        return false;
    }

    public void ShowPossibleTiles(bool enoughMistakes = false)
    {
        if (CGameManager.Inst._won) return;

        // A 5×5 square around the current tile contains all eight L-shaped targets. The int casts
        // truncate the coordinates.
        for (int i = (int)_currentTileX - 2; i <= (int)_currentTileX + 2; i++)
        {
            for (int j = (int)_currentTileY - 2; j <= (int)_currentTileY + 2; j++)
            {
                if (LegalFinalPosition(i, j))
                {
                    CTile tile = CBoard.Inst.GetTile(i, j);
                    if (tile != null)
                    {
                        tile.SetSignal(true);
                    }
                }
            }
        }
    }

    public void HidePossibleTiles()
    {
        // Tile coordinates change before SetState(MOVING) calls this, so hints lit around the
        // previous tile (up to two away, each with a reach of two) all lie within four of the new
        // tile. That is why the square here is 9×9.
        for (int i = (int)_currentTileX - 4; i <= (int)_currentTileX + 4; i++)
        {
            for (int j = (int)_currentTileY - 4; j <= (int)_currentTileY + 4; j++)
            {
                CTile tile = CBoard.Inst.GetTile(i, j);
                if (tile != null)
                {
                    tile.SetSignal(false);
                }
            }
        }
    }

    /// <summary>
    /// Overridden to draw nothing.
    /// </summary>
    public override void OnDrawGizmos()
    {
        return;
    }

    public override void SetState(State aState)
    {
        _previousState = _state;
        _state = aState;
        _timeInState = 0;

        if (aState == State.DEAD)
        {
            // The active check makes a repeated DEAD state neither hide the piece twice nor spawn
            // a second set of death particles.
            if (gameObject.active)
            {
                Debug.Log("Hide Player");
                gameObject.SetActive(false);
                CreateDeathParticles();
            }
        }
        else if (aState == State.READY)
        {
            // A new turn clears the mistake count and collects any power-up on the current tile.
            _numberOfMistakes = 0;
            CheckForPowerUp();
        }
        else if (aState == State.MOVING)
        {
            _hasMoved = true;
            HidePossibleTiles();
        }
        else if (aState == State.IDLE)
        {
            _hasMoved = false;
            _anim.SetBool("jumpWide", false);
            _anim.SetBool("jumpLong", false);
            _anim.SetBool("fall", false);
            _anim.Play("idle");
            _collider.SetActive(false);


            // Snapping again here places the piece exactly on the tile whenever it returns to
            // IDLE.
            transform.position = new Vector3(_currentTileX, _finalHeight, _currentTileY);


            ShowPossibleTiles();
        }
        else if (aState == State.FALLING)
        {
            _anim.SetBool("fall", true);
        }
        else if (aState == State.CONTINUE)
        {
            Debug.Log("enters continue state");
            if (!gameObject.active)
            {
                gameObject.SetActive(true);
            }
            // After reactivating the piece, this chains into IDLE, so _previousState ends up as
            // CONTINUE.
            SetState(State.IDLE);
        }
    }

    public bool HasMoved()
    {
        return _hasMoved;
    }

    /// <summary>
    /// Celebration after a win: hints are hidden and switched off, then eight forward hops of two
    /// rows each zigzag across the columns. The first five play landing sounds and the last three
    /// are silent, and all of them use the second landing particle.
    /// </summary>
    public IEnumerator WinRoutine()
    {
        SetState(CPiece.State.WIN);

        HidePossibleTiles();
        CGameManager.Inst._showPossibleTiles = false;

        Debug.Log("entro a win routine");
        yield return new WaitForSeconds(0.05f);

        var x = 1;
        var y = 2;
        float moveSpeed = 0.5f;
        float animationSpeed = 1.0f;
        float height = 0;

        for (int i = 0; i < 5; i++)
        {
            // Columns below 3 hop right (offset −1 gives X+1) and higher columns hop left. For
            // example, from X=1 the first hop goes to X=2, two rows ahead.
            if (_currentTileX < 3)
            {
                x = -1;
            }
            else if (_currentTileX > 2)
            {
                x = 1;
            }

            // When the chosen target is off the board, the hop goes the other way, and x is
            // flipped back afterwards.
            if (!CBoard.Inst.OutOfBounds(_currentTileX - x, _currentTileY - y))
            {
                height = CBoard.Inst.GetTileTable((int)_currentTileX - x, (int)_currentTileY - y)._height;

                yield return MoveToTileRoutine(x, y, animationSpeed, moveSpeed, transform.position.y, height, false, true);
                yield return new WaitForSeconds(0.05f);

                x = -x;
            }
            else
            {
                x = -x;

                height = CBoard.Inst.GetTileTable((int)_currentTileX - x, (int)_currentTileY - y)._height;

                yield return MoveToTileRoutine(x, y, animationSpeed, moveSpeed, transform.position.y, height, false, true);
                yield return new WaitForSeconds(0.05f);

                x = -x;
            }
        }

        for (int i = 0; i < 3; i++)
        {
            if (_currentTileX < 3)
            {
                x = -1;
            }
            else if (_currentTileX > 2)
            {
                x = 1;
            }

            if (!CBoard.Inst.OutOfBounds(_currentTileX - x, _currentTileY - y))
            {
                height = CBoard.Inst.GetTileTable((int)_currentTileX - x, (int)_currentTileY - y)._height;

                yield return MoveToTileRoutine(x, y, animationSpeed, moveSpeed, transform.position.y, height, false, false);
                yield return new WaitForSeconds(0.05f);

                x = -x;
            }
            else
            {
                x = -x;

                height = CBoard.Inst.GetTileTable((int)_currentTileX - x, (int)_currentTileY - y)._height;

                yield return MoveToTileRoutine(x, y, animationSpeed, moveSpeed, transform.position.y, height, false, false);
                yield return new WaitForSeconds(0.05f);

                x = -x;
            }

           
        }


        yield return null;
    }

    public void SetStartPosition()
    {
        // Places the piece five rows behind its tile in column 1, ready for StartGameRoutine.
        _currentTileY = _currentTileY + 5;
        _currentTileX = 1;
        transform.position = new Vector3(_currentTileX, transform.position.y, _currentTileY);
    }

    /// <summary>
    /// Intro hops by offsets (−1,2), (1,2) and (−2,1). From SetStartPosition's column 1, row R+5,
    /// they pass through (2,R+3) and (1,R+1) and end at (3,R), so the five-row back-off is undone
    /// exactly. The player turn then begins.
    /// </summary>
    public IEnumerator StartGameRoutine()
    {
        SetState(State.SETTINGPOSITION);

        var x = -1;
        var y = 2;

        yield return MoveToTileRoutine(x, y,1.1f, 0.55f);

        x = 1;

        yield return MoveToTileRoutine(x, y, 1.1f, 0.55f);

        x = -2;
        y = 1;

        yield return MoveToTileRoutine(x, y, 1.1f, 0.55f);

        _anim.speed = 1f;

        SetState(State.IDLE);
        CGameManager.Inst.SetState(CGameManager.State.PLAYER_TURN);
        yield return null;
    }

    public IEnumerator MoveToTileRoutine(int aTileX, int aTileY, float aSpeed = 1.4f, float aMaxTime = 0.4f, float aStartingHeight = 0f, float aFinalHeight = 0f, bool showLandParticle = true, bool playLandingSound = true)
    {
        _anim.SetBool("jumpLong", false);
        _anim.SetBool("jumpWide", false);
        // The jump flag is raised for one frame only, with end-of-frame waits on each side, so the
        // animator sees a single pulse.
        yield return new WaitForEndOfFrame();
        _lastTileX = _currentTileX;
        _lastTileY = _currentTileY;
        // Offsets are subtracted, so a positive aTileY moves toward lower rows, the forward
        // direction.
        _currentTileY = _currentTileY - aTileY;
        _currentTileX = _currentTileX - aTileX;

        _amountToMove.y = _lastTileY - _currentTileY;
        _amountToMove.x = _lastTileX - _currentTileX;

        if (_amountToMove.x > 0)
        {
            _flipParent.transform.localScale = new Vector3(-1, 1, 1);
        }
        else
        {
            _flipParent.transform.localScale = new Vector3(1, 1, 1);
        }
        if (Mathf.Abs(_amountToMove.x) >= 2f)
        {
            _anim.SetBool("jumpWide", true);
        }
        else
        {
            _anim.SetBool("jumpLong", true);
        }
        _anim.speed = aSpeed;

        yield return new WaitForEndOfFrame();
        _anim.SetBool("jumpLong", false);
        _anim.SetBool("jumpWide", false);

        time = 0f;

        float maxTime = aMaxTime;

        float fraction = time / maxTime;

        _landed = false;

        // Time is added before each evaluation, so the final pass runs with a fraction slightly
        // above 1 before the loop ends.
        while (fraction <= 1f)
        {
            time += Time.deltaTime;
            fraction = time / maxTime;
            float tempX = Mathf.Lerp(_lastTileX, _currentTileX, _sideCurve.Evaluate(fraction));
            float tempZ = Mathf.Lerp(_lastTileY, _currentTileY, _dephCurve.Evaluate(fraction));
            float height = Mathf.Lerp(aStartingHeight, aFinalHeight, fraction);
            float tempY = Mathf.Lerp(0, 1, _hightCurve.Evaluate(fraction)) + height;
            transform.position = new Vector3(tempX, tempY, tempZ);

            if (fraction >= _landingTime)
            {
                if (!_landed)
                {
                    _landed = true;
                    // showLandParticle chooses between the two landing particle prefabs rather
                    // than turning the particle off.
                    if (showLandParticle)
                    {
                        Instantiate(_landParticle, new Vector3(0.5f, -0.37f, 0.5f) + new Vector3(_currentTileX, height, _currentTileY), Quaternion.Euler(-90, 0, 0));
                    }
                    else
                    {
                        Instantiate(_landParticlev2, new Vector3(0.5f, -0.37f, 0.5f) + new Vector3(_currentTileX, height, _currentTileY), Quaternion.Euler(-90, 0, 0));
                    }

                    if (playLandingSound)
                    {
                        CAudioManager.Inst.PlaySFX("jump_" + _stepNumber, false, false, 0f, null, 0.2f);
                    }
                    _stepNumber += 1;
                    if (_stepNumber > _maxStepNumber)
                    {
                        _stepNumber = 1;
                    }
                    // The scripted hops shake harder than a board move: 1.5 × 0.02 = 0.03.
                    CGameManager.Inst._camera.AddShake(_weight * 0.02f, 0.1f);
                }
            }

            yield return new WaitForEndOfFrame();
        }

        yield return null;
    }


    public void AddRotationX(float rotX)
    {
        // Only the x angle changes, and it is added to the pivot's current local angle.
        _rotationPivot.localEulerAngles = new Vector3(_rotationPivot.localEulerAngles.x + rotX, _rotationPivot.localEulerAngles.y, _rotationPivot.localEulerAngles.z);
    }

    public void SetRotation(Vector3 angles)
    {
        _rotationPivot.localEulerAngles = angles;
    }

    public Vector3 GetRotation()
    {
        return _rotationPivot.localEulerAngles;
    }

    /// <summary>
    /// Type 0 queues the sword power-up and type 1 queues the freeze power-up. Any other value is
    /// ignored.
    /// </summary>
    public void UsePowerUpAfterLanding(int type)
    {
        Debug.Log("UsePowerUpAfterLanding");
        if (type == 0)
        {
            _mustUsePowerUp0 = true;
        }
        if (type == 1)
        {
            _mustUsePowerUp1 = true;

        }
    }

    void CheckForMustDoActions()
    {
        if (_mustUsePowerUp0)
        {
            _mustUsePowerUp0 = false;
            CGameManager.Inst.UseSwordPowerUp();
        }

        if (_mustUsePowerUp1)
        {
            _mustUsePowerUp1 = false;
            CGameManager.Inst.UseFreezePowerUp();
        }
    }

    public void CheckForPowerUp()
    {
        CPowerUp powerUp = null;
        powerUp = CPowerUpManager.Inst.CheckIfTileOccupiedByPowerUp(_currentTileX,_currentTileY);

       
        // A power-up is marked collected only when AddPowerUp accepts it, so a rejected one stays
        // on the tile. The mission view is refreshed either way.
        if (powerUp != null && powerUp.GetState() != CPowerUp.State.COLLECTED && powerUp.GetState() != CPowerUp.State.DEAD)
        {
            Debug.Log(powerUp.name);
            if (powerUp._type == CPowerUp.PowerUpType.SWORD)
            {
                if (CGameManager.Inst.AddPowerUp(0))
                {
                    powerUp.SetState(CPowerUp.State.COLLECTED);
                }
            }

            if (powerUp._type == CPowerUp.PowerUpType.ICE)
            {
                if (CGameManager.Inst.AddPowerUp(1))
                {
                    powerUp.SetState(CPowerUp.State.COLLECTED);
                }
            }
        }
        CCanvasManager.Inst.UpdateMissionsView();
    }

    public void CheckForCollectible()
    {
        CCollectible collected = CCollectibleManager.Inst.CheckIfTileOccupiedByCollectible(_currentTileX, _currentTileY);

        if (collected != null && collected.GetState() != CCollectible.State.COLLECTED && collected.GetState() != CCollectible.State.DEAD)
        {
            // After each pickup the tile is queried again, and the loop continues until the query
            // returns nothing or an item that is already collected or dead. This lets one landing
            // gather every item on the tile.
            while (collected != null && (collected.GetState() != CCollectible.State.COLLECTED && collected.GetState() != CCollectible.State.DEAD))
            {
                if (collected._type == CCollectible.CollectibleType.COIN)
                {

                    CGameManager.Inst.AddHorseshoe(collected._coinValue);
                    collected.SetState(CCollectible.State.COLLECTED);

                    CGameManager.Inst.AddScore(collected.GetScore());
                }
                else if (collected._type == CCollectible.CollectibleType.KEY)
                {
                    collected.SetState(CCollectible.State.COLLECTED);
                    CGameManager.Inst.AddScore(collected.GetScore());
                    CGameManager.Inst._hasKey = true;
                }
                else if (collected._type == CCollectible.CollectibleType.LEVEL_CHEST)
                {
                    if (CGameManager.Inst._hasKey)
                    {
                        Debug.Log("grabs the level chest");
                        CGameManager.Inst.AddHorseshoe(collected._coinValue);
                        collected.SetState(CCollectible.State.COLLECTED);
                        CGameManager.Inst.AddScore(collected.GetScore());
                        CGameManager.Inst._chestCollected = true;
                    }
                    else
                    {
                        // Without the key, the level chest stays uncollected and this break is
                        // what ends the loop for it.
                        break;

                    }
                }
                else if (collected._type == CCollectible.CollectibleType.ADD_CHEST)
                {
                    Debug.Log("grabs the add chest");
                    CGameManager.Inst.AddHorseshoe(collected._coinValue);
                    collected.SetState(CCollectible.State.COLLECTED);
                    CGameManager.Inst.AddScore(collected.GetScore());
                }

                collected = CCollectibleManager.Inst.CheckIfTileOccupiedByCollectible(_currentTileX, _currentTileY);
            }
            CCanvasManager.Inst.UpdateMissionsView();
        }
    }

    public void CheckForEnemyPiece()
    {
        // Only the first enemy returned for the tile is captured.
        CPiece[] enemyPiece = CEnemyManager.Inst.CheckIfTileOccupiedByEnemy(_currentTileX, _currentTileY);

        if (enemyPiece != null)
        {
            CGameManager.Inst._camera.AddShake(_weight * 0.03f, 0.1f);
            enemyPiece[0].SetState(CPiece.State.DEAD);
            enemyPiece[0].MarkToDie();
            CGameManager.Inst.AddHorseshoe(enemyPiece[0].GetCoinValue());
            CEnemyManager.Inst.CheckForDeadEnemies();
            CGameManager.Inst.AddScore(enemyPiece[0].GetScore());

            // Each captured kind bumps its own mission counter; other piece kinds add none.
            if (enemyPiece[0]._pieceType == CPiece.PieceType.PAWN)
            {
                CGameManager.Inst.AddPawnCollected(1);
            }
            if (enemyPiece[0]._pieceType == CPiece.PieceType.BISHOP)
            {
                CGameManager.Inst.AddBishopCollected(1);
            }
            if (enemyPiece[0]._pieceType == CPiece.PieceType.ROOK)
            {
                CGameManager.Inst.AddRookCollected(1);
            }
            if (enemyPiece[0]._pieceType == CPiece.PieceType.KING)
            {
                CGameManager.Inst.AddKingCollected(1);
            }
            if (enemyPiece[0]._pieceType == CPiece.PieceType.QUEEN)
            {
                CGameManager.Inst.AddQueenCollected(1);
            }
            CCanvasManager.Inst.UpdateMissionsView();
        }
    }

    public void SetSkin(Skin aSkin)
    {
        _skin = aSkin;
        CSaveGameData.Inst._skinIndex = (int)aSkin;
        CSaveGameData.Save();
        // All skin objects are switched off and the chosen one on, so the enum value must be a
        // valid index into _skinPrefabs.
        for(int i = 0; i < _skinPrefabs.Count; i++)
        {
            _skinPrefabs[i].SetActive(false);
        }

        _skinPrefabs[(int)aSkin].SetActive(true);
        _anim = _skinPrefabs[(int)aSkin].GetComponentInChildren<Animator>();
    }
}
