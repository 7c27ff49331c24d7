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

	public void SetActive(bool aActive)
	{
		_active = aActive;
		gameObject.SetActive(aActive);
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
