/*
 * Shows one mission goal as an icon plus a "count/max" label. SetType fixes the goal kind and its
 * target and resets the label to zero. UpdateValue then reads the matching per-level counter from
 * the game manager and redraws the label, so SetType must run first to set the icon and the
 * maximum.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CMissionView : MonoBehaviour
{
    public CMission.Type _type;
    public Image _image;
    public List<Sprite> _icons;
    public TextMeshProUGUI _text;

    
    /// <summary>
    /// Target shown after the slash. It is set only by SetType, so it stays 0 until that call.
    /// </summary>
    private int _max;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SetType(CMission.Type aType, int aMax)
    {
        _type = aType;
        _max = aMax;
        _text.text = "0/" + aMax;

        // Each goal kind picks a fixed slot in _icons, so the list needs at least seven sprites in
        // this order. Unlisted kinds fall back to the first icon.
        switch (_type)
        {
            case CMission.Type.HORSHOES:
                _image.sprite = _icons[0];
                
                break;
            case CMission.Type.PAWNS:
                _image.sprite = _icons[1];

                break;
            case CMission.Type.BISHOPS:
                _image.sprite = _icons[2];

                break;
            case CMission.Type.ROOKS:
                _image.sprite = _icons[3];

                break;
            case CMission.Type.KINGS:
                _image.sprite = _icons[4];

                break;
            case CMission.Type.QUEENS:
                _image.sprite = _icons[5];

                break;
            case CMission.Type.CRACKS:
                _image.sprite = _icons[6];

                break;
            default:
                _image.sprite = _icons[0];
                break;
        }

    }

    public void UpdateValue()
    {
        int count = 0;
        // The same type-to-counter mapping as in SetType; unlisted kinds read the horseshoe
        // counter.
        switch (_type)
        {
            case CMission.Type.HORSHOES:
                count = CGameManager.Inst._horseshoesGrabbedThisLevel;
                break;
            case CMission.Type.PAWNS:
                count = CGameManager.Inst._pawnsKilledThisLevel;
                break;
            case CMission.Type.BISHOPS:
                count = CGameManager.Inst._bishopsKilledThisLevel;
                break;
            case CMission.Type.ROOKS:
                count = CGameManager.Inst._rooksKilledThisLevel;
                break;
            case CMission.Type.KINGS:
                count = CGameManager.Inst._kingsKilledThisLevel;
                break;
            case CMission.Type.QUEENS:
                count = CGameManager.Inst._queensKilledThisLevel;
                break;
            case CMission.Type.CRACKS:
                count = CGameManager.Inst._cracksCrackedThisLevel;
                break;
            default:
                count = CGameManager.Inst._horseshoesGrabbedThisLevel;
                break;
        }

        // The shown count never exceeds the goal. For example, 7 pawns killed against a max of 5
        // displays "5/5".
        if(count > _max)
        {
            count = _max;
        }

        _text.text = count.ToString() + "/"+ _max;
    }
}
