// The engine's part for src/: the build list, and each scene's objects built in code when it loads,
// wired as the scripts read them.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds every scene's objects in code from the sceneLoaded event. Setup must run before the first
/// LoadScene; otherwise a scene loads with no objects.
/// </summary>
public static class Scenes
{
    public static void Setup()
    {
        SceneManager.buildList = new[] { "MainScene", "level1", "level2", "level3" };
        // Removing the handler before adding it keeps Build subscribed once, even though Setup
        // runs again for each test. A second subscription would build every scene twice.
        SceneManager.sceneLoaded -= Build;
        SceneManager.sceneLoaded += Build;
    }

    // Clicks the active button of that name if it is interactable, as the event system does.
    public static bool Click(string name)
    {
        // Takes the first live object of that name that has a Button. Hidden panels and destroyed
        // objects are skipped, because Engine.objects lists only live ones.
        Button button = Engine.objects.Where(o => o.name == name).Select(o => o.GetComponent<Button>()).FirstOrDefault(b => b != null);
        if (button != null && button.interactable)
            button.onClick.Invoke();
        // Returns true whenever such a button exists, even when it was not interactable and no
        // listener ran. It returns false only when no live object of that name has a Button.
        return button != null;
    }

    static void Build(Scene scene)
    {
        // Build index 0 is MainScene, the menu, and 1 to 3 are the levels, following the order of
        // buildList in Setup.
        if (scene.buildIndex == 0)
            Menu();
        else
            Level(scene.buildIndex);
    }

    static void Menu()
    {
        LevelManager levels = Make("LevelManager").AddComponent<LevelManager>();
        (levels.LevelPanel, levels.btns, levels.fader) = (Make("LevelPanel").transform, new Button[3], Fader());
        for (int i = 1; i <= 3; i++)
        {
            // Each level button is parented under LevelPanel in the order Level1 to Level3. Each
            // one gets a child holding its Text, which the menu test reads through
            // GetComponentInChildren.
            GameObject level = Make("Level" + i, parent: levels.LevelPanel, tag: "LevelButton");
            // The listener resolves SoundManager.instance only when clicked, so the SoundManager
            // made after this loop exists by then.
            level.AddComponent<Button>().onClick.AddListener(() => SoundManager.instance.Play(0));
            level.AddComponent<LevelButton>().LevelText = Make("LevelText", parent: level.transform).AddComponent<Text>();
        }
        nextScrpt next = Make("Play").AddComponent<nextScrpt>();
        next.scene = 1;
        next.gameObject.AddComponent<Button>().onClick.AddListener(next.toNextScene);
        // The clip list holds one clip, named "click", so Play(0) on this manager plays it.
        SoundManager sounds = Make("SoundManager").AddComponent<SoundManager>();
        (sounds.audioSrc, sounds.Sounds) = (sounds.gameObject.AddComponent<AudioSource>(), new[] { Resources.Load<AudioClip>("click") });
    }

    static void Level(int n)
    {
        // The player sits at x -8 and the gun at -7.5, with FirePoint at -7 as the gun's child.
        // The laser therefore starts one unit ahead of the player, at (-7, 0).
        GameObject player = Make("Player", -8f), crosshairs = Make("Crosshairs");
        Make("Body", -8f, parent: player.transform);
        GameObject firePoint = Make("FirePoint", -7f, parent: Make("Gun", -7.5f, parent: player.transform).transform);
        firePoint.AddComponent<LineRenderer>();
        firePoint.AddComponent<Laser>();
        // Prefabs stay hidden; their copies are active.
        GameObject bullet = Solid("Bullet", 0f, 0f, "Bullet", true), blood = Make("Blood", active: false);
        GameObject explosion = Make("Explosion", active: false), icon = Make("BulletIcon", active: false);
        // Bullets get radius 0.1 rather than the collider default of 0.5.
        bullet.GetComponent<Collider2D>().radius = 0.1f;
        // Solid has no parameter for being active, so the prefab is hidden afterwards. Being
        // inactive, it neither moves nor collides, while each copy Instantiate makes starts
        // active.
        bullet.SetActive(false);
        icon.AddComponent<Image>();

        // The MainCamera tag lets Camera.main find this camera. At the origin it makes
        // ScreenToWorldPoint return the mouse coordinates unchanged.
        rotateWithMouse aim = Make("Main Camera", tag: "MainCamera").AddComponent<rotateWithMouse>();
        aim.gameObject.AddComponent<Camera>();
        (aim.crosshairs, aim.player, aim.bulletPrefab, aim.bulletStart) = (crosshairs, player, bullet, firePoint);
        Weapon weapon = Make("Weapon").AddComponent<Weapon>();
        (weapon.crosshairs, weapon.bulletPrefab, weapon.player) = (crosshairs, bullet, player.transform);
        UIManager ui = Make("UIManager").AddComponent<UIManager>();
        Transform canvas = Make("Canvas").transform;
        // Bullets must be the canvas's first child: the tests read the icon row through
        // GetChild(0), so it is made before the panels.
        Make("Bullets", parent: canvas);
        // Both panels start inactive, so Find gives null for them until the game shows one.
        Panel(canvas, "GameOverPanel", "Restart", ui.Restart, ui.Menu);
        Panel(canvas, "WinPanel", "Next", ui.Next, ui.Menu);
        GameManager game = Make("GameManager").AddComponent<GameManager>();
        (game.canvas, game.BulletUi) = (canvas, icon.transform);
        Fader();
        GameObject sound = Make("SoundManagerScript");
        sound.AddComponent<AudioSource>();
        sound.AddComponent<SoundManagerScript>();

        // Each level is won with its bullets, one spare letting a shot miss.
        if (n == 1)
        {
            Enemy("Enemy", 0f, 0f, blood);
            (game.bulletCount, game.enemyCount) = (2, 1);
        }
        else if (n == 2)
        {
            Crate(-2f, 0f);
            Enemy("Enemy", 2f, 0f, blood);
            // The switch is a static collider at (0, 3), and the tile it controls sits at (0, -3).
            Solid("Switch", 0f, 3f).AddComponent<btnScript>().tile = Make("Tile", 0f, -3f);
            Make("MovingTile", 5f, 2f).AddComponent<MovingTile>();
            (game.bulletCount, game.enemyCount) = (3, 1);
        }
        else
        {
            // The blast counts one; the enemies it pushes into the wall and the saw count the others.
            TNT bomb = Solid("TNT", 0f, 0f).AddComponent<TNT>();
            (bomb.radius, bomb.explosionEffect) = (2.5f, explosion);
            Enemy("WallEnemy", 1f, 1.5f, blood);
            Solid("Wall", 2.3f, 1.5f, "wall");
            Enemy("SawEnemy", 1f, -1.5f, blood);
            // With rotateSpeed 180 the saw turns 180 degrees each second, as TilesMoveAndSpin
            // checks.
            Solid("Saw", 2.3f, -1.5f, "saw").AddComponent<tileRotation>().rotateSpeed = 180f;
            Enemy("PushedEnemy", 0f, 2.8f, blood);
            Enemy("StillEnemy", 1.6f, 2.8f, blood);
            Crate(-1f, -2f);
            (game.bulletCount, game.enemyCount) = (2, 3);
        }
    }

