using UnityEngine;

/// <summary>
/// The level chest: opened with the level key for the third star.
/// </summary>
public class CChest : CCollectible
{
	protected override void Start()
	{
		base.Start();
		_type = CollectibleType.LEVEL_CHEST;
	}

	public void SetActive(bool aBool)
	{
		_active = aBool;
		gameObject.SetActive(aBool);
	}

	public override void SetState(State aState)
	{
		base.SetState(aState);
		if (aState == State.COLLECTED)
		{
			gameObject.SetActive(false);
		}
	}
}
