// Stand-in for the Unity engine (headless, draws nothing): box colliders with contact messages and
// a layer matrix, raycasts, and an orthographic camera.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>An axis-aligned box of size around its object's position.</summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 size = Vector3.one;

        internal bool Live => enabled && gameObject.activeInHierarchy;
    }

    /// <summary>
    /// Overlaps and raycasts treat it as the same box, not as a capsule.
    /// </summary>
    public class CapsuleCollider : Collider { }

    public enum RigidbodyConstraints { FreezeAll = 126 }

    public class Rigidbody : Component
    {
        public bool freezeRotation;
        public RigidbodyConstraints constraints;
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform => collider?.transform;
    }

    public static class Physics
    {
        static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
        internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            var key = (Math.Min(layer1, layer2), Math.Max(layer1, layer2));
            if (ignore) ignored.Add(key);
            else ignored.Remove(key);
        }

        static List<Collider> Live() =>
            Engine.objects.SelectMany(o => o.components.OfType<Collider>()).Where(c => c.Live).ToList();

        static bool Overlap(Collider a, Collider b)
        {
            Vector3 d = a.transform.position - b.transform.position;
            return Math.Abs(d.x) * 2 <= a.size.x + b.size.x && Math.Abs(d.y) * 2 <= a.size.y + b.size.y
                && Math.Abs(d.z) * 2 <= a.size.z + b.size.z;
        }

        /// <summary>
        /// A pair that starts to overlap gets OnCollisionEnter on the scripts of both objects, or
        /// OnTriggerEnter when either is a trigger.
        /// </summary>
        internal static void Contacts()
        {
            // No Rigidbody is needed for these messages here, while Unity sends them only when one
            // of the pair has one.
            var live = Live();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i], b = live[j];
                    int l1 = a.gameObject.layer, l2 = b.gameObject.layer;
                    if (!ignored.Contains((Math.Min(l1, l2), Math.Max(l1, l2))) && Overlap(a, b)) now.Add((a, b));
                }
            var entered = now.Where(p => !touching.Contains(p)).ToList();
            touching = now;
            foreach (var (a, b) in entered)
            {
                if (!a.Live || !b.Live) continue;
                Tell(a, b);
                Tell(b, a);
            }
        }

        static void Tell(Collider self, Collider other)
        {
            bool trigger = self.isTrigger || other.isTrigger;
            foreach (var mb in self.gameObject.components.OfType<MonoBehaviour>().ToArray())
                if (trigger) Engine.Send(mb, "OnTriggerEnter", other);
                else Engine.Send(mb, "OnCollisionEnter", new Collision { collider = other });
        }

        /// <summary>The nearest live collider that the ray passes through.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default;
            float best = float.MaxValue;
            foreach (var c in Live())
            {
                Vector3 p = c.transform.position, h = c.size / 2;
                float near = 0, far = float.MaxValue;
                for (int k = 0; k < 3; k++)
                {
                    float o = At(ray.origin, k), d = At(ray.direction, k);
                    float lo = At(p, k) - At(h, k) - o, hi = At(p, k) + At(h, k) - o;
                    if (Math.Abs(d) < 1e-6f)
                    {
                        if (lo > 0 || hi < 0) far = -1;
                        continue;
                    }
                    near = Math.Max(near, Math.Min(lo / d, hi / d));
                    far = Math.Min(far, Math.Max(lo / d, hi / d));
                }
                // A collider that holds the ray origin counts as a hit at distance zero, since
                // near stays 0; Unity's Raycast does not detect such a collider.
                if (near <= far && near < best)
                {
                    best = near;
                    hitInfo = new RaycastHit { collider = c };
                }
            }
            return hitInfo.collider != null;
        }

        static float At(Vector3 v, int axis) => axis == 0 ? v.x : axis == 1 ? v.y : v.z;
    }

    /// <summary>Orthographic: orthographicSize world units from the centre to the top of the screen.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 10f;

        /// <summary>
        /// Takes the first enabled camera on an active object; Unity picks the camera by the
        /// MainCamera tag.
        /// </summary>
        public static Camera main =>
            Engine.objects.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled && c.gameObject.activeInHierarchy);

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unit = 2f * orthographicSize / Screen.height;
            return transform.position + transform.rotation * new Vector3((p.x - Screen.width / 2f) * unit, (p.y - Screen.height / 2f) * unit, p.z);
        }

        public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0f)), transform.forward);
    }
}
