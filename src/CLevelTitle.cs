using UnityEngine;

public class CLevelTitle : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// Delegates hiding to the canvas manager instead of touching this object.
    /// </summary>
    public void Hide() {
        CSingleton<CCanvasManager>.Inst.HideLevelTitle();
    }
}
