/*
 * Drives the main menu through an Animator. ChangeMenu sets the menuSelected integer and fires
 * ChangeState. For menu 1 it redraws the store first, and for menu 3 it needs at least one saved
 * life. The store shows each of three power-up levels read from CSaveGameData.Inst by tinting
 * child images. UpgradePowerUp raises a level, caps it at 3, saves and redraws. The life text
 * mirrors the saved life count.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MenuController : CSingleton<MenuController>
{
    Animator _anim;

    public GameObject LevelsScroll;

    [Space(2)]
    [Header("Store")]
    public List<GameObject> _storePowerUps;
    public Color _upgradedPowerUpColor;

    [Space(2)]
    [Header("Lifes")]
    public GameObject _lifesImage;
    public Text _lifeText;

    void Awake()
    {
        // Runs the base singleton Awake before caching the Animator that ChangeMenu and
        // LoadEndlessScene use.
        base.Awake();

        _anim = transform.GetComponent<Animator>();
    }

    void Start()
    {
        CAudioManager.Inst.PlayMusic("Theme", 1.0f, true, null, true, 2.0f);

        UpdateLifes();
    }

    void Update()
    {
        
    }

    public void ChangeMenu(int menu)
    {
        if(menu == 1){
            UpdateStore();
        }
        else if(menu == 3) //map
        {
            // With zero lives the method returns before touching the Animator, so the map menu
            // does not open.
            if(CSaveGameData.Inst._lifes > 0)
            {
                RemoveLife();
                UpdateLifes();
            }
            else{
                return;
            }
        
        }
        _anim.SetInteger("menuSelected", menu);
        _anim.SetTrigger("ChangeState");
    }

    public void WorldSelected(GameObject aWorldContent)
    {
        LevelsScroll.GetComponent<ScrollRect>().content = aWorldContent.GetComponent<RectTransform>();
    }

    public void LoadEndlessScene()
    {
        // Loads scene index 1 only while the Animator's menuSelected is 3, the value ChangeMenu
        // sets for the map.
        if(_anim.GetInteger("menuSelected") == 3)
        {
            CSceneLoader.Inst.LoadScene(1);
        }

    }
    public void UpdateStore()
    {
         // First pass gathers the first three children of each of the first three store entries
         // and whitens them, so no tint from an earlier call remains; each entry needs at least
         // three child Images.
         var reset = new List<Image>(); 
 
        for (var index = 0; index < 3; index++) {
            for (var i = 0; i < 3; i++)
            {
                reset.Add(_storePowerUps[index].transform.GetChild(i).GetComponent<Image>());
            }
        }

        for (var i = 0; i < reset.Count; i++)
            {
                reset[i].color = Color.white;
            }

        var imagesList = new List<Image>(); 

        var currentPowerLevel = CSaveGameData.Inst._powerUp0Level;

        Debug.Log(currentPowerLevel);

        if(currentPowerLevel > 0)
        {
            // Level N tints children 0 to N-1 of the entry; level 2 tints children 0 and 1.
            for(int i = 0; i < currentPowerLevel; i++)
            {
                imagesList.Add(_storePowerUps[0].transform.GetChild(i).GetComponent<Image>());
            }
        }
                currentPowerLevel = CSaveGameData.Inst._powerUp1Level;

        Debug.Log(currentPowerLevel);

        if(currentPowerLevel > 0)
        {
            for(int i = 0; i < currentPowerLevel; i++)
            {
                imagesList.Add(_storePowerUps[1].transform.GetChild(i).GetComponent<Image>());
            }
        }

                        currentPowerLevel = CSaveGameData.Inst._powerUp2Level;

        Debug.Log(currentPowerLevel);

        if(currentPowerLevel > 0)
        {
            for(int i = 0; i < currentPowerLevel; i++)
            {
                imagesList.Add(_storePowerUps[2].transform.GetChild(i).GetComponent<Image>());
            }
        }

            for (var i = 0; i < imagesList.Count; i++)
            {
                imagesList[i].color = _upgradedPowerUpColor;
            }

    }

    public void UpgradePowerUp(int aPowerUpIndex)
    {
        Debug.Log("Upgrade power " + aPowerUpIndex );
        if(aPowerUpIndex == 0)
        {
         // Clamp caps each level at 3, so upgrading a maxed power-up leaves it at 3; any index
         // other than 0, 1 or 2 changes no level but still saves and redraws.
         CSaveGameData.Inst._powerUp0Level =  Mathf.Clamp(CSaveGameData.Inst._powerUp0Level+1, 0, 3);
        }
        else if(aPowerUpIndex == 1)
        {
         CSaveGameData.Inst._powerUp1Level =  Mathf.Clamp(CSaveGameData.Inst._powerUp1Level+1, 0, 3);
        }

        else if(aPowerUpIndex == 2)
        {
         CSaveGameData.Inst._powerUp2Level =  Mathf.Clamp(CSaveGameData.Inst._powerUp2Level+1, 0, 3);
        }

            CSaveGameData.Save();

            UpdateStore();
    }

    public void UpdateLifes()
    {
        _lifeText.text = CSaveGameData.Inst._lifes.ToString();
    }

    public void AddLife()
    {

    }

    public void RemoveLife()
    {
    }
}
