using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One skin in the store: a selected mark, and a lock with the price while it is not bought.
/// </summary>
public class CSkinInStore : MonoBehaviour
{
    public GameObject _selectedMark;
    public GameObject _lock;
    public Text _priceText;

    public void Select()
    {
        _selectedMark.SetActive(true);
    }

    /// <summary>
    /// Skin 0 is always unlocked, as in CCanvasManager.SelectSkinStore.
    /// </summary>
    public void Deselect(int aSkinIndex)
    {
        _selectedMark.SetActive(false);

        bool unlocked = true;
        int price = 0;
        switch (aSkinIndex)
        {
            case 1:
                unlocked = CSaveGameData.Inst._skinPegasoUnlocked == 1;
                price = CSaveGameData.Inst._skinPegasoPrice;
                break;
            case 2:
                unlocked = CSaveGameData.Inst._skinUnicornUnlocked == 1;
                price = CSaveGameData.Inst._skinUnicornPrice;
                break;
            case 3:
                unlocked = CSaveGameData.Inst._skinSpartanUnlocked == 1;
                price = CSaveGameData.Inst._skinSpartanPrice;
                break;
        }

        _lock.SetActive(!unlocked);
        _priceText.text = price.ToString();
    }
}
