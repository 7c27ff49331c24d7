/*
 * Spawns pickups ahead of the player in endless mode. Each Spawnable keeps a turn counter and a
 * random interval. Every Spawn call advances the counters and places a collectible for each entry
 * whose interval is reached, while the total stays under _maxNumberInScreen. New collectibles join
 * both the entry's list and the collectible manager's list, and the manager lowers the total when
 * it destroys one.
 */
using UnityEngine;
using System.Collections.Generic;

public class CCollectibleSpawner : CSingleton<CCollectibleSpawner> {

	[System.Serializable]
	public class Spawnable {
		public GameObject _prefab;
		public int nextSpawn;
		public int turns;

		public List<CCollectible> _collectibles;
		public List<CCollectible> removed;

		public CCollectible.CollectibleType _type;

		public bool active = true;

		public int frequencyLow = 2;
		public int frequencyHigh = 4;
	}

	[SerializeField]
	protected Spawnable[] _spawnables;

	[SerializeField]
	int _totalCollectibles;

	[SerializeField]
	int _maxNumberInScreen = 4;


	protected virtual void Start () {
		ResetSpawnables();
	}


	protected virtual void ResetSpawnables() {
		for (int i = 0; i < _spawnables.Length; i++) {
			Spawnable spawn = _spawnables[i];

			spawn._collectibles = new List<CCollectible>();
			spawn.removed = new List<CCollectible>();

			// Random.Range with ints excludes the upper bound, hence the +1: the defaults 2 and 4
			// give 2, 3 or 4.
			spawn.nextSpawn = Random.Range(spawn.frequencyLow, spawn.frequencyHigh + 1);
			spawn.turns = 0;
		}

		_totalCollectibles = 0;

	}

	public virtual void Spawn() {
		for (int i = 0; i < _spawnables.Length; i++) {	
			// Once the cap is reached, later entries in the same call neither spawn nor count a
			// turn.
			if(_totalCollectibles < _maxNumberInScreen){
				Spawnable spawn = _spawnables[i];
		
				// nextSpawn is not redrawn after a spawn. With nextSpawn 3, turns goes 1, 2, 3
				// over three calls and the fourth call spawns, so a pickup appears every
				// nextSpawn+1 calls.
				if (spawn.active && spawn.turns >= spawn.nextSpawn) {
					SpawnCollectible(spawn, spawn._type);					

					spawn.turns = 0;
				} else {
					spawn.turns++;
				}
			}
		}
	}

	protected CCollectible SpawnCollectible(Spawnable aSpawnable, CCollectible.CollectibleType aType)
	{
		// This yields 0 to 5, and wrapping below uses modulo 6, over the same six columns.
		float columnRandom = Mathf.FloorToInt(Random.RandomRange(0,6));

		// Steps up to five times to the next column, wrapping 5 to 0, past occupied tiles on the
		// spawn row. A free column stays put, and if every tried column is taken the pickup is
		// placed anyway.
		for(int i = 0; i < 5; i++){
			if(CSingleton<CGameManager>.Inst.CheckIfTileOccupied((int)columnRandom,(int)CSingleton<CGameManager>.Inst._player._currentTileY - CSingleton<CGameManager>.Inst._instantiateLimit)){
				columnRandom++;
				columnRandom = Mathf.Repeat(columnRandom,6);
			}	
		}
		GameObject spawnedObject = Instantiate(aSpawnable._prefab, new Vector3(columnRandom,0f, CSingleton<CGameManager>.Inst._player._currentTileY - CSingleton<CGameManager>.Inst._instantiateLimit), Quaternion.identity, transform);

		CCollectible collectible = spawnedObject.GetComponent<CCollectible>();

		_totalCollectibles++;

		aSpawnable._collectibles.Add(collectible);
		CSingleton<CCollectibleManager>.Inst._collectibles.Add(collectible);

		return collectible;
	}

	public void SetTotalCollectibles(int anumber){
		_totalCollectibles = anumber;
	}

	public int GetTotalCollectibles(){
		return _totalCollectibles;
	}

	public void InitialEndlessSetUp(){
		
		for(int i = 0; i < 2; i++){
			float columnRandom = Mathf.FloorToInt(Random.RandomRange(0,6));

			for(int j = 0; j < 5; j++){
				// Places two pickups of the first entry, 12 and 24 rows ahead of the player, using
				// the same column search as SpawnCollectible.
				if(CSingleton<CGameManager>.Inst.CheckIfTileOccupied((int)columnRandom,(int)CSingleton<CGameManager>.Inst._player._currentTileY - (i * 12) - 12)){
					columnRandom++;
					columnRandom = Mathf.Repeat(columnRandom,6);
				}	
			}
			GameObject spawnedObject = Instantiate(_spawnables[0]._prefab, new Vector3(columnRandom, 0 , CSingleton<CGameManager>.Inst._player._currentTileY - (i * 12)-12), Quaternion.identity,transform);

			CCollectible collectible = spawnedObject.GetComponent<CCollectible>();

			_totalCollectibles++;

			_spawnables[0]._collectibles.Add(collectible);
			CSingleton<CCollectibleManager>.Inst._collectibles.Add(collectible);
		}
	}

	public void SetMax(int aMax){
		_maxNumberInScreen = aMax;
	}


}
