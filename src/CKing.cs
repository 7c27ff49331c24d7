/*
 * Drives a king enemy that each turn steps one row forward and, when the player is within _rangeY
 * rows, one column toward the player. If that tile is taken, it falls back to a straight forward
 * step, then to a sideways step, then to staying put. MoveOnce only moves to the target
 * EvaluatePosition stored. TryToEat looks for the player in the surrounding tiles of its own row
 * and the next, then jumps there and ends the game.
 */
using UnityEngine;

public class CKing : CPiece
{
    // Start is called before the first frame update
    void Start()
    {
        // After the base setup, replaces the CPiece defaults with a higher jump (2.5) and weight
        // (3), and takes the awareness range from the game manager.
        base.Start();
        _pieceType = CPiece.PieceType.KING;
        _score = 30;
        _maxHeight = 2.5f;
        _weight = 3f;

        _rangeY = CSingleton<CGameManager>.Inst.GetEnemyMaxVerticalAwareness();
    }

    // Update is called once per frame
    void Update()
    {
        base.Update();
    }

    public override void MoveOnce()
    {
        MoveToTile(targetX, targetY);
    }

    public override void EvaluatePosition()
    {
        targetX = _currentTileX;
        targetY = _currentTileY;

        float playerX = CSingleton<CGameManager>.Inst._player._currentTileX;
        float playerY = CSingleton<CGameManager>.Inst._player._currentTileY;
        
        // Horizontal movement
        if (Mathf.Abs(playerY - _currentTileY) <= _rangeY)
        {
            // For example, with the king at x 2 and the player at x 4 within range, targetX
            // becomes 3. Equal columns leave targetX unchanged, and a player more than _rangeY
            // rows away gives a forward-only move.
            if (playerX > _currentTileX)
            {
                targetX += 1;
                // A step outside 0 to _map_width is cancelled by restoring the current column.
                if (targetX < 0 || targetX > CSingleton<CGameManager>.Inst._map_width)
                {
                    targetX = _currentTileX;
                }
            } 
            else if (playerX < _currentTileX)
            {
                targetX -= 1;
                if (targetX < 0 || targetX > CSingleton<CGameManager>.Inst._map_width)
                {
                    targetX = _currentTileX;
                }
            }
        }

        // Vertical movement;

        // Move front
        targetY += 1;
        // The forward tile, diagonal when a column step was taken, is tested for enemies, hazards
        // and collectibles. If any is there, one of three fallbacks below is chosen.
        if (CSingleton<CEnemyManager>.Inst.CheckIfTileOccupiedOrTargeted(targetX, targetY, _currentTileX, _currentTileY) || CSingleton<CHazardManager>.Inst.CheckIfTileOccupiedByHazard(targetX, targetY) || CSingleton<CCollectibleManager>.Inst.CheckIfTileOccupiedByCollectible(targetX, targetY))
        {
            // Move vertical only if player is in front
            if (playerY >= _currentTileY && !CSingleton<CEnemyManager>.Inst.CheckIfTileOccupiedOrTargeted(_currentTileX, targetY, _currentTileX, _currentTileY) && !CSingleton<CHazardManager>.Inst.CheckIfTileOccupiedByHazard(_currentTileX, targetY) && !CSingleton<CCollectibleManager>.Inst.CheckIfTileOccupiedByCollectible(_currentTileX, targetY))
            {
                // Keeps the row advance but drops the column step, giving a straight forward move.
                targetX = _currentTileX;
            }
            // Move side
            else if (!CSingleton<CEnemyManager>.Inst.CheckIfTileOccupiedOrTargeted(targetX, _currentTileY, _currentTileX, _currentTileY) && !CSingleton<CHazardManager>.Inst.CheckIfTileOccupiedByHazard(targetX, _currentTileY) && !CSingleton<CCollectibleManager>.Inst.CheckIfTileOccupiedByCollectible(targetX, _currentTileY))
            {
                // Keeps the column step but drops the row advance, giving a sideways move. When no
                // column step was taken, this tests the king's own tile.
                targetY = _currentTileY;
            }
            else
            {
                // Both fallbacks are blocked, so the king stays on its tile.
                targetX = _currentTileX;
                targetY = _currentTileY;
            }
        }
    }

    /// <summary>
    /// Scans x offsets -1 to 1 and y offsets 0 to 1, including the king's own tile, trying every y
    /// for one x before the next x. The first tile holding the player and no enemy, hazard or
    /// collectible wins, and GameOver is called immediately.
    /// </summary>
    public override bool TryToEat()
    {
        for (int i = -1; i < 2; i++)
        {
            for (int j = 0; j < 2; j++)
            {
                float checkX = _currentTileX + i;
                float checkY = _currentTileY + j;

                if (checkX >= 0 || checkX <= 5)
                {
                    if (CSingleton<CEnemyManager>.Inst.CheckIfTileOccupiedByPlayer(checkX, checkY) && CSingleton<CEnemyManager>.Inst.CheckIfTileOccupiedByEnemy(checkX, checkY) == null && !CSingleton<CHazardManager>.Inst.CheckIfTileOccupiedByHazard(checkX, checkY) && !CSingleton<CCollectibleManager>.Inst.CheckIfTileOccupiedByCollectible(checkX, checkY))
                    {
                        MoveToTile(checkX, checkY);
                        CSingleton<CGameManager>.Inst.GameOver();

                        return true;
                    }
                }
            }
        }

        return false;
    }

    public override void OnDrawGizmos()
    {
        base.OnDrawGizmos();
    }
}
