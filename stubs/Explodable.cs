// Small working replacement for the outside Explodable component, written from its caller
// (boxScript): explode() breaks the object into pieces that fly apart; the caller removes the object.
using System;
using UnityEngine;

public class Explodable : MonoBehaviour
{
    public int pieces = 4;
    public float speed = 3f;

    public void explode()
    {
        for (int i = 0; i < pieces; i++)
        {
            double angle = 2 * Math.PI * i / pieces;
            GameObject piece = new GameObject(gameObject.name + " piece");
            piece.transform.position = transform.position;
            piece.AddComponent<Rigidbody2D>().velocity = new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle)) * speed;
        }
    }
}
