// Stand-in for the Unity engine's scene manager: the host sets the build list and builds each scene.
using System;
using System.Linq;

namespace UnityEngine.SceneManagement;

public struct Scene
{
    public string name;
    public int buildIndex;
}

public static class SceneManager
{
    static Scene active;

    // Set by the host (not Unity API): the scene names, the build index being the position.
    public static string[] buildList = new string[0];

    // The host builds the scene's objects when it loads.
    public static event Action<Scene> sceneLoaded;

    public static Scene GetActiveScene() => active;

    public static void LoadScene(string sceneName)
    {
        int index = Array.IndexOf(buildList, sceneName);
        if (index < 0)
        {
            Debug.Log("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
            return;
        }
        LoadScene(index);
    }

    public static void LoadScene(int sceneBuildIndex)
    {
        foreach (GameObject o in GameObject.all.Where(o => !o.kept))
        {
            o.destroyAt = float.NegativeInfinity;
        }
        GameObject.all.RemoveAll(o => o.gone);
        active = new Scene { name = buildList[sceneBuildIndex], buildIndex = sceneBuildIndex };
        sceneLoaded?.Invoke(active);
    }
}
