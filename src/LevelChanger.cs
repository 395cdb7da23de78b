/*
 * Loads scenes behind a fade: a request stores the target scene name and fires the animator's
 * FadeOut trigger, and the scene loads only once OnFadeComplete is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelChanger : MonoBehaviour
{
    public Animator animator;
    private string levelToLoad;
    public static LevelChanger Instance;

    private void Start()
    {
        Instance = this;
    }

    public void FadeToNextLevel()
    {
        // The next level is "level" followed by build index plus one, so build index 3 gives
        // "level4".
        int nr = SceneManager.GetActiveScene().buildIndex +1;
       
        FadeToLevel("level" +nr);
    }

    public void FadeToLevel(string levelName)
    {
        levelToLoad = levelName;
        animator.SetTrigger("FadeOut");
    }

    public void OnFadeComplete()
    {
        SceneManager.LoadScene(levelToLoad);
    }

    public string GetSceneName()
    {
        return SceneManager.GetActiveScene().name;
    }

    public void RestartLevel()
    {
        string sceneName = Instance.GetSceneName();
    
        FadeToLevel(sceneName);
    }

    public int GetSceneIndex()
    {
        return SceneManager.GetActiveScene().buildIndex;
    }
}
