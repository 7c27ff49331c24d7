/*
 * Base for board hazards. It records its tile in Awake, keeps an IDLE or DEAD state that the
 * hazard manager sweeps, and goes DEAD once it is more than four units past the camera cube along
 * z. Its virtual hooks do nothing here.
 */
using UnityEngine;

public class CHazard : MonoBehaviour {

	[SerializeField]
	State _state;
	[SerializeField]
	protected int _score;
	[SerializeField]
	public bool _broken;

	public bool _beingStepedOn;
	public bool _steppedOn;

	/// <summary>
	/// Crack timer: the hazard manager adds frame time while the player rests on this tile, then
	/// calls Break once the timer reaches _maxTimeToBreak.
	/// </summary>
	public float _timeSteped;
	public float _maxTimeToBreak = 2;

	public int _currentTileX;
	public int _currentTileY;

	protected HazardType _type;

	public bool _ready;

	public enum HazardType {
		BOMB,
		SAWBLADE,
		CRACK,
		STUMP
	}

	public enum State {
		IDLE,
		DEAD,
	}

	protected virtual void Awake() {
		_currentTileX = (int)transform.position.x;
		_currentTileY = (int)transform.position.z;
	}

	protected virtual void Start () {
	}

	public virtual void Prepare(){
		_ready = true;
	}
	
	protected virtual void Update(){
		if (transform.position.z > CSingleton<CGameManager>.Inst._camera._cube.transform.position.z + 4) {
			SetState (State.DEAD);
			return;
		}
	}

	public virtual void SetState (State aState) {
		_state = aState;
	}
	public State GetState(){
		return _state;
	}

	public int GetScore(){
		return _score;
	}

	public virtual void SetType(HazardType atype){
		_type = atype;
	}
	/// <summary>
	/// Hides object.GetType for CHazard references. _type reads as BOMB, the first enum value,
	/// until SetType is called.
	/// </summary>
	public HazardType GetType(){
		return _type;
	}

	public virtual bool TryToKill(){
		return false;
	}

	public virtual void TryToActivate(){

	}

	public virtual void Break(){
	}

	public virtual void SetActived(bool aBool){

	}

	public virtual void BreakButNotKill(){
		
	}
}
