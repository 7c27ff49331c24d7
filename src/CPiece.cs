/*
 * Base for every enemy piece: it keeps the tile coordinates, target tile and a state machine, and
 * animates moves between tiles. Subclasses fill targetX and targetY in EvaluatePosition, then call
 * MoveToTile directly or through MoveToEat. MoveToTile records the previous tile, takes heights
 * from the board and switches to MOVING, or to EATING when the player is on the target. Update
 * interpolates the transform each frame until the step fraction passes 1, kills the player when an
 * eating jump lands close, and flags pieces past the camera cube as OUT_OF_BOUNDS.
 */
using UnityEngine;

public class CPiece : MonoBehaviour
{
	#region Enums 

	public enum PieceType {PAWN, ROOK, BISHOP, KNIGHT, QUEEN, KING};
    public enum State {IDLE, MOVING,READY, EATING, DYING, DEAD, OUT_OF_BOUNDS, FALLING, WIN, SETTINGPOSITION, CONTINUE, MENU};

	#endregion
	
	#region SerializedVaribles

	public GameObject _movementParticleParent; 
	public GameObject _deathParticle;
	public GameObject _coinParticle;
	public AnimationCurve _hightCurve;
	public AnimationCurve _dephCurve;
	public AnimationCurve _sideCurve;
	public AnimationCurve _movementParticleSizeCurve;
	
	#endregion

	#region Private Variables

	/// <summary>
	/// Tile coordinates of the piece. Tile X maps to world x and tile Y to world z. During a move
	/// they already hold the destination, while _lastTileX and _lastTileY hold the origin.
	/// </summary>
	public float _currentTileX, _currentTileY;
	protected float _lastTileX, _lastTileY;

	/// <summary>
	/// Duration of a MOVING animation in seconds. Update divides elapsed time by it, so larger
	/// values are slower.
	/// </summary>
	protected float _moveSpeed;
	/// <summary>
	/// Elapsed time of the current move or eating jump, reset to 0 by MoveToTile.
	/// </summary>
	protected float time;

	public float targetX, targetY;	// Target tile of the movement

	public float _startingHeight, _finalHeight;
	/// <summary>
	/// Set by MoveToTile as current minus target tile, the reverse of the move. For example, moving
	/// from (2,5) to (3,6) stores (-1,-1).
	/// </summary>
	protected Vector2 _amountToMove;    // calculated direction to target

	[SerializeField] protected State _state, _previousState = State.IDLE;
	protected float _timeInState;

	public PieceType _pieceType;
	protected int _rangeY = 0;	// Enemy vertical awareness

	protected float _moveSpeedPerTile;

	[SerializeField] protected int _score; 
	[SerializeField] protected int _coinValue;

	private MeshRenderer _meshRend;
    /// <summary>
    /// Set to CGame's _freezeTurns when frozen and not changed elsewhere in this class.
    /// </summary>
    public int _freezeCounter;
    private bool _freezed;
	
	#endregion
    public float _maxHeight = 1.0f;
    protected float _weight = 1.0f;

    #region Unity Methods
    // Called before Start
    public void Awake()
	{
		// The world x and z where the piece is placed become both its starting tile and its
		// initial target.
		_currentTileX = transform.position.x;
		_currentTileY = transform.position.z;

		targetX = _currentTileX;
		targetY = _currentTileY;
	}

	// Called after Awake
	public void Start()
	{
		// Needs CEnemyManager to exist. The per-tile speed stays the move duration until a
		// subclass or MoveToEat replaces it.
		_moveSpeedPerTile = CSingleton<CEnemyManager>.Inst._moveSpeedPertile;
		_moveSpeed = _moveSpeedPerTile;
		// Expects the first child to carry the MeshRenderer that ChangeMaterial and Freeze
		// recolour.
		_meshRend = gameObject.transform.GetChild(0).GetComponent<MeshRenderer>();
    }

