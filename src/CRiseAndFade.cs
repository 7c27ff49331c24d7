/*
 * Plays a short popup for a collected item and then removes it. The popup rises 2 units while
 * turning its pivot toward a fixed angle, then fades its mesh and value label to transparent, then
 * destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;


public class CRiseAndFade : MonoBehaviour
{

    public AnimationCurve _riseCurve;
    public AnimationCurve _alphaCurve;
    public AnimationCurve _rotationCurve;

    public TextMeshProUGUI _valueText;
    public int _value;

    public CRotator _rotator;
    public MeshRenderer _rend;
    public Transform pivot;


    // Start is called before the first frame update
    void Start()
    {
        // A non-positive value leaves the label blank.
        if (_value > 0) {
            _valueText.text = "x" + _value;
        }
        else {
            _valueText.text = string.Empty;
        }
        StartCoroutine(RiseAndDesapear());
    }

    // Update is called once per frame
    void Update()
    {
    }

    IEnumerator RiseAndDesapear() {
        // Phase one lasts 0.7 s and phase two 0.5 s, run one after the other.
        _rotator.Reset();

        float time = 0;
        float maxTime = .7f;
        Vector3 startPos = transform.position;
        Vector3 finalPos = transform.position + new Vector3(0, 2f, 0);

        Color startColor = _rend.material.color;
        Color finalColor = startColor;
        finalColor.a = 0; 

        CAudioManager.Inst.PlaySFX("coin", false, false, .6f, null, 0.1f);
        Quaternion startingRot = pivot.localRotation;

        while ((time / maxTime) <= 1) {
            time += Time.deltaTime;
            transform.position = Vector3.Lerp(startPos, finalPos, _riseCurve.Evaluate(time / maxTime));
            // The pivot turns from its starting local rotation toward Euler (0, 55, -35), paced by
            // _rotationCurve.
            pivot.localRotation = Quaternion.Lerp(startingRot, Quaternion.Euler(new Vector3(0f, 55, -35f)), _rotationCurve.Evaluate(time / maxTime));

            yield return new WaitForEndOfFrame();
        }

        time = 0;
        maxTime = .5f;

        // The fade starts only after the rise finishes, so the popup stays fully visible while
        // moving.
        while ((time / maxTime) <= 1) {
            time += Time.deltaTime;
            _rend.material.color = Color.Lerp(startColor, finalColor, _alphaCurve.Evaluate(time / maxTime));
            // The label lerps between the mesh's colours, so it takes on the mesh colour as it
            // fades.
            _valueText.color = Color.Lerp(startColor, finalColor, _alphaCurve.Evaluate(time / maxTime));

            yield return new WaitForEndOfFrame();
        }

        // Reading .material made this popup its own copy, which goes with it.
        Destroy(_rend.material);
        // The whole popup object is removed once the fade ends.
        Destroy(transform.gameObject);
        yield return null;
    }


}
