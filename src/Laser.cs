/*
 * Draws a two-point line on this object's LineRenderer, from its own position to a given point,
 * and hides it by moving both ends to the origin.
 */
using UnityEngine;

public class Laser:MonoBehaviour
{
    private LineRenderer lr;
    public static Laser Instance;

    void Start()
    {
        Instance = this;
        lr = GetComponent<LineRenderer>();
    }

    public void CreateLaser(Vector2 position)
    {
         lr.SetPosition(0, transform.position);
        lr.SetPosition(1, position);
    }

    public void DestroyLaser()
    {
        lr.SetPosition(0,Vector2.zero);
        lr.SetPosition(1,Vector2.zero);
        
    }
}
