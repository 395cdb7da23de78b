using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tracks the remaining bullets and enemies for the level and raises the win or lose panel.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    public Transform canvas;
   
    public Transform BulletUi;
    private Transform lifeHolder;
    private Transform gameOverPanel;
    private Transform winPanel;
   
    public int enemyCount;

    public int bulletCount;

    private int bulletsRest;
    
    private int enemieRest;

    private float lastShot;

    public bool paused=false;
    

    public void Start()
    {
        instance = this;
        // Init must run before BulletsUi, which parents the icons under the lifeHolder it sets.
        Init();
        enemieRest = enemyCount;
        bulletsRest = bulletCount;
        BulletsUi();

    }

    private void Update()
    {
        // paused is set once a result is shown, which stops Update from repeating the panel and ad
        // every frame.
        if (!paused)
        {
            CheckGameStatus();
        }
        
    }

    void Init()
    {
        // Canvas child order is fixed: 0 bullet icons, 1 game-over panel, 2 win panel.
        lifeHolder = canvas.GetChild(0);
        gameOverPanel = canvas.GetChild(1);
        winPanel = canvas.GetChild(2);
    }

    public void CheckGameStatus()
    {
        // Win is tested first, and the last bullet gets two seconds to land before a loss, so
        // clearing the last enemy with the last bullet counts as a win.
        if (bulletsRest >= 0 && enemieRest == 0)
        {
            Debug.Log("Win");
            Win();
        }
        else if (bulletsRest == 0 && enemieRest > 0 && Time.time > lastShot + 2f)
        {
            Debug.Log("Lose");
            GameOver();
        }

    }

    public void decreaseLife()
    {
     
        if (bulletsRest > 0)
        {
                bulletsRest--;
                lastShot = Time.time;
                // Icons are dimmed from the last one back: with 3 bullets, the first shot dims
                // child 2.
                Image img = lifeHolder.GetChild(bulletsRest).GetComponent<Image>();
                ChangeAlphaColor(img);

        }
    }

    void ChangeAlphaColor(Image img)
    {
        Color temp = img.color;
        temp.a = 0.5f;
        img.color = temp;
    }

    

    public void enemieCounter()
    {
        // Keeps the count from going below zero on extra hits.
        if (enemieRest > 0)
        {
            enemieRest--;
            print(enemieRest);
        }

    }

    public void GameOver()
    {
        
        gameOverPanel.gameObject.SetActive(true);
        paused = true;
        Advertisements.Instance.ShowInterstitial();

    }

    public void Win()
    {
        
        winPanel.gameObject.SetActive(true);
        paused = true;
        Advertisements.Instance.ShowInterstitial();
        int a = LevelChanger.Instance.GetSceneIndex() + 1;
        // Saves the next level's number (build index plus one), unless a later level is already
        // reached; the menu unlocks buttons numbered up to it.
        if (a > PlayerPrefs.GetInt("levelReached", 1))
            PlayerPrefs.SetInt("levelReached", a);

    }

    public void BulletsUi()
    {
        
    
        for (int i = 0; i < bulletCount; i++)
        {
            Instantiate(BulletUi, lifeHolder);
        }
    }

}
