using UnityEngine;

/// <summary>
/// Cracked floor. Leaving it after standing on it breaks it into a hole; standing on it too long,
/// or being on the hole, drops the knight into game over.
/// </summary>
public class CCrack : CHazard
{
	protected override void Awake()
	{
		base.Awake();
		SetType(HazardType.CRACK);
	}

	/// <summary>
	/// Hides the floor tile's mesh; CHazardManager shows it again when it removes the crack.
	/// </summary>
	public override void BreakButNotKill()
	{
		_broken = true;
		CTile t = CSingleton<CBoard>.Inst.GetTile(_currentTileX, _currentTileY);
		if (t != null)
		{
			t.gameObject.GetComponentInChildren<MeshRenderer>().enabled = false;
		}
		CSingleton<CGameManager>.Inst.AddCrackCracked(1);
	}

	/// <summary>
	/// Called every frame while the knight stands on the broken crack, so the fall happens once.
	/// </summary>
	public override void Break()
	{
		if (!_broken)
		{
			BreakButNotKill();
		}
		if (CSingleton<CGameManager>.Inst.GetState() == CGameManager.State.GAME_OVER)
		{
			return;
		}
		CSingleton<CGameManager>.Inst.GameOver();
		CSingleton<CGameManager>.Inst._player.SetState(CPiece.State.FALLING);
	}

	public override bool TryToKill()
	{
		CPlayer player = CSingleton<CGameManager>.Inst._player;
		if (_broken && player._currentTileX == _currentTileX && player._currentTileY == _currentTileY)
		{
			Break();
			return true;
		}
		return false;
	}
}
