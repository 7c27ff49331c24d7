/*
 * Owns the hazard list and drives it from turn logic and the frame loop. UpdateHazards spawns in
 * endless mode, prepares new hazards, sweeps dead ones and lets each bomb try to arm. TryToKill
 * asks hazards in order whether they kill the player. Every frame it tracks the player resting on
 * cracks, shaking the camera and breaking a crack after its time. The other methods answer tile
 * queries and clear hazards by row or around the player, ending with a sweep of DEAD hazards.
 */
using UnityEngine;
using System.Collections.Generic;

public class CHazardManager : CSingleton<CHazardManager> {


	bool _endless;
	
	public List<CHazard> _hazards = new List<CHazard>();
	

	void Start () {
		_endless = CSingleton<CGameManager>.Inst._endless;
	}

	void Update () {
		CheckIfCrackSteppedByPlayer();
	}

	public void PrepareAll(){
		for (int i = 0; i < _hazards.Count; i++) {
			if(!_hazards[i]._ready){
				_hazards[i].Prepare();
			}
		}
	}

	public bool TryToKill(){
		if(_hazards.Count == 0)
			return false;

		for (int i = 0; i < _hazards.Count; i++) {
			// Sawblades are skipped. The loop stops at the first hazard that returns true, so
			// later hazards are not asked on that call.
			if(_hazards[i].GetType() == CHazard.HazardType.SAWBLADE)
				continue;

			if(_hazards[i].TryToKill()){
				return true;
			}
		}

		return false;
	}

	public void UpdateHazards(){

		if(_endless)
			CSingleton<CHazardSpawner>.Inst.Spawn();

		PrepareAll();
		
		if(_hazards.Count == 0)
			return;

		CheckForDeadHazards();

		for (int i = 0; i < _hazards.Count; i++) {
			
			if(_hazards[i].GetType() == CHazard.HazardType.BOMB){

				_hazards[i].TryToActivate();
			}			
		}
	}

	public bool CheckIfTileOccupiedByPlayerOrHazard(float tileX, float tileY){

		for (int i = 0; i < _hazards.Count; i++) {
			
			var hazX = _hazards[i]._currentTileX;
			var hazY = _hazards[i]._currentTileY;

			// An unbroken crack counts as free; the search goes on to the other hazards and the
			// player.
			if (hazX == tileX && hazY == tileY && _hazards[i].GetType() != CHazard.HazardType.SAWBLADE) {
				if(_hazards[i].GetType() == CHazard.HazardType.CRACK && !_hazards[i]._broken)
					continue;
				return true;				
			}

		}

		// The player's tile is taken too, also when no hazard is left.
		return tileX == CSingleton<CGameManager>.Inst._player._currentTileX && tileY == CSingleton<CGameManager>.Inst._player._currentTileY;
	}

	public void CheckIfCrackSteppedByPlayer(){
		// The flag reads inverted: it stays true only when no crack is under the resting player,
		// and in that case the endless shake is stopped.
		bool cracksSteppedOn = true;
		for (int i = 0; i < _hazards.Count; i++) {
			
			if(_hazards[i].GetType() != CHazard.HazardType.CRACK)
				continue;

			var hazX = _hazards[i]._currentTileX;
			var hazY = _hazards[i]._currentTileY;

			var playerX = CSingleton<CGameManager>.Inst._player._currentTileX;
			var playerY = CSingleton<CGameManager>.Inst._player._currentTileY;
			
			CHazard h = _hazards[i];

			//Si algun piso se esta pisando
			if(CSingleton<CGameManager>.Inst._player.GetState() != CPiece.State.MOVING && hazX == playerX && hazY == playerY){
				if(!h._broken){
					h._steppedOn = true;
					CSingleton<CGameManager>.Inst._camera.AddShake(0.05f,0.6f,true);
					h._timeSteped += Time.deltaTime;
					if(h._timeSteped >= h._maxTimeToBreak){
						h._timeSteped = 0;
						h.Break();
					}
					cracksSteppedOn = false;
				}
				else{
					cracksSteppedOn = false;
					h._timeSteped = 0;
					h.Break();
				}
			}
			else{
				h._timeSteped = 0;
			}
		}
		//Si nada esta pisado termina y le da true a crackSteppedOn para que el shake se pare.
		if(cracksSteppedOn)
		{
			CSingleton<CGameManager>.Inst._camera.StopInfiniteShakes();
		}

	}

