using UnityEngine;

/// <summary>
/// A store tab button; its siblings under the same parent are the other tabs.
/// </summary>
public class CStoreTab : MonoBehaviour
{
    public GameObject _page;

    public void ClickTab()
    {
        Transform tabs = transform.parent;
        for (int i = 0; i < tabs.childCount; i++)
        {
            CStoreTab tab = tabs.GetChild(i).GetComponent<CStoreTab>();
            if (tab != null)
            {
                tab._page.SetActive(false);
            }
        }
        _page.SetActive(true);
    }
}
