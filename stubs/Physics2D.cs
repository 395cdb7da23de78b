// Stand-in for the Unity engine's 2D physics: bodies move by their velocity, without gravity or
// bounce; colliders are circles that report when they start to overlap.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Rigidbody2D : Component
{
    public Vector2 velocity;

    // Mass 1: the force acts for one step.
    public void AddForce(Vector2 force) => velocity += force * Time.deltaTime;
}

public class Collider2D : Component
{
    public float radius = 0.5f;
}

public struct ContactPoint2D
{
    public Vector2 point;
}

public class Collision2D
{
    internal Vector2 point;
    public GameObject gameObject { get; internal set; }

    public int GetContacts(ContactPoint2D[] contacts)
    {
        contacts[0].point = point;
        return 1;
    }
}

public static class Physics2D
{
    // Longest move between two overlap checks, so that a fast bullet can't pass through a target.
    const float Reach = 0.1f;
    static readonly HashSet<(Collider2D, Collider2D)> touching = new();

    public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) =>
        Engine.Live<Collider2D>().Where(c => ((Vector2)c.transform.position - point).magnitude < radius + c.radius).ToArray();

    internal static void Simulate()
    {
        Rigidbody2D[] bodies = Engine.Live<Rigidbody2D>();
        float fastest = bodies.Select(b => b.velocity.magnitude).DefaultIfEmpty(0f).Max();
        int parts = Math.Max(1, (int)Math.Ceiling(fastest * Time.deltaTime / Reach));
        for (int i = 0; i < parts; i++)
        {
            foreach (Rigidbody2D body in bodies.Where(b => b.gameObject.Live))
            {
                body.transform.position = (Vector2)body.transform.position + body.velocity * (Time.deltaTime / parts);
            }
            Collide(Engine.Live<Collider2D>());
        }
    }

    // Both colliders of a pair that starts to overlap get OnCollisionEnter2D, if one of them has a body.
    static void Collide(Collider2D[] colliders)
    {
        for (int i = 0; i < colliders.Length; i++)
        {
            for (int j = i + 1; j < colliders.Length; j++)
            {
                Collider2D a = colliders[i], b = colliders[j];
                Vector2 from = a.transform.position, gap = (Vector2)b.transform.position - from;
                if (gap.magnitude >= a.radius + b.radius || !a.gameObject.Live || !b.gameObject.Live)
                {
                    touching.Remove((a, b));
                }
                else if ((a.GetComponent<Rigidbody2D>() != null || b.GetComponent<Rigidbody2D>() != null) && touching.Add((a, b)))
                {
                    Vector2 point = from + gap * (a.radius / (a.radius + b.radius));
                    a.gameObject.Send("OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject, point = point });
                    b.gameObject.Send("OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject, point = point });
                }
            }
        }
    }
}
