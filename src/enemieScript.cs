/*
 * Kills the enemy on its first deadly hit: bullets and walls spawn blood at the first contact
 * point and remove the enemy after 0.3 seconds, a saw does the same at once, and each kill lowers
 * GameManager's enemy count once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class enemieScript : MonoBehaviour
{
    
    public static enemieScript Instance;
    public GameObject bloodPrefab;

    /// <summary>
    /// The array holds two contacts, but only the first one sets the blood position.
    /// </summary>
    ContactPoint2D[] contacts = new ContactPoint2D[2];
    private Vector2 collisionPoint;
    // Set by the first deadly hit, so a dying enemy is counted once.
    private bool dead;

    public void OnCollisionEnter2D(Collision2D collision)
    {
        if ((collision.gameObject.tag == "Bullet"||collision.gameObject.tag=="wall") && !dead)
        {
            dead = true;
            collision.GetContacts(contacts);
            GameManager.instance.enemieCounter();
            StartCoroutine(Destroy(collision.gameObject.tag));
        }
        else if (collision.gameObject.tag == "enemie")
        {
            // Touching another enemy zeroes that other enemy's velocity, not this one's.
            collision.gameObject.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        }
        else if (collision.gameObject.tag == "saw" && !dead)
        {
            dead = true;
            collision.GetContacts(contacts);
            GameManager.instance.enemieCounter();
            SawDestroy(collision.gameObject.tag);
        }
        
    }

    /// <summary>
    /// This coroutine is named Destroy, but the call inside it takes a GameObject rather than a
    /// string, so it goes to Unity's Object.Destroy.
    /// </summary>
    IEnumerator Destroy(string collision)
    {
         collisionPoint = contacts[0].point;
        Instantiate(bloodPrefab, collisionPoint, Quaternion.identity );
        yield return new WaitForSeconds(0.3f);
        Destroy(this.gameObject);
        
    }   
    private void SawDestroy(string  collision)
    {
        collisionPoint = contacts[0].point;
        Instantiate(bloodPrefab, collisionPoint, Quaternion.identity );
        Destroy(this.gameObject);
    }

}
