using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every test starts from nothing: a fresh data folder, the stand-in reset, no cached save, and
/// the host's scenes registered.
/// </summary>
public abstract class CGameTest : IDisposable
{
    protected readonly string _dataPath;

    protected CGameTest()
    {
        _dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(_dataPath);
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", _dataPath);
        Restart();
        Scenes.RegisterAll();
    }

    /// <summary>
    /// As a restart of the program on the same data folder: nothing in memory survives.
    /// </summary>
    protected static void Restart()
    {
        StandIn.Reset();
        typeof(CSaveGameData).GetField("_inst", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    /// <summary>
    /// What the game logs while aAction runs.
    /// </summary>
    protected static string Capture(Action aAction)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            aAction();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }

    protected static void OpenMenu()
    {
        Commands.Load("0");
        Wait(1f);
    }

    /// <summary>
    /// Taps the map icon of level aIndex (0-based).
    /// </summary>
    protected static void TapLevel(int aIndex)
    {
        int x, z;
        MenuScene.LevelTile(aIndex, out x, out z);
        Commands.Tap(x, z);
    }

    protected static void Wait(float aSeconds)
    {
        Commands.Wait(aSeconds);
    }

    public void Dispose()
    {
        StandIn.Reset();
        try
        {
            Directory.Delete(_dataPath, true);
        }
        catch (IOException)
        {
        }
    }
}
