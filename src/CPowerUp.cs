using UnityEngine;

/// <summary>
/// Sword or ice pickup on the grid; the tile is taken from world x and z at Start, as for
/// CCollectible.
/// </summary>
public class CPowerUp : MonoBehaviour
{
	[SerializeField]
	State _state;

	public PowerUpType _type;

	public int _currentTileX;
	public int _currentTileY;

	public bool _active = true;

	public enum PowerUpType
	{
		SWORD,
		ICE
	}

	public enum State
	{
		IDLE,
		DEAD,
		COLLECTED,
		DYING
	}

	void Start()
	{
		_currentTileX = (int)transform.position.x;
		_currentTileY = (int)transform.position.z;
	}

	void Update()
	{
		if (transform.position.z > CSingleton<CGameManager>.Inst._camera._cube.transform.position.z + 4)
		{
			SetState(State.DEAD);
		}
	}

	public State GetState()
	{
		return _state;
	}

	public void SetState(State aState)
	{
		_state = aState;
		if (aState == State.COLLECTED)
		{
			gameObject.SetActive(false);
		}
	}
}
