using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelTests : CGameTest
{
    /// <summary>
    /// Opens level aLevel (0-based) as the menu's play does, and lets the intro play out (on a
    /// tutorial level, after the tap that dismisses the panel).
    /// </summary>
    static void Play(int aLevel, bool aTutorial = false)
    {
        // Set before Load, as the menu does; the build index is FirstBuildIndex plus the 0-based
        // level, and level 0 played from the menu lands on build index 3.
        CGame.Inst._currentLevel = aLevel;
        Commands.Load((LevelScene.FirstBuildIndex + aLevel).ToString());
        Wait(0.5f);
        if (aTutorial)
        {
            // The same tile, (3, 9), that the tutorial test taps to go from TUTORIAL to START; it
            // is sent only on tutorial levels, where the panel waits for it.
            Commands.Tap(3, 9);
        }
        Wait(2f);
    }

    static void Move(int aX, int aZ)
    {
        Commands.Tap(aX, aZ);
        // The knight-move test sees MOVING 0.3 s after a tap and PLAYER_TURN again by 0.8 s, after
        // the enemies' turn, unless the jump ended the run.
        Wait(0.8f);
    }

    static CGameManager Manager
    {
        get { return Object.FindObjectOfType<CGameManager>(); }
    }

    static Vector2 Tile(CPiece aPiece)
    {
        // Board coordinates the game keeps, x the lane and y the row; the knight starts on row 10,
        // and rows fall as it advances, to 0 at level 1's finish.
        return new Vector2(aPiece._currentTileX, aPiece._currentTileY);
    }

    static CPiece EnemyAt(int aX, int aZ)
    {
        CPiece[] pieces = CEnemyManager.Inst.CheckIfTileOccupiedByEnemy(aX, aZ);
        return pieces != null ? pieces[0] : null;
    }

    [Fact]
    public void PlayingLevelOneFromTheMenuShowsTitleAndMissionThenTheIntroHopsThenThePlayersTurn()
    {
        OpenMenu();
        TapLevel(0);
        Wait(2f);
        Commands.Press("CCanvasManager.PlayLevel");
        Wait(1.2f);

        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(7, CSaveGameData.Inst._lifes);
        Assert.Equal(CGameManager.State.START, Manager.GetState());
        string screen = Commands.Screen();
        Assert.Contains("_levelTitleText: Level 1", screen);
        // The mission counter starts at 0 of a goal of 10 and stays on screen after the title
        // panel closes.
        Assert.Contains("text: 0/10", screen);

        Wait(2f);
        Assert.Equal(CGameManager.State.PLAYER_TURN, Manager.GetState());
        Assert.Equal(new Vector2(3, 10), Tile(Manager._player));
        // The finish steps within the first rows leave the row the intro starts on flat.
        Assert.Equal(0f, CBoard.Inst.GetTileTable(3, GameplayScene.StartRow + 5)._height);
        screen = Commands.Screen();
        Assert.DoesNotContain("_levelTitlePanel", screen);
        Assert.Contains("text: 0/10", screen);
    }

    [Fact]
    public void ATutorialLevelShowsItsPanelFirstAndATapDismissesIt()
    {
        CGame.Inst._currentLevel = 1;
        Commands.Load("4");
        Wait(2.5f);
        CGameManager manager = Manager;
        Assert.Equal(CGameManager.State.TUTORIAL, manager.GetState());
        Assert.Contains("_tutorialPanelTitle: Pawns", Commands.Screen());
        Assert.True(manager._tutorialObjectsParent.activeSelf);

        Commands.Tap(3, 9);
        // Asserted with no wait: the tap itself moves TUTORIAL to START.
        Assert.Equal(CGameManager.State.START, manager.GetState());
        Assert.False(manager._tutorialObjectsParent.activeSelf);
        string screen = Commands.Screen();
        Assert.DoesNotContain("_tutorialPanel", screen);
        Assert.Contains("_levelTitleText: Level 2", screen);
        Assert.Contains("text: 0/1", screen);
        Wait(2f);
        Assert.Equal(CGameManager.State.PLAYER_TURN, manager.GetState());
        Assert.Equal(new Vector2(3, 10), Tile(manager._player));
    }

    [Fact]
    public void AKnightsMoveJumpsScoresAndTheEnemiesTakeTheirTurnAnyOtherTileIsAMistake()
    {
        Play(9);
        CPlayer knight = Manager._player;
        // Held by reference before the jump, so their tiles can be read after the enemies' turn.
        CPiece pawn = EnemyAt(0, 6), bishop = EnemyAt(4, 5), king = EnemyAt(2, 3);

        // (3, 9) is one lane across and one row ahead of (3, 10), not a knight's move, so the
        // knight stays and (4, 8), one across and two ahead, is marked.
        Commands.Tap(3, 9);
        Wait(0.3f);
        Assert.Equal(new Vector2(3, 10), Tile(knight));
        Assert.True(CBoard.Inst.GetTile(4, 8)._signal.activeSelf);

        Commands.Tap(4, 8);
        Wait(0.3f);
        Assert.Equal(CPiece.State.MOVING, knight.GetState());
        Wait(0.5f);
        Assert.Equal(CGameManager.State.PLAYER_TURN, Manager.GetState());
        Assert.Equal(new Vector3(4, 0, 8), knight.transform.position);
        Assert.Equal(2, Manager.GetScore());
        // The enemies moved toward higher rows: the pawn one row from (0, 6), the bishop four
        // diagonal steps from (4, 5), the king one diagonal step from (2, 3).
        Assert.Equal(new Vector2(0, 7), Tile(pawn));
        Assert.Equal(new Vector2(0, 9), Tile(bishop));
        Assert.Equal(new Vector2(3, 4), Tile(king));
    }

    [Fact]
    public void CapturesAndPickupsCountAndTheBombAndTheCrackGoOffBehindTheKnight()
    {
        CSaveGameData.Inst._worlds[0]._levels[6]._stars[0] = 1;
        CSaveGameData.Inst._worlds[0]._levels[6]._stars[1] = 1;
        Play(6);
        CGameManager manager = Manager;
        CHazard bomb = CHazardManager.Inst.CheckIfTileOccupiedByHazard(5, 3);

        Move(4, 8);
        Assert.Equal(5, manager._horseshoesGrabbedThisLevel);
        Move(3, 6);
        // An enemy stands on (2, 4), the knight's next landing tile, before the capture.
        Assert.Equal(new Vector2(2, 4), Tile(EnemyAt(2, 4)));
        Move(2, 4);
        // The crack at (3, 6), the tile just left, has gone off, and that tile's mesh renderer is
        // now disabled.
        Assert.Equal(1, manager._cracksCrackedThisLevel);
        Assert.False(CBoard.Inst.GetTile(3, 6).GetComponentInChildren<MeshRenderer>().enabled);
        Assert.Equal(1, manager._pawnsKilledThisLevel);
        Assert.Null(EnemyAt(2, 4));
        Assert.Equal(7, manager._horseshoesGrabbedThisLevel);
        Assert.NotNull(Object.FindObjectOfType<CRiseAndFade>());
        // Compared with == so that Unity's equality decides: a destroyed object equals null while
        // the C# reference is still set.
        Assert.True(bomb == null);
        Assert.Contains("text: 1/1", Commands.Screen());

        Move(3, 2);
        Assert.True(manager._hasKey);
        Assert.Contains("_keyIcon", Commands.Screen());
        Move(4, 0);
        Assert.True(manager._chestCollected);
        Assert.Equal(27, manager._horseshoesGrabbedThisLevel);
    }

    [Fact]
    public void StandingOnACrackTooLongDropsTheKnightIntoGameOver()
    {
        Play(6);
        Move(4, 8);
        Move(3, 6);
        // The knight stays on the crack at (3, 6) for this wait as well as for the 0.8 s of the
        // move, and falls instead of moving on.
        Wait(2f);
        Assert.Equal(CGameManager.State.GAME_OVER, Manager.GetState());
        Assert.Equal(CPiece.State.FALLING, Manager._player.GetState());
    }

    [Fact]
    public void ALostRunOffersTheContinueWhichClearsTheEnemiesAroundOrEndsInTheGameOverPanel()
    {
        Play(4);
        CGameManager manager = Manager;
        CPlayer knight = manager._player;

        Move(4, 8);
        Assert.Equal(CGameManager.State.GAME_OVER, manager.GetState());
        Assert.Contains("_continuePanel", Commands.Screen());
        Wait(1f);
        Commands.Press("CCanvasManager.Continue");
        Wait(2f);
        Assert.Equal(CGameManager.State.PLAYER_TURN, manager.GetState());
        Assert.True(knight.gameObject.activeSelf);
        Assert.Equal(new Vector2(4, 8), Tile(knight));
        // No enemy is left on the knight's tile, while the one at (0, 5), further off, remains.
        Assert.Null(EnemyAt(4, 8));
        Assert.NotNull(EnemyAt(0, 5));
        Assert.DoesNotContain("_continuePanel", Commands.Screen());
        Assert.DoesNotContain("_gameOverPanelLevels", Commands.Screen());

        // The continue is used: the second loss goes straight to the game-over panel.
        Move(5, 6);
        Move(4, 4);
        Assert.Equal(CGameManager.State.GAME_OVER, manager.GetState());
        Wait(2.5f);
        string screen = Commands.Screen();
        Assert.DoesNotContain("_continuePanel", screen);
        Assert.Contains("_gameOverPanelLevels", screen);
        Assert.Contains("_highscoreGameOverLevels: 6", screen);
        Assert.Contains("_scoreGameOverLevels: 6", screen);
        Assert.Equal(6, CSaveGameData.Inst._worlds[0]._levels[4]._highscore);
    }

    [Fact]
    public void ReachingTheFinishSavesStarsAndUnlocksThenTheWinPanelLeadsOn()
    {
        // Five lives at the start make the change visible: 6 after the win, then 5 again after
        // Replay.
        CSaveGameData.Inst._lifes = 5;
        Play(0);
        CGameManager manager = Manager;

        // The lane alternates between 4 and 3 as the row drops by 2, each a knight's move, from
        // (3, 10) to the finish on row 0.
        Move(4, 8);
        Move(3, 6);
        Move(4, 4);
        Move(3, 2);
        Move(4, 0);
        Assert.Equal(CGameManager.State.WIN, manager.GetState());
        CSaveGameData save = CSaveGameData.Inst;
        Assert.Equal(new[] { 1, 1, 0 }, save._worlds[0]._levels[0]._stars);
        Assert.Equal(manager.GetScore(), save._worlds[0]._levels[0]._highscore);
        Assert.Equal(6, save._lifes);
        Assert.Equal(1, save._worlds[0]._levels[1]._unlocked);
        Assert.Equal(10, save.horseshoes);
        Wait(1f);
        // One second after the win, the knight has gone past the finish row toward negative z, and
        // the win panel is not up yet.
        Assert.True(manager._player.transform.position.z < -1f);
        Assert.DoesNotContain("_winPanelLevels", Commands.Screen());
        Wait(3f);
        string screen = Commands.Screen();
        Assert.Contains("_winPanelLevels", screen);
        Assert.Contains("_winScoreGameOverLevels: " + manager.GetScore(), screen);
        Assert.Contains("_winNumberOfHorshoesCollected: x10", screen);

        Commands.Press("CCanvasManager.Replay");
        Wait(0.5f);
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(CGameManager.State.START, Manager.GetState());
        Assert.Equal(5, CSaveGameData.Inst._lifes);
        Commands.Press("CCanvasManager.NextLevel");
        Wait(0.5f);
        Assert.Equal(4, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(1, CGame.Inst._currentLevel);
        Commands.Press("CCanvasManager.GoToMenu");
        Wait(1f);
        CGameManager menu = Manager;
        Assert.Equal(CGameManager.State.MENU, menu.GetState());
        Assert.Equal("StarWon", menu._levelTiles[0]._stars[1].GetComponent<MeshRenderer>().material.name);
        Assert.Equal("StarNotWon", menu._levelTiles[0]._stars[2].GetComponent<MeshRenderer>().material.name);
        Assert.False(menu._levelTiles[1]._lock.activeSelf);
    }

    [Fact]
    public void WinningTheLastLevelUnlocksNothingAndNextLevelShowsTheStarsStillNeeded()
    {
        CSaveGameData save = CSaveGameData.Inst;
        for (int level = 2; level <= 45; level++)
        {
            save.UnlockLevel(level);
        }
        save._totalStars = 132;
        Play(44);

        foreach (int z in new[] { 8, 6, 4, 2, 0, -2, -4, -6, -8, -10 })
        {
            // Lane 4 on rows divisible by 4 and lane 3 otherwise; C# keeps the sign of the
            // remainder, so -2 % 4 is -2, giving lane 3, and -4 % 4 is 0, giving lane 4.
            Move(z % 4 == 0 ? 4 : 3, z);
        }
        Assert.Equal(CGameManager.State.WIN, Manager.GetState());
        Wait(4f);
        Assert.Contains("_winPanelLevels", Commands.Screen());
        Assert.Equal(133, CSaveGameData.Inst._totalStars);
        Assert.Equal(45, CSaveGameData.Inst._lastLevelUnlocked);

        Commands.Press("CCanvasManager.NextLevel");
        Wait(0.5f);
        // NextLevel after the last level reloads the same build index and shows 3 on the
        // locked-stars text.
        Assert.Equal(LevelScene.FirstBuildIndex + 44, SceneManager.GetActiveScene().buildIndex);
        Assert.Contains("_gameplayLockedStarsText: 3", Commands.Screen());
    }

    [Fact]
    public void TheSwordClearsTheRowAheadTheIceFreezesTheEnemiesAroundAndPauseShowsTheLevel()
    {
        CSaveGameData.Inst._numberOfPowerUp1 = 1;
        CSaveGameData.Inst._worlds[0]._levels[7]._stars[0] = 1;
        Play(7, true);
        CGameManager manager = Manager;
        CPiece frozen = EnemyAt(5, 5);

        Move(4, 8);
        Assert.Equal(1, CSaveGameData.Inst._numberOfPowerUp0);
        // Four enemies stand on row 7, the row just ahead of the knight on row 8.
        Assert.Equal(4, CEnemyManager.Inst._enemies.FindAll(p => p._currentTileY == 7).Count);
        Commands.Press("CCanvasManager.UseSword");
        Assert.Empty(CEnemyManager.Inst._enemies.FindAll(p => p._currentTileY == 7));
        Assert.Equal(4, manager._pawnsKilledThisLevel);
        Assert.Equal(0, CSaveGameData.Inst._numberOfPowerUp0);
        Commands.Press("CCanvasManager.UseIce");
        Assert.True(frozen.IsFreezed());
        Assert.Equal(0, CSaveGameData.Inst._numberOfPowerUp1);
        Assert.Contains("_powerUp1Amount: 0", Commands.Screen());

        Move(3, 6);
        Assert.Equal(new Vector2(5, 6), Tile(frozen));
        Commands.Press("CCanvasManager.TogglePause");
        string screen = Commands.Screen();
        Assert.Contains("_pausedPanelText: Level 8", screen);
        Assert.DoesNotContain("_gameplayPanel", screen);
        Assert.DoesNotContain("_pausedPanelKey", screen);
        GameObject[] stars = CCanvasManager.Inst._pausedPanelStars;
        // Alpha shows the saved stars: 1 for star 0, set above, and 0 for star 1.
        Assert.Equal(1f, stars[0].GetComponent<Image>().color.a);
        Assert.Equal(0f, stars[1].GetComponent<Image>().color.a);
        Move(4, 4);
        // A tap while paused leaves the knight on (3, 6).
        Assert.Equal(new Vector2(3, 6), Tile(manager._player));
        Commands.Press("CCanvasManager.TogglePause");
        Wait(0.1f);
        Assert.Contains("_gameplayPanel", Commands.Screen());
        Assert.False(manager.IsPaused());
    }

    [Fact]
    public void WithoutAnAdTheCameraPassingTheKnightGoesStraightToTheGameOverPanel()
    {
        IronSource.VideosAvailable = false;
        Play(0);
        Move(4, 8);
        // About 11.8 s after the tap the run goes on; by 13.8 s the camera has passed the knight
        // and, with no video, the game-over panel comes without the continue panel.
        Wait(11f);
        Assert.Equal(CGameManager.State.PLAYER_TURN, Manager.GetState());
        Wait(2f);
        Assert.Equal(CGameManager.State.GAME_OVER, Manager.GetState());
        string screen = Commands.Screen();
        Assert.Contains("_gameOverPanelLevels", screen);
        Assert.DoesNotContain("_continuePanel", screen);
    }
}
