using System;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// The level scenes, build index 3 + n for level n (0-based): the gameplay parts, the level's
/// board from its layout, key, chest, the door and, where the tutorial panel has text, the
/// tutorial objects.
/// </summary>
public static class LevelScene
{
    public const int FirstBuildIndex = 3;

    /// <summary>
    /// The shown level numbers whose tutorial panel has a text (CCanvasManager.ShowTutorialPanel).
    /// </summary>
    static readonly int[] TutorialLevels = { 2, 3, 4, 6, 8, 9, 11, 12 };

    static readonly CChunk.Type[] WorldChunks = { CChunk.Type.FOUNTAINS, CChunk.Type.ROCKS, CChunk.Type.TREES };

    public static void RegisterAll()
    {
        for (int i = 0; i < MenuScene.Levels; i++)
        {
            int level = i;
            StandIn.RegisterScene(FirstBuildIndex + i, "Level " + (i + 1), () => Create(level));
        }
    }

    public static void Create(int aLevel)
    {
        // The game's current level follows the scene, also when it is loaded directly.
        CGame game = Object.FindObjectOfType<CGame>();
        if (game != null)
        {
            game._currentLevel = aLevel;
        }

        GameplayScene scene = GameplayScene.Create(false);
        // Longer than any level, so it never moves on.
        scene.AddChunk(WorldChunks[aLevel / 15], 120f);
        CGameManager manager = scene._manager;
        manager._currentLevel = aLevel;

        CKey key = null;
        CChest chest = null;
        string[] layout = LevelLayouts.Get(aLevel);
        if (layout != null)
        {
            manager._mapLength = layout.Length + 1;
            for (int row = 0; row < layout.Length; row++)
            {
                int z = GameplayScene.StartRow - 1 - row;
                for (int x = 0; x < layout[row].Length; x++)
                {
                    switch (layout[row][x])
                    {
                        case 'p': scene._enemies._enemies.Add(scene.Pawn(null, x, z)); break;
                        case 'b': scene._enemies._enemies.Add(scene.Bishop(null, x, z)); break;
                        case 'k': scene._enemies._enemies.Add(scene.King(null, x, z)); break;
                        case 'o': scene._hazards._hazards.Add(scene.Bomb(null, x, z)); break;
                        case 'x': scene._hazards._hazards.Add(scene.Crack(null, x, z)); break;
                        case 'c': scene._collectibles._collectibles.Add(scene.Coin(null, x, z)); break;
                        case 's': scene._powerUps._powerUps.Add(scene.PowerUp(null, CPowerUp.PowerUpType.SWORD, x, z)); break;
                        case 'i': scene._powerUps._powerUps.Add(scene.PowerUp(null, CPowerUp.PowerUpType.ICE, x, z)); break;
                        case 'K': key = scene.Key(null, x, z); break;
                        case 'C': chest = scene.Chest(null, x, z); break;
                    }
                }
            }
        }
        // CGameManager shows or hides them on every level.
        manager._levelKey = key ?? scene.Key(null, 2, GameplayScene.StartRow - 6);
        manager._levelChest = chest ?? scene.Chest(null, 4, GameplayScene.StartRow - 10);
        scene._collectibles._collectibles.Add(manager._levelKey);
        scene._collectibles._collectibles.Add(manager._levelChest);

        // The door at the end of the finish rows; its animation's "open" event shows the win panel.
        // Animation events reach the scripts on the animator's object, so it sits on the manager's.
        Animator door = manager.gameObject.AddComponent<Animator>();
        door.AddEvent("open", "TriggerEvent", 1f);
        manager._doorAnim = door;
        Build.Mesh("Door", manager.transform).transform.position = new Vector3(3f, 3f, GameplayScene.StartRow - manager._mapLength - 8);

        if (Array.IndexOf(TutorialLevels, aLevel + 1) >= 0)
        {
            manager._hasTutorial = true;
            manager._tutorialObjectsParent = Build.Make("TutorialObjects", null);
            Build.Mesh("hint", manager._tutorialObjectsParent.transform).transform.position =
                new Vector3(GameplayScene.StartColumn + 1, 0f, GameplayScene.StartRow - 2);
        }
    }
}