	// Called once per frame
	public void Update()
	{
		_timeInState += Time.deltaTime;

		if (_state == State.MOVING)
		{
			// Get the percentage
			time += Time.deltaTime;
			// For example, with _moveSpeed 0.5, after 0.25 s the step is 0.5 and the curves are
			// evaluated halfway.
			var step = time / _moveSpeed;

			if (step <= 1.0f)
			{
				// Lerp from start to end, using the percentage as t
                float newPosX = Mathf.Lerp(_lastTileX, _currentTileX, _sideCurve.Evaluate(step));
				float newPosZ = Mathf.Lerp(_lastTileY, _currentTileY, _dephCurve.Evaluate(step));
				// Height
				float height = Mathf.Lerp(_startingHeight, _finalHeight, _dephCurve.Evaluate(step));

				// Height follows the depth curve rather than a jump curve, so a plain move glides
				// between the two tile heights without an arc.
				transform.position = new Vector3(newPosX, height, newPosZ);

				if (_movementParticleParent != null)
				{
					float localParticleSize = Mathf.Lerp(0, 1, _movementParticleSizeCurve.Evaluate(step));
					_movementParticleParent.transform.localScale = new Vector3(localParticleSize, localParticleSize,localParticleSize);
				}
			}
			else
			{
				// Once the fraction passes 1, the piece snaps onto its tile. It then becomes
				// OUT_OF_BOUNDS if it is more than 4 units past the camera cube in z, and IDLE
				// otherwise.
				transform.position = new Vector3(_currentTileX, _finalHeight, _currentTileY);

				if (transform.position.z > CSingleton<CGameManager>.Inst._camera._cube.transform.position.z+4.0f)
				{
					SetState(State.OUT_OF_BOUNDS); 
				}
				else
				{
					SetState(State.IDLE);
				}
				// Returning skips the frame-end bounds check below, which this branch has just
				// done.
				return;
			}
		}
		else if (_state == State.EATING)
		{
            time += Time.deltaTime;
			// Eating jumps are timed by CGame's _continueTimer instead of _moveSpeed.
			var step = time / CSingleton<CGame>.Inst._continueTimer;

			if (step <= 1.0f)
			{
				// POS X Y
				float newPosX = Mathf.Lerp(_lastTileX, _currentTileX, _sideCurve.Evaluate(step));
				float newPosZ = Mathf.Lerp(_lastTileY, _currentTileY, _dephCurve.Evaluate(step));
				
				// Y
				float height = Mathf.Lerp(_startingHeight, _finalHeight, step);
				// The arc adds up to _maxHeight, shaped by _hightCurve, on top of the linear
				// height change, so each subclass's _maxHeight sets how high it leaps.
				float jumpHeight = Mathf.Lerp(0, _maxHeight, _hightCurve.Evaluate(step)) + height;
				transform.position = new Vector3(newPosX, jumpHeight, newPosZ);

				// The player dies once the jump is at least 65% done and within 0.885 units;
				// distances are compared squared to avoid a square root. A dead player is not
				// killed again.
				if (step >= 0.65f && CSingleton<CGameManager>.Inst._player != null && CSingleton<CGameManager>.Inst._player.GetState() != State.DEAD)
				{
					float dist = (CSingleton<CGameManager>.Inst._player.transform.position - transform.position).sqrMagnitude;
					
					if (dist < Mathf.Pow(0.885f, 2.0f))
					{
						CSingleton<CGameManager>.Inst._player.SetState(State.DEAD); 
						StartCoroutine(CSingleton<CGameManager>.Inst.ReturnToNormalTime());
					}
				}

				if (_movementParticleParent != null)
				{
					float localParticleSize = Mathf.Lerp(0, 1, _movementParticleSizeCurve.Evaluate(step));
					_movementParticleParent.transform.localScale = new Vector3(localParticleSize, localParticleSize,localParticleSize);
				}
			}
			else if (CSingleton<CGameManager>.Inst._player != null && CSingleton<CGameManager>.Inst._player.GetState() != State.DEAD)
			{
                // After the jump ends the piece stays in EATING, so this check runs every frame
                // until the player is dead or the state changes.
                float dist = (CSingleton<CGameManager>.Inst._player.transform.position - transform.position).sqrMagnitude;
                if (dist < Mathf.Pow(0.885f, 2.0f))
                {
                    CSingleton<CGameManager>.Inst._player.SetState(State.DEAD);
                    StartCoroutine(CSingleton<CGameManager>.Inst.ReturnToNormalTime());
                }
            }
		}

		// Runs every frame in every state except the finished-move frame above. While the piece
		// stays past the line, SetState is called again each frame, which resets _timeInState.
		if (transform.position.z > CSingleton<CGameManager>.Inst._camera._cube.transform.position.z + 4.0f)
		{
			SetState(State.OUT_OF_BOUNDS);
		}

	}
	#endregion

	#region Public Methods

	public virtual void MoveToTile(float tileX, float tileY)
	{
		// Computed before the legality test, so it changes even when the move is refused.
		_amountToMove.y = _currentTileY - tileY;
		_amountToMove.x = _currentTileX - tileX;

		// Only the column is checked, so rows are not limited here.
		if (LegalFinalPosition(tileX, tileY))
		{
			// The origin is saved before the current tile is overwritten, because Update
			// interpolates from it.
			_lastTileX = _currentTileX;
			_lastTileY = _currentTileY;

			_currentTileX = tileX;
			_currentTileY = tileY;

			// Height
			_startingHeight = transform.position.y;
			// If the board has no tile entry for the destination, the piece keeps its present
			// height as the end height.
			_finalHeight = _startingHeight;
			CBoard.CTileTable tile = CSingleton<CBoard>.Inst.GetTileTable((int)_currentTileX, (int)_currentTileY);
			
            if (tile != null)
            {
                _finalHeight = tile._height;
            }

			// The start height is also taken from the board when there is an entry, replacing the
			// transform height read above.
			tile = CSingleton<CBoard>.Inst.GetTileTable((int)_lastTileX, (int)_lastTileY);
			if (tile != null)
			{
				_startingHeight = tile._height;
			}

            // Restarting the timer before the state change makes the new animation begin at step
            // 0.
            time = 0;

            // Check if there is a player piece at the target tile
            if (CSingleton<CEnemyManager>.Inst.CheckIfTileOccupiedByPlayer(_currentTileX, _currentTileY))
            {
                // A target tile holding the player turns the move into an eating jump, with its
                // own timing and kill check in Update.
                SetState(State.EATING);
            }
            else
            {
                SetState(State.MOVING); 
            }
        } else
		{   
			Debug.Log("Ilegal destination tile");
		}
	}

