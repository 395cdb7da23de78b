/*
 * A bullet hit breaks the box through its Explodable component, destroys the bullet and removes
 * the box after half a second.
 */
using UnityEngine;

public class boxScript : MonoBehaviour
{
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Bullet")
        {
            Break();
            Destroy(collision.gameObject);
        }
    }

    private void Break()
    {
        gameObject.GetComponent<Explodable>().explode();
        Destroy(gameObject,0.5f);
    }
}
