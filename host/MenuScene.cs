using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene 0, the world map menu: the 90-row board, the 45 level icons along a path down the board,
/// the 4 special tiles, the knight, the camera, the canvas and the managers.
/// </summary>
public static class MenuScene
{
    public const int Levels = 45;

    /// <summary>
    /// The special tiles, in CGame's special-level order: endless, store, options, achievements.
    /// </summary>
    public static readonly int[,] SpecialTiles = { { 1, 1 }, { 4, 1 }, { 1, 2 }, { 4, 2 } };

    /// <summary>
    /// The tile of level aIndex (0-based): level 1 on (2, 0), then a knight's hop down the board
    /// per level, one or two rows at a time, turning back before columns 0 and 5 (off screen).
    /// </summary>
    public static void LevelTile(int aIndex, out int aX, out int aZ)
    {
        aX = 2;
        aZ = 0;
        int direction = 1;
        for (int i = 1; i <= aIndex; i++)
        {
            int rows = i % 3 == 0 ? 2 : 1;
            int columns = 3 - rows;
            if (aX + columns * direction < 1 || aX + columns * direction > 4)
            {
                direction = -direction;
            }
            aX += columns * direction;
            aZ -= rows;
        }
    }

    public static void Create()
    {
        Transform prefabs = Build.PrefabRoot();

        Vector3 cameraPosition = new Vector3(2.5f, 9f, 3f);
        Vector3 cameraRotation = new Vector3(70f, 180f, 0f);
        CCamera camera = Build.Camera(cameraPosition, cameraRotation, 3f);
        CCameraIntroMenu intro = camera.gameObject.AddComponent<CCameraIntroMenu>();
        intro._endPosition = cameraPosition;
        intro._endRotation = cameraRotation;
        CPlayer knight = Build.Knight(Vector3.zero, prefabs);

        CGameManager manager = Build.Manager(camera, knight, prefabs);
        manager._isMenu = true;
        Build.Board(prefabs);

        CChunk chunk = Build.Make<CChunk>("Chunk", null);
        chunk._type = CChunk.Type.FOUNTAINS;
        // Longer than the map, so the menu camera never makes the manager move it.
        chunk._length = 120f;
        Build.Make<CChunkManager>("ChunkManager", null)._chunks.Add(chunk);

        Transform icons = Build.Make("LevelIcons", null).transform;
        Material won = Build.Blank("StarWon");
        Material notWon = Build.Blank("StarNotWon");
        manager._levelTiles = new List<CLevelIcon>();
        for (int i = 0; i < Levels; i++)
        {
            int x, z;
            LevelTile(i, out x, out z);
            CLevelIcon icon = Icon("Level" + (i + 1), icons, x, z, i + 1);
            icon._stars = new GameObject[3];
            for (int s = 0; s < icon._stars.Length; s++)
            {
                icon._stars[s] = Build.Mesh("star" + s, icon.transform).gameObject;
            }
            icon._starWonMaterial = won;
            icon._starNotWonMaterial = notWon;
            icon._numbers = Build.Make("numbers", icon.transform);
            icon._lock = Build.Make("lock", icon.transform);
            icon._starsNeededParent = Build.Make("starsNeeded", icon.transform);
            icon._starsNeededtext = Build.Make<TMPro.TextMeshProUGUI>("text", icon._starsNeededParent.transform);
            manager._levelTiles.Add(icon);
        }
        manager._specialLevleTiles = new List<CLevelIcon>();
        string[] specials = { "Endless", "Store", "Options", "Achievements" };
        for (int i = 0; i < specials.Length; i++)
        {
            CLevelIcon icon = Icon(specials[i], icons, SpecialTiles[i, 0], SpecialTiles[i, 1], i + 1);
            icon._isSpecialLevel = true;
            icon._isEndlessMode = i == 0;
            icon._isStore = i == 1;
            icon._isOptions = i == 2;
            icon._isAchievements = i == 3;
            manager._specialLevleTiles.Add(icon);
        }

        Build.Canvas(prefabs, true);

        Build.Services();
        Build.Make("BendController", null, typeof(BendControllerRadial));
        Build.Make("AchievementManager", null, typeof(CAChievementManager));
    }

    /// <summary>
    /// A map icon on tile (aX, aZ): a mesh and a box over the tile that the tap's ray hits.
    /// </summary>
    static CLevelIcon Icon(string aName, Transform aParent, int aX, int aZ, int aIndex)
    {
        GameObject go = Build.Make(aName, aParent);
        go.transform.position = new Vector3(aX, 0f, aZ);
        Build.Mesh("model", go.transform);
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.center = new Vector3(0.5f, 0.25f, 0.5f);
        box.size = new Vector3(1f, 0.5f, 1f);
        CLevelIcon icon = go.AddComponent<CLevelIcon>();
        icon._levelIndex = aIndex;
        return icon;
    }
}
