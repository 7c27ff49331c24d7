/*
 * Base for pickups. It records its tile from the world position at Start, holds the state the
 * managers read, and marks itself DEAD once it is more than four units past the camera cube along
 * z.
 */
using UnityEngine;

public class CCollectible : MonoBehaviour {

	[SerializeField]
	protected State _state;
	[SerializeField]
	protected int _score;

	public int _currentTileX;
	public int _currentTileY;

    public CollectibleType _type;
	public int _coinValue;

	public bool _active = true;

    public enum CollectibleType
    {
	    COIN,
	    LEVEL_CHEST,
	    ADD_CHEST,
	    KEY,
    }

	public enum State {
		IDLE,
		DEAD,
		COLLECTED,
		DYING
	}

	protected virtual void Start () {
		// The cast truncates toward zero, so x 2.7 gives tile 2 and z -3.7 gives tile -3.
		_currentTileX = (int)transform.position.x;
		_currentTileY = (int)transform.position.z;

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
	public virtual State GetState(){
		return _state;
	}

	public int GetScore(){
		return _score;
	}
}
