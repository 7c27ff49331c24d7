/*
 * Tracks every live enemy piece on the board and runs the enemies' turn: sorting them, settling
 * each one's target tile, moving or thawing each, and removing the dead. Turns begin with
 * MoveEnemies, which starts a coroutine that clears dead pieces, resets and re-evaluates targets,
 * moves each unfrozen piece once, then evaluates and clears again. The occupancy queries compare
 * tiles against enemies' current and target positions and the game manager's player, so pieces can
 * avoid each other while deciding. Area and row effects mark pieces DEAD and then call
 * CheckForDeadEnemies, which destroys them and, in endless mode, lowers the spawner's piece total.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class CEnemyManager : CSingleton<CEnemyManager>
{
    /// <summary>
    /// Base seconds per tile for CalculateVelocity; also the upper limit of each step's reduction
    /// there.
    /// </summary>
    public float _moveSpeedPertile = 0.2f;
    /// <summary>
    /// Amount the per-step reduction grows by in CalculateVelocity; once it reaches the base speed,
    /// further steps add nothing.
    /// </summary>
    public float _incrementPerTile = 0.1f;
    public List<CPiece> _enemies = new List<CPiece>();
    /// <summary>
    /// Set while MoveEnemiesOneByOne is evaluating and moving pieces; FinishedMoving reports its
    /// inverse.
    /// </summary>
    public bool _moving;
    private bool _endless = false;
    public List<Material> _materials;

    private void Start()
    {
        // Read once here, so a later change to the game manager's flag is not seen by this
        // manager.
        _endless = CSingleton<CGameManager>.Inst._endless;
    }


    private void Update()
    {
    }

    public bool TryToKill()
    {
        if (_enemies.Count == 0)
        {
            return false;
        }
        else
        {
            // Sorting first means the piece furthest along the Y axis gets the first chance; the
            // loop stops at the first unfrozen piece whose TryToEat succeeds, so at most one piece
            // eats per call.
            OrderEnemies();
            for (int i = 0; i < _enemies.Count; i++)
            {
                if (!_enemies[i].IsFreezed())
                {
                    if (_enemies[i].TryToEat())
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }

    public void MoveEnemies()
    {
        if (_endless)
        {
            // In endless mode the spawner runs before the empty check, on every call.
            CSingleton<CSpawner>.Inst.Spawn();
        }
        if (_enemies.Count == 0)
        {
            return;
        }
        OrderEnemies();
        StartCoroutine(MoveEnemiesOneByOne());
    }

    public void OrderEnemies()
    {
        // Builds a new list, highest Y first and then highest X; for pieces at (1,3), (2,3) and
        // (0,5) the order becomes (0,5), (2,3), (1,3).
        _enemies = _enemies.OrderByDescending(x => x._currentTileY).ThenByDescending(x => x._currentTileX).ToList();
    }

    public void EvaluateEnemyPositions()
    {
        // Targets are reset to current tiles first, so each evaluation starts from where pieces
        // stand and not from last turn's targets.
        ResetEnemiesTarget();
        for (int i = 0; i < _enemies.Count; i++)
        {
            if (!_enemies[i].IsFreezed())
            {
                _enemies[i].EvaluatePosition();
            }
        }
    }

    /// <summary>
    /// All the work runs before the single yield, so the whole turn finishes in the frame
    /// StartCoroutine is called and _moving is back to false before control returns.
    /// </summary>
    public IEnumerator MoveEnemiesOneByOne()
    {
        // Dead pieces are removed before targets are evaluated, so they do not block tiles for the
        // living.
        CheckForDeadEnemies();
        if (_enemies.Count > 0)
        {
            _moving = true;
            EvaluateEnemyPositions();
            for (int i = 0; i < _enemies.Count; i++)
            {
                // DYING pieces are skipped too, though they stay in the list until marked DEAD and
                // cleared.
                if (_enemies[i].GetState() != CPiece.State.DEAD && _enemies[i].GetState() != CPiece.State.DYING)
                {
                    if (!_enemies[i].IsFreezed())
                    {
                        _enemies[i].MoveOnce();
                    }
                    else
                    {
                        // A frozen piece uses up its turn counting down; when the counter reaches
                        // zero it is unfrozen but still does not move until the next turn.
                        _enemies[i]._freezeCounter -= 1;
                        if (_enemies[i]._freezeCounter <= 0)
                        {
                            _enemies[i].Freeze(false);
                        }
                    }
                }
            }

            // Second evaluation refreshes targets from the positions reached after moving.
            EvaluateEnemyPositions();
            _moving = false;
        }
        CheckForDeadEnemies();
        yield return null;
    }

    /// <summary>
    /// DEAD pieces count as idle, and an empty list returns true.
    /// </summary>
    public bool CheckForIdle()
    {
        for (int i = 0; i < _enemies.Count; i++)
        {
            if (_enemies[i].GetState() != CPiece.State.IDLE && _enemies[i].GetState() != CPiece.State.DEAD)
            {
                return false;
            }
        }
        return true;
    }
    public bool CheckIfTileOccupied(float tileX, float tileY)
    {
        for (int i = 0; i < _enemies.Count; i++)
        {
            float tileXE = _enemies[i]._currentTileX;
            float tileYE = _enemies[i]._currentTileY;

            if (tileXE == tileX && tileYE == tileY)
            {
                return true;
            }
        }
        // The player's tile is taken too, also when no enemy is left.
        return CheckIfTileOccupiedByPlayer(tileX, tileY);
    }

    /// <summary>
    /// The default -100 means no piece is asking; when a piece's own tile is passed, the enemy
    /// standing there is skipped entirely, so its own position and target never block it. A match
    /// on the player's tile, an enemy's current tile or an enemy's target tile returns true.
    /// </summary>
    public bool CheckIfTileOccupiedOrTargeted(float tileX, float tileY, float aPieceChekingX = -100, float aPieceChekingY = -100)
    {
        for (int i = 0; i < _enemies.Count; i++)
        {
            float tileXE = _enemies[i]._currentTileX;
            float tileYE = _enemies[i]._currentTileY;
            float tileXTargetE = _enemies[i].targetX;
            float tileYTargetE = _enemies[i].targetY;

            float tileXP = CSingleton<CGameManager>.Inst._player._currentTileX;
            float tileYP = CSingleton<CGameManager>.Inst._player._currentTileY;

            if (tileX == tileXP && tileY == tileYP)
            {
                return true;
            }

            if (aPieceChekingX != -100)
            {
                if (tileXE == aPieceChekingX && tileYE == aPieceChekingY)
                {
                    continue;
                }
                if (tileXE == tileX && tileYE == tileY)
                {
                    return true;
                }
                if (tileX == tileXTargetE && tileY == tileYTargetE)
                {
                    return true;
                }
            }
            else
            {
                if (tileXE == tileX && tileYE == tileY)
                {
                    return true;
                }
                if (tileX == tileXTargetE && tileY == tileYTargetE)
                {
                    return true;
                }
            }
        }
        return false;
    }
    public bool CheckIfTileOccupiedByPlayer(float tileX, float tileY)
    {
        // The player's tile is taken also when no enemy is left.
        return tileX == CSingleton<CGameManager>.Inst._player._currentTileX && tileY == CSingleton<CGameManager>.Inst._player._currentTileY;
    }

    /// <summary>
    /// Returns null rather than an empty array when no enemy stands on the tile, so callers must
    /// check for null.
    /// </summary>
    public CPiece[] CheckIfTileOccupiedByEnemy(float tileX, float tileY)
    {
        List<CPiece> pieces = new List<CPiece>();
        for (int i = 0; i < _enemies.Count; i++)
        {
            float tileXE = _enemies[i]._currentTileX;
            float tileYE = _enemies[i]._currentTileY;

            if (tileXE == tileX && tileYE == tileY)
            {
                pieces.Add(_enemies[i]);
            }
        }
        if (pieces.Count > 0)
        {
            return pieces.ToArray();
        }
        return null;
    }

    /// <summary>
    /// Returns only the first enemy in list order whose target is the tile.
    /// </summary>
    public CPiece CheckIfTileTargetedByEnemy(float tileX, float tileY)
    {
        for (int i = 0; i < _enemies.Count; i++)
        {
            float tileXTargetE = _enemies[i].targetX;
            float tileYTargetE = _enemies[i].targetY;

            if (tileX == tileXTargetE && tileY == tileYTargetE)
            {
                return _enemies[i];
            }
        }
        return null;
    }

    public void CheckForDeadEnemies()
    {
        if (_enemies.Count == 0)
        {
            return;
        }
        // Walking backwards keeps RemoveAt from shifting an unvisited piece into the current
        // index.
        for (int i = _enemies.Count - 1; i >= 0; i--)
        {
            if (_enemies[i].GetState() == CPiece.State.DEAD)
            {
                Destroy(_enemies[i].gameObject);
                _enemies.RemoveAt(i);
                if (_endless)
                {
                    CSingleton<CSpawner>.Inst.SetTotalPieces(CSingleton<CSpawner>.Inst.GetTotalPieces() - 1);
                }
            }
            else if (_enemies[i].GetState() == CPiece.State.OUT_OF_BOUNDS)
            {
                Destroy(_enemies[i].gameObject);
                _enemies.RemoveAt(i);
                if (_endless)
                {
                    CSingleton<CSpawner>.Inst.SetTotalPieces(CSingleton<CSpawner>.Inst.GetTotalPieces() - 1);
                }
            }
        }

    }

    public void ResetEnemiesTarget()
    {
        for (int i = 0; i < _enemies.Count; i++)
        {
            _enemies[i].targetX = _enemies[i]._currentTileX;
            _enemies[i].targetY = _enemies[i]._currentTileY;
        }
    }

    public bool FinishedMoving()
    {
        return !_moving;
    }

    /// <summary>
    /// Sums decreasing steps: with base 0.2 and increment 0.1, calling with 3 adds (0.2 - 0.1) / 1
    /// = 0.1 for i = 1 and (0.2 - 0.2) / 2 = 0 for i = 2, giving 0.3. Any value of 1 or less
    /// returns the base speed.
    /// </summary>
    public float CalculateVelocity(float aNumberOfTimes)
    {
        float baseSpeed = _moveSpeedPertile;
        float velocity = baseSpeed;
        for (int i = 1; i < aNumberOfTimes; i++)
        {
            velocity += (baseSpeed - Mathf.Clamp(_incrementPerTile * i, 0f, baseSpeed)) / i;
        }
        return velocity;
    }

    /// <summary>
    /// Only changes state; the pieces stay in the list until CheckForDeadEnemies runs.
    /// </summary>
    public void KillDyingPieces()
    {
        for (int i = 0; i < _enemies.Count; i++)
        {
            if (_enemies[i].GetState() == CPiece.State.DYING)
            {
                _enemies[i].SetState(CPiece.State.DEAD);
            }
        }
    }

    public void FreezeAllEnemies()
    {
        for (int i = 0; i < _enemies.Count; i++)
        {
            _enemies[i].Freeze(true);
        }
    }

    /// <summary>
    /// Covers a square of side 2 * aRadius + 1 centred on the player, so a radius of 1 freezes
    /// enemies in the 3 by 3 block including diagonals.
    /// </summary>
    public void FreezeAllEnemiesInArea(int aRadius)
    {
        float playerTileX = CSingleton<CGameManager>.Inst._player._currentTileX;
        float playerTileY = CSingleton<CGameManager>.Inst._player._currentTileY;
        for (int i = 0; i < _enemies.Count; i++)
        {
            for (int j = -aRadius; j < (aRadius + 1); j++)
            {
                for (int z = -aRadius; z < (aRadius + 1); z++)
                {
                    if (playerTileX + j == _enemies[i]._currentTileX && playerTileY + z == _enemies[i]._currentTileY)
                    {
                        _enemies[i].Freeze(true);
                    }
                }
            }
        }
    }

    public void KillEnemiesInRows(int aHighRow, int aLowRow, bool countsToMission = false)
    {
        for (int i = 0; i < _enemies.Count; i++)
        {
            // The inner loop runs from aLowRow up to aHighRow, so rows are matched only when aLowRow is not
            // greater than aHighRow; with aLowRow = 2 and aHighRow = 5, rows 2 through 5 die, and with the
            // arguments reversed nothing dies.
            for (int j = aLowRow; j <= aHighRow; j++)
            {
                if (_enemies[i]._currentTileY == j)
                {
                    _enemies[i].SetState(CPiece.State.DEAD);
                    if (countsToMission)
                    {
                        CountEnemyForMision(_enemies[i]);
                    }
                }
            }
        }
        // Marked pieces are destroyed and removed straight away rather than on the next turn.
        CheckForDeadEnemies();
    }

    public void DestroyEnemiesArroundPlayer(int range)
    {
        // Player coordinates are truncated to int before building the square of tiles to check.
        int playerTileX = (int)CSingleton<CGameManager>.Inst._player._currentTileX;
        int playerTileY = (int)CSingleton<CGameManager>.Inst._player._currentTileY;
        for (int j = playerTileX - range; j < (playerTileX + range + 1); j++)
        {
            for (int z = playerTileY - range; z < (playerTileY + range + 1); z++)
            {
                CPiece[] pieces = CheckIfTileOccupiedByEnemy(j, z);
                if(pieces != null && pieces[0] != null)
                {
                    // Only the first piece found on each tile is marked DEAD.
                    pieces[0].SetState(CPiece.State.DEAD);
                }
            }
        }
        CheckForDeadEnemies();
    }

    public void InitialEndlessSetUp()
    {
        CSingleton<CSpawner>.Inst.InitialEndlessSetUp();
    }

    public void SetMax(int aMax)
    {
        CSingleton<CSpawner>.Inst.SetMax(aMax);
    }

    /// <summary>
    /// Adds one to the counter matching the piece type; other types add nothing, but the missions
    /// view is refreshed in every case.
    /// </summary>
    public void CountEnemyForMision(CPiece enemy)
    {
        if(enemy._pieceType == CPiece.PieceType.PAWN)
        {
            CSingleton<CGameManager>.Inst.AddPawnCollected(1);
        }
        else if(enemy._pieceType == CPiece.PieceType.BISHOP)
        {
            CSingleton<CGameManager>.Inst.AddBishopCollected(1);
        }
        else if (enemy._pieceType == CPiece.PieceType.ROOK)
        {
            CSingleton<CGameManager>.Inst.AddRookCollected(1);
        }
        else if (enemy._pieceType == CPiece.PieceType.KING)
        {
            CSingleton<CGameManager>.Inst.AddKingCollected(1);
        }
        else if (enemy._pieceType == CPiece.PieceType.QUEEN)
        {
            CSingleton<CGameManager>.Inst.AddQueenCollected(1);
        }

        CSingleton<CCanvasManager>.Inst.UpdateMissionsView();
    }
}
