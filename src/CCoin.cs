/*
 * A coin pickup with a score of 10 and a coin value of 5, both set in Start. When its state
 * becomes COLLECTED, it hides itself, spawns a popup carrying the coin value and marks itself DEAD
 * for the collectible manager's sweep. Three coroutines animate a rise, a rise with fade, and a
 * delayed fade. The two rising ones also mark the coin DEAD and ask the manager to sweep when they
 * finish.
 */
using UnityEngine;
using System.Collections;

public class CCoin : CCollectible {

	public AnimationCurve _riseCurve;
	public AnimationCurve _alphaCurve;

	public CRotator _rotator;

	public MeshRenderer _rend;

	public GameObject _coinParticle;


	// Use this for initialization
	void Start () {
		base.Start();
		_type = CollectibleType.COIN;
		_score = 10;

		_coinValue = 5;

		_rend = GetComponentInChildren<MeshRenderer>();
	}
	
	// Update is called once per frame
	void Update () {
		base.Update ();
	}

	public override void SetState(State aState) {
		base.SetState(aState);
		// Deactivating the object first stops its Update and coroutines, so only the spawned popup
		// remains visible; marked DEAD, the manager removes it on its next sweep.
		if (aState == State.COLLECTED) {
			gameObject.SetActive(false);
			ShowCoin(_coinValue);
			// Re-enters this override, but with DEAD the COLLECTED branch is skipped, so there is
			// no further recursion.
			SetState(State.DEAD);

		}
	}



	IEnumerator RiseAndDesapear (){
		_rotator.Reset();

		float time = 0;
		float maxTime = 0.7f;
		Vector3 startPos = transform.position;
		Vector3 finalPos = transform.position + new Vector3(0,2,0);

		Color startColor = _rend.material.color;
		Color finalColor = startColor;
		finalColor.a = 0;
		
		Transform pivot = transform.GetChild(0).transform;

		CAudioManager.Inst.PlaySFX("coin",false,false,0.6f,null,0.1f);

		// Over 0.7 s the coin climbs 2 units and fades to alpha 0 along its curves. Meanwhile the
		// pivot turns 1 + 20*t degrees each frame, which is 11 degrees per frame at the halfway
		// point.
		while (time / maxTime <= 1) {
			time += Time.deltaTime;
			
			transform.position = Vector3.Lerp(startPos,finalPos, _riseCurve.Evaluate(time / maxTime));
			_rend.material.color = Color.Lerp(startColor,finalColor,_alphaCurve.Evaluate(time / maxTime));
			pivot.rotation *= Quaternion.Euler(new Vector3(0, 1 + (20 * (time / maxTime)), 0));

			yield return new WaitForEndOfFrame();
		}

		SetState(State.DEAD);
		CSingleton<CCollectibleManager>.Inst.CheckForDeadCollectibles();

		yield return null;
	}

	IEnumerator Rise (){
		Debug.Log("Rise");

		_rotator.Reset();

		float time = 0;
		float maxTime = 0.7f;
		Vector3 startPos = transform.position;
		Vector3 finalPos = transform.position + new Vector3(0,3.5f,0);

		Color startColor = _rend.material.color;
		Color finalColor = startColor;
		finalColor.a = 0;
		
		Transform pivot = transform.GetChild(0).transform;

		CAudioManager.Inst.PlaySFX("coin",false,false,0.6f,null,0.1f);

		while (time / maxTime <= 1) {
			time += Time.deltaTime;
			
			transform.position = Vector3.Lerp(startPos,finalPos, _riseCurve.Evaluate(time / maxTime));
			pivot.rotation *= Quaternion.Euler(new Vector3(0, 1 + (10 * (time / maxTime)), 0));

			yield return new WaitForEndOfFrame();
		}

		SetState(State.DEAD);
		CSingleton<CCollectibleManager>.Inst.CheckForDeadCollectibles();

		yield return null;
	}

	IEnumerator Disapear (){
		Debug.Log("Disapear");
		// Waits 0.35 s and then fades over 0.35 s, so the fade ends about 0.7 s after start, the
		// same length as the rise coroutines.
		yield return new WaitForSeconds(0.35f);


		float time = 0;
		float maxTime = 0.35f;
		
		Color startColor = _rend.material.color;
		Color finalColor = startColor;
		finalColor.a = 0;

		while (time / maxTime <= 1) {
			time += Time.deltaTime;

			_rend.material.color = Color.Lerp(startColor,finalColor,_alphaCurve.Evaluate(time / maxTime));

			yield return new WaitForEndOfFrame();
		}

		yield return null;
	}

	void ShowCoin(int coinValue)
	{
		// The popup prefab must carry a CRiseAndFade component, whose _value receives the coin
		// value.
		CRiseAndFade popup = Instantiate(_coinParticle,transform.position + new Vector3(0.5f,0.324f,0.3f),transform.rotation * Quaternion.Euler(18.747f,113.859f,-36)).GetComponent<CRiseAndFade>();
		popup._value = coinValue;
	}
}
