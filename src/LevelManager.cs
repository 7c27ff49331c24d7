/*
 * Builds the level-select list when the scene starts. For each Level entry set in the inspector,
 * it creates a copy of the button prefab and labels it. It reads the entry's unlock flag and score
 * from PlayerPrefs and wires a click that loads the scene named "level" plus the label. It then
 * places the button under Spacer. After the loop, SaveAll writes the unlock flag of every object
 * tagged levelButton back to PlayerPrefs, so entries unlocked in the inspector become stored too.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class LevelManager : MonoBehaviour
{
    public GameObject _levelbutton;
    public Transform Spacer;
    public List<Level> levelList;
    
    
    [Serializable]
    public class Level
        {
            public string _levelText;
            public int _unlocked;
            public bool _isInteractable;
        }


    void Start()
    {   
        FillList();    
    }
    void FillList(){
        foreach(var level in levelList){
            GameObject newButton = Instantiate(_levelbutton);
            LevelButton button = newButton.GetComponent<LevelButton>();
            
            button._levelText.text = level._levelText;
             // A stored value of 1 forces the entry unlocked; a missing key reads as 0, so the
             // inspector values stay as they are.
             if(PlayerPrefs.GetInt("level" + button._levelText.text) == 1){
                 level._unlocked = 1;
                 level._isInteractable = true;
             }
             
            button._unlocked = level._unlocked;
            button.GetComponent<Button>().interactable = level._isInteractable;     
            
             
             // The lambda captures this iteration's button, so each click uses its own label;
             // label "3" loads scene "level3".
             button.GetComponent<Button>().onClick.AddListener(() => {loadLevel("level" + button._levelText.text); });
             // A score of 0 or a missing score key leaves the score text as the prefab has it.
             if(PlayerPrefs.GetInt("level" + button._levelText.text +"_score")>0){
                 button._scoreText.text = PlayerPrefs.GetInt("level" + button._levelText.text +"_score").ToString();
             }
            
           
            
             // Passing false keeps the prefab's local layout values instead of its world position
             // when it is placed under the UI parent.
             newButton.transform.SetParent(Spacer, false);

        }
        SaveAll();
    }

    void SaveAll(){
        GameObject[] levels = GameObject.FindGameObjectsWithTag("levelButton");
        foreach (var level in levels){
            LevelButton levelButton = level.GetComponent<LevelButton>();
            PlayerPrefs.SetInt("level"+ levelButton._levelText.text, levelButton._unlocked);
        }
    }

    void DeleteAll(){
        PlayerPrefs.DeleteAll();
    }
   
    void loadLevel(string aSceneName){
        SceneManager.LoadScene(aSceneName);
    }


    
}
