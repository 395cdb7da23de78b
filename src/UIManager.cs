/*
 * Handlers for the end-of-level buttons: each shows an interstitial ad, then has LevelChanger fade
 * to the same scene, the next level or "MainScene".
 */
using UnityEngine;

public class UIManager : MonoBehaviour
{
    public static UIManager Instance;

    private void Start()
    {
        Instance = this;
        
       
    }
    public void Restart()
    {
        Advertisements.Instance.ShowInterstitial();
        LevelChanger.Instance.RestartLevel();
    }

    public void Next()
    {
        Advertisements.Instance.ShowInterstitial();
        LevelChanger.Instance.FadeToNextLevel();
    }

    public void Menu()
    {
        Advertisements.Instance.ShowInterstitial();
        LevelChanger.Instance.FadeToLevel("MainScene");

    }

    
}
