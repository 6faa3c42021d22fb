// Stand-in for Unity's physics (the Unity engine is not available here): colliders with real
// bounds, Physics(2D).Raycast by a ray/bounds test, and trigger/collision messages when two enabled
// colliders' bounds begin or end to overlap, once per FixedUpdate. No simulation of forces.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        bool _enabled = true;
        public bool enabled { get { return _enabled; } set { _enabled = value; } }
        public bool isTrigger;
        public PhysicsMaterial material { get; set; }
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
        internal virtual Vector3 LocalSize { get { return Vector3.one; } }
        // World-space axis-aligned bounds of the collider's box under the transform's real TRS.
        public Bounds bounds { get { return Physics.WorldBounds(transform, LocalCenter, LocalSize); } }
        public Vector3 ClosestPoint(Vector3 p) { return bounds.ClosestPoint(p); }
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            if (!bounds.IntersectRay(ray, out float d) || d > maxDistance) return false;
            // normal is never set and stays Vector3.zero, and the test is against the axis-aligned
            // world bounds rather than the collider's shape; Unity returns the surface normal of
            // the real shape.
            hitInfo = new RaycastHit { collider = this, distance = d, point = ray.GetPoint(d) };
            return true;
        }
    }
    public class PhysicsMaterial : Object { }
    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero, size = Vector3.one;
        internal override Vector3 LocalCenter { get { return center; } }
        internal override Vector3 LocalSize { get { return size; } }
    }
    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero; public float radius = 0.5f;
        internal override Vector3 LocalCenter { get { return center; } }
        /// <summary>
        /// A sphere is treated as its bounding cube, and the radius scales with each transform axis
        /// separately; Unity keeps a true sphere scaled by the largest axis.
        /// </summary>
        internal override Vector3 LocalSize { get { return Vector3.one * radius * 2f; } }
    }
    public class CapsuleCollider : Collider
    {
        public Vector3 center = Vector3.zero; public float radius = 0.5f, height = 2f; public int direction = 1;
        internal override Vector3 LocalCenter { get { return center; } }
        internal override Vector3 LocalSize { get { var s = Vector3.one * radius * 2f; s[direction] = Math.Max(height, radius * 2f); return s; } }
    }
    /// <summary>
    /// No mesh is read: the inherited unit box around the transform's origin serves as its bounds.
    /// </summary>
    public class MeshCollider : Collider { public bool convex; }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset = Vector2.zero;
        public bool usedByEffector { get; set; }
        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
        internal virtual Vector3 LocalSize { get { return Vector3.one; } }
        internal virtual Vector3 LocalCenter { get { return offset; } }
        public Bounds bounds { get { Bounds b = Physics.WorldBounds(transform, LocalCenter, LocalSize); b.size = new Vector3(b.size.x, b.size.y, 0f); return b; } }
        public bool OverlapPoint(Vector2 point) { Bounds b = bounds; return point.x >= b.min.x && point.x <= b.max.x && point.y >= b.min.y && point.y <= b.max.y; }
        public bool IsTouching(Collider2D other) { return other != null && Physics.Overlap2D(this, other); }
    }
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public bool autoTiling;
        internal override Vector3 LocalSize { get { return size; } }
    }
    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        /// <summary>
        /// A circle is treated as its bounding square, so points in the corners count as inside for
        /// overlaps and raycasts, unlike in Unity.
        /// </summary>
        internal override Vector3 LocalSize { get { return Vector2.one * radius * 2f; } }
    }
    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };
        /// <summary>
        /// pathCount is always 1 and setting it does nothing, and GetPath and SetPath ignore the
        /// index; in Unity the collider holds pathCount separate paths. Overlap tests use the
        /// points' bounding box, not the polygon.
        /// </summary>
        public int pathCount { get { return 1; } set { } }
        public Vector2[] GetPath(int index) { return points; }
        public void SetPath(int index, Vector2[] path) { points = path; }
        Vector2 Min { get { return new Vector2(points.Min(p => p.x), points.Min(p => p.y)); } }
        Vector2 Max { get { return new Vector2(points.Max(p => p.x), points.Max(p => p.y)); } }
        internal override Vector3 LocalSize { get { return Max - Min; } }
        internal override Vector3 LocalCenter { get { return offset + (Min + Max) / 2f; } }
    }
    /// <summary>
    /// The points are not read: bounds fall back to a unit square around offset, whereas Unity's
    /// edge collider follows its line.
    /// </summary>
    public class EdgeCollider2D : Collider2D { public Vector2[] points = { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) }; }

    public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezePosition = 3, FreezeRotation = 4, FreezeAll = 7 }
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }
    public enum ForceMode2D { Force = 0, Impulse = 1 }
    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }

    // State only: velocities are kept and forces change them; nothing moves the body by itself.
    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool isKinematic, useGravity = true, detectCollisions = true;
        public float mass = 1f, drag, angularDrag = 0.05f;
        public RigidbodyConstraints constraints;
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        /// <summary>
        /// isKinematic and constraints are not consulted; Unity ignores forces on a kinematic body.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode) { velocity += mode == ForceMode.Impulse || mode == ForceMode.VelocityChange ? force / (mode == ForceMode.Impulse ? mass : 1f) : force * Time.fixedDeltaTime / (mode == ForceMode.Force ? mass : 1f); }
        public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
        public void AddTorque(Vector3 torque) { angularVelocity += torque * Time.fixedDeltaTime / mass; }
        /// <summary>
        /// Moves the transform at once; Unity applies MovePosition and MoveRotation during the next
        /// physics step.
        /// </summary>
        public void MovePosition(Vector3 p) { transform.position = p; }
        public void MoveRotation(Quaternion r) { transform.rotation = r; }
        public void Sleep() { velocity = angularVelocity = Vector3.zero; }
        public void WakeUp() { }
    }
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity, gravityScale = 1f, mass = 1f, drag, angularDrag = 0.05f;
        public bool isKinematic, simulated = true, freezeRotation;
        public RigidbodyType2D bodyType;
        public RigidbodyConstraints2D constraints;
        public Vector2 position { get { return transform.position; } set { transform.position = new Vector3(value.x, value.y, transform.position.z); } }
        public float rotation { get { return transform.eulerAngles.z; } set { transform.eulerAngles = new Vector3(0f, 0f, value); } }
        public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }
        public void AddForce(Vector2 force, ForceMode2D mode) { velocity += mode == ForceMode2D.Impulse ? force / mass : force * Time.fixedDeltaTime / mass; }
        public void AddTorque(float torque) { angularVelocity += torque * Time.fixedDeltaTime / mass; }
        /// <summary>
        /// Moves the transform at once rather than at the next physics step as in Unity.
        /// </summary>
        public void MovePosition(Vector2 p) { position = p; }
        public void MoveRotation(float angle) { rotation = angle; }
        public void Sleep() { velocity = Vector2.zero; angularVelocity = 0f; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; set; }
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
    }
    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
        public Vector2 point { get; set; }
        public Vector2 normal { get; set; }
        public float distance { get; set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public Rigidbody2D rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }
    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
        public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
        /// <summary>
        /// Never set by the collision messages here, so it stays zero; Unity reports the pair's
        /// relative velocity.
        /// </summary>
        public Vector3 relativeVelocity { get; internal set; }
    }
    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
        public Rigidbody2D rigidbody { get { return collider.attachedRigidbody; } }
        public Vector2 relativeVelocity { get; internal set; }
    }

    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
        public const int DefaultRaycastLayers = -5, IgnoreRaycastLayer = 4, AllLayers = -1;
        static HashSet<(Component, Component)> touching = new HashSet<(Component, Component)>();
        internal static void Reset() { touching.Clear(); gravity = new Vector3(0f, -9.81f, 0f); }

        internal static Bounds WorldBounds(Transform t, Vector3 center, Vector3 size)
        {
            Vector3 h = size / 2f;
            var b = new Bounds(t.TransformPoint(center), Vector3.zero);
            for (int i = 0; i < 8; i++)
                b.Encapsulate(t.TransformPoint(center + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z)));
            return b;
        }
        static bool Live(Component c) { return c != null && !c.destroyed && c.gameObject.activeInHierarchy && (c is Collider c3 ? c3.enabled : ((Behaviour)c).enabled); }
        internal static IEnumerable<Collider> Colliders3D() { return Engine.AllGameObjects().SelectMany(g => g.GetComponents<Collider>()).Where(Live).ToList(); }
        internal static IEnumerable<Collider2D> Colliders2D() { return Engine.AllGameObjects().SelectMany(g => g.GetComponents<Collider2D>()).Where(Live).ToList(); }
        static bool InMask(Component c, int mask) { return (mask & (1 << c.gameObject.layer)) != 0; }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            RaycastHit[] all = RaycastAll(ray, maxDistance, layerMask);
            hitInfo = all.FirstOrDefault();
            return all.Length > 0;
        }
        public static bool Raycast(Ray ray) { return Raycast(ray, out _, Mathf.Infinity, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, float maxDistance) { return Raycast(ray, out _, maxDistance, DefaultRaycastLayers); }
        public static bool Raycast(Vector3 origin, Vector3 direction) { return Raycast(new Ray(origin, direction), out _); }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) { return Raycast(new Ray(origin, direction), out _, maxDistance); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { return Raycast(new Ray(origin, direction), out hitInfo, maxDistance); }
        public static RaycastHit[] RaycastAll(Ray ray) { return RaycastAll(ray, Mathf.Infinity, DefaultRaycastLayers); }
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) { return RaycastAll(ray, maxDistance, DefaultRaycastLayers); }
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
        {
            var hits = new List<RaycastHit>();
            foreach (Collider c in Colliders3D())
                if (InMask(c, layerMask) && c.Raycast(ray, out RaycastHit h, maxDistance)) hits.Add(h);
            // Sorted nearest first; Unity's RaycastAll returns hits in no guaranteed order.
            return hits.OrderBy(h => h.distance).ToArray();
        }

        // The objects that get OnMouse* messages, as Unity's SendMouseEvents: the nearest 3D collider on the main camera's ray, and the 2D collider under the point.
        internal static Component[] PickForMouse(Vector3 screen)
        {
            Camera cam = Camera.main;
            if (cam == null) return new Component[2];
            Ray ray = cam.ScreenPointToRay(screen);
            var hit = RaycastAll(ray, Mathf.Infinity, DefaultRaycastLayers).FirstOrDefault();
            return new Component[] { hit.collider, Physics2D.GetRayIntersection(ray).collider };
        }

        internal static bool Overlap(Bounds a, Bounds b, bool flat)
        {
            return a.min.x <= b.max.x && a.max.x >= b.min.x && a.min.y <= b.max.y && a.max.y >= b.min.y && (flat || a.min.z <= b.max.z && a.max.z >= b.min.z);
        }
        internal static bool Overlap2D(Collider2D a, Collider2D b) { return Overlap(a.bounds, b.bounds, true); }

        // Once per FixedUpdate: Enter/Stay/Exit for each pair of colliders whose bounds overlap; as in Unity a trigger
        // also gets Stay on the step it begins to touch, after Enter.
        internal static void FixedStep()
        {
            var now = new HashSet<(Component, Component)>();
            var c3 = Colliders3D().ToList();
            var b3 = c3.Select(c => c.bounds).ToList();
            // Any two live colliders on different GameObjects form a pair, with no Rigidbody
            // needed; Unity sends collision and trigger messages only when at least one of the
            // pair has a Rigidbody, and for collisions a non-kinematic one.
            for (int i = 0; i < c3.Count; i++)
                for (int j = i + 1; j < c3.Count; j++)
                    if (c3[i].gameObject != c3[j].gameObject && Overlap(b3[i], b3[j], false)) now.Add(Key(c3[i], c3[j]));
            var c2 = Colliders2D().ToList();
            var b2 = c2.Select(c => c.bounds).ToList();
            for (int i = 0; i < c2.Count; i++)
                for (int j = i + 1; j < c2.Count; j++)
                    if (c2[i].gameObject != c2[j].gameObject && Overlap(b2[i], b2[j], true)) now.Add(Key(c2[i], c2[j]));
            foreach (var p in now)
            {
                bool began = !touching.Contains(p);
                if (began) Notify(p, "Enter");
                if (!began || Trigger(p)) Notify(p, "Stay");
            }
            // As in Unity (3D): a collider disabled, deactivated or destroyed inside a trigger sends no exit.
            foreach (var p in touching.Where(p => !now.Contains(p)).ToList()) if (!(p.Item1 is Collider) || Live(p.Item1) && Live(p.Item2)) Notify(p, "Exit");
            touching = now;
        }
        static (Component, Component) Key(Component a, Component b) { return a.id < b.id ? (a, b) : (b, a); }
        static bool Trigger((Component a, Component b) p)
        {
            return p.a is Collider a ? a.isTrigger || ((Collider)p.b).isTrigger : ((Collider2D)p.a).isTrigger || ((Collider2D)p.b).isTrigger;
        }
        static void Notify((Component a, Component b) p, string phase)
        {
            Send(p.a, p.b, phase); Send(p.b, p.a, phase);
        }
        static void Send(Component self, Component other, string phase)
        {
            if (self.destroyed || other.destroyed) return;
            if (self is Collider s3 && other is Collider o3)
            {
                // Messages go only to the collider's own GameObject; Unity also delivers them to
                // the attached Rigidbody's GameObject when the collider sits on a child.
                if (s3.isTrigger || o3.isTrigger) self.gameObject.SendMessage("OnTrigger" + phase, o3, SendMessageOptions.DontRequireReceiver);
                else self.gameObject.SendMessage("OnCollision" + phase, new Collision { collider = o3 }, SendMessageOptions.DontRequireReceiver);
            }
            else if (self is Collider2D s2 && other is Collider2D o2)
            {
                if (s2.isTrigger || o2.isTrigger) self.gameObject.SendMessage("OnTrigger" + phase + "2D", o2, SendMessageOptions.DontRequireReceiver);
                else self.gameObject.SendMessage("OnCollision" + phase + "2D", new Collision2D { collider = o2, otherCollider = s2 }, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    public static class Physics2D
    {
        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);
        public const int DefaultRaycastLayers = -5, AllLayers = -1;
        public static RaycastHit2D GetRayIntersection(Ray ray) { return GetRayIntersection(ray, Mathf.Infinity); }
        public static RaycastHit2D GetRayIntersection(Ray ray, float distance) { return GetRayIntersection(ray, distance, DefaultRaycastLayers); }
        public static RaycastHit2D GetRayIntersection(Ray ray, float distance, int layerMask)
        {
            RaycastHit2D best = default; float bestD = float.MaxValue;
            foreach (Collider2D c in Physics.Colliders2D())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float z = c.transform.position.z;
                if (Mathf.Abs(ray.direction.z) < 1e-6f) continue;
                float d = (z - ray.origin.z) / ray.direction.z;
                if (d < 0 || d > distance) continue;
                Vector3 p = ray.GetPoint(d);
                if (c.OverlapPoint(p) && d < bestD) { bestD = d; best = new RaycastHit2D { collider = c, point = p, distance = d }; }
            }
            return best;
        }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return Raycast(origin, direction, Mathf.Infinity); }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) { return Raycast(origin, direction, distance, DefaultRaycastLayers); }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var ray = new Ray(new Vector3(origin.x, origin.y, 0f), new Vector3(direction.x, direction.y, 0f));
            RaycastHit2D best = default; float bestD = float.MaxValue;
            foreach (Collider2D c in Physics.Colliders2D())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Bounds b = c.bounds; b.center = new Vector3(b.center.x, b.center.y, 0f); b.size = new Vector3(b.size.x, b.size.y, 1f);
                if (b.IntersectRay(ray, out float d) && d <= distance && d < bestD) { bestD = d; best = new RaycastHit2D { collider = c, point = ray.GetPoint(d), distance = d }; }
            }
            return best;
        }
        /// <summary>
        /// Returns the first live collider in GameObject order; Unity returns the overlapping one
        /// with the lowest z.
        /// </summary>
        public static Collider2D OverlapPoint(Vector2 point) { return Physics.Colliders2D().FirstOrDefault(c => c.OverlapPoint(point)); }
        public static Collider2D[] OverlapPointAll(Vector2 point) { return Physics.Colliders2D().Where(c => c.OverlapPoint(point)).ToArray(); }
    }
}

namespace UnityEngine
{
    // State only, as the rest of the physics: the force is kept, nothing applies it.
    public class ConstantForce : Behaviour { public Vector3 force, relativeForce, torque, relativeTorque; }
    // No immediate-mode GUI here, so no control ever holds the mouse.
    public static class GUIUtility { public static int hotControl { get; set; } }
}
