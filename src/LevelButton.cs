/*
 * Holds one level button's label, unlock flag and score text.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelButton : MonoBehaviour
{
    public Text _levelText;
    public int _unlocked;
    public Text _scoreText;
    
}
