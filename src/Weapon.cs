using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/**
 * @brief This scripts manage the gun of the player
 * 
 */
public class Weapon : MonoBehaviour
{
    public static Weapon Instance;
    public GameObject crosshairs; //cursor
    public GameObject bulletPrefab;

    public Transform player;
    private Transform firePoint;
    private Transform gun;

    [System.NonSerialized]
    public Vector2 hitPoint;    // target's position
    private Vector2 mousePosition;
    private Vector2 firePointPosition;
    private Vector2 dir;
    private float rot;
    public bool shoot;

    float bulletSpeed = 10f;
    float range = 100;

    private void Start()
    {
        // Set in Start rather than Awake, so Weapon.Instance is usable only after this object's
        // Start has run.
        Instance = this;
        Init();
    }

    /**
     * @brief Init the attributes
     * 
     */
    void Init()
    {
        // The gun must be the player's second child and the fire point must be the gun's first
        // child.
        gun = player.GetChild(1);
        firePoint = gun.GetChild(0);
    }


    private void Update()
    {
        if (!GameManager.instance.paused)
        {
            TrackMouse();
            LaserManager();

            if (Input.GetMouseButtonUp(0))
            {
                // Uses the values TrackMouse stored earlier in this frame, so TrackMouse must run
                // first.
                Shoot(firePointPosition, dir, rot);
            }
        }
    }

    /**
     * @brief Track the mouse position
     * 
     */
    void TrackMouse()
    {
        //Mouse
        mousePosition = new Vector2(Camera.main.ScreenToWorldPoint(Input.mousePosition).x, Camera.main.ScreenToWorldPoint(Input.mousePosition).y);

        //fire point (gun)
        firePointPosition = new Vector2(firePoint.position.x, firePoint.position.y);

        //direction
        dir = mousePosition - firePointPosition;

        //Angle (gun)
        rot = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;

        crosshairs.transform.position = new Vector2(mousePosition.x, mousePosition.y);
        // The angle is in degrees around z. For example, dir (1, 1) gives 45.
        gun.transform.rotation = Quaternion.Euler(0, 0, rot);
    }

    /**
     * @brief Manage the Laser: Create it when the player doesn't shoot, detruct it when the player shoot
     * 
     */
    void LaserManager()
    {
        // The laser is hidden from each shot until Reload clears shoot.
        if (!shoot)
            Laser.Instance.CreateLaser(mousePosition);
        else
            Laser.Instance.DestroyLaser();
    }

    /**
     * @brief  Function which instantiate bullets, and move it to the target in a straight line
     * 
     * @param origin : a position which indicates the origin of the bullets
     * @param dir : a vector definned by the mouse and the the gun's origin 
     * @param rot : the angle of the gun
     */
    void Shoot(Vector2 origin, Vector2 dir, float rot)
    {
        //Calculating the straight line between the player and the target
        float distance = dir.magnitude;
        Vector2 direction = dir / distance;
        direction.Normalize();

        //Instantiate the bullet
        Quaternion rotation = Quaternion.Euler(0, 0, rot);
        GameObject b = Object.Instantiate(bulletPrefab, firePoint.position, rotation);
        Rigidbody2D rb = b.GetComponent<Rigidbody2D>();

        //Moving the bullet
        rb.velocity = direction * bulletSpeed;
        GameManager.instance.decreaseLife();

        shoot = true;
        // Only the latest shot's reload clears shoot.
        StopAllCoroutines();
        StartCoroutine(Reload());
    }

    IEnumerator Reload()
    {
        // WaitForSeconds counts scaled game time, so the half-second reload follows
        // Time.timeScale.
        yield return new WaitForSeconds(0.5f);
        shoot = false;
    }

}
