/*
 * Acts as a finished level. On start it picks a random score and finds the world and level from
 * the active scene's name. It stores the score and unlocks the next level in PlayerPrefs, and
 * after five seconds it loads "MainMenu 1". The number of levels comes from a fixed table indexed
 * by the TempWorldNum preference.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TestLevel : MonoBehaviour
{
    public int score;
    private int levelsAmount; 
    private int[] levelsAmountInWorld;
    private int currentLevel;
    private int currentWorld;
    private int worldsAmount = 2;
   
    
    void Start()
    {   
        levelsAmountInWorld = new int[4] { 0, 15, 25, 2};
        // TempWorldNum must be 0 to 3; 1 gives 15 levels, and a missing key reads 0, giving 0
        // levels.
        levelsAmount = levelsAmountInWorld[PlayerPrefs.GetInt("TempWorldNum")];
        score = Random.Range(0, 9999);
        CheckCurrentLevel();
        StartCoroutine(Time());
    }

    void Update()
    {

        print(levelsAmount);
    }

    IEnumerator Time()
    {
        yield return new WaitForSeconds(5f);
        SceneManager.LoadScene("MainMenu 1");

    }

    void CheckCurrentLevel(){
     
        for(int i =1; i <= worldsAmount; i++){
            for(int l =0; l<= levelsAmount; l++)
            {
                // Matches names like World_2_Level_7; worlds 1 to worldsAmount and levels 0 to
                // levelsAmount are tried.
                if(SceneManager.GetActiveScene().name == "World_" + i + "_Level_" + l)
            {
                currentWorld = i;
                currentLevel = l;
              
                SaveMyGame();
                
            }
            }
             
        }
    }

    void SaveMyGame()
    {
        int nextLevel;

        nextLevel = currentLevel + 1;
        

        // The next level is unlocked only while it is within levelsAmount; level 15 of 15 saves
        // only its score.
        if(nextLevel <= levelsAmount){
            PlayerPrefs.SetInt("world" + currentWorld.ToString() + "level" + nextLevel.ToString(), 1);
            PlayerPrefs.SetInt("world" + currentWorld.ToString() + "level" + currentLevel.ToString() +"_score", score);
             
        }
        else{
            PlayerPrefs.SetInt("world" + currentWorld.ToString() + "level" + currentLevel.ToString() +"_score", score);

        }
        

         
    }

}
