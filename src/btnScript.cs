/*
 * A bullet hitting this object deactivates the linked tile object.
 */
using UnityEngine;

public class btnScript : MonoBehaviour 
{
    public GameObject tile;
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Bullet")
        {
            tile.gameObject.SetActive(false);
        }
    }
}
