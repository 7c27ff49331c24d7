/*
 * Shake timing data; NormalTime gives elapsed over duration, e.g. 0.5 halfway through.
 */
using UnityEngine;

[System.Serializable]	
	public class Shake
	{
		public float elapsedTime;
		public float duration;
		public float intensity;
		public bool isInfinite;
		
		public void AddDeltaTime(float dt) {
			elapsedTime += dt;
		}
		
		public float NormalTime() { return elapsedTime / duration; }
		
	}