    /// <summary>
    /// Accepts any row, but columns are limited to 0 to 5, so a tileX of 6 or -1 is refused.
    /// </summary>
    public virtual bool LegalFinalPosition(float tileX, float tileY)
	{
		if (tileX >= 0 && tileX <= 5)
		{
			return true;
		}

		return false;
	}

	//The function called each turn.
	public virtual void MoveOnce()
	{

	}

	//Calculates the state and next position of the enemy.
	public virtual void EvaluatePosition()
	{

	}

	//Checks if player overlaps any tile this enemy moves through during its turn, if it does, it consumes it.
	public virtual bool TryToEat()
	{
		return false;
	}

	//Returns the state of the piece
	public State GetState()
	{
		return _state;
	}

	// Sets everything depending on the state
	public virtual void SetState(State aState)
	{
		// Every call records the previous state and restarts _timeInState, even when the new state
		// equals the old one.
		_previousState = _state;
		_state = aState;
		_timeInState = 0;

		// States without a case, such as OUT_OF_BOUNDS or FALLING, change no particles or effects
		// here.
		switch (_state)
		{
			case State.IDLE:
			if (_movementParticleParent != null)
			{
				_movementParticleParent.SetActive(false);
			}
			break;

			case State.MOVING:
			if (_movementParticleParent != null)
			{
				_movementParticleParent.SetActive(true);
			}
			break;

			case State.EATING:
			if (_movementParticleParent != null)
			{
				_movementParticleParent.SetActive(true);
			}
			break;

			case State.DEAD:
			// Entering DEAD plays the death sound and spawns the particle, and each further
			// SetState(DEAD) does both again.
			CreateDeathParticles();
			break;
		}		
	}

	
	public virtual void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		// Draws the target tile in the editor, offset by half a unit in x and z.
		Gizmos.DrawWireCube(new Vector3(targetX + 0.5f, transform.position.y, targetY + 0.5f), Vector3.one);
	}

	public int GetScore()
	{
		return _score;
	}

	public int GetCoinValue()
	{
		return _coinValue;
	}

	public void MoveToEat(float aX, float aY, float aNumberOfTilesMoved)
	{
		// The speed must be set before MoveToTile. It applies when the move enters MOVING, while
		// EATING jumps use _continueTimer.
		_moveSpeed = CSingleton<CEnemyManager>.Inst.CalculateVelocity(aNumberOfTilesMoved);
		MoveToTile(aX, aY);
	}

	public void CreateDeathParticles()
    {
        CAudioManager.Inst.PlaySFX("SFX_Dead_02"); 
        // Spawned without a parent, so the effect is not destroyed along with this object.
        Instantiate(_deathParticle, new Vector3(transform.position.x + 0.5f, transform.position.y, transform.position.z + 0.5f), Quaternion.identity);
	}
	
	public void ChangeMaterial(Material mat)
    {
		_meshRend.material = mat;
    }

    public void Freeze(bool aFreeze)
    {
        _freezed = aFreeze;
        if (_freezed)
        {
            // Index 1 of CEnemyManager._materials is the frozen look and index 0 the normal one.
            // The turn counter is set only when freezing.
            ChangeMaterial(CSingleton<CEnemyManager>.Inst._materials[1]);
            _freezeCounter = CSingleton<CGame>.Inst._freezeTurns; 
        }
        else
        {
            ChangeMaterial(CSingleton<CEnemyManager>.Inst._materials[0]);
        }
    }

    public bool IsFreezed()
    {
        return _freezed;
    }

    public void MarkToDie()
    {
        // Only shows the coin popup worth _coinValue; the piece itself is not removed here.
        ShowCoin(_coinValue); 
    }

    private void ShowCoin(int coinValue)
    {
        // The popup is placed at a fixed offset and tilt from the piece and gets its number
        // through CRiseAndFade._value.
        CRiseAndFade coinScore = Instantiate(_coinParticle, transform.position + new Vector3(0.5f, 0.324f, 0.3f), transform.rotation * Quaternion.Euler(18.747f, 113.859f, -36f)).GetComponent<CRiseAndFade>();
        coinScore._value = coinValue;
    }

    #endregion
}
