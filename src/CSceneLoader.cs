/*
 * Loads the scene with the given build index in place of the current one.
 */
using UnityEngine.SceneManagement;

public class CSceneLoader : CSingleton<CSceneLoader>
{
    public void LoadScene(int aBuildIndex)
    {
        SceneManager.LoadScene(aBuildIndex);
    }
}
