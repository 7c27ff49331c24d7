using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class EndlessTests : CGameTest
{
    static CGameManager Manager
    {
        get { return Object.FindObjectOfType<CGameManager>(); }
    }

    [Fact]
    public void AnEndlessRunFromTheMenuSpawnsAheadEveryTurnAndSavesAndReportsItsBetterScore()
    {
        OpenMenu();
        Commands.Tap(MenuScene.SpecialTiles[0, 0], MenuScene.SpecialTiles[0, 1]);
        Wait(4f);
        Assert.Contains("_endlessPopUpPanel", Commands.Screen());

        // The moves below are safe for the pieces this seed places.
        Random.InitState(1);
        Commands.Press("CCanvasManager.PlayEndlessMode");
        Wait(4f);
        Assert.Equal(EndlessScene.BuildIndex, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(7, CSaveGameData.Inst._lifes);
        CGameManager manager = Manager;
        Assert.Equal(CGameManager.State.PLAYER_TURN, manager.GetState());
        List<CPiece> enemies = CEnemyManager.Inst._enemies;
        Assert.True(enemies.Count >= 8);
        Assert.All(enemies, p => Assert.True(p._currentTileY < 10));
        Assert.Equal(2, CCollectibleManager.Inst._collectibles.Count);

        int[,] moves = { { 4, 8 }, { 3, 6 }, { 5, 5 }, { 4, 3 } };
        for (int i = 0; i < moves.GetLength(0); i++)
        {
            Commands.Tap(moves[i, 0], moves[i, 1]);
            Wait(0.8f);
        }
        Assert.Equal(3f, manager._player._currentTileY);
        // The coin on the last tile was collected and is gone, and the spawner counts only the rest.
        Assert.DoesNotContain(CCollectibleManager.Inst._collectibles, c => c._currentTileY == 3f);
        Assert.Equal(CCollectibleManager.Inst._collectibles.Count, CCollectibleSpawner.Inst.GetTotalCollectibles());
        // This turn's coin came 28 rows ahead of the knight.
        Assert.Contains(CCollectibleManager.Inst._collectibles, c => c._currentTileY == 3 - manager._instantiateLimit);
        // The rows that came ahead from behind took the theme of their chunk, rocks from row -10 on.
        Commands.Tap(3, 1);
        Wait(0.8f);
        Assert.Equal(1, CBoard.Inst.GetTile(2, -10)._world);
        Assert.Equal(2, CBoard.Inst.GetTile(2, -11)._world);
        int score = manager.GetScore();
        Assert.True(score > 0);

        // Standing still, the camera passes the knight; the score is kept after the zoom.
        string log = Capture(() =>
        {
            for (int i = 0; i < 40 && manager.GetState() != CGameManager.State.GAME_OVER; i++)
            {
                Wait(0.5f);
            }
            Wait(2f);
        });
        Assert.Equal(CGameManager.State.GAME_OVER, manager.GetState());
        Assert.Contains("highscore reported: False", log);
        Assert.Contains("_continuePanel", Commands.Screen());
        Commands.Press("CCanvasManager.CancelContinue");
        string screen = Commands.Screen();
        Assert.Contains("_gameOverPanelEndless", screen);
        Assert.Contains("_scoreGameOver: " + score, screen);
        Assert.Contains("_highscoreGameOver: " + score, screen);
        Assert.Contains("_horseshoesGameOver: x5", screen);

        Restart();
        Assert.Equal(score, CSaveGameData.Inst.highscore);
    }

    [Fact]
    public void TheSpawnersFillAFreeLaneOfTheSpawnRowUpToCapsThatRiseWithDepth()
    {
        Random.InitState(1);
        Commands.Load("1");
        Wait(3f);
        CGameManager manager = Manager;
        CSpawner spawner = CSpawner.Inst;
        List<CPiece> enemies = CEnemyManager.Inst._enemies;
        // The pieces placed at the start count against the cap, so no turn adds one yet.
        int placed = enemies.Count;
        Assert.Equal(placed, spawner.GetTotalPieces());
        spawner.Spawn();
        spawner.Spawn();
        spawner.Spawn();
        Assert.Equal(placed, enemies.Count);

        // An enemy turn 40 rows down raises the caps: pieces 6, hazards 4.
        CPlayer knight = manager._player;
        knight.transform.position = new Vector3(0f, 0f, -40f);
        knight._currentTileX = 0;
        knight._currentTileY = -40;
        manager.SetState(CGameManager.State.ENEMY_TURN);
        Wait(1f);
        enemies = CEnemyManager.Inst._enemies;

        // Only lane 4 of the spawn row is free; the pieces placed at the start go.
        int row = -40 - manager._instantiateLimit;
        List<CPiece> start = enemies.ToList();
        foreach (int lane in new[] { 0, 1, 2, 3, 5 })
        {
            enemies.Add(Object.Instantiate(start[0].gameObject, new Vector3(lane, 0f, row), Quaternion.identity).GetComponent<CPiece>());
        }
        start.ForEach(p => p.SetState(CPiece.State.DEAD));
        CEnemyManager.Inst.CheckForDeadEnemies();
        Assert.Equal(0, spawner.GetTotalPieces());
        for (int i = 0; i < 20 && enemies.Count == 5; i++)
        {
            spawner.Spawn();
        }
        Assert.Equal(new Vector2(4, row), new Vector2(enemies[5]._currentTileX, enemies[5]._currentTileY));

        for (int i = 0; i < 60; i++)
        {
            spawner.Spawn();
            CHazardSpawner.Inst.Spawn();
        }
        Assert.Equal(6, spawner.GetTotalPieces());
        Assert.Equal(11, enemies.Count);
        Assert.Equal(4, CHazardSpawner.Inst.GetTotalHazards());
        Assert.Equal(4, CHazardManager.Inst._hazards.Count);
    }
}
