using UnityEngine;

/// <summary>
/// On the menu camera: the pose the menu intro ends on.
/// </summary>
public class CCameraIntroMenu : MonoBehaviour
{
    public Vector3 _endPosition;
    public Vector3 _endRotation;

    public void goToEnd()
    {
        transform.position = _endPosition;
        transform.eulerAngles = _endRotation;
    }
}
