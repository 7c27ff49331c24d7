/*
 * Drives a camera through a state machine in which `Update` moves the transform according to
 * `_state`, and `SetState` records the previous state, resets `_timeInState` and captures the
 * start and end points each state interpolates between. Most states keep an unshaken base pose in
 * `_unalteredePosition` and `_unalteredRotation` and add a fresh `CShakeManager` offset on top
 * each frame, so the shake never builds up in the base pose. Callers such as the game manager
 * request level follow-ups (`FollowTarget`, `StartFollowing`, `GoToPosition`) and the win, zoom
 * and menu sequences. Zooms are advanced from outside through `_externalFraction` or by the two
 * coroutines. Shake strength is shared with `CGame`, read once in `Start` and written back by
 * `AdjustShakeIntensity`.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CCamera : MonoBehaviour
{
    public enum State
    {
        START = 0,
        IDLE,
        FOLLOW_TARGET,
        MOVING_UP,
        READJUST_TO_TARGET,
        GO_TO_POSITION,
        PAUSED,
        ZOOM_IN,
        ZOOM_OUT,
        WIN,
        MENU,
        MENU_MOVE_TO_LEVEL,
        INTRO,
        MENU_CATCHING_TO_PLAYER
    }

    /// <summary>
    /// World point the camera is following, written by the follow methods and used by `SetState` to
    /// compute `_offset` and the readjust distance.
    /// </summary>
    public Vector3 _target;
    public Vector3 _offset;
    public Vector3 _added;
    public Vector3 _addedInit;
    public Vector3 _addedFinal;
    public bool _followOnlyZAxis;
    /// <summary>
    /// Current mode; `Update` checks it every frame, and it should only be changed through
    /// `SetState` so that `_timeInState` and the per-state endpoints stay consistent.
    /// </summary>
    [SerializeField] private State _state;
    private State _previousState;
    /// <summary>
    /// Seconds since the last `SetState`, used as the time input for the START, READJUST_TO_TARGET,
    /// WIN and MENU_CATCHING_TO_PLAYER animations.
    /// </summary>
    public float _timeInState;
    public float _smoothing = 5f;
    public GameObject _cube;
    public AnimationCurve _curve1;
    public float _readjustVelocity = 2f;


    /// <summary>
    /// Units per second the camera drifts toward -z in MOVING_UP and READJUST_TO_TARGET.
    /// </summary>
    private float _defaultSpeedf = 0.3f;
    private Vector3 finalPosition;
    private Vector3 initialPosition;
    public Vector3 _startingPosition;
    public Vector3 _startingRotation;
    /// <summary>
    /// Fraction of the win animation (0 to 1), not seconds, at which the door is told to open; with
    /// 0.5 and a 3 s duration that is 1.5 s in.
    /// </summary>
    public float _doorAnimationTiming = 0.5f;
    public float _winAnimationDurationf = 3f;
    private CShakeManager _shaker;

    [Header("End Level Curves")]
    public AnimationCurve _EndCurveY;
    public AnimationCurve _EndCurveZ;
    public AnimationCurve _EndCurveRotX;
    public AnimationCurve _EndCurveRotY;

    private Vector3 _lerpStartingPosition;
    private Vector3 _lerpFinalPosition;
    private Vector3 _lerpStartingRotation;
    private Vector3 _lerpFinalRotation;
    private Vector3 _lerpPlayerStartingRotation;
    private Vector3 _continuePosition;
    /// <summary>
    /// Zoom progress from 0 to 1, set by `ZoomIn` or `ZoomInRoutine`; it starts at 1 and
    /// `SetState(ZOOM_IN)` resets it to 0.
    /// </summary>
    private float _externalFraction = 1f;

    public Vector3 _menuVeloctiy;
    public Vector3 _menuAcceleration;

    public Vector3 _desiredPosition;
    /// <summary>
    /// Base position without shake; every shaking state rebuilds the transform from this plus the
    /// current shake sample.
    /// </summary>
    public Vector3 _unalteredePosition;

    public float _shakeIntensity = 1f;

    private float _rotateGeneralIntensity = 6f;
    private float _shakeGeneralIntensity = 1f;

    public Vector3 _unalteredRotation;

    private void Start()
    {
        _shaker = GetComponent<CShakeManager>();
        // Shake is limited to the Y and Z axes; the Z roll below reuses only the Y component of
        // the shake sample.
        _shaker.SetYZOnly(true);
        _shakeIntensity = CSingleton<CGame>.Inst._shakeIntensity;

        // When only Z is followed, the X and Y offsets are cleared so that follow targets never
        // move the camera sideways or vertically.
        if (_followOnlyZAxis)
        {
            _offset.y = _offset.x = 0f;
        }
        // The starting pose is the anchor for the START intro, for ZOOM_IN's X, and for the X/Y
        // snap when the menu Z range is clamped.
        _startingPosition = transform.position;
        _startingRotation = transform.localEulerAngles;

        _desiredPosition = transform.position;

        _unalteredePosition = transform.localPosition;
        _unalteredRotation = transform.localEulerAngles;
        SetState(State.IDLE);
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            Debug.Log("do test shake");
            // Debug key that adds a 0.5-strength, 0.3 s finite shake.
            _shaker.AddShake(0.5f, 0.3f, false);
        }

        _timeInState += Time.deltaTime;
        if (_state == State.IDLE)
        {
            // IDLE leaves the base pose unchanged and only adds shake; the roll is the Y shake
            // sample times 6 degrees times the user intensity.
            transform.position = _unalteredePosition + (_shaker.SmoothShake(2f) * _shakeGeneralIntensity * _shakeIntensity);
            transform.localRotation = Quaternion.Euler(_unalteredRotation + new Vector3(0, 0, _shaker.SmoothShake(2f).y * _rotateGeneralIntensity * _shakeIntensity));
            // sacudida

        }
        else if (_state == State.FOLLOW_TARGET)
        {
        }
        else if (_state == State.MOVING_UP)
        {
            // The base position moves toward -z at 0.3 units/s, so after 10 s it has moved 3
            // units, and the shake is applied to that moving base.
            _unalteredePosition -= Vector3.forward * Time.deltaTime * _defaultSpeedf;
            transform.localPosition = _unalteredePosition + (_shaker.SmoothShake(2f) * _shakeGeneralIntensity * _shakeIntensity);
            transform.localRotation = Quaternion.Euler(_unalteredRotation + new Vector3(0, 0, _shaker.SmoothShake(2f).y * _rotateGeneralIntensity * _shakeIntensity));

        }
        else if (_state == State.READJUST_TO_TARGET)
        {
            // The target end point keeps moving at the same speed as MOVING_UP, so the camera does
            // not stop short of where it would have been.
            finalPosition -= Vector3.forward * Time.deltaTime * _defaultSpeedf;
            // `_curve1` is evaluated at raw seconds in the state, so its time axis sets how long
            // the readjustment takes.
            _unalteredePosition = Vector3.Lerp(initialPosition, finalPosition + _offset, _curve1.Evaluate(_timeInState));
            transform.localPosition = _unalteredePosition + _shaker.SmoothShake(2f) * _shakeIntensity;
            transform.localRotation = Quaternion.Euler(_unalteredRotation + new Vector3(0, 0, _shaker.SmoothShake(2f).y * _rotateGeneralIntensity * _shakeIntensity));
            // During readjustment, if the player ends up too far ahead of the reference cube, the
            // game is lost.
            if (CheckPlayerRelativePosition())
            {
                CSingleton<CGameManager>.Inst.GameOver();
            }

        }
        else if (_state == State.GO_TO_POSITION)
        {

        }
        else if (_state == State.PAUSED)
        {

        }
        else if (_state == State.WIN)
        {
            // Normalized progress; with a 3 s duration, 1.5 s gives t0 = 0.5.
            float t0 = _timeInState / _winAnimationDurationf;
            if (t0 <= 1f)
            {

                // Position, rotation and the player tilt all use `_EndCurveRotY`, so they move in
                // step. The camera drops 5.5 units, moves 4 units toward -z and pitches up to 60
                // degrees.
                _unalteredePosition = Vector3.Lerp(_lerpStartingPosition, _lerpFinalPosition, _EndCurveRotY.Evaluate(t0));
                transform.localPosition = _unalteredePosition + _shaker.SmoothShake(2f) * _shakeIntensity;

                _unalteredRotation = Vector3.Lerp(_lerpStartingRotation, _lerpFinalRotation, _EndCurveRotY.Evaluate(t0));
                transform.localRotation = Quaternion.Euler(_unalteredRotation + new Vector3(0, 0, _shaker.SmoothShake(2f).y * _rotateGeneralIntensity * _shakeIntensity));

                // The player is tilted up to 30 degrees on X, starting from the rotation it had
                // when WIN was entered.
                CSingleton<CGameManager>.Inst._player.SetRotation(Vector3.Lerp(_lerpPlayerStartingRotation, _lerpPlayerStartingRotation + new Vector3(30f, 0, 0), _EndCurveRotY.Evaluate(t0)));
                if (t0 >= _doorAnimationTiming)
                {
                    CSingleton<CGameManager>.Inst._doorAnim.SetBool("open", true);
                }

            }
            else
            {
                // After the animation ends, the final pose is held with only the shake added; the
                // `return` has no effect because nothing follows this branch.
                transform.localPosition = _unalteredePosition + _shaker.SmoothShake(2f) * _shakeGeneralIntensity * _shakeIntensity;
                transform.localRotation = Quaternion.Euler(_unalteredRotation + new Vector3(0, 0, _shaker.SmoothShake(2f).y * _rotateGeneralIntensity * _shakeIntensity));
                return;
            }

        }
        else if (_state == State.START)
        {
            // The intro takes 1.5 s. The camera eases from 2 units higher and 5 units further
            // along +z, with a pitch 7 degrees lower, into the starting pose. The yaw start and
            // end are the same, so it stays fixed.
            float t = _timeInState / 1.5f;
            if (t <= 1)
            {

                float y = Mathfx.Hermite(_startingPosition.y + 2, _startingPosition.y, t);
                float x = _unalteredePosition.x;
                float z = Mathfx.Hermite(_startingPosition.z + 5, _startingPosition.z, t);
                _unalteredePosition = new Vector3(x, y, z);
                transform.localPosition = _unalteredePosition + _shaker.SmoothShake(2f) * _shakeGeneralIntensity * _shakeIntensity;

                float xr = Mathfx.Hermite(_startingRotation.x - 7, _startingRotation.x, t);
                float yr = Mathfx.Hermite(_startingRotation.y, _startingRotation.y, t);
                float zr = _startingRotation.z;
                _unalteredRotation = new Vector3(xr, yr, zr);
                transform.localEulerAngles = _unalteredRotation + new Vector3(0, 0, _shaker.SmoothShake(2f).y * _rotateGeneralIntensity * _shakeIntensity);
            }
            else
            {
                transform.localPosition = _unalteredePosition + _shaker.SmoothShake(2f) * _shakeGeneralIntensity * _shakeIntensity;
                transform.localRotation = Quaternion.Euler(_unalteredRotation + new Vector3(0, 0, _shaker.SmoothShake(2f).y * _rotateGeneralIntensity * _shakeIntensity));
            }
        }
        else if (_state == State.ZOOM_IN)
        {
            // Progress comes from outside rather than from `_timeInState`, so the zoom stops
            // moving when the driver stops updating the fraction. Values above 1 leave the last
            // frame's pose in place.
            float fraction = _externalFraction;
            if (fraction <= 1)
            {
                float y = Mathfx.Hermite(_lerpStartingPosition.y, _lerpFinalPosition.y, fraction);
                // X eases from the starting X rather than from the zoom's own start position, so
                // any sideways offset is removed as the zoom progresses.
                float x = Mathfx.Hermite(_startingPosition.x, _lerpFinalPosition.x, fraction);
                float z = Mathfx.Hermite(_lerpStartingPosition.z, _lerpFinalPosition.z, fraction);

                transform.localPosition = new Vector3(x, y, z) + _shaker.SmoothShake(2f) * _shakeIntensity;

            }
        }
        else if (_state == State.MENU)
        {
            // Frame-rate-dependent exponential approach: each frame covers `deltaTime*6.5` of the
            // remaining gap, about 11% at 60 fps.
            transform.position = Vector3.Lerp(transform.position, _desiredPosition, Time.deltaTime * 6.5f);
            // Z is kept within [-55, 13.1]. Out of range, X and Y snap back to the start and the
            // desired point is reset to the clamped spot, so the camera stops pushing past the
            // edge.
            if (transform.position.z > 13.1f)
            {
                transform.position = new Vector3(_startingPosition.x, _startingPosition.y, 13.1f);
                _desiredPosition = transform.position;
            }
            else if (transform.position.z < -55)
            {
                transform.position = new Vector3(_startingPosition.x, _startingPosition.y, -55);
                _desiredPosition = transform.position;
            }
        }
        else if (_state == State.MENU_MOVE_TO_LEVEL)
        {
            // Same clamping as MENU but a slower approach factor of 2.5, for the move toward a
            // selected level.
            transform.position = Vector3.Lerp(transform.position, _desiredPosition, Time.deltaTime * 2.5f);
            if (transform.position.z > 13.1f)
            {
                transform.position = new Vector3(_startingPosition.x, _startingPosition.y, 13.1f);
                _desiredPosition = transform.position;
            }
            else if (transform.position.z < -55)
            {
                transform.position = new Vector3(_startingPosition.x, _startingPosition.y, -55);
                _desiredPosition = transform.position;
            }
        }
        else if (_state == State.INTRO)
        {
        }
        else if (_state == State.MENU_CATCHING_TO_PLAYER)
        {
            // After the first menu entry, the camera jumps straight to the player. The distance
            // check below then passes on the same frame, and the state switches to MENU.
            if (!CSingleton<CGame>.Inst._firstTimeEntryMenu)
            {
                Debug.Log("está desactivado");
                transform.position = _desiredPosition;
            }
            // On first entry, the camera eases over 5 s. Because Hermite starts from the current
            // position each frame, it closes in faster than a plain Hermite curve would.
            transform.position = Mathfx.Hermite(transform.position, _desiredPosition, _timeInState / 5f);
            float sqrDistance = (transform.position - _desiredPosition).sqrMagnitude;
            // A squared distance below 0.05 means within about 0.22 units. `SetState(MENU)` then
            // recomputes `_desiredPosition` from the player.
            if (sqrDistance < 0.05f)
            {
                SetState(State.MENU);
                if (CSingleton<CGame>.Inst._firstTimeEntryMenu)
                {
                    CSingleton<CGame>.Inst._firstTimeEntryMenu = false;
                    Debug.Log("está activo");
                }
            }
        }
    }

    /// <summary>
    /// Starts a readjustment toward `aTarget`'s Z when the target lies more than 3.75 units behind
    /// the cube along Z (dist = cube.z - target.z), or always when `considerDistance` is false.
    /// Otherwise only `_target` is updated.
    /// </summary>
    public void FollowTarget(Vector3 aTarget, bool considerDistance = true)
    {
        float dist = -aTarget.z + _cube.transform.position.z;
        _target = aTarget;

        if (dist > 3.75f && considerDistance)
        {
            // `SetState` is called before `finalPosition` is assigned; it captures
            // `initialPosition` and uses `_target`, which must already be set above.
            CSingleton<CGameManager>.Inst._camera.SetState(State.READJUST_TO_TARGET);
            finalPosition = new Vector3(transform.position.x, transform.position.y, _target.z);
            // In this branch dist already exceeds 3.75, so the inner test always sets 2.8.
            _readjustVelocity = 2.5f;
            if (dist > 3f)
            {
                _readjustVelocity = 2.8f;
            }

        }
        else if (!considerDistance)
        {
            CSingleton<CGameManager>.Inst._camera.SetState(State.READJUST_TO_TARGET);
            finalPosition = new Vector3(transform.position.x, transform.position.y, _target.z);
            _readjustVelocity = 2.5f;
            if (dist > 3f)
            {
                _readjustVelocity = 2.8f;
            }
        }


    }

    /// <summary>
    /// Always enters READJUST_TO_TARGET. By default it aims at the player's `_startingY` minus 1
    /// used as a Z value, and it aims at the target's Z only when the target is more than 2 units
    /// behind the cube.
    /// </summary>
    public void StartFollowing(Vector3 aTarget)
    {
        float dist = -aTarget.z + _cube.transform.position.z;
        _target = aTarget;
        CSingleton<CGameManager>.Inst._camera.SetState(State.READJUST_TO_TARGET);
        finalPosition = new Vector3(transform.position.x, transform.position.y, CSingleton<CGameManager>.Inst._player._startingY - 1);
        if (dist > 2f)
        {
            finalPosition = new Vector3(transform.position.x, transform.position.y, _target.z);
            _readjustVelocity = 2.5f;
            if (dist > 3f)
            {
                _readjustVelocity = 2.8f;
            }
        }
    }

    /// <summary>
    /// Unconditional version of `FollowTarget`: always readjusts toward `aTarget`'s Z while keeping
    /// the current X and Y.
    /// </summary>
    public void GoToPosition(Vector3 aTarget)
    {
        float dist = -aTarget.z + _cube.transform.position.z;
        _target = aTarget;
        CSingleton<CGameManager>.Inst._camera.SetState(State.READJUST_TO_TARGET);
        finalPosition = new Vector3(transform.position.x, transform.position.y, _target.z);
        _readjustVelocity = 2.5f;
        if (dist > 3f)
        {
            _readjustVelocity = 2.8f;
        }
    }


    /// <summary>
    /// Stores the current world position and `aPosition` as the interpolation endpoints, then
    /// switches to GO_TO_POSITION.
    /// </summary>
    public void LerpToPosition(Vector3 aPosition)
    {
        _lerpFinalPosition = aPosition;
        _lerpStartingPosition = new Vector3(transform.position.x, transform.position.y, transform.position.z);
        SetState(State.GO_TO_POSITION);
    }

    /// <summary>
    /// Expected range is 0 to 1 while in ZOOM_IN.
    /// </summary>
    public void ZoomIn(float fraction)
    {
        _externalFraction = fraction;
    }

    /// <summary>
    /// `aAlignXToPlayer` is only read for ZOOM_IN. Each call sets the previous state and resets the
    /// state timer, even if the state does not change.
    /// </summary>
    public void SetState(State aState, bool aAlignXToPlayer = false)
    {
        _previousState = _state;
        _state = aState;
        _timeInState = 0;

        if (aState == State.FOLLOW_TARGET)
        {
            // The offset is the camera's displacement from the target, so following preserves the
            // current framing.
            _offset = -_target + transform.position;
            if (_followOnlyZAxis)
            {
                _offset.y = _offset.x = 0f;
            }
            _addedInit = Vector3.zero;
            _addedFinal = Vector3.right * 0.05f;


        }
        else if (aState == State.READJUST_TO_TARGET)
        {
            initialPosition = transform.position;
            float dist = -_target.z + _cube.transform.position.z;
            _addedFinal = Vector3.zero;
            // Per-frame Z nudge scaled by distance. For example, dist 6 with smoothing 5 gives
            // -6/300 = -0.02.
            _addedInit = new Vector3(0, 0, -dist / (60f * _smoothing));

        }
        else if (aState == State.WIN)
        {
            _lerpStartingPosition = transform.position;
            _lerpFinalPosition = _lerpStartingPosition + new Vector3(0f, -5.5f, -4f);

            _lerpPlayerStartingRotation = CSingleton<CGameManager>.Inst._player.GetRotation();
            _lerpStartingRotation = transform.rotation.eulerAngles;
            // The end rotation pitches the camera 60 degrees on X from its current euler angles.
            _lerpFinalRotation = _lerpStartingRotation + new Vector3(-60f, 0f, 0f);
        }
        else if (aState == State.ZOOM_IN)
        {
            _externalFraction = 0f;
            // Remembers where the zoom began so that ZOOM_OUT can return there.
            _continuePosition = transform.position;
            _lerpStartingPosition = transform.position;
            // The zoom covers 40% of the way toward the player: a camera at z=0 with the player at
            // z=10 ends at z=4.
            _lerpFinalPosition = _lerpStartingPosition + (CSingleton<CGameManager>.Inst._player.transform.position - _lerpStartingPosition) / 2.5f;

            if (aAlignXToPlayer)
            {
                _lerpFinalPosition.x = CSingleton<CGameManager>.Inst._player.transform.position.x + 0.5f;
            }
            
        }
        else if (aState == State.ZOOM_OUT)
        {
            _lerpStartingPosition = transform.position;
            // Returns to the position saved when ZOOM_IN was entered; `ZoomOutRoutine` performs
            // the movement.
            _lerpFinalPosition = _continuePosition;
        }
        else if (aState == State.MENU)
        {
            CSingleton<CGameManager>.Inst._playingIntro = false;
            // The menu target keeps the current X and Y and places Z at the player's Z plus the
            // follow offset.
            _desiredPosition = new Vector3(transform.position.x, transform.position.y, CSingleton<CGameManager>.Inst._player.transform.position.z + _offset.z);
        }
        else if (aState == State.INTRO)
        {

        }
        else if(aState == State.MENU_CATCHING_TO_PLAYER)
        {
            _desiredPosition = new Vector3(transform.position.x, transform.position.y, CSingleton<CGameManager>.Inst._player.transform.position.z + _offset.z);
        }
    }

    public State GetState()
    {
        return _state;
    }

    public State GetPreviousState()
    {
        return _previousState;
    }

    /// <summary>
    /// True when the cube is more than 0.7 units behind the player along Z. For example, player z=5
    /// and cube z=4.2 returns true.
    /// </summary>
    public bool CheckPlayerRelativePosition()
    {
        if (_cube.transform.position.z < (CSingleton<CGameManager>.Inst._player.transform.position.z - 0.7f))
        {
            return true;
        }
        return false;

    }

    public void AddShake(float aShakeAmount = 0.1f, float aShakeDuration = 0.3f, bool aIsInfinitte = false)
    {
        _shaker.AddShake(aShakeAmount, aShakeDuration, aIsInfinitte);
    }

    public void StopInfiniteShakes()
    {
        _shaker.StopInfiniteShakes();
    }

    /// <summary>
    /// Moves from `_lerpStartingPosition` to `_lerpFinalPosition` over 0.75 s. It writes the
    /// position after each end-of-frame wait, and because `Lerp` clamps, a final fraction slightly
    /// above 1 lands exactly on the end point.
    /// </summary>
    public IEnumerator ZoomOutRoutine()
    {
        float time = 0f;
        float fraction = time / 0.75f;
        while (fraction <= 1)
        {
            time += Time.deltaTime;
            fraction = time / 0.75f;

            yield return new WaitForEndOfFrame();
            transform.position = Vector3.Lerp(_lerpStartingPosition, _lerpFinalPosition, fraction);
        }

        yield return null;
    }

    /// <summary>
    /// Advances `_externalFraction` from 0 toward 1 over 1.5 s for the ZOOM_IN branch of `Update`.
    /// The last value written is just above 1, which that branch ignores.
    /// </summary>
    public IEnumerator ZoomInRoutine()
    {
        float time = 0f;
        float fraction = time / 1.5f;
        while (fraction <= 1)
        {
            time += Time.deltaTime;
            fraction = time / 1.5f;
            _externalFraction = fraction;
            yield return new WaitForEndOfFrame();
        }
        yield return null;
    }

    /// <summary>
    /// True within about 0.316 units (the square root of 0.1) of `_desiredPosition`, which is the
    /// point the menu states move toward.
    /// </summary>
    public bool AlmostStopped()
    {
        float sqrMagnitude = (transform.position - _desiredPosition).sqrMagnitude;
        if (sqrMagnitude < 0.1f)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Inverts and doubles a slider value, then clamps the result to [0, 2]: 0 gives 2, 0.5 gives 1
    /// and 1 gives 0. It stores the result in `CGame` so that the next `Start` picks it up.
    /// </summary>
    public void AdjustShakeIntensity(float anAmount)
    {
        anAmount = 1 - anAmount;
        anAmount *= 2;
        _shakeIntensity = Mathf.Clamp(anAmount, 0f, 2f);
        CSingleton<CGame>.Inst._shakeIntensity = _shakeIntensity;
    }
}