    static GameObject Make(string name, float x = 0f, float y = 0f, Transform parent = null, string tag = "Untagged", bool active = true)
    {
        // Position is set before SetParent. Positions here are world positions, so parenting does
        // not move the object.
        GameObject o = new GameObject(name) { tag = tag };
        o.transform.position = new Vector2(x, y);
        o.transform.SetParent(parent);
        // An inactive object also keeps its children from being live, since activeInHierarchy
        // checks every parent.
        o.SetActive(active);
        return o;
    }

    // A circle collider, with a body when it moves.
    static GameObject Solid(string name, float x, float y, string tag = "Untagged", bool body = false)
    {
        GameObject o = Make(name, x, y, tag: tag);
        o.AddComponent<Collider2D>();
        // Only moving objects get a Rigidbody2D. Physics2D reports a collision only when at least
        // one of the pair has a body, so two static solids never collide.
        if (body)
            o.AddComponent<Rigidbody2D>();
        return o;
    }

    static void Enemy(string name, float x, float y, GameObject blood)
    {
        // Enemies are tagged "enemie", the tag the tests search with FindGameObjectsWithTag.
        Solid(name, x, y, "enemie", true).AddComponent<enemieScript>().bloodPrefab = blood;
    }

    static void Crate(float x, float y)
    {
        GameObject crate = Solid("Crate", x, y, "Box1", true);
        crate.AddComponent<boxScript>();
        crate.AddComponent<Explodable>();
    }

    static void Panel(Transform canvas, string name, string first, Action click, Action menu)
    {
        GameObject panel = Make(name, parent: canvas, active: false);
        Make(first, parent: panel.transform).AddComponent<Button>().onClick.AddListener(click);
        Make("Menu", parent: panel.transform).AddComponent<Button>().onClick.AddListener(menu);
    }

    static LevelChanger Fader()
    {
        // FadeClip looks up the Animator and the LevelChanger with GetComponent, so all three
        // components must sit on this one object.
        LevelChanger fader = Make("LevelChanger").AddComponent<LevelChanger>();
        fader.animator = fader.gameObject.AddComponent<Animator>();
        fader.gameObject.AddComponent<FadeClip>();
        return fader;
    }
}

/// <summary>
/// Plays the LevelChanger's one-second fade: the clip's end calls OnFadeComplete, as its event does.
/// </summary>
public class FadeClip : MonoBehaviour
{
    /// <summary>
    /// Holds the seconds left in the running fade. Zero or less means no fade is running.
    /// </summary>
    float left;

    void Update()
    {
        Animator animator = GetComponent<Animator>();
        // The trigger is cleared once read, so each SetTrigger("FadeOut") starts one fade. At 0.02
        // s a step, one second takes 50 steps.
        if (animator.trigger == "FadeOut")
        {
            animator.trigger = null;
            left = 1f;
        }
        else if (left > 0f && (left -= Time.deltaTime) <= 0f)
        {
            // Runs once per fade: left falls to zero or below on this step, and the test above
            // stays false until the next FadeOut.
            GetComponent<LevelChanger>().OnFadeComplete();
        }
    }
}
