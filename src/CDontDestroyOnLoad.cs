/*
 * Keeps the GameObject it sits on alive across scene loads.
 */
using UnityEngine;

public class CDontDestroyOnLoad : MonoBehaviour
{
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}
}
