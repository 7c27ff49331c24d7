// Stand-in for UnityEngine.SceneManagement: scene loads go through StandIn's registry at the end of the frame.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
        public string name;
    }

    public static class SceneManager
    {
        public static void LoadScene(int aBuildIndex)
        {
            StandIn.RequestLoad(aBuildIndex);
        }

        public static void LoadScene(string aName)
        {
            int index = StandIn.IndexOf(aName);
            if (index < 0)
            {
                System.Console.WriteLine("Scene '" + aName + "' couldn't be loaded because it is not in the build.");
                return;
            }
            StandIn.RequestLoad(index);
        }

        public static Scene GetActiveScene()
        {
            return new Scene { buildIndex = StandIn._sceneIndex, name = StandIn._sceneName };
        }
    }
}
