// Stand-in for the Unity engine: 2D bodies and box colliders, with contact messages and no collision response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    /// <summary>
    /// Mass 1 and no gravity or drag.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        Vector2 force;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse)
            {
                velocity += force;
            }
            else
            {
                this.force += force;
            }
        }

        public void AddRelativeForce(Vector2 relativeForce) => AddForce(transform.rotation * (Vector3)relativeForce);

        internal void Move()
        {
            velocity += force * Time.deltaTime;
            force = Vector2.zero;
            transform.position += (Vector3)(velocity * Time.deltaTime);
        }
    }

    /// <summary>
    /// A box of the host's size on its object's position, scaled by its world scale.
    /// </summary>
    public class Collider2D : Behaviour
    {
        /// <summary>
        /// Every Collider2D has a size here, while in Unity only BoxCollider2D has one.
        /// </summary>
        public Vector2 size = new Vector2(1, 1);
        public bool isTrigger;

        public Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Math.Abs(scale.x * size.x), Math.Abs(scale.y * size.y), 0));
            }
        }

        internal Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D body = t.GetComponent<Rigidbody2D>();
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }
    }

    /// <summary>
    /// Only the other object and its transform are carried, unlike Unity's Collision2D, which also
    /// gives the colliders, bodies, contact points and relative velocity.
    /// </summary>
    public class Collision2D
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
    }

    static class Physics2D
    {
        internal static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>
        /// Moves the bodies, then sends the enter messages for pairs that began to overlap.
        /// </summary>
        internal static void Simulate()
        {
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                body.Move();
            }
            Collider2D[] colliders = Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToArray();
            HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D bodyA = a.attachedRigidbody, bodyB = b.attachedRigidbody;
                    if (bodyA == bodyB || !Overlap(a.bounds, b.bounds))
                    {
                        continue;
                    }
                    touching.Add((a, b));
                    if (contacts.Contains((a, b)) || !a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy)
                    {
                        continue;
                    }
                    if (a.isTrigger || b.isTrigger)
                    {
                        Notify(a, "OnTriggerEnter2D", b);
                        Notify(b, "OnTriggerEnter2D", a);
                    }
                    else
                    {
                        Notify(a, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
                        Notify(b, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
                    }
                }
            }
            contacts = touching;
        }

        static bool Overlap(Bounds a, Bounds b) => Math.Abs(a.center.x - b.center.x) * 2 < a.size.x + b.size.x && Math.Abs(a.center.y - b.center.y) * 2 < a.size.y + b.size.y;

        static void Notify(Collider2D receiver, string methodName, object other)
        {
            foreach (MonoBehaviour behaviour in receiver.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                Engine.Call(behaviour, methodName, other);
            }
        }
    }
}
