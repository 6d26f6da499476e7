// Stand-in for Unity's physics: box and sphere colliders as world-space bounds, raycasts against them with
// layer masks, trigger enter/exit sent when a collider on a rigidbody starts or stops overlapping another
// collider one of which is a trigger, and rigidbodies moved by their velocity and gravity each frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        public Rigidbody attachedRigidbody { get { return gameObject.GetComponentInParent<Rigidbody>(); } }

        internal bool Live { get { return !destroyed && enabled && gameObject.activeInHierarchy && !gameObject.isAsset; } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        public override Bounds bounds
        {
            get
            {
                Vector3 h = size * 0.5f;
                var b = new Bounds(transform.TransformPoint(center), Vector3.zero);
                for (int i = 0; i < 8; i++)
                    b.Encapsulate(transform.TransformPoint(center + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z)));
                return b;
            }
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
                return new Bounds(transform.TransformPoint(center), Vector3.one * (2f * r));
            }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity = Vector3.zero;
        public bool useGravity = true;
        public bool isKinematic;
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public static class LayerMask
    {
        static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        /// <summary>Host side: the project's layers, by number.</summary>
        public static void Define(int layer, string name)
        {
            while (names.Count <= layer) names.Add("");
            names[layer] = name;
        }

        public static int NameToLayer(string layerName)
        {
            int i = names.IndexOf(layerName);
            return layerName == "" ? -1 : i;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        static readonly HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();

        static List<Collider> LiveColliders()
        {
            var list = new List<Collider>();
            foreach (Component c in EngineHost.LiveComponents(typeof(Collider), false))
                if (((Collider)c).enabled) list.Add((Collider)c);
            return list;
        }

        /// <summary>
        /// Rays are tested against each collider's axis-aligned world bounds, not its real shape. A
        /// ray can therefore hit a rotated box or the corner region beside a sphere where Unity
        /// would miss.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit[] hits = Cast(ray, maxDistance, layerMask);
            hitInfo = hits.Length > 0 ? hits[0] : default(RaycastHit);
            return hits.Length > 0;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(new Ray(origin, direction), maxDistance, layerMask);
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(ray, maxDistance, layerMask);
        }

        // Hits nearest first.
        static RaycastHit[] Cast(Ray ray, float maxDistance, int layerMask)
        {
            var hits = new List<RaycastHit>();
            foreach (Collider c in LiveColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float d;
                if (c.bounds.IntersectRay(ray, out d) && d <= maxDistance)
                    hits.Add(new RaycastHit { point = ray.GetPoint(d), distance = d, collider = c });
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        /// <summary>
        /// Bodies only move by velocity and gravity. Nothing resolves collisions, and no
        /// OnCollision messages are sent.
        /// </summary>
        internal static void Step(float dt)
        {
            foreach (Component c in EngineHost.LiveComponents(typeof(Rigidbody), false))
            {
                var body = (Rigidbody)c;
                if (body.isKinematic) continue;
                if (body.useGravity) body.velocity += gravity * dt;
                body.transform.position += body.velocity * dt;
            }
            Triggers();
        }

        internal static void Reset() { touching.Clear(); }

        static void Triggers()
        {
            List<Collider> all = LiveColliders();
            var now = new HashSet<KeyValuePair<Collider, Collider>>();
            var bounds = new Dictionary<Collider, Bounds>();
            foreach (Collider c in all) bounds[c] = c.bounds;
            for (int i = 0; i < all.Count; i++)
            {
                Collider a = all[i];
                Rigidbody ra = a.attachedRigidbody;
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider b = all[j];
                    if (!a.isTrigger && !b.isTrigger) continue;
                    Rigidbody rb = b.attachedRigidbody;
                    if ((ra == null && rb == null) || ra == rb) continue;
                    if (bounds[a].Intersects(bounds[b])) now.Add(new KeyValuePair<Collider, Collider>(a, b));
                }
            }
            // Only OnTriggerEnter and OnTriggerExit are sent. Unity also sends OnTriggerStay each
            // step while a pair overlaps, which never happens here.
            foreach (var pair in now)
                if (!touching.Contains(pair)) Send(pair, "OnTriggerEnter");
            foreach (var pair in touching)
                if (!now.Contains(pair) && pair.Key.Live && pair.Value.Live) Send(pair, "OnTriggerExit");
            touching.Clear();
            touching.UnionWith(now);
        }

        static void Send(KeyValuePair<Collider, Collider> pair, string message)
        {
            Notify(pair.Key, pair.Value, message);
            Notify(pair.Value, pair.Key, message);
        }

        // Unity sends the message to the collider's object and to the object of its rigidbody.
        static void Notify(Collider self, Collider other, string message)
        {
            if (!self.Live) return;
            self.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
            Rigidbody body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject && !body.destroyed)
                body.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
        }
    }
}
