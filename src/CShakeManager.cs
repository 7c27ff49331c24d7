using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sums the live shakes into one camera offset. Timed shakes fade out over their duration;
/// infinite ones keep their intensity until StopInfiniteShakes.
/// </summary>
public class CShakeManager : MonoBehaviour
{
	List<Shake> _shakes = new List<Shake>();

	bool _yzOnly;

	void Update()
	{
		for (int i = _shakes.Count - 1; i >= 0; i--)
		{
			_shakes[i].AddDeltaTime(Time.deltaTime);
			if (!_shakes[i].isInfinite && _shakes[i].NormalTime() >= 1)
			{
				_shakes.RemoveAt(i);
			}
		}
	}

	public void AddShake(float aAmount, float aDuration, bool aInfinite)
	{
		// A crack under the knight asks for its infinite shake every frame, so one is kept.
		if (aInfinite && _shakes.Exists(s => s.isInfinite))
		{
			return;
		}
		_shakes.Add(new Shake { intensity = aAmount, duration = aDuration, isInfinite = aInfinite });
	}

	public void StopInfiniteShakes()
	{
		_shakes.RemoveAll(s => s.isInfinite);
	}

	public void SetYZOnly(bool aYZOnly)
	{
		_yzOnly = aYZOnly;
	}

	/// <summary>
	/// Each shake waves at aFrequency cycles per second from its own start, with the axes out of
	/// step so the offset does not move along a line.
	/// </summary>
	public Vector3 SmoothShake(float aFrequency)
	{
		Vector3 offset = Vector3.zero;
		for (int i = 0; i < _shakes.Count; i++)
		{
			Shake s = _shakes[i];
			float fade = s.isInfinite ? 1 : 1 - s.NormalTime();
			float t = s.elapsedTime * aFrequency * 2 * Mathf.PI;
			offset += new Vector3(Mathf.Sin(t * 0.8f), Mathf.Sin(t), Mathf.Sin(t * 1.3f)) * (s.intensity * fade);
		}
		if (_yzOnly)
		{
			offset.x = 0;
		}
		return offset;
	}
}
