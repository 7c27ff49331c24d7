using UnityEngine;

public class CLookAt : MonoBehaviour
{
    public Transform _target;
    public Vector3 _offset;

    // Start is called before the first frame update
    void Start()
    {
        // With no target set, it follows the game camera.
        if (_target == null) {
            _target = CSingleton<CGameManager>.Inst._camera.transform;
        }
    }

    // Update is called once per frame
    void Update()
    {
        transform.rotation = _target.rotation * Quaternion.Euler(_offset);
    }
}
