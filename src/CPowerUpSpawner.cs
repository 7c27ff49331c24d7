/*
 * Decides when and where new power-ups appear, counting spawns in turns. Each Spawnable keeps its
 * own turn counter and spawn interval. Spawn is called once per turn and is capped by
 * _maxNumberInScreen. New power-ups are placed in a free column of a row ahead of the player and
 * registered both here and in CPowerUpManager. The manager lowers _totalPowerUps when it removes
 * dead power-ups.
 */
using System.Collections.Generic;
using UnityEngine;

public class CPowerUpSpawner : CSingleton<CPowerUpSpawner> {

    [SerializeField]
    protected Spawnable[] _spawnables;
    [SerializeField]
    private int _totalPowerUps;
    [SerializeField]
    private int _maxNumberInScreen = 4;

    /// <summary>
    /// One entry per power-up kind: its prefab, its schedule and the power-ups it spawned.
    /// </summary>
    [System.Serializable]
    public class Spawnable {
        public GameObject _prefab;
        public int nextSpawn;
        public int turns;
        public List<CPowerUp> _powerUps;
        public List<CPowerUp> removed;
        public CPowerUp.PowerUpType _type;
        public bool active = true;
        public int frequencyLow = 2;
        public int frequencyHigh = 4;
    }

    // Start is called before the first frame update
    protected virtual void Start() {
        ResetSpawnables();
    }

    protected virtual void ResetSpawnables() {
        for (int i = 0; i < _spawnables.Length; i++) {
            Spawnable s = _spawnables[i];
            s._powerUps = new List<CPowerUp>();
            s.removed = new List<CPowerUp>();
            // Random.Range with ints excludes the maximum, so the +1 makes the high end possible.
            // The defaults 2 and 4 give an interval of 2, 3 or 4.
            s.nextSpawn = Random.Range(s.frequencyLow, s.frequencyHigh + 1);
            s.turns = 0;
        }

        _totalPowerUps = 0;
    }

    /// <summary>
    /// Turns advance only while the cap has room, so a full screen pauses every schedule. Several
    /// kinds can spawn in one call, as long as the count stays under the cap.
    /// </summary>
    public virtual void Spawn() {
        for (int i = 0; i < _spawnables.Length; i++) {
            if (_totalPowerUps < _maxNumberInScreen) {
                Spawnable s = _spawnables[i];
                // With nextSpawn 3, turns counts 0, 1, 2 up to 3 over three calls, and the fourth
                // call spawns. Inactive kinds still count turns.
                if (s.active && s.turns >= s.nextSpawn) {
                    SpawnPowerUp(s, s._type);
                    s.turns = 0;
                }
                else {
                    s.turns++;
                }
            }
        }
    }

    protected CPowerUp SpawnPowerUp(Spawnable aSpawnable, CPowerUp.PowerUpType aType) {
        // The column is an integer from 0 to 5.
        float rand = Mathf.FloorToInt(Random.RandomRange(0, 6));

        // Check if tile is free
        for (int i = 0; i < 5; i++) {
            if (CGameManager.Inst.CheckIfTileOccupied((int)rand, (int)CGameManager.Inst._player._currentTileY - CGameManager.Inst._instantiateLimit, false)) {
                rand++;
                rand = Mathf.Repeat(rand, 6);
            }
        }

        // The column becomes x and the row becomes z, at _instantiateLimit rows from the player.
        GameObject newPowerUps = Instantiate<GameObject>(aSpawnable._prefab, new Vector3(rand, 0, CGameManager.Inst._player._currentTileY - CGameManager.Inst._instantiateLimit),
            Quaternion.identity, transform);

        CPowerUp powerUp = newPowerUps.GetComponent<CPowerUp>();
        // The count rises here and is lowered by CPowerUpManager when a power-up is removed.
        _totalPowerUps++;
        aSpawnable._powerUps.Add(powerUp);
        CPowerUpManager.Inst._powerUps.Add(powerUp);
        return powerUp;
    }

    public void SetTotalPowerUps(int anumber) {
        _totalPowerUps = anumber;
    }

    public int GetTotalPowerUps() {
        return _totalPowerUps;
    }

    public void InitialEndlessSetUp() {
        // Places two power-ups of the first kind, at 12 and 24 rows from the player. This bypasses
        // the cap and the turn schedule.
        for (int i = 0; i < 2; i++) {
            float rand = Mathf.FloorToInt(Random.RandomRange(0, 6));

            // Check if tile is free
            for (int j = 0; j < 5; j++) {
                if (CGameManager.Inst.CheckIfTileOccupied((int)rand, (int)CGameManager.Inst._player._currentTileY - i * 12 - 12, false)) {
                    rand++;
                    rand = Mathf.Repeat(rand, 6);
                }
            }

            GameObject newPowerUps = Instantiate<GameObject>(_spawnables[0]._prefab, new Vector3(rand, 0, CGameManager.Inst._player._currentTileY - i*12 - 12),
                Quaternion.identity, transform);

            CPowerUp powerUp = newPowerUps.GetComponent<CPowerUp>();
            _totalPowerUps++;
            _spawnables[0]._powerUps.Add(powerUp);
            CPowerUpManager.Inst._powerUps.Add(powerUp);

        }
    }

    /// <summary>
    /// A lower cap does not remove existing power-ups. It only stops new spawns until the count
    /// drops below it.
    /// </summary>
    public void SetMax(int aMax) {
        _maxNumberInScreen = aMax;
    }
}
