/*
 * Holds the player's persistent progress as one serializable object reached through the lazily
 * loaded static Inst, which builds a default instance and hands it to CSaveLoad to fill from the
 * "data" file. The constructor calls SetDefaults, which calls FillEmptyValues to build the world
 * and level grid sized from CGame.Inst, so CGame must exist before any instance is made.
 * CheckVersion loads the file or writes a first one. When the stored _version differs from
 * CConstans._versionNumber, Create copies selected progress into a fresh instance, makes it
 * current and saves it. Static helpers read and set the unlock arrays through Inst.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System;

[Serializable]
public class CSaveGameData
{
    /// <summary>
    /// Load, Save and CheckVersion all pass this same name to CSaveLoad.
    /// </summary>
    const string SAVEFILE = "data";
    /// <summary>
    /// Current instance; null until Inst, Load or CheckVersion first runs, and replaced wholesale
    /// by Create.
    /// </summary>
    static CSaveGameData _inst;
    static public CSaveGameData Inst
    {
        get
        {
            // The bool that Load returns is not checked here, so Inst cannot tell a fresh default
            // from loaded data.
            if (_inst == null)
                Load();
            return _inst;

        }
    }
    /// <summary>
    /// Stays 0 on new instances because SetDefaults never sets it; CheckVersion compares it with
    /// CConstans._versionNumber, and only Create stamps the current value.
    /// </summary>
    public float _version = 0;
    public int _hasAlreadyPlayed;
    public int highscore;

    public float masterVolume;
    public float musicVolume;
    public float fxVolume;

    public int maxSteps;
    public int coins;
    public int horseshoes;
    public int tutorialsPassed;
    public int playerSkin;
    public int enemySkin;
    public int boardSkin;

    public bool comicLoaded;
    // preparation for customisable characters and sceneries
    public bool[] unlockedCharacters;
    public bool[] unlockedSceneries;
    public bool[] unlockedModes;

    //store related
    public int _powerUp0Level = 0;
    public int _powerUp1Level = 0;
    public int _powerUp2Level = 0;

    public int _numberOfPowerUp0 = 0;
    public int _numberOfPowerUp1 = 0;
    public int _numberOfPowerUp2 = 0;

    public int _maxNumberOfPowerUp0 = 2;
    public int _maxNumberOfPowerUp1 = 2;
    public int _maxNumberOfPowerUp2 = 2;

    /// <summary>
    /// CTimeControl's heart refill raises this by one per period up to _maxNumberOflifes, and the
    /// hearts upgrade sets it equal to the new maximum.
    /// </summary>
    public int _lifes = 8;
    public int _maxNumberOflifes = 8;

    public int _gems = 15;

    public int _totalStars;

    //level related
    public int _lastLevelVisited = 0;
    public int _lastLevelUnlocked;
    /// <summary>
    /// Grid indexed as _worlds[world]._levels[slot], both 0-based, and built by FillEmptyValues.
    /// </summary>
    public World[] _worlds;

    //skin stuff

    public int _skinIndex;
    public int _skinDefaultPrice = 0;
    public int _skinDefaultUnlocked = 1;
    public int _skinPegasoUnlocked = 0;
    public int _skinPegasoPrice = 750;
    public int _skinUnicornUnlocked = 0;
    public int _skinUnicornPrice = 250;
    public int _skinSpartanUnlocked = 0;
    public int _skinSpartanPrice = 250;

    //challenges
    public int _totalPawnsCaptured;
    public int _totalBishopsCaptured;
    public int _totalRooksCaptured;
    public int _totalKingsCaptured;
    public int _totalQueensCaptured;
    public int _totalCracksCracked;

    public int _reportedCAch100Pawns;
    public int _completedCAch100Pawns;

    [Serializable]
    public class World
    {
        public int _index;
        public int _unlocked;
        /// <summary>
        /// Sized from CGame.Inst when a World is constructed, so CGame must exist first; the Level
        /// elements start as null, and FillEmptyValues replaces this array with a filled one of the
        /// same size.
        /// </summary>
        public Level[] _levels = new Level[CGame.Inst._numberOfLevels];

    }
    [Serializable]
    public class Level
    {
        public int _index;
        public int _unlocked;
        public int _highscore;
        /// <summary>
        /// Star slots per level, sized from CGame.Inst._numberOfStars; arrays carried over by
        /// FillEmptyValues keep the length they had in the old data.
        /// </summary>
        public int[] _stars = new int[CGame.Inst._numberOfStars];
        public int _coinsInLevel;
        public float _timeLimit;
    }
    /// <summary>
    /// Every new instance, including the one made just before loading, runs SetDefaults and
    /// therefore builds a world grid.
    /// </summary>
    public CSaveGameData() { SetDefaults(); }

    static public bool Load()
    {
        // Starts from a default instance so _inst is set before CSaveLoad is called; the method
        // returns CSaveLoad's result.
        _inst = new CSaveGameData();
        return CSaveLoad.Load<CSaveGameData>(ref _inst, SAVEFILE); // overwrite the setting structure with saved settings.

    }
    static public void Save()
    {
        // Reading Inst loads from disk first if nothing is loaded yet, so saving before any load
        // writes the loaded data back.
        CSaveLoad.Save<CSaveGameData>(Inst, SAVEFILE);
    }

    /// <summary>
    /// Both branches end in the same version check; only the first also creates and loads the
    /// instance.
    /// </summary>
    static public void CheckVersion()
    {
        if(_inst == null)
        {
            CSaveGameData._inst = new CSaveGameData();

            bool loaded = CSaveLoad.Load<CSaveGameData>(ref _inst, SAVEFILE); // overwrite the setting structure with saved settings.

            // A false result is treated as no stored file, so the defaults are written at once.
            if(loaded == false)
            {
                CSaveLoad.Save<CSaveGameData>(Inst, SAVEFILE);
            }

            // A fresh default has _version 0, so unless the current version number is 0 a first
            // run also goes through Create, which stamps the version and saves again.
            if (Inst._version != CConstans._versionNumber)
            {
                Create();

            }
        }
        else
        {
            if (Inst._version != CConstans._versionNumber)
            {
                Create();

            }
        }
    }
    /// <summary>
    /// Resets scalar progress and settings to their starting values but leaves _version, the _skin
    /// fields, the challenge counters and the unlock arrays untouched. _worlds is rebuilt only when
    /// FillEmptyValues finds it null or of the wrong world count, so on an existing instance level
    /// progress stays except that world 0 level 0 is unlocked.
    /// </summary>
    public void SetDefaults()
    {
        highscore = 0;
        coins = 0;
        maxSteps = 0;
        horseshoes = 0;
        tutorialsPassed = 0;

        playerSkin = 0;
        boardSkin = 0;
        enemySkin = 0;

        masterVolume = 1f;
        musicVolume = 1f;
        fxVolume = 1f;

        _powerUp0Level = 0;
        _powerUp1Level = 0;
        _powerUp2Level = 0;

        _numberOfPowerUp0 = 0;
        _numberOfPowerUp1 = 0;
        _numberOfPowerUp2 = 0;

        _maxNumberOfPowerUp0 = 2;
        _maxNumberOfPowerUp1 = 2;
        _maxNumberOfPowerUp2 = 2;

        _lifes = 8;
        _maxNumberOflifes = 8;

        _gems = 15;

        FillEmptyValues();

        _lastLevelVisited = 0;
        // Keeps level one playable; this needs at least one world with at least one level.
        _worlds[0]._levels[0]._unlocked = 1;
    }

    /// <summary>
    /// Zeroes unlock flags and stars in place and renumbers the worlds without reallocating, so,
    /// unlike SetDefaults, it also locks the first level.
    /// </summary>
    void DefaultLists()
    {
        for (int i = 0; i < _worlds.Length; i++)
        {
            _worlds[i]._index = i;
            for (int j = 0; j < _worlds[i]._levels.Length; j++)
            {
                _worlds[i]._levels[j]._unlocked = 0;
                for (int k = 0; k < _worlds[i]._levels[j]._stars.Length; k++)
                {
                    _worlds[i]._levels[j]._stars[k] = 0;
                }
            }
        }
    }
    /// <summary>
    /// Only the world count is compared; a change in levels per world alone leaves the array as it
    /// is. Example: data with 2 worlds in a game with 3 gives 3 new worlds, the first 2 copying
    /// unlock flags and stars, the third starting locked.
    /// </summary>
    public void FillEmptyValues()
    {
        if (_worlds == null || _worlds.Length != CGame.Inst._numberOfWorlds)
        {
            World[] aWorld = new World[CGame.Inst._numberOfWorlds];
            for (int i = 0; i < aWorld.Length; i++)
            {
                aWorld[i] = new World();
                aWorld[i]._index = i;
                aWorld[i]._levels = new Level[CGame.Inst._numberOfLevels];
                for (int j = 0; j < aWorld[i]._levels.Length; j++)
                {
                    aWorld[i]._levels[j] = new Level();
                    // Old data is read at the new indices where it has them; new worlds and levels
                    // start empty. Unlock state and stars carry over, while coins, highscore and
                    // time limit are reset to zero.
                    if (_worlds != null && i < _worlds.Length && _worlds[i] != null && _worlds[i]._levels != null && j < _worlds[i]._levels.Length && _worlds[i]._levels[j] != null)
                    {
                        aWorld[i]._levels[j]._unlocked = _worlds[i]._levels[j]._unlocked;
                        // Shares the old star array rather than copying it, so its length is the
                        // saved one, not necessarily _numberOfStars.
                        aWorld[i]._levels[j]._stars = _worlds[i]._levels[j]._stars;
                        aWorld[i]._levels[j]._coinsInLevel = 0;
                        aWorld[i]._levels[j]._highscore = 0;
                        aWorld[i]._levels[j]._timeLimit = 0;
                    }
                    else
                    {
                        aWorld[i]._levels[j]._unlocked = 0;
                        // New levels get a star array of the current star count with every slot 0.
                        aWorld[i]._levels[j]._stars = new int[CGame.Inst._numberOfStars];
                        for(int k = 0; k < aWorld[i]._levels[j]._stars.Length; k++)
                        {
                            aWorld[i]._levels[j]._stars[k] = 0;

                        }
                        aWorld[i]._levels[j]._coinsInLevel = 0;
                        aWorld[i]._levels[j]._highscore = 0;
                        aWorld[i]._levels[j]._timeLimit = 0;
                    }
                }
            }
            // The old grid is dropped only after every read from it above is done.
            _worlds = aWorld;
        }
    }

    public void Print()
    {
    }



    /// <summary>
    /// Returns a longer copy through ref; aLength must be at least aList.Length or the first loop
    /// indexes past the new array. Example: [true,false] resized to 4 gives
    /// [true,false,false,false].
    /// </summary>
    static void ResizeList(ref bool[] aList, int aLength)
    {
        bool[] aTempList = new bool[aLength];
        for (int i = 0; i < aList.Length; i++)
        {
            aTempList[i] = aList[i];
        }
        for (int i = aList.Length; i < aTempList.Length; i++)
        {
            aTempList[i] = false;
        }
        aList = aTempList;
    }
    /// <summary>
    /// Each of these six helpers indexes straight into an array of the current instance, so an
    /// index outside the array throws, and nothing is written to disk until Save is called.
    /// </summary>
    static public void SetUnlockedCharacter(int aCharacter)
    {
        Inst.unlockedCharacters[aCharacter] = true;
    }
    static public bool GetUnlockedCharacter(int aCharacter)
    {
        return Inst.unlockedCharacters[aCharacter];
    }
    static public void SetUnlockedScenery(int aScenery)
    {
        Inst.unlockedSceneries[aScenery] = true;
    }
    static public bool GetUnlockedScenery(int aScenery)
    {
        return Inst.unlockedSceneries[aScenery];
    }
    static public void SetUnlockedMode(int aMode)
    {
        Inst.unlockedModes[aMode] = true;
    }
    static public bool GetUnlockedMode(int aMode)
    {
        return Inst.unlockedModes[aMode];
    }
    public void FillLevelVariables()
    {
        for (int i = 0; i < _worlds.Length; i++)
        {
            for (int j = 0; j < _worlds[i]._levels.Length; j++)
            {
            }
        }
    }

    //unlock all for TESTING  PURPOSES
    public void UnlockAllLevels()
    {
        // Sets every flag directly and leaves _lastLevelUnlocked unchanged, unlike UnlockLevel.
        for (int i = 0; i < _worlds.Length; i++)
        {
            for (int j = 0; j < _worlds[i]._levels.Length; j++)
            {
                _worlds[i]._levels[j]._unlocked = 1;
            }
        }
    }
    /// <summary>
    /// Maps to world 0, slot 0, and like any UnlockLevel call adds one to _lastLevelUnlocked.
    /// </summary>
    public void UnlockFirstLevel()
    {
        UnlockLevel(1);
    }

    /// <summary>
    /// levelindex is the 1-based overall level number; 0 or less maps to world index -1 and throws.
    /// The 15 below is fixed, whatever CGame.Inst._numberOfLevels holds.
    /// </summary>
    public void UnlockLevel(int levelindex)
    {
        levelindex = levelindex - 1;

        // Turns a 1-based overall level number into a world and a slot, 15 levels per world.
        // Example: level 17 gives levelindex 16, world (16+15)/15 = 2, slot 17-15 = 2, so
        // _worlds[1]._levels[1]. Level 15 gives world (14+15)/15 = 1, slot 15.
        int worldNumber = (levelindex + 15) / 15;
        int levelInWorld = ((levelindex + 1) - ((worldNumber - 1) * 15));
        _worlds[(worldNumber - 1)]._levels[(levelInWorld - 1)]._unlocked = 1;
        // Counts calls, not distinct levels: unlocking an already unlocked level still adds one.
        _lastLevelUnlocked += 1;
    }
    /// <summary>
    /// Clears unlock flags only; stars, scores and _lastLevelUnlocked stay.
    /// </summary>
    public void LockAllLevels()
    {
        for (int i = 0; i < _worlds.Length; i++)
        {
            for (int j = 0; j < _worlds[i]._levels.Length; j++)
            {
                _worlds[i]._levels[j]._unlocked = 0;
            }
        }
    }




    /// <summary>
    /// Builds a fresh instance with current defaults and the current version, carries the listed
    /// progress fields across, then replaces _inst and writes it to disk. Fields not copied here,
    /// such as coins, volumes and skins other than the listed ones, go back to their defaults.
    /// </summary>
    static public void Create()
    {
        // The constructor already builds a default grid sized from CGame.Inst; the loop below
        // fills it from the old instance.
        CSaveGameData aSaveGameData = new CSaveGameData();
        aSaveGameData._version = CConstans._versionNumber;
        // Reading Inst first loads from disk if _inst is null, so the _inst reads that follow see
        // a loaded instance.
        aSaveGameData.highscore = Inst.highscore;
        aSaveGameData.horseshoes = Inst.horseshoes;


        aSaveGameData._gems = _inst._gems;
        aSaveGameData._powerUp0Level = _inst._powerUp0Level;
        aSaveGameData._powerUp1Level = _inst._powerUp1Level;
        aSaveGameData._powerUp2Level = _inst._powerUp2Level;

        aSaveGameData._maxNumberOfPowerUp0 = _inst._maxNumberOfPowerUp0;
        aSaveGameData._maxNumberOfPowerUp1 = _inst._maxNumberOfPowerUp1;
        aSaveGameData._maxNumberOfPowerUp2 = _inst._maxNumberOfPowerUp2;

        aSaveGameData._numberOfPowerUp0 = _inst._numberOfPowerUp0;
        aSaveGameData._numberOfPowerUp1 = _inst._numberOfPowerUp1;
        aSaveGameData._numberOfPowerUp2 = _inst._numberOfPowerUp2;

        aSaveGameData._maxNumberOflifes = _inst._maxNumberOflifes; ;

        aSaveGameData._lifes = _inst._lifes;

        aSaveGameData._lastLevelVisited = _inst._lastLevelVisited;
        aSaveGameData._lastLevelUnlocked = _inst._lastLevelUnlocked;

        aSaveGameData._hasAlreadyPlayed = _inst._hasAlreadyPlayed;

        aSaveGameData._totalStars = _inst._totalStars;

        aSaveGameData._skinIndex = _inst._skinIndex;
        aSaveGameData._skinPegasoUnlocked = _inst._skinPegasoUnlocked;
        aSaveGameData._skinPegasoPrice = _inst._skinPegasoPrice;
        aSaveGameData._skinUnicornUnlocked = _inst._skinUnicornUnlocked;
        aSaveGameData._skinUnicornPrice = _inst._skinUnicornPrice;
        aSaveGameData._skinSpartanUnlocked = _inst._skinSpartanUnlocked;
        aSaveGameData._skinSpartanPrice = _inst._skinSpartanPrice;


        aSaveGameData._totalPawnsCaptured = _inst._totalPawnsCaptured;
        aSaveGameData._totalBishopsCaptured = _inst._totalBishopsCaptured;
        aSaveGameData._totalRooksCaptured = _inst._totalRooksCaptured;
        aSaveGameData._totalKingsCaptured = _inst._totalKingsCaptured;
        aSaveGameData._totalQueensCaptured = _inst._totalQueensCaptured;
        aSaveGameData._totalCracksCracked = _inst._totalCracksCracked;

        aSaveGameData._reportedCAch100Pawns = _inst._reportedCAch100Pawns;
        aSaveGameData._completedCAch100Pawns = _inst._completedCAch100Pawns;

        // Walks the worlds and levels that both layouts have; the rest of the new one keeps its
        // defaults.
        for (int i = 0; i < _inst._worlds.Length && i < aSaveGameData._worlds.Length; i++)
        {
            for (int j = 0; j < _inst._worlds[i]._levels.Length && j < aSaveGameData._worlds[i]._levels.Length; j++)
            {
                // Moves the old Level objects themselves, so unlock flags, stars, highscores,
                // coins in level and time limits all carry over for overlapping slots.
                aSaveGameData._worlds[i]._levels[j] = _inst._worlds[i]._levels[j];
            }
        }
        // Save reads Inst, which is now this migrated instance carrying the current version, so a
        // later CheckVersion finds no mismatch.
        _inst = aSaveGameData;
        Save();
    }
}
