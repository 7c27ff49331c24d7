using UnityEngine;

/// <summary>
/// The scene registry: every scene the game loads, by build index and name, with its builder.
/// </summary>
public static class Scenes
{
    public static void RegisterAll()
    {
        StandIn.RegisterScene(0, "Menu", MenuScene.Create);

        // The other scenes register here, each builder in its own file:
        // 1 endless (EndlessScene.cs), 3 + n level n (LevelScene.cs), the old scenes (OldScenes.cs).
    }
}
