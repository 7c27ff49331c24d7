/*
 * Keeps the list of live power-ups and answers tile-occupancy queries over it. UpdatePowerUps
 * first lets the spawner add new power-ups in endless mode, then removes any power-up in the DEAD
 * state. In endless mode each removal also lowers the spawner's count, which frees room under its
 * on-screen cap.
 */
using System.Collections.Generic;
using UnityEngine;

public class CPowerUpManager : CSingleton<CPowerUpManager>
{
    bool _endless;
    public List<CPowerUp> _powerUps = new List<CPowerUp>();

    // Start is called before the first frame update
    void Start()
    {
        // The endless flag is cached once in Start, so later changes in CGameManager are not seen
        // here.
        _endless = CSingleton<CGameManager>.Inst._endless;
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void UpdatePowerUps() {

        if (_endless) {
            CSingleton<CPowerUpSpawner>.Inst.Spawn();
        }

        if (_powerUps.Count == 0)
            return;

        CheckForDeadPowerUps();
    }

    /// <summary>
    /// This counts every listed power-up, whatever its state or active flag. Tiles match only on
    /// exact float equality.
    /// </summary>
    public bool CheckIfTileOccupiedByPlayerOrPowerUp(float tileX, float tileY) {
        for (int i = 0; i < _powerUps.Count; i++) {
            float powerUpX = _powerUps[i]._currentTileX;
            float powerUpY = _powerUps[i]._currentTileY;

            if (powerUpX == tileX && powerUpY == tileY) {
                return true;
            }
        }
        // The player's tile is taken too, also when no power-up is left.
        return tileX == CSingleton<CGameManager>.Inst._player._currentTileX && tileY == CSingleton<CGameManager>.Inst._player._currentTileY;
    }

    /// <summary>
    /// Inactive, DEAD and DYING power-ups are skipped. The first other power-up on the tile is
    /// returned, or null if there is none.
    /// </summary>
    public CPowerUp CheckIfTileOccupiedByPowerUp(float tileX, float tileY) {
        for (int i = 0; i < _powerUps.Count; i++) {
            if (!_powerUps[i]._active) {
                continue;
            }

            if (_powerUps[i].GetState() == CPowerUp.State.DEAD || _powerUps[i].GetState() == CPowerUp.State.DYING) {
                continue;
            }

            float powerUpX = _powerUps[i]._currentTileX;
            float powerUpY = _powerUps[i]._currentTileY;
            if (tileX == powerUpX && tileY == powerUpY) {
                return _powerUps[i];
            }
        }
        return null;
    }

    public void CheckForDeadPowerUps() {
        if (_powerUps.Count == 0) {
            return;
        }

        // The loop walks backward so that RemoveAt does not shift entries the loop has yet to
        // visit.
        for (int i = _powerUps.Count - 1; i >= 0; i--) {
            if (_powerUps[i].GetState() == CPowerUp.State.DEAD) {
                Destroy(_powerUps[i].gameObject);
                _powerUps.RemoveAt(i);
                // The spawner counter is lowered only in endless mode, matching the only mode in
                // which Spawn is called.
                if (_endless) {
                    CPowerUpSpawner.Inst.SetTotalPowerUps(CPowerUpSpawner.Inst.GetTotalPowerUps() - 1);
                }
            }
        }
    }

    public void InitialEndlessSetUp(){
        CPowerUpSpawner.Inst.InitialEndlessSetUp();
    }
}
