using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro.Examples;

/// <summary>
/// The older scenes: "MainMenu 1" (MenuController, LevelManager), the TestLevel scenes it leads
/// to, and the small scenes of the components no game scene holds.
/// </summary>
public static class OldScenes
{
    /// <summary>
    /// The menus of "MainMenu 1" by the number ChangeMenu takes: 1 the store, 3 the map.
    /// </summary>
    public static readonly string[] Menus = { "MainPanel", "StorePanel", "LevelsPanel", "MapPanel" };

    /// <summary>
    /// The texts of LevelManager's level list; a button opens the scene "level" + text.
    /// </summary>
    public static readonly string[] LevelTexts = { "1", "2", "3" };

    public static void MainMenu()
    {
        Transform prefabs = Build.PrefabRoot();
        Build.Make("EventSystem", null, typeof(EventSystem));
        GameObject canvas = Build.Make(Build.CanvasName, null, typeof(Animator));
        Animator[] panels = new Animator[Menus.Length];
        for (int i = 0; i < Menus.Length; i++)
        {
            panels[i] = Build.Make<Animator>(Menus[i], canvas.transform);
            panels[i].SetBool("out", i != 0);
        }

        MenuController menu = canvas.AddComponent<MenuController>();
        menu._lifesImage = Build.Make<Image>("_lifesImage", canvas.transform).gameObject;
        menu._lifeText = Build.Make<Text>("_lifeText", menu._lifesImage.transform);
        menu._upgradedPowerUpColor = Color.yellow;
        menu._storePowerUps = new List<GameObject>();
        for (int i = 0; i < 3; i++)
        {
            GameObject powerUp = Build.Make("PowerUp" + i, panels[1].transform);
            for (int pip = 0; pip < 3; pip++)
            {
                Build.Make<Image>("pip" + pip, powerUp.transform);
            }
            menu._storePowerUps.Add(powerUp);
        }
        menu.LevelsScroll = Build.Make("LevelsScroll", panels[2].transform, typeof(ScrollRect));
        canvas.AddComponent<CMenuAnimation>()._panels = panels;
        canvas.GetComponent<Animator>().AddEvent("ChangeState", "ChangeState", 0f);

        GameObject button = Build.Make("LevelButton", prefabs, typeof(Button));
        button.tag = "levelButton";
        LevelButton levelButton = button.AddComponent<LevelButton>();
        levelButton._levelText = Build.Make<Text>("Text", button.transform);
        levelButton._scoreText = Build.Make<Text>("Score", button.transform);
        levelButton._scoreText.text = "-";

        LevelManager levels = Build.Make<LevelManager>("LevelManager", null);
        levels._levelbutton = button;
        levels.Spacer = Build.Make("Spacer", menu.LevelsScroll.transform).transform;
        levels.levelList = new List<LevelManager.Level>();
        for (int i = 0; i < LevelTexts.Length; i++)
        {
            levels.levelList.Add(new LevelManager.Level { _levelText = LevelTexts[i], _unlocked = i == 0 ? 1 : 0, _isInteractable = i == 0 });
        }
    }

    public static void TestLevel()
    {
        Build.Make<TestLevel>("TestLevel", null);
    }

    public static void MoveCameraMap()
    {
        MainCamera(typeof(Rigidbody), typeof(movecameramap));
    }

    public static void PlayerMotor()
    {
        Build.Make("Player", null, typeof(CharacterController), typeof(CPlayerMotor));
    }

    /// <summary>
    /// aSpawnType 0 spawns TextMeshPro labels, any other the legacy TextMesh with the font.
    /// </summary>
    public static void Benchmark(int aSpawnType)
    {
        Benchmark03 benchmark = Build.Make<Benchmark03>("Benchmark03", null);
        benchmark.SpawnType = aSpawnType;
        benchmark.TheFont = new Font();
        benchmark.TheFont.name = "Font";
        benchmark.TheFont.material = Build.Blank("Font");
    }

    public static void PointOverTest()
    {
        Build.Make("EventSystem", null, typeof(EventSystem));
        GameObject canvas = Build.Make(Build.CanvasName, null);
        Build.Make("Image", canvas.transform, typeof(Image), typeof(CPointOverTest));
    }

    /// <summary>
    /// A far surface (a skybox) that CShaderFix keeps from being culled behind the camera.
    /// </summary>
    public static void ShaderFix()
    {
        MainCamera();
        GameObject sky = Build.Make("Sky", null, typeof(MeshFilter), typeof(MeshRenderer), typeof(CShaderFix));
        sky.transform.position = new Vector3(0f, 0f, 10f);
    }

    public static void CameraCulling()
    {
        MainCamera(typeof(CCameraCulling));
    }

    /// <summary>
    /// A level icon's numbers under a camera looking down on them.
    /// </summary>
    public static void LookAt()
    {
        Camera camera = MainCamera();
        camera.transform.position = new Vector3(0f, 9f, 3f);
        camera.transform.eulerAngles = new Vector3(70f, 180f, 0f);
        Build.Make<CLookAt>("numbers", null)._target = camera.transform;
    }

    public static void ReporterGui()
    {
        Build.Make("Reporter", null, typeof(Reporter), typeof(ReporterGUI));
    }

    static Camera MainCamera(params System.Type[] aComponents)
    {
        GameObject go = Build.Make("Main Camera", null, typeof(Camera));
        go.tag = "MainCamera";
        foreach (System.Type type in aComponents)
        {
            go.AddComponent(type);
        }
        return go.GetComponent<Camera>();
    }
}

/// <summary>
/// Plays the part of the "MainMenu 1" Animator's clips: on ChangeState the panel of the selected
/// menu slides in and the others slide out ("out", which `screen` reads as gone).
/// </summary>
public class CMenuAnimation : MonoBehaviour
{
    public Animator[] _panels;

    void ChangeState()
    {
        int selected = GetComponent<Animator>().GetInteger("menuSelected");
        for (int i = 0; i < _panels.Length; i++)
        {
            _panels[i].SetBool("out", i != selected);
        }
    }
}
