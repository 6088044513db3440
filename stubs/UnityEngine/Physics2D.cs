// Stand-in for Unity's 2D physics: Rigidbody2D motion each fixed step, OnTriggerEnter2D when box colliders on colliding layers start to overlap.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics2D
    {
        private static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
        private static readonly List<Collider2D> colliders = new List<Collider2D>();
        // Qualifying pairs that overlapped at the last step, the earlier-registered collider first.
        private static HashSet<(Collider2D, Collider2D)> overlapping = new HashSet<(Collider2D, Collider2D)>();
        // The layer collision matrix: pairs of layers (lower first) whose colliders do not touch.
        private static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();

        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);

        static Physics2D()
        {
            EngineLoop.FixedStepped += Simulate;
            EngineLoop.Resetting += Clear;
        }

        /// <summary>Colliders on the two layers stop (or, with ignore false, start again) sending trigger messages to each other.</summary>
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            var pair = (Math.Min(layer1, layer2), Math.Max(layer1, layer2));
            if (ignore)
            {
                ignoredLayers.Add(pair);
            }
            else
            {
                ignoredLayers.Remove(pair);
            }
        }

        internal static void Register(Rigidbody2D body)
        {
            bodies.Add(body);
        }

        internal static void Register(Collider2D collider)
        {
            colliders.Add(collider);
        }

        private static void Clear()
        {
            bodies.Clear();
            colliders.Clear();
            overlapping.Clear();
            ignoredLayers.Clear();
        }

        // Not a prefab asset, not destroyed, active in the hierarchy.
        private static bool IsLive(GameObject go)
        {
            return go != null && go.isLive && go.activeInHierarchy;
        }

        private static bool InPlay(Collider2D collider)
        {
            return collider != null && collider.enabled && IsLive(collider.gameObject);
        }

        private static bool IgnoresLayers(Collider2D first, Collider2D second)
        {
            int layer1 = first.gameObject.layer;
            int layer2 = second.gameObject.layer;
            return ignoredLayers.Contains((Math.Min(layer1, layer2), Math.Max(layer1, layer2)));
        }

        private static void Simulate(float deltaTime)
        {
            bodies.RemoveAll(b => b == null);
            foreach (var body in bodies.ToArray())
            {
                if (body != null && IsLive(body.gameObject))
                {
                    body.Step(deltaTime);
                }
            }

            colliders.RemoveAll(c => c == null);
            var active = new List<Collider2D>();
            var mins = new List<Vector2>();
            var maxs = new List<Vector2>();
            var rigidbodies = new List<Rigidbody2D>();
            foreach (var collider in colliders)
            {
                if (InPlay(collider))
                {
                    collider.GetWorldBox(out Vector2 min, out Vector2 max);
                    active.Add(collider);
                    mins.Add(min);
                    maxs.Add(max);
                    rigidbodies.Add(collider.attachedRigidbody);
                }
            }

            var now = new HashSet<(Collider2D, Collider2D)>();
            var entered = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < active.Count; i++)
            {
                for (int j = i + 1; j < active.Count; j++)
                {
                    Rigidbody2D a = rigidbodies[i];
                    Rigidbody2D b = rigidbodies[j];
                    // Colliders pair up here whether or not either one is a trigger. Unity sends
                    // OnCollisionEnter2D, not OnTriggerEnter2D, when neither collider is a
                    // trigger.
                    if ((a == null && b == null) || (a != null && ReferenceEquals(a, b)) || IgnoresLayers(active[i], active[j]))
                    {
                        continue;
                    }
                    if (mins[i].x < maxs[j].x && mins[j].x < maxs[i].x && mins[i].y < maxs[j].y && mins[j].y < maxs[i].y)
                    {
                        var pair = (active[i], active[j]);
                        now.Add(pair);
                        if (!overlapping.Contains(pair))
                        {
                            entered.Add(pair);
                        }
                    }
                }
            }
            // Only the start of an overlap is reported. No OnTriggerStay2D or OnTriggerExit2D
            // message is ever sent, and bodies are never pushed apart, unlike Unity.
            overlapping = now;

            // A receiver switched off or destroyed by an earlier message gets nothing.
            foreach (var (first, second) in entered)
            {
                if (InPlay(first))
                {
                    EngineLoop.SendMessage(first.gameObject, "OnTriggerEnter2D", second);
                }
                if (InPlay(second))
                {
                    EngineLoop.SendMessage(second.gameObject, "OnTriggerEnter2D", first);
                }
            }
        }
    }

    public sealed class Rigidbody2D : Component
    {
        public Rigidbody2D()
        {
            Physics2D.Register(this);
        }

        public Vector2 velocity { get; set; }

        /// <summary>Degrees per second around z.</summary>
        public float angularVelocity { get; set; }

        public float gravityScale { get; set; } = 1f;

        public bool isKinematic { get; set; }

        internal void Step(float deltaTime)
        {
            if (!isKinematic)
            {
                velocity += Physics2D.gravity * gravityScale * deltaTime;
            }
            Vector3 p = transform.position;
            transform.position = new Vector3(p.x + velocity.x * deltaTime, p.y + velocity.y * deltaTime, p.z);
            if (angularVelocity != 0f)
            {
                transform.rotation = Quaternion.Euler(0f, 0f, angularVelocity * deltaTime) * transform.rotation;
            }
        }
    }

    public class Collider2D : Behaviour
    {
        public Collider2D()
        {
            Physics2D.Register(this);
        }

        public Vector2 offset { get; set; }

        public bool isTrigger { get; set; }

        /// <summary>The Rigidbody2D on this GameObject or its nearest parent, else null.</summary>
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    var body = t.GetComponent<Rigidbody2D>();
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }

        internal virtual Vector2 LocalSize => Vector2.zero;

        // World axis-aligned box: offset and size scaled by the lossy scale, rotation ignored.
        internal void GetWorldBox(out Vector2 min, out Vector2 max)
        {
            Vector3 scale = transform.lossyScale;
            Vector3 position = transform.position;
            var center = new Vector2(position.x + offset.x * scale.x, position.y + offset.y * scale.y);
            Vector2 size = LocalSize;
            var half = new Vector2(Math.Abs(size.x * scale.x) * 0.5f, Math.Abs(size.y * scale.y) * 0.5f);
            min = center - half;
            max = center + half;
        }
    }

    public class BoxCollider2D : Collider2D
    {

        public Vector2 size { get; set; } = Vector2.one;

        internal override Vector2 LocalSize => size;
    }
}
