/*
 * Loads the scene whose build index is set in the inspector, with no fade.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class nextScrpt : MonoBehaviour 
{
    public int scene;
    public void toNextScene()
    {
        SceneManager.LoadScene(scene);


    }
}
