/*
 * Forwards each Unity GUI pass to the Reporter on this GameObject.
 */
using UnityEngine;

public class ReporterGUI : MonoBehaviour {
	Reporter reporter;
/// <summary>
/// Expects a Reporter on this same GameObject.
/// </summary>
void Awake(){
        reporter = gameObject.GetComponent<Reporter>();
    }
	void OnGUI () {
        reporter.OnGUIDraw();
    }
}
