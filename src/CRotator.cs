using UnityEngine;

/// <summary>
/// Spins its transform around the local y axis; Reset puts back the rotation it started with.
/// </summary>
public class CRotator : MonoBehaviour
{
	public float _speed = 90f;

	Quaternion _startRotation;

	// Taken on Awake, not Start, so a Reset called before this object's first frame still has a
	// valid rotation to go back to.
	void Awake()
	{
		_startRotation = transform.localRotation;
	}

	void Update()
	{
		transform.Rotate(0, _speed * Time.deltaTime, 0);
	}

	public void Reset()
	{
		transform.localRotation = _startRotation;
	}
}
