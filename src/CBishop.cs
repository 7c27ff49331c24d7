/*
 * Drives a bishop enemy that slides diagonally forward, moving one row of increasing Y for each
 * column of X, until the tile before the first blocked one. EvaluatePosition first picks a
 * direction with GetMovement. It falls back to the other diagonal when the adjacent diagonal tile
 * is off the board or taken, then walks that diagonal to set targetX and targetY. MoveOnce flips
 * _movement, derives the move duration from the columns crossed and moves. So with both diagonals
 * open, the bishop zigzags from turn to turn. TryToEat scans both diagonals for the player and, on
 * a hit, jumps there and ends the game.
 */
using UnityEngine;

public class CBishop : CPiece
{
    public enum Movement { RIGHT, LEFT}
    public Movement _movement;

    // Start is called before the first frame update
    void Start()
    {
        // Runs the CPiece setup first (tile speed and mesh renderer), then overrides the base
        // defaults for type, score, jump height and weight.
        base.Start();
        _pieceType = CPiece.PieceType.BISHOP;
        _score = 15;
        _maxHeight = 2.1f;
        _weight = 2f;

        _rangeY = CSingleton<CGameManager>.Inst.GetEnemyMaxVerticalAwareness();
    }

    // Update is called once per frame
    void Update()
    {
        base.Update();
    }

    public override void MoveOnce()
    {
        // Flipping here makes the next EvaluatePosition try the opposite diagonal first.
        if (_movement == Movement.RIGHT)
        {
            _movement = Movement.LEFT;
        }
        else if (_movement == Movement.LEFT)
        {
            _movement = Movement.RIGHT;
        }

        // Diagonal steps equal the columns crossed. For example, moving from x 3 to x 0 gives 3,
        // which CalculateVelocity turns into the duration that Update divides by.
        float diagMoving = Mathf.Abs(_currentTileX - targetX);
        _moveSpeed = CSingleton<CEnemyManager>.Inst.CalculateVelocity(diagMoving);

        MoveToTile(targetX, targetY);
    }

