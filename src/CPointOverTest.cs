/*
 * Tints its Image red when a mouse press or a new first touch lands on any UI element, and white
 * otherwise. The pointer enter and exit handlers only log.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CPointOverTest : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    private Image _image;

    // Start is called before the first frame update
    void Start()
    {
       // The image is fetched in Start, which Unity runs before the first Update, so Update never
       // sees it unset.
       _image = GetComponent<Image>();

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (EventSystem.current.IsPointerOverGameObject())
            {
                Debug.Log("Clicked on the UI");

                _image.color = Color.red;
            }
            else {
                _image.color = Color.white;
            }
        }

        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                // Passing the finger id checks the touch's own pointer instead of the mouse
                // pointer. Only the first touch is tested.
                if (EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
                {
                    Debug.Log("Touched the UI");

                    _image.color = Color.red;
                }
                else
                {
                    // If a mouse press and a touch both begin in one frame, this touch result
                    // overwrites the mouse result.
                    _image.color = Color.white;

                }
            }
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        Debug.Log("The cursor entered the selectable UI element.");
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        Debug.Log("The cursor exited the selectable UI element.");
    }
}
