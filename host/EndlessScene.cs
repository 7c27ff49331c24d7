using UnityEngine;

/// <summary>
/// Scene 1, endless: the gameplay parts, the four spawners with their templates and three chunks
/// of scenery whose themes the rows take as they recycle ahead.
/// </summary>
public static class EndlessScene
{
    public const int BuildIndex = 1;

    /// <summary>
    /// Rows of one chunk of scenery; the chunks follow each other fountains, rocks, trees.
    /// </summary>
    public const float ChunkLength = 30f;

    public static void Create()
    {
        GameplayScene scene = GameplayScene.Create(true, Spawners);
        scene.AddChunk(CChunk.Type.FOUNTAINS, ChunkLength);
        scene.AddChunk(CChunk.Type.ROCKS, ChunkLength);
        scene.AddChunk(CChunk.Type.TREES, ChunkLength);
    }

    /// <summary>
    /// The spawners and their templates. Pawns are the common piece, so two spawnables make them;
    /// the fifth never spawns by turns, it is the one InitialEndlessSetUp places ahead at the start.
    /// The caps are the ones before CGameManager raises them with depth.
    /// </summary>
    static void Spawners(GameplayScene aScene)
    {
        Transform prefabs = aScene._prefabs;
        CSpawner pieces = Build.Make<CSpawner>("Spawner", null);
        Build.Set(pieces, "_spawnables", new[]
        {
            Piece(aScene.Pawn(prefabs, 0, 0), 2, 4, true),
            Piece(aScene.Bishop(prefabs, 0, 0), 4, 6, true),
            Piece(aScene.King(prefabs, 0, 0), 6, 9, true),
            Piece(aScene.Pawn(prefabs, 0, 0), 3, 5, true),
            Piece(aScene.Pawn(prefabs, 0, 0), 2, 4, false),
        });
        Build.Set(pieces, "_maxPieces", 5);

        CCollectibleSpawner collectibles = Build.Make<CCollectibleSpawner>("CollectibleSpawner", null);
        Build.Set(collectibles, "_spawnables", new[]
        {
            new CCollectibleSpawner.Spawnable { _prefab = aScene.Coin(prefabs, 0, 0).gameObject, _type = CCollectible.CollectibleType.COIN },
        });
        Build.Set(collectibles, "_maxNumberInScreen", 3);

        CHazardSpawner hazards = Build.Make<CHazardSpawner>("HazardSpawner", null);
        Build.Set(hazards, "_spawnables", new[]
        {
            new CHazardSpawner.Spawnable { _prefab = aScene.Bomb(prefabs, 0, 0).gameObject, _type = CHazard.HazardType.BOMB, frequencyLow = 4, frequencyHigh = 7 },
            new CHazardSpawner.Spawnable { _prefab = aScene.Crack(prefabs, 0, 0).gameObject, _type = CHazard.HazardType.CRACK, frequencyLow = 3, frequencyHigh = 6 },
        });
        Build.Set(hazards, "_maxNumberInScreen", 2);

        CPowerUpSpawner powerUps = Build.Make<CPowerUpSpawner>("PowerUpSpawner", null);
        Build.Set(powerUps, "_spawnables", new[]
        {
            new CPowerUpSpawner.Spawnable { _prefab = aScene.PowerUp(prefabs, CPowerUp.PowerUpType.SWORD, 0, 0).gameObject, _type = CPowerUp.PowerUpType.SWORD, frequencyLow = 10, frequencyHigh = 15 },
            new CPowerUpSpawner.Spawnable { _prefab = aScene.PowerUp(prefabs, CPowerUp.PowerUpType.ICE, 0, 0).gameObject, _type = CPowerUp.PowerUpType.ICE, frequencyLow = 12, frequencyHigh = 18 },
        });
        Build.Set(powerUps, "_maxNumberInScreen", 1);
    }

    static CSpawner.Spawnable Piece(CPiece aTemplate, int aFrequencyLow, int aFrequencyHigh, bool aActive)
    {
        return new CSpawner.Spawnable
        {
            _prefab = aTemplate.gameObject,
            _type = aTemplate is CPawn ? CPiece.PieceType.PAWN : aTemplate is CBishop ? CPiece.PieceType.BISHOP : CPiece.PieceType.KING,
            frequencyLow = aFrequencyLow,
            frequencyHigh = aFrequencyHigh,
            active = aActive,
        };
    }
}
