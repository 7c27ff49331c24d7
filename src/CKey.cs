/*
 * Animates a collectible key. SetActive shows either the active model with its particles or the
 * inactive model. When the key's state becomes COLLECTED, the canvas manager is told a key was
 * grabbed, and two coroutines start in the same frame: Rise lifts and spins the key, and Disapear
 * fades its material. Rise then marks the key DEAD and asks the collectible manager to clear dead
 * collectibles.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CKey : CCollectible {

    /// <summary>
    /// SetActive keeps exactly one of these two models visible at a time.
    /// </summary>
    public GameObject _unactiveKey;
    public GameObject _activeKey;
    public GameObject _particles;

    /// <summary>
    /// Both curves turn progress from 0 to 1 into a lerp factor: _riseCurve for height and
    /// _alphaCurve for transparency.
    /// </summary>
    public AnimationCurve _riseCurve;
    public AnimationCurve _alphaCurve;

    public CRotator _rotator;
    public MeshRenderer _rend;

    // Start is called before the first frame update
    void Start() {

        base.Start();

    }

    // Update is called once per frame
    void Update() {

        base.Update();
    }

    /// <summary>
    /// This writes the inherited _active flag as well as swapping the visuals, so the visible model
    /// and the flag stay in step.
    /// </summary>
    public void SetActive(bool aBool) {
        _active = aBool;
        if (_active) {
            _activeKey.SetActive(true);
            _unactiveKey.SetActive(false);
            _particles.active = true;
        }
        else {
            _activeKey.SetActive(false);
            _unactiveKey.SetActive(true);
            _particles.active = false;
        }
    }
    /// <summary>
    /// Rise later calls SetState(DEAD), which comes back through this override. DEAD does not match
    /// COLLECTED, so the animations do not restart.
    /// </summary>
    public override void SetState(State aState) {
        base.SetState(aState);

        if (aState == State.COLLECTED) {
            CSingleton<CCanvasManager>.Inst.GrabKey();
            StartCoroutine(Rise());
            StartCoroutine(Disapear());
        }

    }

    /// <summary>
    /// This runs the rise (2 units) and the fade together in one 0.8 s loop, instead of splitting
    /// them across two coroutines.
    /// </summary>
    IEnumerator RiseAndDesapear() {
        _rotator.Reset();

        float time = 0;
        float maxTime = .8f;
        Vector3 startPos = transform.position;
        Vector3 finalPos = transform.position + new Vector3(0, 2f, 0);

        Color startColor = _rend.material.color;
        Color finalColor = startColor;
        finalColor.a = 0;

        Transform pivot = transform.GetChild(0).transform;

        CAudioManager.Inst.PlaySFX("coin", false, false, .6f, null, 0.1f);

        while ((time / maxTime) <= 1) {
            time += Time.deltaTime;
            transform.position = Vector3.Lerp(startPos, finalPos, _riseCurve.Evaluate(time/ maxTime));

            _rend.material.color = Color.Lerp(startColor, finalColor, _alphaCurve.Evaluate(time / maxTime));

            pivot.rotation *= Quaternion.Euler(new Vector3(0f, 1+ 20 * (time / maxTime), 0));

            yield return new WaitForEndOfFrame();
        }

        SetState(State.DEAD);
        CSingleton<CCollectibleManager>.Inst.CheckForDeadCollectibles();
        yield return null;
    }
    /// <summary>
    /// The key rises 3.5 units over 0.7 s. The fade is left to Disapear, which runs alongside.
    /// </summary>
    IEnumerator Rise() {
        Debug.Log("Rise");
        _rotator.Reset();

        float time = 0;
        float maxTime = .7f;
        Vector3 startPos = transform.position;
        Vector3 finalPos = transform.position + new Vector3(0, 3.5f, 0);

        Color startColor = _rend.material.color;
        Color finalColor = startColor;
        finalColor.a = 0;

        Transform pivot = transform.GetChild(0).transform;
        CAudioManager.Inst.PlaySFX("coin", false, false, .6f, null, 0.1f);

        // Time is added before progress is read, so the last pass can evaluate the curve slightly
        // past 1 before the loop exits.
        while ((time / maxTime) <= 1) {
            time += Time.deltaTime;
            transform.position = Vector3.Lerp(startPos, finalPos, _riseCurve.Evaluate(time / maxTime));


            // Spin is applied per frame and grows from about 1 to 11 degrees as progress goes from
            // 0 to 1, so the key speeds up as it climbs.
            pivot.rotation *= Quaternion.Euler(new Vector3(0f, 1 + 10* (time / maxTime), 0));

            yield return new WaitForEndOfFrame();
        }

        // The key is marked DEAD only after the rise ends, so the collectible manager's check can
        // find it.
        SetState(State.DEAD);
        CSingleton<CCollectibleManager>.Inst.CheckForDeadCollectibles();
        yield return null;
    }
    IEnumerator Disapear() {
        Debug.Log("Disapear");
        // The 0.35 s wait plus the 0.35 s fade add up to Rise's 0.7 s, so the key turns
        // transparent during the second half of the climb.
        yield return new WaitForSeconds(.35f);

        float time = 0;
        float maxTime = .35f;
        Color startColor = _rend.material.color;
        Color finalColor = startColor;
        finalColor.a = 0;

        while ((time / maxTime) <= 1) {
            time += Time.deltaTime;
            _rend.material.color = Color.Lerp(startColor, finalColor, _alphaCurve.Evaluate(time / maxTime));
            yield return new WaitForEndOfFrame();
        }

        yield return null;
    }
}
