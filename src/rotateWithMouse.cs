/*
 * Runs on the camera: it hides the cursor, puts the crosshair at the mouse's world position and
 * turns the player toward it, and on right-button release fires a bullet that way and reports the
 * shot.
 */
using UnityEngine;

public class rotateWithMouse : MonoBehaviour
{
    
    public GameObject crosshairs;
    public GameObject player;
    public GameObject bulletPrefab;
    public GameObject bulletStart;
    public float bulletSpeed = 60f;
    Vector3 target;

    // Start is called before the first frame update
    void Start()
    {
        Cursor.visible = false;
    }

    // Update is called once per frame
    void Update()
    {
        target = GetComponent<Camera>().ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, transform.position.z));
        crosshairs.transform.position = new Vector2(target.x, target.y);

        Vector3 direction = target - player.transform.position;
        // Atan2 measures the angle from +x, so a target straight above the player gives 90
        // degrees.
        float playerRotate = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
        player.transform.rotation = Quaternion.Euler(0f, 0f, playerRotate);

        // Button 1 is the right mouse button, and the shot fires when it is released.
        if (Input.GetMouseButtonUp(1))
        {
            float magnitude = direction.magnitude;
            Vector2 magnitudeDirection = (Vector2)direction / magnitude;
            magnitudeDirection.Normalize();
            fireBullet(magnitudeDirection, playerRotate);
           
        }

    }

    void fireBullet(Vector2 direction, float rotationZ)
    {
        GameObject bulletTemp = Instantiate(bulletPrefab);
        bulletTemp.transform.position = bulletStart.transform.position;
        bulletTemp.transform.rotation = Quaternion.Euler(0f, 0f, rotationZ);
        // The direction is a unit vector, so the bullet's speed equals bulletSpeed, 60 by default.
        bulletTemp.GetComponent<Rigidbody2D>().velocity = direction * bulletSpeed;
        GameManager.instance.decreaseLife();
        SoundManagerScript.PlaySound("fire");

    }
}
