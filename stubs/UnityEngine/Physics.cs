// Stand-in for Unity's 3D physics: colliders as world bounds, raycasts and overlaps with layer masks, rigidbodies moved by velocity
// and gravity (no collision response), trigger/collision messages when bounds start to overlap, and OnMouse* from the pointer.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public partial struct LayerMask
    {
        private static readonly List<string> s_Names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
        private int m_Mask;

        public int value { get => m_Mask; set => m_Mask = value; }
        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };

        /// <summary>A name not yet known takes the next free user layer, so a scene can name its layers as it uses them.</summary>
        public static int NameToLayer(string layerName)
        {
            int index = s_Names.IndexOf(layerName);
            if (index >= 0) return index;
            // In Unity, NameToLayer gives -1 for any name not set up in the project. Here it gives
            // -1 only once all 32 layer slots are taken.
            if (s_Names.Count >= 32) return -1;
            s_Names.Add(layerName);
            return s_Names.Count - 1;
        }

        public static int GetMask(params string[] layerNames) => layerNames.Select(NameToLayer).Where(l => l >= 0).Aggregate(0, (m, l) => m | 1 << l);
    }

    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
    public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic, ContinuousSpeculative }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezePosition = 14,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeRotation = 112, FreezeAll = 126
    }

    public partial class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

        protected virtual Bounds LocalBounds => new Bounds(Vector3.zero, Vector3.one);

        public Bounds bounds
        {
            // Unity gives empty bounds for a disabled collider or one on an inactive GameObject.
            // This getter never checks enabled or activeInHierarchy.
            get => LocalBounds.TransformedBy(transform.localToWorldMatrix);
        }

        internal bool IsLive => Object.IsAlive(this) && enabled && gameObject.activeInHierarchy;

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) =>
            Physics.Intersect(this, ray, maxDistance, out hitInfo);
    }

    public partial class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        protected override Bounds LocalBounds => new Bounds(center, size);
    }

    public partial class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        protected override Bounds LocalBounds => new Bounds(center, Vector3.one * (radius * 2f));
    }

    public partial class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;

        protected override Bounds LocalBounds
        {
            get
            {
                Vector3 size = Vector3.one * (radius * 2f);
                size[direction] = Mathf.Max(height, radius * 2f);
                return new Bounds(center, size);
            }
        }
    }

    public partial class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
        public bool convex { get; set; }
        protected override Bounds LocalBounds => sharedMesh != null ? sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.one);
    }

    public partial class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public RigidbodyConstraints constraints { get; set; }
        public CollisionDetectionMode collisionDetectionMode { get; set; }
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }

        /// <summary>
        /// Unity's MovePosition moves the body during the next physics step. This stub sets the
        /// transform at once, and MoveRotation below does the same.
        /// </summary>
        public void MovePosition(Vector3 position) => transform.position = position;
        public void MoveRotation(Quaternion rot) => transform.rotation = rot;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            switch (mode)
            {
                case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }

        internal void Step(float dt)
        {
            if (isKinematic || !gameObject.activeInHierarchy) return;
            Vector3 v = velocity;
            if (useGravity) v += Physics.gravity * dt;
            v *= 1f / (1f + drag * dt);
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
            velocity = v;
            transform.position += v * dt;
            // Any single rotation-freeze flag stops all rotation here, because the test masks all
            // three rotation bits. Unity freezes only the flagged axes.
            if (angularVelocity != Vector3.zero && (constraints & RigidbodyConstraints.FreezeRotation) == 0)
            {
                angularVelocity *= 1f / (1f + angularDrag * dt);
                transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity.normalized) * transform.rotation;
            }
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
        public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
    }

    public partial class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public Rigidbody rigidbody => collider.attachedRigidbody;
        public Vector3 relativeVelocity { get; internal set; }
    }

    public static partial class Physics
    {
        public const int IgnoreRaycastLayer = 4;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = -1;
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
        public static bool queriesHitTriggers { get; set; } = true;

        private static HashSet<(Collider, Collider)> s_Contacts = new HashSet<(Collider, Collider)>();
        private static GameObject s_MouseTarget;

        internal static void Reset()
        {
            s_Contacts.Clear();
            s_MouseTarget = null;
            gravity = new Vector3(0f, -9.81f, 0f);
        }

        private static IEnumerable<Collider> Colliders(int layerMask, QueryTriggerInteraction query) =>
            Object.FindObjectsOfType<Collider>().Where(c => c.IsLive && (layerMask & 1 << c.gameObject.layer) != 0
                && !(c.isTrigger && (query == QueryTriggerInteraction.Ignore || query == QueryTriggerInteraction.UseGlobal && !queriesHitTriggers)));

        /// <summary>
        /// The ray is tested against the world axis-aligned bounds, so spheres, capsules, meshes
        /// and rotated boxes are hit as boxes. Unity tests the real shape.
        /// </summary>
        internal static bool Intersect(Collider c, Ray ray, float maxDistance, out RaycastHit hit)
        {
            hit = default;
            Bounds b = c.bounds;
            float tMin = 0f, tMax = maxDistance;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(ray.direction[i]) < 1e-8f)
                {
                    if (ray.origin[i] < b.min[i] || ray.origin[i] > b.max[i]) return false;
                    continue;
                }
                float t1 = (b.min[i] - ray.origin[i]) / ray.direction[i], t2 = (b.max[i] - ray.origin[i]) / ray.direction[i];
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > tMin) { tMin = t1; axis = i; }
                tMax = Mathf.Min(tMax, t2);
                if (tMin > tMax) return false;
            }
            if (axis < 0) return false;
            Vector3 normal = Vector3.zero;
            normal[axis] = ray.direction[axis] > 0f ? -1f : 1f;
            hit = new RaycastHit { point = ray.GetPoint(tMin), normal = normal, distance = tMin, collider = c };
            return true;
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction query = QueryTriggerInteraction.UseGlobal)
        {
            var hits = new List<RaycastHit>();
            foreach (Collider c in Colliders(layerMask, query))
                if (Intersect(c, ray, maxDistance, out RaycastHit hit)) hits.Add(hit);
            // The hits are sorted nearest first. Unity's RaycastAll gives its hits in no set
            // order.
            return hits.OrderBy(h => h.distance).ToArray();
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction query = QueryTriggerInteraction.UseGlobal)
        {
            RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask, query);
            hitInfo = hits.FirstOrDefault();
            return hits.Length > 0;
        }

        public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) => Raycast(ray, out _, maxDistance, layerMask);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction query = QueryTriggerInteraction.UseGlobal) =>
            Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask, query);
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
            Raycast(new Ray(origin, direction), out _, maxDistance, layerMask);

        /// <summary>
        /// The distance is measured to each collider's world axis-aligned bounds, not to its real
        /// shape as in Unity, so corners of round colliders can count as overlaps.
        /// </summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers, QueryTriggerInteraction query = QueryTriggerInteraction.UseGlobal) =>
            Colliders(layerMask, query).Where(c => c.bounds.SqrDistance(position) <= radius * radius).ToArray();

        public static int OverlapSphereNonAlloc(Vector3 position, float radius, Collider[] results, int layerMask = AllLayers, QueryTriggerInteraction query = QueryTriggerInteraction.UseGlobal) =>
            Fill(OverlapSphere(position, radius, layerMask, query), results);

        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation = default, int layerMask = AllLayers, QueryTriggerInteraction query = QueryTriggerInteraction.UseGlobal)
        {
            var box = new Bounds(center, Vector3.zero);
            // The query is the axis-aligned box that encloses the rotated box, so a rotated query
            // covers more space than Unity's exact oriented-box test.
            Quaternion q = orientation == default ? Quaternion.identity : orientation;
            for (int i = 0; i < 8; i++)
                box.Encapsulate(center + q * new Vector3((i & 1) == 0 ? -halfExtents.x : halfExtents.x, (i & 2) == 0 ? -halfExtents.y : halfExtents.y, (i & 4) == 0 ? -halfExtents.z : halfExtents.z));
            return Colliders(layerMask, query).Where(c => c.bounds.Intersects(box)).ToArray();
        }

        public static int OverlapBoxNonAlloc(Vector3 center, Vector3 halfExtents, Collider[] results, Quaternion orientation = default, int mask = AllLayers, QueryTriggerInteraction query = QueryTriggerInteraction.UseGlobal) =>
            Fill(OverlapBox(center, halfExtents, orientation, mask, query), results);

        private static int Fill(Collider[] found, Collider[] results)
        {
            int n = Math.Min(found.Length, results.Length);
            Array.Copy(found, results, n);
            return n;
        }

        /// <summary>One fixed step: bodies move, then trigger and collision messages for bounds that started, kept or stopped overlapping.</summary>
        internal static void Simulate(float dt)
        {
            foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>()) rb.Step(dt);
            Collider[] all = Object.FindObjectsOfType<Collider>().Where(c => c.IsLive).ToArray();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                {
                    Collider a = all[i], b = all[j];
                    Rigidbody ra = a.attachedRigidbody, rbB = b.attachedRigidbody;
                    bool trigger = a.isTrigger || b.isTrigger;
                    bool eligible = trigger ? ra != null || rbB != null : ra != null && !ra.isKinematic || rbB != null && !rbB.isKinematic;
                    bool sameBody = ra != null && ra == rbB;
                    if (eligible && !sameBody && a.bounds.Intersects(b.bounds)) now.Add((a, b));
                }
            foreach (var pair in now) Notify(pair, s_Contacts.Contains(pair) ? "Stay" : "Enter");
            foreach (var pair in s_Contacts.Where(p => !now.Contains(p)).ToArray()) Notify(pair, "Exit");
            s_Contacts = now;
        }

        private static void Notify((Collider a, Collider b) pair, string phase)
        {
            bool trigger = pair.a.isTrigger || pair.b.isTrigger;
            foreach (var (self, other) in new[] { (pair.a, pair.b), (pair.b, pair.a) })
            {
                if (!Object.IsAlive(self) || !Object.IsAlive(other)) continue;
                object arg = trigger ? (object)other : new Collision { collider = other, relativeVelocity = (other.attachedRigidbody?.velocity ?? Vector3.zero) - (self.attachedRigidbody?.velocity ?? Vector3.zero) };
                string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
                EngineLoop.SendToObject(self.gameObject, message, arg);
                Rigidbody body = self.attachedRigidbody;
                if (body != null && body.gameObject != self.gameObject) EngineLoop.SendToObject(body.gameObject, message, arg);
            }
        }

        /// <summary>OnMouseDown on the collider under the pointer, OnMouseDrag while held, OnMouseUp (and UpAsButton over it) on release.</summary>
        internal static void ProcessMouse()
        {
            Camera cam = Camera.main;
            if (Input.GetMouseButtonDown(0) && cam != null && Raycast(cam.ScreenPointToRay(Input.mousePosition), out RaycastHit hit))
            {
                s_MouseTarget = hit.collider.gameObject;
                EngineLoop.SendToObject(s_MouseTarget, "OnMouseDown", null);
            }
            if (s_MouseTarget == null) return;
            if (Input.GetMouseButton(0))
            {
                EngineLoop.SendToObject(s_MouseTarget, "OnMouseDrag", null);
                return;
            }
            GameObject target = s_MouseTarget;
            s_MouseTarget = null;
            EngineLoop.SendToObject(target, "OnMouseUp", null);
            if (cam != null && Raycast(cam.ScreenPointToRay(Input.mousePosition), out RaycastHit up) && up.collider.gameObject == target)
                EngineLoop.SendToObject(target, "OnMouseUpAsButton", null);
        }
    }
}