	public CHazard CheckIfTileOccupiedByHazard(float tileX, float tileY){
			
			for (int i = 0; i < _hazards.Count; i++) {
			
			var hazX = _hazards[i]._currentTileX;
			var hazY = _hazards[i]._currentTileY;
	
			
			if (tileX == hazX && tileY == hazY && _hazards[i].GetType() != CHazard.HazardType.SAWBLADE) {

				// Unlike the bool query above, an unbroken crack ends the search at once with
				// null, even if another hazard later in the list shares the tile.
				if(_hazards[i].GetType() == CHazard.HazardType.CRACK && !_hazards[i]._broken)
					return null;
				return _hazards[i];				
			}

		}

		return null;
	}

	public void CheckForDeadHazards(){
		if(_hazards.Count == 0)
			return;


		// Walks backwards so RemoveAt leaves unvisited indices valid. In endless mode, the
		// spawner's total drops by one per removal.
		for (int i = _hazards.Count - 1; i >= 0 ; i--) {
			if(_hazards[i].GetState() == CHazard.State.DEAD){
				Destroy(_hazards[i].gameObject);
				_hazards.RemoveAt(i);
				if(_endless){
					CSingleton<CHazardSpawner>.Inst.SetTotalHazards(CSingleton<CHazardSpawner>.Inst.GetTotalHazards() - 1);
				}
			}
		}
	}

	public void KillHazardsInRows(int aHighRow,int aLowRow){

		for (int h = 0; h < _hazards.Count; h++) {

			// Loops from aLowRow up to aHighRow, so aLowRow must be the smaller row number, otherwise
			// nothing runs.
			for(int i = aLowRow; i <= aHighRow; i++){
				if(_hazards[h]._currentTileY == i && _hazards[h].GetType() == CHazard.HazardType.BOMB){
					// Arming first makes TryToKill explode the bomb even if the player never came
					// near. A bomb turns DEAD only when its explosion routine ends, so the sweep
					// below leaves it; the routine sweeps for itself.
					_hazards[h].SetActived(true);
					_hazards[h].TryToKill();
				}
			}
		}
		CheckForDeadHazards();
	}

	public void BreakSteppedCracks(){
		for (int i = 0; i < _hazards.Count; i++) {
			if(_hazards[i].GetType() == CHazard.HazardType.CRACK && !_hazards[i]._broken && _hazards[i]._steppedOn){
				_hazards[i].BreakButNotKill();
			}	
		}
	}

	public void DestroyHazardsArroundPlayer(int range){

		Debug.Log("DestroyHazardsArroundPlayer");

		var playerX = (int)CSingleton<CGameManager>.Inst._player._currentTileX;
		var playerY = (int)CSingleton<CGameManager>.Inst._player._currentTileY;

		// Covers the square of side 2*range+1 around the player. For range 1 with the player at
		// (2,10), that is columns 1 to 3 and rows 9 to 11.
		for(int i = playerX - range; i < playerX + range + 1; i++){
			for(int j = playerY - range; j < playerY + range + 1; j++){
				DestroyAllHazardsInTile(i,j);
			}
		}

		CheckForDeadHazards();
	}

	public bool DestroyAllHazardsInTile(float tileX, float tileY){
		bool destroyed = false;
		
		for (int i = 0; i < _hazards.Count; i++) {
			
			var hazX = _hazards[i]._currentTileX;
			var hazY = _hazards[i]._currentTileY;

			// Sawblades are matched by row alone, so any sawblade on a row in range dies whatever
			// its column.
			if (tileY == hazY && _hazards[i].GetType() == CHazard.HazardType.SAWBLADE) {
				_hazards[i].SetState(CHazard.State.DEAD);
				destroyed = true;				
			}

			if (tileX == hazX && tileY == hazY && _hazards[i].GetType() != CHazard.HazardType.SAWBLADE) {
				if(_hazards[i].GetType() == CHazard.HazardType.CRACK){
					// Shows the tile's renderer again before the broken crack over it is removed.
					if(_hazards[i]._broken){
						CTile t = CSingleton<CBoard>.Inst.GetTile((int)hazX,(int)hazY);
						if(t != null)
							t.gameObject.GetComponentInChildren<MeshRenderer>().enabled = true;

					}
				}
				_hazards[i].SetState(CHazard.State.DEAD);
				destroyed = true;				
			}
		}
		return destroyed;
	}


	public void SetMax(int aMax){
		CSingleton<CHazardSpawner>.Inst.SetMax(aMax);
	}

}
