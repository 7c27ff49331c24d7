/*
 * Keeps the list of live collectibles and answers tile-occupancy queries against it. Each update
 * in endless mode first asks the spawner for new pickups, then sweeps out those marked DEAD. The
 * sweep destroys their objects and lowers the spawner's count, which frees slots under its
 * on-screen cap.
 */
using UnityEngine;
using System.Collections.Generic;

public class CCollectibleManager : CSingleton<CCollectibleManager> {


	bool _endless;

	public List<CCollectible> _collectibles = new List<CCollectible>();
	
	void Start () {

		_endless = CSingleton<CGameManager>.Inst._endless;

	}

	void Update () {

	}

	public void UpdateCollectibles(){
		if(_endless)
			CSingleton<CCollectibleSpawner>.Inst.Spawn();		

		if(_collectibles.Count == 0)
			return;

		CheckForDeadCollectibles();
	}

	/// <summary>
	/// Returns true for any tile when the player stands on it, and for a tile holding a
	/// collectible.
	/// </summary>
	public bool CheckIfTileOccupiedByPlayerOrCollectible(float tileX, float tileY){

		// No state or _active filter applies here, so a collected or dead pickup still in the list
		// counts as occupying its tile.
		for (int i = 0; i < _collectibles.Count; i++) {

			var collX = _collectibles[i]._currentTileX;
			var collY = _collectibles[i]._currentTileY;

			if (collX == tileX && collY == tileY) {
				return true;				
			}

		}

		// The player's tile is taken too, also when no collectible is left.
		return tileX == CSingleton<CGameManager>.Inst._player._currentTileX && tileY == CSingleton<CGameManager>.Inst._player._currentTileY;
	}

	public CCollectible CheckIfTileOccupiedByCollectible(float tileX, float tileY, bool checkSolidCollectiblesOnly = false){

		for (int i = 0; i < _collectibles.Count; i++) {

			if(!_collectibles[i]._active)
				continue;

			// Dead, dying or collected pickups never match a tile.
			if(_collectibles[i].GetState() == CCollectible.State.DEAD || _collectibles[i].GetState() == CCollectible.State.DYING
				|| _collectibles[i].GetState() == CCollectible.State.COLLECTED)
				continue;

			// With checkSolidCollectiblesOnly set, only the two chest types count; coins and keys
			// are passed over.
			if(checkSolidCollectiblesOnly && _collectibles[i]._type != CCollectible.CollectibleType.ADD_CHEST && _collectibles[i]._type != CCollectible.CollectibleType.LEVEL_CHEST)
				continue;
				
			var collX = _collectibles[i]._currentTileX;
			var collY = _collectibles[i]._currentTileY;
				
				
				
			if (tileX == collX && tileY == collY) {

				return _collectibles[i];				
			}

		}

		return null;
	}

	public void CheckForDeadCollectibles(){
		if(_collectibles.Count == 0)
			return;


		// Walking backwards keeps the indices still to be visited valid after RemoveAt.
		for (int i = _collectibles.Count - 1; i >= 0 ; i--) {
			if(_collectibles[i].GetState() == CCollectible.State.DEAD){
				Destroy(_collectibles[i].gameObject);
				_collectibles.RemoveAt(i);
				if(_endless){
					CSingleton<CCollectibleSpawner>.Inst.SetTotalCollectibles(CSingleton<CCollectibleSpawner>.Inst.GetTotalCollectibles() - 1);
				}
			}
		}
	}

	public void InitialEndlessSetUp(){
		CSingleton<CCollectibleSpawner>.Inst.InitialEndlessSetUp();
	}

}
