using UnityEngine;

/// <summary>
/// Holds no behaviour, since all its lifecycle methods are empty.
/// </summary>
public class CMenu : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void Awake() {

    }
}
