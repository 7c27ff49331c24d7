/*
 * Drives the level-select map through OpenMenu and the Commands helpers, then checks state by
 * reading components directly and by searching the text that Commands.Screen returns. Each test
 * starts from OpenMenu. The waits give hops, camera moves and scene loads time to finish before
 * anything is asserted.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests : CGameTest
{
    [Fact]
    public void MenuOpensOnTheMapWithTheSavedCounts()
    {
        OpenMenu();

        CGameManager manager = Object.FindObjectOfType<CGameManager>();
        // A fresh save is expected: 45 tiles, only the first one unlocked, and 8 hearts, 0
        // horseshoes and 15 gems on screen.
        Assert.Equal(CGameManager.State.MENU, manager.GetState());
        Assert.Equal(45, manager._levelTiles.Count);
        Assert.False(manager._levelTiles[0]._lock.activeSelf);
        Assert.True(manager._levelTiles[1]._lock.activeSelf);
        // Only z is compared, so the knight must stand level with the first tile along the map's
        // length.
        Assert.Equal(manager._levelTiles[0].transform.position.z, manager._player.transform.position.z);
        Assert.Contains(Object.FindObjectsOfType<AudioSource>(), s => s.isPlaying && s.clip.name == "amb");
        string screen = Commands.Screen();
        Assert.Contains("_menuNumberOfHearts: 8", screen);
        Assert.Contains("_menuNumberOfHorseShoes: 0", screen);
        Assert.Contains("_menuNumberOfGems: 15", screen);
    }

    [Fact]
    public void DraggingPansTheMapAndGoToPlayerBringsTheCameraBack()
    {
        OpenMenu();
        Transform camera = Camera.main.transform;
        float start = camera.position.z;

        // A 1000-pixel drag up the screen must move the camera more than 10 units toward lower z,
        // and it also brings up the go-to-player button.
        Commands.Drag(540, 1500, 540, 500, 1f);
        Wait(1f);
        Assert.True(camera.position.z < start - 10f);
        Assert.Contains("_goToPlayerButton", Commands.Screen());

        // GoToPlayer gets 3 seconds to bring the camera back within 0.5 units of where it started,
        // and by then the button is gone.
        Commands.Press("CGameManager.GoToPlayer");
        Wait(3f);
        Assert.True(Mathf.Abs(camera.position.z - start) < 0.5f);
        Assert.DoesNotContain("_goToPlayerButton", Commands.Screen());
    }

    [Fact]
    public void TappingALevelHopsThereAndShowsThePopUpThatFits()
    {
        OpenMenu();

        TapLevel(4);
        Wait(4f);
        CPlayer knight = Object.FindObjectOfType<CGameManager>()._player;
        int x, z;
        // LevelTile gives the map coordinates of tile index 4, which the pop-up names Level 5
        // because the labels count from one.
        MenuScene.LevelTile(4, out x, out z);
        Assert.Equal(new Vector2(x, z), new Vector2(knight.transform.position.x, knight.transform.position.z));
        string screen = Commands.Screen();
        Assert.Contains("_levelLockedText: Level 5", screen);

        // A tap at (2, -8) closes the locked pop-up before the next tile is tapped.
        Commands.Tap(2, -8);
        Wait(1f);
        Assert.DoesNotContain("_levelPopUpLockedPanel", Commands.Screen());

        TapLevel(7);
        Wait(5f);
        Assert.Contains("_levelLockedStarsNeededText: 5", Commands.Screen());
        Commands.Tap(2, -8);
        Wait(1f);

        // Row 1 of SpecialTiles holds the coordinates of the tile that opens the store.
        Commands.Tap(MenuScene.SpecialTiles[1, 0], MenuScene.SpecialTiles[1, 1]);
        Wait(5f);
        Assert.Contains("_storePanel", Commands.Screen());
    }

    [Fact]
    public void PlayingALevelSpendsALifeAndLoadsItsScene()
    {
        OpenMenu();
        TapLevel(0);
        Wait(1f);
        Assert.Contains("_levelText: Level 1", Commands.Screen());

        // Play spends a heart at once, taking 8 down to 7, and the prefix 19:5 matches a countdown
        // reading such as 19:59.
        Commands.Press("CCanvasManager.PlayLevel");
        Wait(0.2f);
        string screen = Commands.Screen();
        Assert.Contains("_menuNumberOfHearts: 7", screen);
        Assert.Contains("_heartsTimer: 19:5", screen);
        Assert.Equal(7, CSaveGameData.Inst._lifes);

        Wait(2f);
        // After 2 more seconds the level scene at build index 3 is active.
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
    }
}
