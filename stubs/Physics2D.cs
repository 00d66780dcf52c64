// Stand-in for the Unity engine's 2D physics (UnityEngine): circle colliders, rigidbodies and their contacts.
// Not Unity's code: each frame, colliders of different bodies that touch are reported to the scripts on both
// sides (the collider's object and its body's object) as OnTriggerEnter2D/Stay2D/Exit2D when either is a
// trigger, else as OnCollisionEnter2D/Stay2D/Exit2D, and solid colliders are pushed apart. A body that is not
// simulated takes no part.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezePositionX = 1,
        FreezePositionY = 2,
        FreezePosition = 3,
        FreezeRotation = 4,
        FreezeAll = 7
    }

    public class Rigidbody2D : Component
    {
        public bool simulated = true;
        /// <summary>
        /// Bodies start with rotation frozen, whereas a Unity Rigidbody2D starts with no
        /// constraints.
        /// </summary>
        public RigidbodyConstraints2D constraints = RigidbodyConstraints2D.FreezeRotation;

        /// <summary>
        /// The transform moves at once, whereas Unity moves the body during the next physics step.
        /// </summary>
        public void MovePosition(Vector2 target)
        {
            Vector3 now = transform.position;
            transform.position = new Vector3((constraints & RigidbodyConstraints2D.FreezePositionX) != 0 ? now.x : target.x,
                (constraints & RigidbodyConstraints2D.FreezePositionY) != 0 ? now.y : target.y, now.z);
        }

        internal bool movable { get { return (constraints & RigidbodyConstraints2D.FreezePosition) != RigidbodyConstraints2D.FreezePosition; } }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Rigidbody2D attachedRigidbody { get { return gameObject.GetComponentInParent<Rigidbody2D>(); } }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal float worldRadius
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                return radius * Math.Max(Math.Abs(scale.x), Math.Abs(scale.y));
            }
        }
    }

    public class Collision2D
    {
        public Collider2D collider { get; private set; }
        // The other side's body if it has one, else its collider's object, as in Unity.
        public GameObject gameObject { get; private set; }
        public Transform transform { get { return gameObject.transform; } }

        internal Collision2D(Collider2D other)
        {
            collider = other;
            Rigidbody2D body = other.attachedRigidbody;
            gameObject = body != null ? body.gameObject : other.gameObject;
        }
    }

    public static class Physics2D
    {
        const float touchSlop = 0.01f;
        // The pairs in contact since the last step, in a fixed order so that runs repeat.
        internal static List<Tuple<CircleCollider2D, CircleCollider2D>> contacts = new List<Tuple<CircleCollider2D, CircleCollider2D>>();

        internal static void step()
        {
            List<CircleCollider2D> colliders = new List<CircleCollider2D>();
            foreach (GameObject obj in Engine.objects)
            {
                if (!obj.activeInHierarchy) continue;
                foreach (Component component in obj.components)
                {
                    CircleCollider2D collider = component as CircleCollider2D;
                    if (collider == null || !collider.enabled) continue;
                    Rigidbody2D body = collider.attachedRigidbody;
                    // Colliders with no body take part and touch each other here, whereas in Unity
                    // two colliders without any Rigidbody2D never report contacts.
                    if (body == null || body.simulated) colliders.Add(collider);
                }
            }
            colliders.Sort((a, b) => a.id.CompareTo(b.id));

            List<Tuple<CircleCollider2D, CircleCollider2D>> touching = new List<Tuple<CircleCollider2D, CircleCollider2D>>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    CircleCollider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D bodyA = a.attachedRigidbody, bodyB = b.attachedRigidbody;
                    if (a.gameObject == b.gameObject || (bodyA != null && bodyA == bodyB)) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    Vector2 posA = a.transform.position, posB = b.transform.position;
                    float dist = Vector2.Distance(posA, posB), reach = a.worldRadius + b.worldRadius;
                    if (dist > reach + (trigger ? 0 : touchSlop)) continue;
                    if (!trigger) separate(bodyA, bodyB, posA, posB, dist, reach);
                    touching.Add(Tuple.Create(a, b));
                }

            HashSet<Tuple<CircleCollider2D, CircleCollider2D>> before = new HashSet<Tuple<CircleCollider2D, CircleCollider2D>>(contacts);
            HashSet<Tuple<CircleCollider2D, CircleCollider2D>> now = new HashSet<Tuple<CircleCollider2D, CircleCollider2D>>(touching);
            foreach (Tuple<CircleCollider2D, CircleCollider2D> pair in touching)
                report(pair, before.Contains(pair) ? "Stay2D" : "Enter2D");
            foreach (Tuple<CircleCollider2D, CircleCollider2D> pair in contacts)
                if (!now.Contains(pair)) report(pair, "Exit2D");
            contacts = touching;
        }

        static void separate(Rigidbody2D bodyA, Rigidbody2D bodyB, Vector2 posA, Vector2 posB, float dist, float reach)
        {
            bool moveA = bodyA != null && bodyA.movable, moveB = bodyB != null && bodyB.movable;
            float depth = reach - dist;
            if (depth <= 0 || !(moveA || moveB)) return;
            Vector2 normal = dist > 1e-4f ? (posB - posA) * (1 / dist) : new Vector2(1, 0);
            float shareA = moveA ? (moveB ? 0.5f : 1f) : 0f;
            if (moveA) bodyA.transform.position = bodyA.transform.position - (Vector3)(normal * (depth * shareA));
            if (moveB) bodyB.transform.position = bodyB.transform.position + (Vector3)(normal * (depth * (1 - shareA)));
        }

        static void report(Tuple<CircleCollider2D, CircleCollider2D> pair, string phase)
        {
            bool trigger = pair.Item1.isTrigger || pair.Item2.isTrigger;
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
            tell(pair.Item1, pair.Item2, message, trigger);
            tell(pair.Item2, pair.Item1, message, trigger);
        }

        static void tell(Collider2D self, Collider2D other, string message, bool trigger)
        {
            object argument = trigger ? (object)other : new Collision2D(other);
            Rigidbody2D body = self.attachedRigidbody;
            foreach (GameObject target in new[] { self.gameObject, body != null && body.gameObject != self.gameObject ? body.gameObject : null })
            {
                if (target != null && target.activeInHierarchy) target.sendToScripts(message, argument);
            }
        }
    }
}
