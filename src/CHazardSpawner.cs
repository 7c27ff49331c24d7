/*
 * Places hazards on a row a fixed distance from the player, with each Spawnable entry counting
 * calls until its next spawn. On each Spawn call, while the on-screen total is below the cap, an
 * active entry whose count has reached nextSpawn instantiates a hazard; otherwise the entry's
 * counter advances. Each new hazard is added both to its entry's list and to CHazardManager's
 * shared list. ResetSpawnables must run before Spawn, because it creates the lists that
 * SpawnHazard adds to.
 */
using System.Collections.Generic;
using UnityEngine;

public class CHazardSpawner : CSingleton<CHazardSpawner>
{
    [System.Serializable]
    public class Spawnable
    {
        public GameObject _prefab;          // Prefab object to be spawned
        public int nextSpawn;               // Next time this will be able to spawn 
        public int turns = 0;               // number of times this have been spawning
        public List<CHazard> _hazards = null;  // List of all active spawns
        public List<CHazard> removed = null;   // List of all recently removed spawns
        public CHazard.HazardType _type;
        public bool active = true;
        public int frequencyLow = 2;
        public int frequencyHigh = 4;
    }

    [SerializeField] protected Spawnable[] _spawnables;
    [SerializeField] private int _totalHazards;
    [SerializeField] private int _maxNumberInScreen = 4;

    protected virtual void Start()
    {
        ResetSpawnables();
    }
    
    protected virtual void ResetSpawnables()
    {
        for (int i = 0; i < _spawnables.Length; i++)
        {
            Spawnable spawnable = _spawnables[i];
            spawnable._hazards = new List<CHazard>();
            spawnable.removed = new List<CHazard>();
            // Random.Range with ints excludes the upper bound, hence the +1. With the defaults 2
            // and 4, the wait is 2, 3 or 4 calls.
            spawnable.nextSpawn = Random.Range(spawnable.frequencyLow, spawnable.frequencyHigh + 1);
        }
        _totalHazards = 0;
    }

    public virtual void Spawn()
    {
        for (int i = 0; i < _spawnables.Length; i++)
        {
            // The cap is rechecked per entry, so one call can spawn several hazards until the
            // total reaches _maxNumberInScreen. Past that point, no entry counts turns.
            if (_totalHazards < _maxNumberInScreen)
            {
                Spawnable spawnable = _spawnables[i];
                // Inactive entries still count turns. nextSpawn is not re-rolled here, so an entry
                // keeps the same wait until ResetSpawnables runs again.
                if (spawnable.active && spawnable.turns >= spawnable.nextSpawn)
                {
                    CHazard generated = SpawnHazard(spawnable, spawnable._type);
                    generated.Prepare();
                    // Counting restarts from 0. With nextSpawn 3, the entry spawns again on the
                    // fourth following call.
                    spawnable.turns = 0;
                }
                else
                {
                    spawnable.turns++;
                }
            }
        }
    }

    protected CHazard SpawnHazard(Spawnable aSpawnable, CHazard.HazardType aType)
    {
        // With integer arguments, Random.RandomRange returns 0 to 5, matching the six columns used
        // below.
        float xPos = Mathf.FloorToInt(Random.RandomRange(0, 6));

        // Up to five shifts to the right, wrapping with Repeat(x, 6) over the six columns 0 to 5; if
        // every try is occupied the last column is used anyway.
        for (int i = 0; i < 5; i++)
        {
            if (CSingleton<CGameManager>.Inst.CheckIfTileOccupied((int)xPos, (int)CSingleton<CGameManager>.Inst._player._currentTileY - CSingleton<CGameManager>.Inst._instantiateLimit))
            {
                xPos++;
                xPos = Mathf.Repeat(xPos, 6);
            }
        }

        // Sawblades always start at x 0. Every hazard goes on the row _instantiateLimit less than
        // the player's current row.
        GameObject spawnedObject = Instantiate(aSpawnable._prefab, new Vector3(aType == CHazard.HazardType.SAWBLADE ? 0 : xPos, 0, CSingleton<CGameManager>.Inst._player._currentTileY - CSingleton<CGameManager>.Inst._instantiateLimit), Quaternion.identity, transform);
        CHazard hazard = spawnedObject.GetComponent<CHazard>();
        _totalHazards++;
       
        aSpawnable._hazards.Add(hazard);
        CSingleton<CHazardManager>.Inst._hazards.Add(hazard);

        return hazard;
    }

    /// <summary>
    /// Overwrites the count that Spawn compares with the cap. SpawnHazard is the only place here
    /// that raises it.
    /// </summary>
    public void SetTotalHazards(int anumber)
    {
        _totalHazards = anumber;
    }

    public int GetTotalHazards()
    {
        return _totalHazards;
    }

    public void SetMax(int aMax)
    {
        _maxNumberInScreen = aMax;
    }
}
