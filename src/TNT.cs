/*
 * Explodes when hit by a bullet: it pushes enemies and boxes in range to the right, removes them
 * after 0.5 seconds, destroys bullets, spawns the effect, lowers the enemy count by one and
 * removes itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class TNT : MonoBehaviour
{

    public  float radius = 100f;
    public  float force = 10f;
    public GameObject explosionEffect;

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Bullet")
        {
            Explode();
        }
    }

    public void Explode()
    {
        
        Collider2D[] objectToExplode = Physics2D.OverlapCircleAll(transform.position, radius);
        foreach(Collider2D ob in objectToExplode)
        {
            Rigidbody2D rb = ob.GetComponent<Rigidbody2D>();

            // Tagged enemies and boxes must carry a Rigidbody2D, because AddForce is called on it.
            if (ob.tag == "enemie"||ob.tag=="Box1")
            {
                rb.AddForce(Vector2.right * 100f);
                Destroy(ob.gameObject, 0.5f);
            }
            if (ob.tag == "Bullet")
            {
                Destroy(ob.gameObject);
            }

        }
        Instantiate(explosionEffect, this.transform.position, this.transform.rotation);
        GameManager.instance.enemieCounter();
        Destroy(this.gameObject);

    }

}
