/*
 * Drives one level button on a map. The button reads its tile position from its transform, then
 * reads saved progress to show a lock or its number, its earned stars, or how many more stars are
 * needed. Level indices are 1-based and grouped into worlds of 15. Both UpdateStars and
 * CheckIfUnlocked convert the index into a world slot and a level slot in the save data. Icons
 * flagged as special are skipped by CheckIfUnlocked.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CLevelIcon : MonoBehaviour
{
    /// <summary>
    /// This index is 1-based across all worlds: 16 is the first level of the second world.
    /// </summary>
    public int _levelIndex;

    public float _currentTileX;
    public float _currentTileY;

    private Text _levelText;
    private CLookAt _lookAtScript;

    public bool _isSpecialLevel;
    public bool _isOptions;
    public bool _isStore;
    public bool _isEndlessMode;
    public bool _isAchievements;

    public GameObject[] _stars;
    public Material _starWonMaterial;
    public Material _starNotWonMaterial;
    public GameObject _numbers;
    public GameObject _lock;
    public GameObject _starsNeededParent;
    public TextMeshProUGUI _starsNeededtext;

    private void Awake() {
        _levelText = GetComponentInChildren<Text>();

        // Position z is used as the tile's Y, so the map's rows run along world z.
        _currentTileX = transform.position.x;
        _currentTileY = transform.position.z;

    }

    // Start is called before the first frame update
    void Start()
    {
        if(_levelIndex > 0) {
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void UpdateStars() {

        // For a 1-based index L this gives (L-1)/15. For example, L=16 gives world 1 and level 0,
        // and L=15 gives world 0 and level 14.
        int worldIndex = ((_levelIndex - 1) + 15) / 15 - 1;
        int levelIndex = _levelIndex - worldIndex * 15 - 1;
        if(CSaveGameData.Inst._worlds[worldIndex]._levels[levelIndex]._unlocked == 1) {
            for (int i = 0; i < _stars.Length; i++) {
                _stars[i].SetActive(true);
            }

            _starsNeededParent.SetActive(false);

                for (int i = 0; i < _stars.Length; i++) {
                // A saved flag of 1 means the star was earned. The saved star array must be at
                // least as long as _stars.
                bool haveIt = CSaveGameData.Inst._worlds[worldIndex]._levels[levelIndex]._stars[i] == 1 ? true : false;
                if (haveIt) {
                    _stars[i].GetComponent<MeshRenderer>().material = _starWonMaterial;
                }
                else {
                    _stars[i].GetComponent<MeshRenderer>().material = _starNotWonMaterial;
                }
            }
        }
        else if (CSingleton<CGame>.Inst._levelStarRequirement[_levelIndex - 1] - CSaveGameData.Inst._totalStars > 0) {
            for (int i = 0; i < _stars.Length; i++) {
                _stars[i].SetActive(false);
            }
            _starsNeededParent.SetActive(true);
            // The number shown is the requirement minus the stars owned. For example, 10 required
            // and 7 owned shows 3. This branch is reached only when that difference is positive.
            _starsNeededtext.text = (CSingleton<CGame>.Inst._levelStarRequirement[_levelIndex - 1] - CSaveGameData.Inst._totalStars).ToString();
        }
        else {
            // The level is locked but its star requirement is already met, so neither the stars
            // nor the count is shown.
            for (int i = 0; i < _stars.Length; i++) {
                _stars[i].SetActive(false);
            }
            _starsNeededParent.SetActive(false);
        }
    }
    /// <summary>
    /// LockUp and Unlock swap the number display and the lock icon, so exactly one of them is
    /// visible.
    /// </summary>
    public void LockUp() {
        _numbers.SetActive(false);
        _lock.SetActive(true);
    }

    public void Unlock() {
        _numbers.SetActive(true);
        _lock.SetActive(false);
    }

    public void CheckIfUnlocked() {
        if (!_isSpecialLevel) {
            // Calculate world and level
            int totalLevelIndex = _levelIndex - 1;
            // These are 1-based. For L=17, the world is (16+15)/15 = 2 and the level is 17-15 = 2,
            // which reads slot [1][1].
            int currentWorld = (totalLevelIndex + 15) / 15;
            int currentLevel = (totalLevelIndex + 1) - ((currentWorld - 1) * 15);
            if (CSaveGameData.Inst._worlds[currentWorld - 1]._levels[currentLevel - 1]._unlocked == 1) {
                Unlock();
            }
            else {
                LockUp();
            }
        }
    }
}
