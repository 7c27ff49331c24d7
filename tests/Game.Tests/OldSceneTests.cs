/*
 * Loads scenes by name one at a time and asserts on the objects, PlayerPrefs keys and save fields
 * their scripts leave behind. Handlers are triggered through Commands.Press with a handler name
 * and argument. Short waits let Start and a few frames run before the checks. Pip reads the pip
 * images in the store's power-up rows.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class OldSceneTests : CGameTest
{
    /// <summary>
    /// Finds the object named PowerUp plus the row number and returns the Image on its child at
    /// index aPip, so Pip(1, 2) is the third pip of PowerUp1.
    /// </summary>
    static Image Pip(int aPowerUp, int aPip)
    {
        return GameObject.Find("PowerUp" + aPowerUp).transform.GetChild(aPip).GetComponent<Image>();
    }

    [Fact]
    public void ChangeMenuOneShowsTheStoreWithThePipsOfTheSavedLevels()
    {
        Commands.Load("MainMenu 1");
        Wait(0.1f);
        // The level is set after the scene loads but before the store opens, so the store is
        // expected to read it when it is shown.
        CSaveGameData.Inst._powerUp1Level = 2;
        Commands.Press("MenuController.ChangeMenu", "1");
        Wait(0.1f);

        string screen = Commands.Screen();
        Assert.Contains("StorePanel", screen);
        Assert.DoesNotContain("MainPanel", screen);
        // With level 2 on row 1, pip 1 is lit and pip 2 stays white, while row 0 keeps its first
        // pip white.
        Assert.Equal(Color.yellow, Pip(1, 1).color);
        Assert.Equal(Color.white, Pip(1, 2).color);
        Assert.Equal(Color.white, Pip(0, 0).color);
    }

    [Fact]
    public void UpgradePowerUpColoursItsPipAndSavesTheLevelUpToThree()
    {
        Commands.Load("MainMenu 1");
        Wait(0.1f);
        Commands.Press("MenuController.UpgradePowerUp", "0");
        Assert.Equal(Color.yellow, Pip(0, 0).color);
        Assert.Equal(Color.white, Pip(0, 1).color);
        // Together with the first press this makes four upgrades, but the level saved across
        // Restart is 3, so the fourth press adds nothing.
        for (int i = 0; i < 3; i++)
        {
            Commands.Press("MenuController.UpgradePowerUp", "0");
        }

        Restart();
        Assert.Equal(3, CSaveGameData.Inst._powerUp0Level);
    }

    [Fact]
    public void TheMapOpensOnlyWithLivesLeftAndEndlessLoadsFromTheMap()
    {
        // Lives are 0 before the load, so opening the map (menu 3) and loading endless must both
        // leave the main panel and this scene in place.
        CSaveGameData.Inst._lifes = 0;
        Commands.Load("MainMenu 1");
        Wait(0.1f);
        Commands.Press("MenuController.ChangeMenu", "3");
        Commands.Press("MenuController.LoadEndlessScene");
        Wait(0.1f);
        Assert.Contains("MainPanel", Commands.Screen());
        Assert.Equal("MainMenu 1", SceneManager.GetActiveScene().name);

        // With 8 lives, the same two presses open MapPanel and load build index 1.
        CSaveGameData.Inst._lifes = 8;
        Commands.Press("MenuController.ChangeMenu", "3");
        Wait(0.1f);
        Assert.Contains("MapPanel", Commands.Screen());
        Commands.Press("MenuController.LoadEndlessScene");
        Wait(0.1f);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void LevelManagerListsTheLevelsWithTheirSavedStateAndAClickLoadsTheLevel()
    {
        // Level 2 is marked unlocked and level 1 is given a score of 120 before loading, so the
        // list must show that score, enable button 2 and disable button 3.
        PlayerPrefs.SetInt("level2", 1);
        PlayerPrefs.SetInt("level1_score", 120);
        Commands.Load("MainMenu 1");
        Wait(0.1f);
        Commands.Press("MenuController.ChangeMenu", "2");
        Wait(0.1f);

        Assert.Contains("Score: 120", Commands.Screen());
        LevelButton[] buttons = Object.FindObjectsOfType<LevelButton>();
        Assert.True(buttons.Single(b => b._levelText.text == "2").GetComponent<Button>().interactable);
        Assert.False(buttons.Single(b => b._levelText.text == "3").GetComponent<Button>().interactable);
        // Listing the levels writes a level3 key, even though nothing sets it here.
        Assert.True(PlayerPrefs.HasKey("level3"));

        // Clicking a LevelButton clone is expected to load the scene named level1.
        Commands.Click("LevelButton(Clone)");
        Wait(0.1f);
        Assert.Equal("level1", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TestLevelRecordsTheScoreUnlocksTheNextLevelAndGoesBackToTheMenu()
    {
        // Nothing in the project saves "TempWorldNum"; without it TestLevel counts no levels.
        PlayerPrefs.SetInt("TempWorldNum", 1);
        Commands.Load("World_1_Level_1");
        Wait(0.1f);
        // Loading the level writes the next level's unlock flag and a score key straight away,
        // then goes back to MainMenu 1 within 5 seconds.
        Assert.Equal(1, PlayerPrefs.GetInt("world1level2"));
        Assert.True(PlayerPrefs.HasKey("world1level1_score"));

        Wait(5f);
        Assert.Equal("MainMenu 1", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ASwipeUpPushesTheMapCameraAlongZWithTheClampedForce()
    {
        Commands.Load("movecameramap");
        Wait(0.1f);
        Commands.Swipe(540, 900, 540, 1300);
        Wait(0.5f);

        Rigidbody body = Camera.main.GetComponent<Rigidbody>();
        // Only z moves: the expected velocity is 100 times the fixed time step, and by now the
        // camera has moved past z 0.
        Assert.Equal(new Vector3(0f, 0f, 100f * Time.fixedDeltaTime), body.velocity);
        Assert.True(body.transform.position.z > 0f);
    }

    [Fact]
    public void ThePlayerMotorMovesRightJumpsAndLands()
    {
        Commands.Load("CPlayerMotor");
        Wait(0.1f);
        Transform player = GameObject.Find("Player").transform;
        // Half a second of the right arrow moves the player about 0.5 units in x, checked to one
        // decimal place.
        Commands.Hold("RightArrow", 0.5f);
        Assert.Equal(0.5f, player.position.x, 1);

        // After 0.2 s of Space the player is above y 1; 1.5 s later it must be back at y 0 and
        // grounded.
        Commands.Hold("Space", 0.2f);
        Assert.True(player.position.y > 1f);
        Wait(1.5f);
        Assert.Equal(0f, player.position.y);
        Assert.True(player.GetComponent<CharacterController>().isGrounded);
    }

    [Fact]
    public void Benchmark03SpawnsTwelveLabelsEitherWay()
    {
        Commands.Load("Benchmark03");
        Wait(0.1f);
        TextMeshPro[] labels = Object.FindObjectsOfType<TextMeshPro>();
        // Both variants spawn 12 labels. The TextMeshPro one sets each label to @, and the
        // TextMesh one creates no TextMeshPro and uses each font's own material as the renderer's
        // shared material.
        Assert.Equal(12, labels.Length);
        Assert.All(labels, l => Assert.Equal("@", l.text));

        Commands.Load("Benchmark03_TextMesh");
        Wait(0.1f);
        TextMesh[] legacy = Object.FindObjectsOfType<TextMesh>();
        Assert.Equal(12, legacy.Length);
        Assert.Empty(Object.FindObjectsOfType<TextMeshPro>());
        Assert.All(legacy, l => Assert.Same(l.font.material, l.GetComponent<Renderer>().sharedMaterial));
    }

    [Fact]
    public void OnTheMenuALandingParticleGoesWhenFinishedAndAPressIsNotOverUi()
    {
        OpenMenu();
        TapLevel(0);
        Wait(0.5f);
        // The landing particle from the hop to tile 0 exists after 0.5 s and is gone within 2 s.
        Assert.NotNull(GameObject.Find("LandParticle(Clone)"));
        Wait(1.5f);
        Assert.Null(GameObject.Find("LandParticle(Clone)"));

        CGameManager manager = Object.FindObjectOfType<CGameManager>();
        // The flag is forced on, and a zero-length press low on the screen must clear it because
        // that press is not over UI.
        manager._isOverUi = true;
        Commands.Swipe(540, 200, 540, 200);
        Assert.False(manager._isOverUi);
    }

    [Fact]
    public void InALevelTheHorseshoePopupRisesFadesAndRemovesItself()
    {
        CGame.Inst._currentLevel = 0;
        Commands.Load(LevelScene.FirstBuildIndex.ToString());
        Wait(2.5f);
        // Level 1's first horseshoe, a knight's move from the start tile.
        Commands.Tap(4, 8);
        CRiseAndFade popup = null;
        // Polls for up to 60 frames, since the popup appears some frames after the tap.
        for (int i = 0; i < 60 && popup == null; i++)
        {
            Wait(Commands.FrameTime);
            popup = Object.FindObjectOfType<CRiseAndFade>();
        }
        // At 0.9 s the popup's text starts with x, it has risen more than 1.5 units, and its
        // material alpha is below 1.
        float startY = popup.transform.position.y;

        Wait(0.9f);
        Assert.StartsWith("x", popup._valueText.text);
        Assert.True(popup.transform.position.y > startY + 1.5f);
        Assert.True(popup._rend.material.color.a < 1f);
        Wait(0.5f);
        // Unity overloads == for destroyed objects, so this comparison, unlike Assert.Null, is
        // true once the popup has removed itself within 1.4 s.
        Assert.True(popup == null);
    }

    [Fact]
    public void CPointOverTestTintsItsImageWhiteForAPressOffUi()
    {
        Commands.Load("CPointOverTest");
        Wait(0.1f);
        Image image = GameObject.Find("Image").GetComponent<Image>();
        // Red is set first, so white afterwards can only come from the zero-length press at (500,
        // 500).
        image.color = Color.red;
        Commands.Drag(500, 500, 500, 500, 0f);
        Assert.Equal(Color.white, image.color);
    }

    [Fact]
    public void CShaderFixCentresTheMeshBoundsAtTheCamerasMiddleDistance()
    {
        Commands.Load("CShaderFix");
        Wait(0.1f);
        // Camera at the origin looking down z over 0.3..1000; the mesh sits 10 units ahead.
        Bounds bounds = GameObject.Find("Sky").GetComponent<MeshFilter>().mesh.bounds;
        // Worked: the middle of 0.3 to 1000 is 500.15, and taking away the 10 units to the mesh
        // gives 490.15, compared to two decimals; the size stays 1 on each axis.
        Assert.Equal(490.15f, bounds.center.z, 2);
        Assert.Equal(Vector3.one, bounds.size);
    }

    [Fact]
    public void CCameraCullingScalesTheFirstTwoRowsOfTheResetMatrixEachFrame()
    {
        Commands.Load("CCameraCulling");
        Camera camera = Camera.main;
        // The matrix is read right after loading. After 0.1 s, which spans several frames, rows 0
        // and 1 are still exactly 0.15 times it rather than compounded, so each frame scales the
        // reset matrix. Row 2 stays unchanged.
        Matrix4x4 plain = camera.cullingMatrix;
        Wait(0.1f);
        Assert.Equal(plain.GetRow(0) * 0.15f, camera.cullingMatrix.GetRow(0));
        Assert.Equal(plain.GetRow(1) * 0.15f, camera.cullingMatrix.GetRow(1));
        Assert.Equal(plain.GetRow(2), camera.cullingMatrix.GetRow(2));
    }

    [Fact]
    public void CLookAtTurnsTheNumbersWithTheCamera()
    {
        Commands.Load("CLookAt");
        Wait(0.1f);
        // Turning the camera to (50, 90, 0) must turn the numbers object to the same x and y
        // angles, within one decimal place.
        Camera.main.transform.eulerAngles = new Vector3(50f, 90f, 0f);
        Wait(0.1f);
        Vector3 euler = GameObject.Find("numbers").transform.eulerAngles;
        Assert.Equal(50f, euler.x, 1);
        Assert.Equal(90f, euler.y, 1);
    }

    [Fact]
    public void ReporterGuiDrawsTheReporterOnItsObjectEachFrame()
    {
        Commands.Load("ReporterGUI");
        // None of the text captured during the 0.1 s wait may mention an exception.
        Assert.DoesNotContain("Exception", Capture(() => Wait(0.1f)));
    }
}
