// Stands in for UnityEngine's physics: raycasts against terrain height fields and collider bounds, rigidbodies
// integrated under gravity and forces that stop on the terrain, colliders, joints and collision data.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        /// <summary>Every layer but "Ignore Raycast" (2).</summary>
        public const int DefaultRaycastLayers = ~4;

        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
            Raycast(new Ray(origin, direction), out _, maxDistance, layerMask);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
            Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
            Raycast(ray, out _, maxDistance, layerMask);

        /// <summary>The nearest hit along the ray, if any.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (RaycastHit h in Cast(ray, maxDistance, layerMask))
            {
                if (!found || h.distance < hitInfo.distance) hitInfo = h;
                found = true;
            }
            return found;
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
            RaycastAll(new Ray(origin, direction), maxDistance, layerMask);
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
            Cast(ray, maxDistance, layerMask).ToArray();

        // Every hit: live terrains' height fields, then the axis-aligned bounds of the other enabled colliders
        // (a collider that holds the ray's origin is not hit, as in Unity).
        static List<RaycastHit> Cast(Ray ray, float maxDistance, int layerMask)
        {
            var hits = new List<RaycastHit>();
            foreach (Terrain t in Terrain.Live())
            {
                if ((layerMask & (1 << t.gameObject.layer)) != 0 && t.RaycastHeightfield(ray, maxDistance, out float d, out Vector3 n))
                    hits.Add(new RaycastHit { point = ray.GetPoint(d), normal = n, distance = d, collider = t.GetComponent<TerrainCollider>(), transform = t.transform });
            }
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (c is TerrainCollider || !c.enabled || !c.gameObject.activeInHierarchy || (layerMask & (1 << c.gameObject.layer)) == 0)
                    continue;
                Bounds b = c.bounds;
                // Colliders are tested only by their world axis-aligned bounds, so a sphere,
                // capsule, rotated box or mesh is also hit near the corners of that box; Unity
                // tests the real shape.
                if (!b.Contains(ray.origin) && b.IntersectRay(ray, out float d, out Vector3 n) && d <= maxDistance)
                    hits.Add(new RaycastHit { point = ray.GetPoint(d), normal = n, distance = d, collider = c, transform = c.transform });
            }
            return hits;
        }
    }

    internal static class PhysicsRuntime
    {
        /// <summary>Integrates every awake, non-kinematic rigidbody of an active object over dt seconds.</summary>
        internal static void Step(float dt)
        {
            if (dt <= 0f) return;
            foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>())
                if (rb.gameObject.activeInHierarchy) rb.Integrate(dt);
        }
    }

    public class Rigidbody : Component
    {
        Vector3 m_velocity, m_angularVelocity, m_accel;
        bool m_sleeping;

        public float mass = 1f;
        public float drag;
        public bool useGravity = true;
        public bool isKinematic;

        public Vector3 velocity { get { return m_velocity; } set { m_velocity = value; m_sleeping = false; } }
        public Vector3 angularVelocity { get { return m_angularVelocity; } set { m_angularVelocity = value; m_sleeping = false; } }
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }

        /// <summary>A force (mass times acceleration) applied during the next physics step.</summary>
        public void AddForce(Vector3 force)
        {
            m_accel += force / mass;
            m_sleeping = false;
        }

        public void Sleep() { m_sleeping = true; m_velocity = m_angularVelocity = Vector3.zero; }

        internal void Integrate(float dt)
        {
            if (isKinematic || m_sleeping)
            {
                m_accel = Vector3.zero;
                return;
            }
            Vector3 v = m_velocity + m_accel * dt;
            if (useGravity) v += Physics.gravity * dt;
            v *= 1f / (1f + drag * dt);
            Transform t = transform;
            Vector3 p = t.position + v * dt;
            Terrain terrain = Terrain.activeTerrain;
            // Only the active terrain's surface stops a body here; in Unity, other colliders and
            // rigidbodies would stop it as well.
            if (terrain != null && terrain.TryGetSurface(p, out float ground, out Vector3 n) && p.y < ground)
            {
                // Rest on the surface: keep the part of the velocity that runs along it.
                p.y = ground;
                float into = Vector3.Dot(v, n);
                if (into < 0f) v -= n * into;
            }
            t.position = p;

            Vector3 w = m_angularVelocity;
            if (w.sqrMagnitude > 1e-12f) t.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w) * t.rotation;
            m_velocity = v;
            m_accel = Vector3.zero;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        /// <summary>World-space axis-aligned bounds.</summary>
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

        internal float MaxScale
        {
            get { Vector3 s = transform.lossyScale; return Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        public override Bounds bounds => new Bounds(center, size).ToWorld(transform);
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.one * (2f * radius * MaxScale));
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        /// <summary>0, 1, 2 = the local X, Y, Z axis.</summary>
        public int direction = 1;

        public override Bounds bounds
        {
            get
            {
                Vector3 axis = Vector3.zero;
                axis[direction] = Math.Max(0f, height * 0.5f - radius);
                float r = radius * MaxScale;
                Bounds b = new Bounds(transform.TransformPoint(center + axis), Vector3.one * (2f * r));
                b.Encapsulate(new Bounds(transform.TransformPoint(center - axis), Vector3.one * (2f * r)));
                return b;
            }
        }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;
        public bool convex;

        public override Bounds bounds
        {
            get
            {
                if (sharedMesh == null) return base.bounds;
                return sharedMesh.bounds.ToWorld(transform);
            }
        }
    }

    /// <summary>Raycasts reach the terrain through its Terrain component's height field.</summary>
    public class TerrainCollider : Collider
    {
        public TerrainData terrainData;

        public override Bounds bounds
        {
            get
            {
                Vector3 size = terrainData != null ? terrainData.size : Vector3.zero;
                return new Bounds(transform.position + size * 0.5f, size);
            }
        }
    }

    public struct ContactPoint
    {
        public ContactPoint(Vector3 point, Vector3 normal, Collider thisCollider, Collider otherCollider)
        {
            this.point = point; this.normal = normal; this.thisCollider = thisCollider; this.otherCollider = otherCollider;
        }

        public Vector3 point { get; }
        public Vector3 normal { get; }
        public Collider thisCollider { get; }
        public Collider otherCollider { get; }
    }

    /// <summary>What OnCollisionEnter/Stay/Exit receive; the host makes it when it delivers a contact.</summary>
    public class Collision
    {
        public Collision(GameObject other, Vector3 relativeVelocity, params ContactPoint[] contacts)
        {
            gameObject = other;
            // This is the first Collider on the other object, whichever one was touched; Unity
            // gives the collider that was actually hit.
            collider = other.GetComponent<Collider>();
            this.relativeVelocity = relativeVelocity;
            this.contacts = contacts ?? new ContactPoint[0];
        }

        public GameObject gameObject { get; }
        public Collider collider { get; }
        public Transform transform => gameObject.transform;
        public Vector3 relativeVelocity { get; }
        public ContactPoint[] contacts { get; }
    }

    public class Joint : Component
    {
        public Rigidbody connectedBody;
        /// <summary>
        /// Integrate ignores joints, so a joint here neither holds bodies together nor breaks at
        /// these limits, unlike Unity's joints.
        /// </summary>
        public float breakForce = Mathf.Infinity;
        public float breakTorque = Mathf.Infinity;
    }

    public class CharacterJoint : Joint
    {
    }
}
