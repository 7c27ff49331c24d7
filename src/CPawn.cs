/*
 * Drives a pawn enemy that advances one row per turn when the tile ahead is free and captures only
 * diagonally forward, ending the game when it reaches the player.
 */
using UnityEngine;

public class CPawn : CPiece
{
    // Start is called before the first frame update
    void Start()
    {
        base.Start();
        _pieceType = PieceType.PAWN;
        // Only type and score are set, so the pawn keeps the CPiece defaults for jump height
        // (1.0), weight (1.0) and vertical awareness (0).
        _score = 5;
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
        // Defaults to staying put. The target moves one row forward only when no enemy, hazard or
        // collectible is there.
        targetX = _currentTileX;
        targetY = _currentTileY;

        if (!CSingleton<CEnemyManager>.Inst.CheckIfTileOccupiedOrTargeted(_currentTileX, _currentTileY + 1, _currentTileX, _currentTileY) && !CSingleton<CHazardManager>.Inst.CheckIfTileOccupiedByHazard(_currentTileX, _currentTileY + 1) && !CSingleton<CCollectibleManager>.Inst.CheckIfTileOccupiedByCollectible(_currentTileX, _currentTileY + 1))
        {
            targetX = _currentTileX;
            targetY = _currentTileY + 1;
        }
    }

    public override bool TryToEat()
    {
        // Stepping by 2 visits only offsets -1 and +1, the two forward diagonals, with x - 1 tried
        // first. The column must lie in 0 to 5, and the tile must hold the player and no enemy,
        // hazard or collectible.
        for (int i = -1; i < 2; i += 2)
        {
            float checkX = _currentTileX + i;
            float checkY = _currentTileY + 1;
            if (checkX >= 0 && checkX <= 5)
            {
                if (CSingleton<CEnemyManager>.Inst.CheckIfTileOccupiedByPlayer(checkX, checkY) && CSingleton<CEnemyManager>.Inst.CheckIfTileOccupiedByEnemy(checkX, checkY) == null) 
                {
                    if (!CSingleton<CHazardManager>.Inst.CheckIfTileOccupiedByHazard(checkX, checkY) && !CSingleton<CCollectibleManager>.Inst.CheckIfTileOccupiedByCollectible(checkX, checkY))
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