    public override void EvaluatePosition()
    {
        // Starting from the current tile means a blocked first step leaves the bishop where it is.
        targetX = _currentTileX;
        targetY = _currentTileY;

        // GetMovement may swap direction when the first diagonal tile is unusable. If both are
        // unusable, it returns the direction it started with.
        _movement = GetMovement(_movement);

        if (_movement == Movement.RIGHT)
        {
            // Walks toward x 0, one row forward per column. For example, from (3,10) it checks
            // (2,11), (1,12) and (0,13). If (1,12) is blocked the target becomes (2,11), and if
            // nothing blocks the target is (0,13).
            int startX = (int)_currentTileX;
            targetX = 0;
            for (int i = startX - 1; i >= targetX; i--)
            {
                ++targetY;
                if (CSingleton<CEnemyManager>.Inst.CheckIfTileOccupiedOrTargeted(i, targetY, _currentTileX, _currentTileY) || CSingleton<CHazardManager>.Inst.CheckIfTileOccupiedByHazard(i, targetY) || CSingleton<CCollectibleManager>.Inst.CheckIfTileOccupiedByCollectible(i, targetY))
                {
                    // Steps back to the last free tile, undoing both the column and the row
                    // advance.
                    targetX = i + 1;
                    --targetY;
                    break;
                }
            }
            
        }
        else if (_movement == Movement.LEFT)
        {
            // Mirror of the branch above, walking toward the last column, _map_width - 1.
            int startX = (int)_currentTileX;
            targetX = CSingleton<CGameManager>.Inst._map_width - 1;

            for (int i = startX + 1; i <= targetX; i++)
            {
                ++targetY;
                if (CSingleton<CEnemyManager>.Inst.CheckIfTileOccupiedOrTargeted(i, targetY, _currentTileX, _currentTileY) || CSingleton<CHazardManager>.Inst.CheckIfTileOccupiedByHazard(i, targetY) || CSingleton<CCollectibleManager>.Inst.CheckIfTileOccupiedByCollectible(i, targetY))
                {
                    targetX = i - 1;
                    --targetY;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Scans the decreasing-X diagonal first, then the increasing one, each up to the board edge. A
    /// tile with another enemy, a hazard or a collectible ends that diagonal, so the player is only
    /// reached along a clear line. Because the blocker test comes first, a tile holding both a
    /// blocker and the player counts as blocked.
    /// </summary>
    public override bool TryToEat()
    {
        // Try right
        float checkX = _currentTileX;
        float checkY = _currentTileY;

        checkY = _currentTileY;
        checkX = 0;
        int startX = (int)_currentTileX;

        for (int i = startX - 1; i >= checkX; i--)
        {
            ++checkY;
            if (CSingleton<CEnemyManager>.Inst.CheckIfTileOccupiedByEnemy(i, checkY) != null || CSingleton<CHazardManager>.Inst.CheckIfTileOccupiedByHazard(i, checkY) || CSingleton<CCollectibleManager>.Inst.CheckIfTileOccupiedByCollectible(i, checkY)) 
            {
                break;
            }

            if (CSingleton<CEnemyManager>.Inst.CheckIfTileOccupiedByPlayer(i, checkY))
            {
                checkX = i;
                // Passes the columns crossed so the speed scales with distance. GameOver is called
                // right away, before the jump animation plays.
                MoveToEat(checkX, checkY, Mathf.Abs(_currentTileX - checkX));
                CSingleton<CGameManager>.Inst.GameOver();
                return true;
            }
        }

        // Try left
        checkX = CSingleton<CGameManager>.Inst._map_width - 1;
        checkY = _currentTileY;

        startX = (int)_currentTileX;

        for (int i = startX + 1; i <= checkX; i++)
        {
            ++checkY;
            if (CSingleton<CEnemyManager>.Inst.CheckIfTileOccupiedByEnemy(i, checkY) != null || CSingleton<CHazardManager>.Inst.CheckIfTileOccupiedByHazard(i, checkY) || CSingleton<CCollectibleManager>.Inst.CheckIfTileOccupiedByCollectible(i, checkY)) 
            {
                break;
            }

            if (CSingleton<CEnemyManager>.Inst.CheckIfTileOccupiedByPlayer(i, checkY))
            {
                checkX = i;
                MoveToEat(checkX, checkY, Mathf.Abs(_currentTileX - checkX));
                CSingleton<CGameManager>.Inst.GameOver();
                return true;
            }
        }

        // All clear
        return false;
    }

    /// <summary>
    /// Tests only the adjacent diagonal tile in the current direction and recurses into the other
    /// direction when that tile is off the board or taken. aIter caps the recursion, so when both
    /// sides are blocked the original direction comes back after two tries.
    /// </summary>
    private Movement GetMovement(Movement aCurrent, int aIter = 0)
    {
        if (aIter >= 2)
        {
            return aCurrent;
        }

        if (aCurrent == Movement.RIGHT)
        {
            if (CSingleton<CBoard>.Inst.OutOfBounds(_currentTileX - 1, _currentTileY + 1) ||
                CSingleton<CEnemyManager>.Inst.CheckIfTileOccupiedOrTargeted(_currentTileX - 1, _currentTileY + 1, -100, -100) ||
                CSingleton<CHazardManager>.Inst.CheckIfTileOccupiedByHazard(_currentTileX - 1, _currentTileY + 1) ||
                CSingleton<CCollectibleManager>.Inst.CheckIfTileOccupiedByCollectible(_currentTileX - 1, _currentTileY + 1))
            {
                return GetMovement(Movement.LEFT, aIter + 1);
            }
            return Movement.RIGHT;
        }
        else if (aCurrent == Movement.LEFT)
        {
            if (CSingleton<CBoard>.Inst.OutOfBounds(_currentTileX + 1, _currentTileY + 1) ||
                CSingleton<CEnemyManager>.Inst.CheckIfTileOccupiedOrTargeted(_currentTileX + 1, _currentTileY + 1, -100, -100) ||
                CSingleton<CHazardManager>.Inst.CheckIfTileOccupiedByHazard(_currentTileX + 1, _currentTileY + 1) ||
                CSingleton<CCollectibleManager>.Inst.CheckIfTileOccupiedByCollectible(_currentTileX + 1, _currentTileY + 1))
            {
                return GetMovement(Movement.RIGHT, aIter + 1);
            }
            return Movement.LEFT;
        }
        return aCurrent;
    }
}
