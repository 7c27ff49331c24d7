/*
 * Checks that progress from play, from a save-version carry-over and from achievement reports ends
 * up in CSaveGameData, and that CSubject calls its observers. PlayFromTheMenu opens the map, taps
 * a tile, presses Play and waits for the level. Restart sits between saving and checking, so the
 * checks see the state after a restart.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ProgressTests : CGameTest
{
    /// <summary>
    /// Counts Invoke calls so the test can see how often the subject signals it.
    /// </summary>
    sealed class CCountingCallback : ICallback
    {
        public int _calls;

        public void Invoke()
        {
            _calls++;
        }
    }

    static void PlayFromTheMenu(int aLevel)
    {
        OpenMenu();
        TapLevel(aLevel);
        Wait(1f);
        Commands.Press("CCanvasManager.PlayLevel");
        // 3.5 s covers the hop and the scene load before any level input is sent.
        Wait(3.5f);
    }

    [Fact]
    public void ProgressSavedByPlayIsThereAfterARestart()
    {
        PlayFromTheMenu(0);
        // Each tap is a knight's move from the one before, one step in x and two in z: (4, 8), (3,
        // 6), (4, 4), (3, 2), (4, 0).
        foreach (int[] tile in new[] { new[] { 4, 8 }, new[] { 3, 6 }, new[] { 4, 4 }, new[] { 3, 2 }, new[] { 4, 0 } })
        {
            Commands.Tap(tile[0], tile[1]);
            Wait(0.8f);
        }
        Wait(4f);
        Commands.Press("CCanvasManager.GoToMenu");
        Wait(1f);
        // After starting level 1 and restarting, the map must reopen with the knight on tile 1, a
        // won star on level 0, level 1 unlocked, 7 hearts and 10 horseshoes.
        PlayFromTheMenu(1);
        Restart();

        OpenMenu();
        CGameManager menu = Object.FindObjectOfType<CGameManager>();
        int x, z;
        MenuScene.LevelTile(1, out x, out z);
        Assert.Equal(new Vector2(x, z), new Vector2(menu._player.transform.position.x, menu._player.transform.position.z));
        Assert.Equal("StarWon", menu._levelTiles[0]._stars[0].GetComponent<MeshRenderer>().material.name);
        Assert.False(menu._levelTiles[1]._lock.activeSelf);
        string screen = Commands.Screen();
        Assert.Contains("_menuNumberOfHearts: 7", screen);
        Assert.Contains("_menuNumberOfHorseShoes: 10", screen);
        Assert.Contains("_heartsTimer: ", screen);
    }

    [Fact]
    public void AnOlderSaveIsCarriedOverWithItsProgress()
    {
        CSaveGameData old = CSaveGameData.Inst;
        // The save is marked as version 1 and filled with non-default values, so the carried-over
        // copy can be compared field by field.
        old._version = 1;
        old.horseshoes = 77;
        old._lifes = 3;
        old._skinUnicornUnlocked = 1;
        old._numberOfPowerUp0 = 2;
        old._worlds[0]._levels[0]._stars[0] = 1;
        old.UnlockLevel(2);
        CSaveGameData.Save();
        Restart();

        // CheckVersion must replace the instance, hence NotSame, while keeping horseshoes, lives,
        // skin, power-ups, stars and the unlock of level 2 at index 1.
        CSaveGameData.CheckVersion();

        CSaveGameData save = CSaveGameData.Inst;
        Assert.NotSame(old, save);
        Assert.Equal(77, save.horseshoes);
        Assert.Equal(3, save._lifes);
        Assert.Equal(1, save._skinUnicornUnlocked);
        Assert.Equal(2, save._numberOfPowerUp0);
        Assert.Equal(1, save._worlds[0]._levels[0]._stars[0]);
        Assert.Equal(1, save._worlds[0]._levels[1]._unlocked);

        // The carried-over save is of the current version, so the next start keeps it as it is.
        Restart();
        CSaveGameData.CheckVersion();
        Assert.Equal(CConstans._versionNumber, CSaveGameData.Inst._version);
    }

    [Fact]
    public void AchievementReportsFailWhileNobodyIsSignedInAndAreTriedAgain()
    {
        Commands.Load("0");
        Wait(0.5f);
        CAChievementManager achievements = Object.FindObjectOfType<CAChievementManager>();
        CAch100Pawns pawns = achievements._achComplete100;
        // The 100-pawns achievement must be one of those the manager lists.
        Assert.Contains(pawns, achievements._achievementes);

        achievements.MarkToCompleteAchievement(pawns);
        // A failed report is logged, clears the mark, and leaves the achievement unreported both
        // in memory and in the save.
        string log = Capture(achievements.CompleteMarkedAchievements);
        Assert.Contains("not successful achievement report", log);
        Assert.False(pawns._markedToComplete);
        Assert.False(pawns.CheckIfReported());
        Assert.Equal(0, CSaveGameData.Inst._reportedCAch100Pawns);

        // The mark was cleared, so it is set again to show that the report is retried and fails
        // the same way.
        achievements.MarkToCompleteAchievement(pawns);
        Assert.Contains("not successful achievement report", Capture(achievements.CompleteMarkedAchievements));

        // With nothing completed, reporting writes nothing at all.
        Assert.Equal("", Capture(achievements.ReportCompletedAchievements));
    }

    [Fact]
    public void AnObserverSetOnASubjectIsCalledWhenItSignals()
    {
        CSubject subject = new GameObject("subject").AddComponent<CSubject>();
        CCountingCallback counter = new CCountingCallback();
        subject.AddObserver(counter);
        CObserver observer = new GameObject("observer").AddComponent<CObserver>();
        observer.SetTarget(subject);

        subject.SignalCallback();

        Assert.Equal(1, counter._calls);
        // _callbacks is private, so reflection reads it to check that SetTarget added the observer
        // to the subject's set.
        HashSet<ICallback> callbacks = (HashSet<ICallback>)typeof(CSubject).GetField("_callbacks", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(subject);
        Assert.Contains(observer, callbacks);
    }
}
