/*
 * Before each cull, scales the main camera's first two culling-matrix rows by 0.15.
 */
using UnityEngine;

public class CCameraCulling : MonoBehaviour {

	public void OnPreCull() {
		// Resetting first keeps the scaling from compounding across frames.
		Camera.main.ResetCullingMatrix();
		Matrix4x4 mat = Camera.main.cullingMatrix;
		mat.SetRow(0, mat.GetRow(0) * 0.15f);
		mat.SetRow(1, mat.GetRow(1) * 0.15f);
		Camera.main.cullingMatrix = mat;
	}
}
