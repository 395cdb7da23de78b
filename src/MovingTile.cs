/*
 * Moves the object down from y = 2 at 10 units per second and stops just below zero.
 */
using UnityEngine;

public class MovingTile : MonoBehaviour
{
    void FixedUpdate()
    {
        if (yPos >= 0f)
        {
            yPos -= (Time.deltaTime)*10;
        }
       
        transform.position = new Vector2(transform.position.x, yPos);
    }
    float yPos = 2F;
}
