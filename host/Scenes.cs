using UnityEngine;

/// <summary>
/// The scene registry: every scene the game loads, by build index and name, with its builder.
/// </summary>
public static class Scenes
{
    public static void RegisterAll()
    {
        StandIn.RegisterScene(0, "Menu", MenuScene.Create);
        StandIn.RegisterScene(EndlessScene.BuildIndex, "Endless", EndlessScene.Create);

        // The other scenes register here, each builder in its own file:
        // 1 endless (EndlessScene.cs), 3 + n level n (LevelScene.cs), the old scenes (OldScenes.cs).
        LevelScene.RegisterAll();
        StandIn.RegisterScene(100, "MainMenu 1", OldScenes.MainMenu);
        StandIn.RegisterScene(101, "level1", OldScenes.TestLevel);
        StandIn.RegisterScene(102, "level2", OldScenes.TestLevel);
        StandIn.RegisterScene(103, "level3", OldScenes.TestLevel);
        StandIn.RegisterScene(104, "World_1_Level_1", OldScenes.TestLevel);
        StandIn.RegisterScene(110, "movecameramap", OldScenes.MoveCameraMap);
        StandIn.RegisterScene(111, "CPlayerMotor", OldScenes.PlayerMotor);
        StandIn.RegisterScene(112, "Benchmark03", () => OldScenes.Benchmark(0));
        StandIn.RegisterScene(113, "Benchmark03_TextMesh", () => OldScenes.Benchmark(1));
        StandIn.RegisterScene(114, "CPointOverTest", OldScenes.PointOverTest);
        StandIn.RegisterScene(115, "CShaderFix", OldScenes.ShaderFix);
        StandIn.RegisterScene(116, "CCameraCulling", OldScenes.CameraCulling);
        StandIn.RegisterScene(117, "CLookAt", OldScenes.LookAt);
        StandIn.RegisterScene(118, "ReporterGUI", OldScenes.ReporterGui);
    }
}
