/*
 * Spawns enemy pieces into one of six lanes at a row offset from the player's current tile,
 * registering each with CEnemyManager and with its Spawnable's pieces list. Each Spawn call counts
 * as one turn for every Spawnable. While the total stays under _maxPieces, a piece is placed once
 * a Spawnable's count reaches its drawn interval. _totalPieces only grows here; SetTotalPieces and
 * SetMax are the outside controls. ResetSpawnables, run from Start, must come before any spawn
 * because it creates the lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSpawner : CSingleton<CSpawner> {

    /// <summary>
    /// Per-type settings and state: turns counts Spawn calls since this type's last piece, and
    /// nextSpawn is the threshold.
    /// </summary>
    [System.Serializable]
    public class Spawnable
    {
        public bool active = true;
        public GameObject _prefab;
        public int frequencyLow = 2;
        public int frequencyHigh = 4;
        public int nextSpawn;
        public int turns;
        public List<CPiece> pieces;
        public List<CPiece> removed;
        public CPiece.PieceType _type;
    }

    [SerializeField]
    protected Spawnable[] _spawnables;

    [SerializeField]
    float _timeBetweenPieces;

    [SerializeField]
    int _totalPieces;

    [SerializeField]
    int _maxPieces = 4;

    [SerializeField]
    int _killOnLine = -2;


    // Use this for initialization
    virtual protected void Start () {
        ResetSpawnables();
    }

    virtual protected void ResetSpawnables()
    {
        foreach (Spawnable spawnable in _spawnables)
        {
            spawnable.pieces = new List<CPiece>();
            spawnable.removed = new List<CPiece>();
            // The int overload of Random.Range excludes its maximum, hence the +1: low 2 and high
            // 4 draw 2, 3 or 4. The value then stays fixed until the next reset.
            spawnable.nextSpawn = Random.Range(spawnable.frequencyLow, spawnable.frequencyHigh + 1);

        }
        _totalPieces = 0;
    }

    virtual public void Spawn()
    {


        for (int iPieceType = 0; iPieceType < _spawnables.Length; iPieceType++)
        {

            // Checked for each type, so one call can spawn several types until the cap is hit; at
            // the cap no turns are counted.
            if (_totalPieces < _maxPieces)
            {
                Spawnable spawnable = _spawnables[iPieceType];
                // With nextSpawn 3, turns goes 0, 1, 2, 3 over four calls and the fourth call
                // spawns, so a piece appears every nextSpawn+1 calls.
                if (spawnable.active && spawnable.turns >= spawnable.nextSpawn)
                {
                    // spawn
                    SpawnPiece(spawnable, spawnable._type);
                    spawnable.turns = 0;
                }
                else
                {
                    spawnable.turns++;
                }
            }
        }
	}

    protected CPiece SpawnPiece(Spawnable aSpawnable, CPiece.PieceType aType)
    {
        // Draws a lane from 0 to 5. Probing wraps modulo 6, over every lane of the board.
        float lane = Mathf.FloorToInt(UnityEngine.Random.RandomRange(0, 6));
        // At most five moves, each made only while the current lane is occupied at the spawn row,
        // so probing stops at the first free lane found.
        for(int i = 0; i < 5; i++)
        {
            if(CSingleton<CGameManager>.Inst.CheckIfTileOccupied((int)lane, (int)CSingleton<CGameManager>.Inst._player._currentTileY - CSingleton<CGameManager>.Inst._instantiateLimit))
            {
                lane++;
                lane = Mathf.Repeat(lane, 6);
            }
        }

        GameObject go = Instantiate(aSpawnable._prefab,
                        new Vector3(lane, 0, CSingleton<CGameManager>.Inst._player._currentTileY - CSingleton<CGameManager>.Inst._instantiateLimit),
                        Quaternion.identity, transform);

        CPiece piece = go.GetComponent<CPiece>();
        // Not lowered anywhere here, so Spawn stays capped until SetTotalPieces or SetMax changes
        // the balance.
        _totalPieces++;
        aSpawnable.pieces.Add(piece);
        CSingleton<CEnemyManager>.Inst._enemies.Add(piece);

        return piece;
    }

    void Update() {
    }

    public void SetTotalPieces(int anumber)
    {
        _totalPieces = anumber;
    }
    public int GetTotalPieces()
    {
        return _totalPieces;
    }

    public void InitialEndlessSetUp()
    {
        // The step is 4, 5 or 6 rows; steps 4 then 6 put pieces at the player's row minus 8, 12
        // and 18. Uses _spawnables[4], so at least five entries are needed, and ignores _maxPieces
        // while still adding to _totalPieces.
        for (int i = 0; i < 50; i += Random.Range(4, 7))
        {
            float lane = Mathf.FloorToInt(UnityEngine.Random.RandomRange(0, 6));
            for (int j = 0; j < 5; j++)
            {
                if (CSingleton<CGameManager>.Inst.CheckIfTileOccupied((int)lane, (int)CSingleton<CGameManager>.Inst._player._currentTileY - i-8))
                {
                    lane++;
                    lane = Mathf.Repeat(lane, 6);
                }
            }
            GameObject go = Instantiate(_spawnables[4]._prefab,
                new Vector3(lane, 0, (int)CSingleton<CGameManager>.Inst._player._currentTileY - i-8),
                Quaternion.identity, transform);

            CPiece piece = go.GetComponent<CPiece>();
            _totalPieces++;
            _spawnables[4].pieces.Add(piece);
            CSingleton<CEnemyManager>.Inst._enemies.Add(piece);
        }
    }

    public void SetMax(int aMax)
    {
        _maxPieces = aMax;
    }
}
