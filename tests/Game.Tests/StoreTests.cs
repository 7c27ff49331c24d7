/*
 * Tests the store, the options and the lives refill, all reached from the map's special tiles.
 * Seed writes horseshoes, gems and lives into the save before a scene loads. OpenMenuAt loads
 * scene 0 and taps the special tile in the given row of MenuScene.SpecialTiles, and OpenStore uses
 * row 1. Most checks read the text from Commands.Screen, and several reload or restart to show the
 * values were saved.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class StoreTests : CGameTest
{
    static void Seed(int aHorseshoes, int aGems, int aLives)
    {
        CSaveGameData.Inst.horseshoes = aHorseshoes;
        CSaveGameData.Inst._gems = aGems;
        CSaveGameData.Inst._lifes = aLives;
        // Saving here lets the scene loaded next start from these values.
        CSaveGameData.Save();
    }

    static void OpenMenuAt(int aSpecialTile)
    {
        Commands.Load("0");
        Wait(0.2f);
        Commands.Tap(MenuScene.SpecialTiles[aSpecialTile, 0], MenuScene.SpecialTiles[aSpecialTile, 1]);
        // 1.5 s covers the hop to the tile and the opening of its panel.
        Wait(1.5f);
    }

    static void OpenStore()
    {
        OpenMenuAt(1);
    }

    [Fact]
    public void StoreBuysChargesUpToTheCapTradesGemsAndTheBillingGrantsNothing()
    {
        Seed(50, 40, 7);
        OpenStore();

        Commands.Press("CGameManager.GetSword");
        Commands.Press("CGameManager.GetIce");
        Commands.Press("CGameManager.GetSword");
        // From 50 horseshoes, one sword and one ice leave 10, and the second sword press buys
        // nothing.
        Assert.Equal(1, CSaveGameData.Inst._numberOfPowerUp0);
        Assert.Equal(10, CSaveGameData.Inst.horseshoes);

        Commands.Press("CCanvasManager.BuyHorseShoes", "500");
        Commands.Press("CGameManager.GetSword");
        Commands.Press("CGameManager.GetSword");
        Commands.Press("CCanvasManager.BuyHorseShoes", "500");
        Commands.Press("CCanvasManager.BuyGems", "100");
        Commands.Press("CCanvasManager.GetHeartMenuStore");
        Wait(0.1f);

        // At the end the screen shows two swords with the maxed marker, one ice, 490 horseshoes,
        // 15 gems and 8 hearts, and the menu scene is still active.
        string screen = Commands.Screen();
        Assert.Contains("_storeNumberOfSword: 2", screen);
        Assert.Contains("_swordMaxed", screen);
        Assert.Contains("_storeNumberOfIce: 1", screen);
        Assert.Contains("_menuNumberOfHorseShoes: 490", screen);
        Assert.Contains("_menuNumberOfGems: 15", screen);
        Assert.Contains("_storeNumberOfHearts: 8", screen);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        // Reloading the save shows it holds 15 gems, down from the 40 seeded, and 8 lives, up from
        // 7.
        CSaveGameData.Load();
        Assert.Equal(15, CSaveGameData.Inst._gems);
        Assert.Equal(8, CSaveGameData.Inst._lifes);
    }

    [Fact]
    public void UpgradeRunsOnItsTimerAndPressingAgainPaysGemsToFinishIt()
    {
        Seed(1200, 40, 8);
        OpenStore();
        CTimeControl time = UnityEngine.Object.FindObjectOfType<CTimeControl>();
        // Shortens the first hearts upgrade so that it ends within the 2.5 s the test waits.
        time._addedTimeUpgradeHearts[0] = new Vector3(0f, 0f, 2f);

        // The two upgrades take 1000 of the 1200 horseshoes, leaving 200, and each runs on a timer
        // shown on screen.
        Commands.Press("CGameManager.UpgradeHearts");
        Commands.Press("CGameManager.UpgradeSword");
        Wait(0.5f);
        string screen = Commands.Screen();
        Assert.Contains("_heartsUpgradeTimer: 01", screen);
        Assert.Contains("_swordUpgradeTimer: 04:5", screen);
        Assert.Contains("_menuNumberOfHorseShoes: 200", screen);

        // Pressing again on the running sword upgrade finishes it for 5 gems, taking 40 down to
        // 35, and raises the sword level to 1.
        Commands.Press("CGameManager.UpgradeSword");
        Assert.Equal(1, CSaveGameData.Inst._powerUp0Level);
        Assert.Equal(35, CSaveGameData.Inst._gems);
        Assert.DoesNotContain("_swordUpgradeTimer", Commands.Screen());

        // Once the shortened timer ends, hearts rise to 9 on both panels and in the saved maximum.
        Wait(2f);
        screen = Commands.Screen();
        Assert.Contains("_storeNumberOfHearts: 9", screen);
        Assert.Contains("_menuNumberOfHearts: 9", screen);
        Assert.DoesNotContain("_heartsUpgradeTimer", screen);
        Assert.Equal(9, CSaveGameData.Inst._maxNumberOflifes);
    }

    [Fact]
    public void SkinIsBoughtWhenAffordableThenWornAndSaved()
    {
        Seed(300, 15, 8);
        OpenStore();
        CPlayer knight = UnityEngine.Object.FindObjectOfType<CGameManager>()._player;

        // Skin 1 costs nothing here: horseshoes stay at 300, and it shows prefab 0.
        Commands.Press("CCanvasManager.SelectSkinStore", "1");
        Assert.True(knight._skinPrefabs[0].activeSelf);
        Assert.Equal(300, CSaveGameData.Inst.horseshoes);

        // Skin 2 is bought for 250, leaving 50, and swaps prefab 0 for prefab 2.
        Commands.Press("CCanvasManager.SelectSkinStore", "2");
        Assert.True(knight._skinPrefabs[2].activeSelf);
        Assert.False(knight._skinPrefabs[0].activeSelf);
        Assert.Contains("_menuNumberOfHorseShoes: 50", Commands.Screen());

        // After a restart and reload the knight still wears prefab 2, and the save has the skin
        // flag set.
        Restart();
        Commands.Load("0");
        Wait(0.1f);
        knight = UnityEngine.Object.FindObjectOfType<CGameManager>()._player;
        Assert.True(knight._skinPrefabs[2].activeSelf);
        Assert.Equal(1, CSaveGameData.Inst._skinUnicornUnlocked);
    }

    [Fact]
    public void OptionsSetTheVolumesTheShakeTheButtonSideAndTheQuality()
    {
        OpenMenuAt(2);
        Assert.Contains("_optionsPanel", Commands.Screen());

        // Each slider or toggle is set first and its handler pressed after, so the handler applies
        // the control's value.
        Commands.Set("CCanvasManager._musicSlider", "0.25");
        Commands.Press("CCanvasManager.AdjustMusicVolume");
        Commands.Set("CCanvasManager._sfxSlider", "0.75");
        Commands.Press("CCanvasManager.AdjustSfxVolume");
        Commands.Press("CCanvasManager.PlayButtonSound");
        Commands.Set("CCanvasManager._shakeSlider", "1");
        Commands.Press("CCanvasManager.AdjustCameraShake");
        Commands.Set("CCanvasManager._leftToggle", "true");
        Commands.Press("CCanvasManager.SetButtonDisplay");
        Commands.Set("quality3", "true");
        Commands.Press("CCanvasManager.HideOptionsPanel");

        AudioSource[] sources = UnityEngine.Object.FindObjectsOfType<AudioSource>();
        // Expected results: music 0.25 gives the ambience a volume of 1.5, effects 0.75 gives the
        // tap 0.05, shake 1 gives intensity 0, and the left toggle clears the right-button flag.
        Assert.Equal(1.5f, sources.First(s => s.clip != null && s.clip.name == "amb").volume, 3);
        Assert.Equal(0.05f, sources.First(s => s.clip != null && s.clip.name == "tap").volume, 3);
        Assert.Equal(0f, CSingleton<CGameManager>.Inst._camera._shakeIntensity);
        Assert.Equal(0, CGame.Inst._isRightButtonDisplay);
        Assert.Equal(3, QualitySettings.GetQualityLevel());
        Wait(0.5f);
        Assert.DoesNotContain("_optionsPanel", Commands.Screen());

        // Reopening the panel and choosing quality1 must switch the quality level as soon as the
        // panel is hidden.
        Commands.Press("CCanvasManager.ShowOptionsPanel");
        Commands.Set("quality1", "true");
        Commands.Press("CCanvasManager.HideOptionsPanel");
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        Wait(0.5f);
        Commands.Press("CCanvasManager.ShowOptionsPanel");
        string screen = Commands.Screen();
        Assert.Contains("_leftToggle: on", screen);
        Assert.Contains("_rightToggle: off", screen);
        // Exactly one quality toggle line in the screen text may end with on, and the button side
        // stays left.
        Assert.Equal(1, screen.Split('\n').Count(line => line.StartsWith("    quality") && line.EndsWith(": on")));
        Commands.Press("CCanvasManager.HideOptionsPanel");
        Wait(0.5f);

        TapLevel(0);
        Wait(1f);
        Commands.Press("CCanvasManager.PlayLevel");
        Wait(3.5f);
        // The left side carries into the level as a mirrored gameplay display, with an x scale of
        // -1.
        Assert.Equal(-1f, CCanvasManager.Inst._gameplayDisplayInverter.transform.localScale.x);
    }

    [Fact]
    public void LivesRefillOncePerPassedIntervalUpToTheMaximumAndEndlessSpendsOne()
    {
        // The refill timer's expiry as CTimeControl stores it, 41 minutes ago: two 20-minute
        // intervals and a bit have passed while the game was closed.
        PlayerPrefs.SetString("timerHearts", UnbiasedTime.Instance.Now().AddMinutes(-41).ToBinary().ToString());
        Seed(0, 15, 6);
        OpenMenuAt(0);

        string screen = Commands.Screen();
        // Worked: 6 lives plus two passed intervals is 8, the maximum, so no timer is shown.
        Assert.Contains("_menuNumberOfHearts: 8", screen);
        Assert.DoesNotContain("_heartsTimer", screen);

        Commands.Press("CCanvasManager.PlayEndlessMode");
        // Endless spends one life at once and restarts the timer about 20 minutes ahead.
        Assert.Contains("_menuNumberOfHearts: 7", Commands.Screen());
        Assert.Equal(7, CSaveGameData.Inst._lifes);
        DateTime expiry = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("timerHearts")));
        Assert.InRange((expiry - UnbiasedTime.Instance.Now()).TotalMinutes, 19.9, 20.0);

        // Out of the menu, the refill stops at the maximum too.
        Wait(3f);
        Assert.Equal(EndlessScene.BuildIndex, SceneManager.GetActiveScene().buildIndex);
        // Moving the expiry 41 minutes back again would give 7 plus 2, but lives stop at the
        // maximum of 8.
        UnityEngine.Object.FindObjectOfType<CTimeControl>()._expiryTimeHeartTimer = UnbiasedTime.Instance.Now().AddMinutes(-41);
        Wait(0.1f);
        Assert.Equal(8, CSaveGameData.Inst._lifes);
    }

    [Fact]
    public void WithNoLivesPlayShowsTheNotificationAndTheAdGivesALifeThatPlaysTheLevel()
    {
        Seed(0, 15, 0);
        OpenMenu();
        TapLevel(0);
        Wait(1f);

        Commands.Press("CCanvasManager.PlayLevel");
        Wait(1f);
        // With no lives, Play shows the ad notification instead of loading the level.
        Assert.Contains("_notificationPanelAdAvailable", Commands.Screen());

        Commands.Press("CCanvasManager.GetHeartNotificationPanel");
        Wait(0.1f);
        // Taking the ad life leaves time running and lives at 0, because the granted life is spent
        // on the level, which loads at build index 3.
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0, CSaveGameData.Inst._lifes);
        Wait(1.5f);
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
    }
}
