using UnityEngine;

public class CShaderFix : MonoBehaviour 
{
	Camera camera;

	// Use this for initialization
	void Start () 
	{
		//this is to fix a stupid bug where using Hard Surface shader causes surfaces to disappear is they are behind camera, for ex: skybox
		
		camera = Camera.main;
		
		Vector3 pos = camera.transform.position;
		Vector3 dir = camera.transform.forward;
		dir = Vector3.Normalize(dir);
		
		// This is the point midway between the near and far planes; near 0.3 and far 1000 give
		// 500.15.
		float distance = (camera.farClipPlane - camera.nearClipPlane) / 2.0f + camera.nearClipPlane;
		
		Vector3 mid  = pos + dir * (distance);
		
		Vector3 pt = transform.InverseTransformPoint(mid);
		
		Mesh mesh = GetComponent<MeshFilter>().mesh;
		
		// A unit box at that point, in mesh space, puts the bounds in front of the camera. It is
		// set once and does not follow later camera moves.
		mesh.bounds = new Bounds(pt, Vector3.one);

	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
