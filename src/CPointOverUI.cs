/*
 * Records in CGameManager whether the latest mouse press or new first touch landed on a UI
 * element. The flag is written only when a press or touch begins, so it keeps its last value in
 * between.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CPointOverUI : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // The no-argument overload checks the mouse pointer only.
            if (EventSystem.current.IsPointerOverGameObject())
            {
                Debug.Log("Clicked on the UI");

                CSingleton<CGameManager>.Inst._isOverUi = true;
            }
            else {
                CSingleton<CGameManager>.Inst._isOverUi = false;
            }
        }

        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                // The finger id lets the event system test this touch's own pointer. Only the
                // first touch is considered.
                if (EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
                {
                    Debug.Log("Touched the UI");

                    // The touch check runs after the mouse check, so within one frame its result
                    // wins.
                    CSingleton<CGameManager>.Inst._isOverUi = true;
                }
                else
                {
                    CSingleton<CGameManager>.Inst._isOverUi = false;
                }
            }
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {

    }

    public void OnPointerExit(PointerEventData eventData)
    {
    }
}
