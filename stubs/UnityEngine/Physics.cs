// Stand-in for the Unity engine: plain box physics. Every collider is the axis-aligned box around its turned box;
// there is no gravity and no contact response beyond what the scripts ask for.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal bool TakesPart => enabled && !destroyed && gameObject.activeInHierarchy;

        /// <summary>Centre and half size of the world box.</summary>
        internal abstract void Bounds(out Vector3 center, out Vector3 half);

        protected Vector3 Turned(Vector3 half)
        {
            Quaternion r = transform.rotation;
            Vector3 a = r * new Vector3(half.x, 0, 0), b = r * new Vector3(0, half.y, 0), c = r * new Vector3(0, 0, half.z);
            return new Vector3(
                Math.Abs(a.x) + Math.Abs(b.x) + Math.Abs(c.x),
                Math.Abs(a.y) + Math.Abs(b.y) + Math.Abs(c.y),
                Math.Abs(a.z) + Math.Abs(b.z) + Math.Abs(c.z));
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override void Bounds(out Vector3 c, out Vector3 half)
        {
            c = transform.TransformPoint(center);
            half = Turned(Vector3.Scale(size, transform.lossyScale) * 0.5f);
        }
    }

    /// <summary>A unit mesh: its box is the object's scale.</summary>
    public class MeshCollider : Collider
    {
        internal override void Bounds(out Vector3 c, out Vector3 half)
        {
            c = transform.position;
            half = Turned(transform.lossyScale * 0.5f);
        }
    }

    public class CharacterController : Collider
    {
        public float radius = 0.5f, height = 2;
        public Vector3 velocity { get; private set; }

        internal override void Bounds(out Vector3 c, out Vector3 half)
        {
            c = transform.position;
            half = new Vector3(radius, height / 2, radius);
        }

        /// <summary>Moves axis by axis; an axis is refused when it would run into, or deeper into, a solid collider of another object.</summary>
        public void Move(Vector3 motion)
        {
            if (!enabled || !gameObject.activeInHierarchy) return;
            Vector3 start = transform.position;
            for (int axis = 0; axis < 3; axis++)
            {
                Vector3 step = Vector3.zero;
                step[axis] = motion[axis];
                Bounds(out var c, out var half);
                bool blocked = Physics.Colliders().Any(o =>
                {
                    o.Bounds(out var oc, out var oh);
                    return !o.isTrigger && !Owns(o) && Physics.Overlap(c + step, half, oc, oh)
                        && (!Physics.Overlap(c, half, oc, oh) || (oc[axis] - c[axis]) * step[axis] > 0);
                });
                if (!blocked) transform.position += step;
            }
            velocity = Time.deltaTime > 0 ? (transform.position - start) / Time.deltaTime : Vector3.zero;
        }

        bool Owns(Collider other)
        {
            for (var t = other.transform; t != null; t = t.parent)
                if (t == transform) return true;
            return false;
        }
    }

    public enum ForceMode { Force, Impulse }

    public class Rigidbody : Component
    {
        bool kinematic;
        public float mass = 1;
        public Vector3 velocity;

        public bool isKinematic
        {
            get => kinematic;
            set { kinematic = value; if (value) velocity = Vector3.zero; }
        }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (!kinematic) velocity += force * (mode == ForceMode.Force ? Host.FixedStep : 1) / mass;
        }

        public void AddRelativeForce(Vector3 force, ForceMode mode) => AddForce(transform.rotation * force, mode);
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
        /// <summary>
        /// Always the collider's transform, whereas Unity gives the transform of the attached
        /// Rigidbody when there is one.
        /// </summary>
        public Transform transform => collider.transform;
    }

    public struct LayerMask
    {
        public int value;
        static string[] names;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };

        /// <summary>Layer names come from ProjectSettings/TagManager.asset beside the program.</summary>
        public static int GetMask(params string[] layerNames)
        {
            // Names are read from the settings file on the first call, so a missing file throws
            // here; Unity already holds the project's layers.
            names ??= File.ReadLines(Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "TagManager.asset"))
                .SkipWhile(l => l.Trim() != "layers:").Skip(1).TakeWhile(l => l.StartsWith("  -"))
                .Select(l => l.Substring(3).Trim()).ToArray();
            return layerNames.Select(n => Array.IndexOf(names, n)).Where(i => i >= 0).Aggregate(0, (mask, i) => mask | 1 << i);
        }
    }

    public static class Physics
    {
        internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static IEnumerable<Collider> Colliders() => Host.Components<Collider>().Where(c => c.TakesPart);

        internal static bool Overlap(Vector3 c, Vector3 half, Vector3 oc, Vector3 oh)
        {
            for (int i = 0; i < 3; i++)
                if (Math.Abs(c[i] - oc[i]) >= half[i] + oh[i]) return false;
            return true;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) =>
            Raycast(origin, direction, out _, maxDistance, layerMask);

        /// <summary>The nearest collider on a layer of the mask; triggers count; a box that holds the origin is not hit.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            Vector3 d = direction.normalized;
            foreach (var c in Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0))
            {
                c.Bounds(out var center, out var half);
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    float o = origin[i] - center[i];
                    if (Math.Abs(d[i]) < 1e-9f)
                    {
                        if (Math.Abs(o) > half[i]) far = float.NegativeInfinity;
                        continue;
                    }
                    float t1 = (-half[i] - o) / d[i], t2 = (half[i] - o) / d[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far && near >= 0 && near <= maxDistance && (hitInfo.collider == null || near < hitInfo.distance))
                    hitInfo = new RaycastHit { collider = c, distance = near };
            }
            return hitInfo.collider != null;
        }

        static bool HasBody(Collider c) => c.GetComponent<Rigidbody>() != null || c.GetComponent<CharacterController>() != null;
        static bool Moves(Collider c) => c.GetComponent<Rigidbody>() is Rigidbody body && !body.isKinematic;

        /// <summary>One fixed step: bodies move by their velocity, then trigger and collision messages.</summary>
        internal static void Step()
        {
            foreach (var body in Host.Components<Rigidbody>())
                if (!body.isKinematic && body.gameObject.activeInHierarchy) body.transform.position += body.velocity * Host.FixedStep;
            var all = Colliders().ToArray();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (a.gameObject == b.gameObject || !a.TakesPart || !b.TakesPart) continue;
                    a.Bounds(out var c, out var half);
                    b.Bounds(out var oc, out var oh);
                    if (!Overlap(c, half, oc, oh)) continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        if (HasBody(a) || HasBody(b)) now.Add((a, b));
                    }
                    else if (Moves(a) || Moves(b))
                    {
                        Host.Send(a.gameObject, "OnCollisionStay", new Collision { gameObject = b.gameObject });
                        Host.Send(b.gameObject, "OnCollisionStay", new Collision { gameObject = a.gameObject });
                    }
                }
            foreach (var (a, b) in now.Where(p => !touching.Contains(p)).ToArray())
            {
                Host.Send(a.gameObject, "OnTriggerEnter", b);
                Host.Send(b.gameObject, "OnTriggerEnter", a);
            }
            // A pair whose collider stopped taking part ends without a message.
            foreach (var (a, b) in touching.Where(p => !now.Contains(p) && p.Item1.TakesPart && p.Item2.TakesPart).ToArray())
            {
                Host.Send(a.gameObject, "OnTriggerExit", b);
                Host.Send(b.gameObject, "OnTriggerExit", a);
            }
            touching = now;
        }
    }
}
