/*
 * Plays the game headless: each test loads a scene that Scenes builds, sets mouse positions and
 * button releases through Input, advances fixed 0.02 s steps with Engine.Step or Engine.Run, then
 * inspects live objects and the captured console output. Engine, PlayerPrefs, Input and Cursor
 * keep static state, so the constructor resets what it can before every test, and tests never run
 * in parallel.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the scenes that example/ builds, through input and engine steps.
/// </summary>
public class GameTests
{
    readonly StringWriter log = new StringWriter();

    public GameTests()
    {
        // Each test installs a fresh writer, so Lines sees only the output of that test.
        Console.SetOut(log);
        PlayerPrefs.DeleteAll();
        Cursor.visible = true;
        Scenes.Setup();
    }

    string[] Lines() => log.ToString().Split(Environment.NewLine);

    /// <summary>
    /// Only live objects are searched, so a null result means the object was destroyed or is
    /// hidden, as with a panel not yet shown.
    /// </summary>
    static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name);

    /// <summary>
    /// One step after loading runs Start on every new behaviour before the test acts.
    /// </summary>
    static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Step();
    }

    static void Shoot(float x, float y, int button = 0)
    {
        Input.mousePosition = new Vector3(x, y, 0f);
        // The release is cleared at the end of the next step, so each Shoot is one release seen on
        // one step.
        Input.Release(button);
        Engine.Step();
    }

    static float[] Icons()
    {
        Transform icons = Find("Canvas").transform.GetChild(0);
        // Returns one alpha per bullet icon, left to right. The assertions expect 1 for a bullet
        // left and 0.5 for one spent.
        return Enumerable.Range(0, icons.childCount).Select(i => icons.GetChild(i).GetComponent<Image>().color.a).ToArray();
    }

    static Vector2 Velocity(string name) => Find(name).GetComponent<Rigidbody2D>().velocity;

    [Fact]
    public void LevelStartShowsAnIconPerBullet()
    {
        Load("level2");
        Assert.Equal(new[] { 1f, 1f, 1f }, Icons());
    }

    [Fact]
    public void GunAimsAtTheMouseAndShootsThere()
    {
        Load("level1");
        Input.mousePosition = new Vector3(-7f, 5f, 0f);
        Engine.Step();
        LineRenderer laser = Find("FirePoint").GetComponent<LineRenderer>();
        // The mouse at (-7, 5) is straight above FirePoint at (-7, 0), so atan2(5, 0) gives 90
        // degrees.
        Assert.Equal(90f, Find("Gun").transform.rotation.eulerAngles.z, 3);
        Assert.Equal(new Vector3(-7f, 5f, 0f), Find("Crosshairs").transform.position);
        Assert.Equal(new Vector3(-7f, 0f, 0f), laser.GetPosition(0));
        Assert.Equal(new Vector3(-7f, 5f, 0f), laser.GetPosition(1));

        Shoot(-7f, 5f);
        Engine.Step();
        Assert.Equal(10f, Velocity("Bullet").y, 3);
        Assert.Equal(new[] { 1f, 0.5f }, Icons());
        // Right after a shot the laser's end is expected at zero, and it is back at the crosshairs
        // within 0.5 s.
        Assert.Equal(new Vector3(), laser.GetPosition(1));
        Engine.Run(0.5f);
        Assert.Equal(new Vector3(-7f, 5f, 0f), laser.GetPosition(1));
    }

    [Fact]
    public void RightReleaseShootsWhereThePlayerTurns()
    {
        Load("level1");
        Shoot(-8f, 5f, 1);
        Assert.False(Cursor.visible);
        Assert.Equal(90f, Find("Player").transform.rotation.eulerAngles.z, 3);
        // A right-button release gives the bullet speed 60, where a left release at 5 units above
        // gave 10.
        Assert.Equal(60f, Velocity("Bullet").y, 3);
        Assert.Equal(new[] { 1f, 0.5f }, Icons());
        Assert.Contains("sound: fire", Lines());
    }

    [Fact]
    public void BulletKillsTheEnemyWithBlood()
    {
        Load("level1");
        Shoot(0f, 0f);
        // 0.66 s is 33 steps. By then the blood shows and the count "0" is logged, while the enemy
        // itself goes only within the next 0.3 s.
        Engine.Run(0.66f);
        Assert.NotNull(Find("Blood"));
        Assert.NotNull(Find("Enemy"));
        Assert.Contains("0", Lines());
        Engine.Run(0.3f);
        Assert.Null(Find("Enemy"));
    }

    [Fact]
    public void ShotCrateBreaksAndGoes()
    {
        Load("level2");
        Shoot(-2f, 0f);
        Engine.Run(0.5f);
        // Explodable breaks the crate into four pieces by default, each with a Rigidbody2D.
        Assert.Equal(4, Engine.objects.Count(o => o.name == "Crate piece" && o.GetComponent<Rigidbody2D>() != null));
        Assert.Null(Find("Bullet"));
        Assert.NotNull(Find("Crate"));
        Engine.Run(0.5f);
        Assert.Null(Find("Crate"));
    }

    [Fact]
    public void TntPushesAndRemovesWhatIsInItsRadius()
    {
        Load("level3");
        Shoot(0f, 0f);
        // The loop steps until the TNT is removed, whichever step the blast falls on.
        while (Find("TNT") != null)
        {
            Engine.Step();
        }
        Assert.NotNull(Find("Explosion"));
        Assert.Null(Find("Bullet"));
        Assert.Equal(2f, Velocity("Crate").x, 3);
        Assert.Equal(2f, Velocity("PushedEnemy").x, 3);
        Assert.Equal(0f, Velocity("StillEnemy").x);

        // The saw kills at once, the wall 0.3 s after the hit; an enemy run into is stopped.
        Engine.Run(0.3f);
        Assert.Null(Find("SawEnemy"));
        Assert.NotNull(Find("WallEnemy"));
        Assert.Equal(0f, Velocity("PushedEnemy").x);
        Engine.Run(0.3f);
        Assert.Equal(new[] { "StillEnemy" }, GameObject.FindGameObjectsWithTag("enemie").Select(o => o.name));
        Assert.Null(Find("Crate"));
    }

    [Fact]
    public void EnemyHitTwiceCountsOnce()
    {
        Load("level3");
        Shoot(1f, 1.5f);
        Shoot(1f, 1.5f);
        Engine.Run(1f);
        // After two hits on one enemy in level 3, with 3 to kill, the log shows "2" and never "1".
        Assert.Contains("2", Lines());
        Assert.DoesNotContain("1", Lines());
    }

    [Fact]
    public void ShotSwitchHidesItsTile()
    {
        Load("level2");
        GameObject tile = Find("Tile");
        Shoot(0f, 3f);
        Engine.Run(0.8f);
        Assert.False(tile.activeSelf);
    }

    [Fact]
    public void TilesMoveAndSpin()
    {
        Load("level2");
        Engine.Run(0.1f);
        Assert.InRange(Find("MovingTile").transform.position.y, 0.5f, 1.5f);
        Engine.Run(1f);
        Assert.InRange(Find("MovingTile").transform.position.y, -0.25f, 0f);

        Load("level3");
        float z = Find("Saw").transform.rotation.eulerAngles.z;
        Engine.Run(1f);
        // The tolerance allows one decimal place. The z angle is compared without wrapping, which
        // this engine never does.
        Assert.Equal(z + 180f, Find("Saw").transform.rotation.eulerAngles.z, 1);
    }

    [Fact]
    public void LastEnemyGoneWinsAndOpensTheNextLevel()
    {
        Load("level1");
        Shoot(0f, 0f);
        Engine.Run(0.7f);
        Assert.NotNull(Find("WinPanel"));
        Assert.Equal(new[] { "Win", "Interstitial ad" }, Lines().SkipWhile(l => l != "Win").Take(2));
        // A shot after the win fires nothing: the icons still show one bullet spent.
        Shoot(0f, 5f);
        Assert.Equal(new[] { 1f, 0.5f }, Icons());

        Assert.True(Scenes.Click("Menu"));
        Engine.Run(1.1f);
        // Winning level 1 opens Level2, while Level3 stays locked.
        Assert.Equal(new[] { true, true, false }, new[] { "Level1", "Level2", "Level3" }.Select(b => Find(b).GetComponent<Button>().interactable));

        // Replaying an earlier level keeps the level reached.
        PlayerPrefs.SetInt("levelReached", 4);
        Load("level1");
        Shoot(0f, 0f);
        Engine.Run(0.8f);
        Assert.Equal(4, PlayerPrefs.GetInt("levelReached", 1));
    }

    [Fact]
    public void LastBulletSpentLoses()
    {
        Load("level1");
        Shoot(0f, 5f);
        Shoot(0f, 0f);
        // One miss and then a hit with the last bullet still wins.
        Engine.Run(2f);
        Assert.NotNull(Find("WinPanel"));

        // The loss waits two seconds for the last bullet to land.
        Load("level1");
        Shoot(0f, 5f);
        Shoot(0f, 5f);
        // At 1.9 s after the last shot the loss is not shown yet; by 2.1 s it is.
        Engine.Run(1.9f);
        Assert.Null(Find("GameOverPanel"));
        Engine.Run(0.2f);
        Assert.NotNull(Find("GameOverPanel"));
        Assert.Contains("Lose", Lines());
        Shoot(0f, 5f);
        // After the loss, a further shot adds no bullet: only the two missed bullets remain.
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Bullet").Length);
    }

    [Fact]
    public void MenuOpensLevelsUpToTheOneReached()
    {
        Load("MainScene");
        Assert.Equal(new[] { "1", "2", "3" }, new[] { "Level1", "Level2", "Level3" }.Select(b => Find(b).GetComponentInChildren<Text>().text));
        Assert.False(Find("Level2").GetComponent<Button>().interactable);
        Scenes.Click("Level1");
        Engine.Run(1.1f);
        Assert.Equal("level1", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void PanelsChangeSceneAfterTheAdAndTheFade()
    {
        Load("level2");
        GameObject crate = Find("Crate");
        UIManager.Instance.Restart();
        // After 0.5 s the old scene is still there. By 1.1 s the reload has made a new crate
        // object.
        Engine.Run(0.5f);
        Assert.Same(crate, Find("Crate"));
        Engine.Run(0.6f);
        Assert.NotSame(crate, Find("Crate"));

        UIManager.Instance.Next();
        Engine.Run(1.1f);
        Assert.Equal("level3", SceneManager.GetActiveScene().name);
        UIManager.Instance.Menu();
        Engine.Run(1.1f);
        Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
        // One ad is logged each for Restart, Next and Menu.
        Assert.Equal(3, Lines().Count(l => l == "Interstitial ad"));

        Scenes.Click("Play");
        // Play loads its scene at once, with no fade, unlike the panel buttons.
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void OneSoundManagerLivesOnAndPlaysItsClips()
    {
        Load("MainScene");
        SoundManager first = SoundManager.instance;
        Load("MainScene");
        // After the reload there is still exactly one live SoundManager, the first one.
        Assert.Same(first, Engine.objects.Select(o => o.GetComponent<SoundManager>()).Single(s => s != null));
        Assert.Same(first, SoundManager.instance);
        first.Play(0);
        // The output ends with a newline, so the last split element is empty and [^2] is the last
        // logged line.
        Assert.Equal("sound: click", Lines()[^2]);
    }

    [Fact]
    public void WinIsCheckedFirstAndCountsStopAtZero()
    {
        Load("level1");
        // Level 1 has 2 bullets and 1 enemy, so both counts reach zero in this loop; the win must
        // still be shown, not the loss.
        for (int i = 0; i < 3; i++)
        {
            GameManager.instance.decreaseLife();
            GameManager.instance.enemieCounter();
        }
        Engine.Step();
        Assert.NotNull(Find("WinPanel"));
        Assert.Null(Find("GameOverPanel"));
    }
}
