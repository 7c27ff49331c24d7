/*
 * A bomb hazard that arms itself when the player comes near and, once armed, blasts a square of
 * tiles around its own tile. The hazard manager calls TryToActivate each update. On arming, the
 * bomb plays the imminent animation and starts a looping coroutine. A later TryToKill on an armed
 * bomb starts ExplodeRoutine and marks enemies in the blast as DYING. The routine then ends the
 * game if the player is caught, kills the dying pieces, marks the bomb DEAD and asks the hazard
 * manager to sweep it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CBomb : CHazard {


	[SerializeField]
	bool _activated;

	[SerializeField]
	int _explosionRadius = 1;

	[SerializeField]
	int _activationRadius = 3;

	float _growDiminishSpeed = 0.3f;

	float _maxSize = 1.5f;

	public bool _playerInExpRange;
	public bool _playerInActivationRange;
	
	public GameObject _fireParticle;
	public GameObject _explosionParticle;

	Animation _anim;

	Coroutine _aciveCorroutine;

	MeshRenderer _rend;

	GameObject _bombAsset;

	void Awake () {
		base.Awake();

		_rend = GetComponentInChildren<MeshRenderer>();
		// Expects the bomb mesh to be the first child; ExplodeRoutine scales and then hides this
		// object.
		_bombAsset = transform.GetChild(0).gameObject;
		_anim = GetComponentInChildren<Animation>();

	}
	void Start () {
		base.Start();
	}

	void Update () {
		base.Update();
	}

	public void Explode(){
		StartCoroutine (ExplodeRoutine());
	}

	IEnumerator ExplodeRoutine (){

		if(_aciveCorroutine != null)
			StopCoroutine(_aciveCorroutine);


		float time = 0;
		float maxTime = .15f;
		Vector3 startScale = Vector3.one;
		Vector3 finalScale = Vector3.one * 1.2f;

		// Over 0.15 s the mesh swells from scale 1 to 1.2 along a Hermite curve. The first pass
		// already yields here, so a caller such as TryToKill carries on before anything below
		// runs.
		while (time / maxTime <= 1) {

			_bombAsset.transform.localScale = Mathfx.Hermite(startScale, finalScale, time / maxTime);

			_anim.Play("BOOM");
            time += Time.deltaTime;

			yield return new WaitForEndOfFrame();
		}

		_bombAsset.SetActive(false);
		CAudioManager.Inst.PlaySFX("Explotion2",false,false,0,null,0.1f);
		Instantiate(_explosionParticle,new Vector3(transform.position.x + 0.45f, transform.position.y + 0.2f, transform.position.z + 0.79f), Quaternion.identity);
		// Spawns fire on each in-bounds tile of the blast square, offset half a tile to sit at
		// tile centres. With radius 1 that is up to nine fires, fewer at a board edge.
		for(int i = -_explosionRadius; i < _explosionRadius + 1; i++){
			for(int j = -_explosionRadius; j < _explosionRadius + 1; j++){
				if(!CSingleton<CBoard>.Inst.OutOfBounds(_currentTileX + i, _currentTileY + j)){
					GameObject fire = Instantiate(_fireParticle,new Vector3(transform.position.x + i + 0.5f, transform.position.y, transform.position.z + j + 0.5f + 0.2f), Quaternion.identity);
					fire.transform.localRotation = Quaternion.Euler(new Vector3(-117,0,0));
				}
			}
		}

		CSingleton<CGameManager>.Inst._camera.AddShake(0.12f,0.6f,false);

		if(_activated){

			if(CheckIfPlayerIsInRange(_explosionRadius)){

				CSingleton<CGameManager>.Inst.GameOver();

				// GameOver runs first, and the player is set DEAD a tenth of a second later.
				yield return new WaitForSeconds(0.1f);

				CSingleton<CGameManager>.Inst._player.SetState(CPiece.State.DEAD);
			}

			// Kills the enemies that TryToKill marked DYING while this routine was paused.
			CSingleton<CEnemyManager>.Inst.KillDyingPieces();
			CSingleton<CEnemyManager>.Inst.CheckForDeadEnemies();

		}



		SetState(State.DEAD);
		CSingleton<CHazardManager>.Inst.CheckForDeadHazards();

		yield return null;
	}



	IEnumerator ActivatedRoutine(){

		float time = _growDiminishSpeed/2;

		while (true) {
            
			time += Time.deltaTime;

			yield return new WaitForEndOfFrame();
		}
	}

	/// <summary>
	/// True when the player's tile lies in the square of side 2*aRange+1 around the bomb and is on
	/// the board. For a bomb at (3,5) with range 1, a player at (4,6) matches at i=1, j=1.
	/// </summary>
	public bool CheckIfPlayerIsInRange(int aRange){

		float playerX = CSingleton<CGameManager>.Inst._player._currentTileX;
		float playerY = CSingleton<CGameManager>.Inst._player._currentTileY;

		for(int i = -aRange; i < aRange + 1; i++){
			for(int j = -aRange; j < aRange + 1; j++){
				if(_currentTileX + i == playerX && _currentTileY + j == playerY && !CSingleton<CBoard>.Inst.OutOfBounds(_currentTileX + i,_currentTileY + j)){
					return true;
				}
			}
		}
		return false;
	}

	public CPiece[] CheckIfEnemyInRange(int aRange){

		List<CPiece> pieces = new List<CPiece>(); 
		
		for(int i = -aRange; i < aRange + 1; i++){
			for(int j = -aRange; j < aRange + 1; j++){
				// Takes only the first enemy reported for each tile. Returns null, not an empty
				// array, when none are found.
				CPiece[] enemiesOnTile = CSingleton<CEnemyManager>.Inst.CheckIfTileOccupiedByEnemy(_currentTileX + i,_currentTileY + j);
				if(enemiesOnTile != null){
					pieces.Add(enemiesOnTile[0]);
				}
			}
		}
		if(pieces.Count > 0){
			return pieces.ToArray();
		}
		return null;
	}


	/// <summary>
	/// Editor view: red full-size cubes mark the blast square and magenta half-size cubes mark the
	/// arming square, with tile Y drawn as world z.
	/// </summary>
	public virtual void OnDrawGizmos () {

		Gizmos.color = Color.red;

		var radius = _explosionRadius;

		for(int i = -radius; i < radius + 1; i++){
			for(int j = -radius; j < radius + 1; j++){
				Gizmos.DrawWireCube( new Vector3(_currentTileX + i + 0.5f,transform.position.y,_currentTileY + j + 0.5f), Vector3.one);
			}
		}

		Gizmos.color = Color.magenta;

		radius = _activationRadius;

		for(int i = -radius; i < radius + 1; i++){
			for(int j = -radius; j < radius + 1; j++){
				Gizmos.DrawWireCube( new Vector3(_currentTileX + i + 0.5f,transform.position.y,_currentTileY + j + 0.5f), Vector3.one * 0.5f);
			}
		}
	}

	public override bool TryToKill(){
		base.TryToKill();

		if(_activated){
			Explode();

			// Runs after ExplodeRoutine has paused at its first yield, so these enemies are
			// already DYING when the routine later kills dying pieces.
			CPiece[] pieces = CheckIfEnemyInRange(_explosionRadius);

			if(pieces != null){

				for (int i = 0; i < pieces.Length; i++) {
					pieces[i].SetState(CPiece.State.DYING);
				}
			}

			// Uses the same square as the blast, so true means this explosion reaches the player.
			if(CheckIfPlayerIsInRange(_explosionRadius))
				return true;
		}

		return false;
	}

	public override void TryToActivate(){
		base.TryToActivate();
		if(!_activated)
		{
			_activated = CheckIfPlayerIsInRange(_activationRadius);	
			
			if(_activated){
				_anim.Play("imminent");
				_aciveCorroutine = StartCoroutine(ActivatedRoutine());
			}

		}
	}

	public override void SetActived(bool aBool){
		base.SetActived(aBool);
		// Disarming stops the armed loop; arming again starts a new one.
		if (!aBool && _aciveCorroutine != null)
			StopCoroutine(_aciveCorroutine);
		_activated = aBool;
	}
}
