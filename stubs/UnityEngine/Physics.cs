// Plain stand-in for the Unity engine (namespace UnityEngine): plain physics. Rigidbodies move by
// velocity, forces, gravity and drag; box colliders report overlaps as trigger and collision
// messages; rays hit boxes. The one collision response: a falling box that stands wholly over a
// solid box stops on its top. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force,
        Impulse
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezeRotation = 112
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public bool useGravity = true;
        public float drag;
        public float angularDrag = 0.05f;
        public float mass = 1;
        public bool freezeRotation;
        public RigidbodyConstraints constraints;
        internal Collider resting;
        Vector3 force;

        public void AddForce(Vector3 force)
        {
            AddForce(force, ForceMode.Force);
        }

        /// <summary>
        /// A force acts over the next step; an impulse changes the velocity at once.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (mode == ForceMode.Force)
                this.force += force;
            else if (!isKinematic)
                velocity += force / mass;
        }

        /// <summary>
        /// No body ever turns here, so freezeRotation, angularDrag and the rotation flags have no
        /// effect, while Unity spins bodies by their angular velocity.
        /// </summary>
        internal void Step(float deltaTime)
        {
            if (!isKinematic)
            {
                if (useGravity)
                    velocity += Physics.gravity * deltaTime;
                velocity += force / mass * deltaTime;
                velocity *= Mathf.Clamp01(1 - drag * deltaTime);
                if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) velocity.x = 0;
                if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) velocity.z = 0;
                transform.position += velocity * deltaTime;
                if (velocity.y < 0)
                    Physics.Land(this, -velocity.y * deltaTime);
            }
            force = Vector3.zero;
        }
    }

    public class PhysicMaterial : Object
    {
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public PhysicMaterial material;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody body = t.gameObject.GetComponent<Rigidbody>();
                    if (body != null)
                        return body;
                }
                return null;
            }
        }

        /// <summary>
        /// A collider type that keeps this base method gets a single point at its transform as its
        /// bounds, where Unity uses the collider's real shape.
        /// </summary>
        internal virtual void GetBounds(out Vector3 min, out Vector3 max)
        {
            min = max = transform.position;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>
        /// The axis-aligned bounds of the turned box in world space.
        /// </summary>
        internal override void GetBounds(out Vector3 min, out Vector3 max)
        {
            Vector3 scale = transform.lossyScale;
            Quaternion rotation = transform.rotation;
            Vector3 middle = transform.position + rotation * Vector3.Scale(scale, center);
            Vector3 half = Vector3.Scale(scale, size) / 2;
            Vector3 extent = Vector3.zero;
            foreach (Vector3 axis in new[] { Vector3.right * half.x, Vector3.up * half.y, Vector3.forward * half.z })
            {
                Vector3 turned = rotation * axis;
                extent += new Vector3(Mathf.Abs(turned.x), Mathf.Abs(turned.y), Mathf.Abs(turned.z));
            }
            min = middle - extent;
            max = middle + extent;
        }
    }

    public class Collision
    {
        public GameObject gameObject;
        public Transform transform;
        public Rigidbody rigidbody;
        public Collider collider;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static bool Live(Collider c)
        {
            return c && c.enabled && !c.gameObject.isAsset && c.gameObject.activeInHierarchy;
        }

        static List<Collider> LiveColliders()
        {
            return Engine.SceneComponents<Collider>().Where(Live).ToList();
        }

        internal static void Reset()
        {
            touching.Clear();
        }

        /// <summary>
        /// Moves the bodies, then sends each overlapping pair with a body on at least one side
        /// OnTriggerEnter/Stay/Exit when either is a trigger, else OnCollisionEnter. Touching is
        /// not overlapping.
        /// </summary>
        internal static void Step(float deltaTime)
        {
            foreach (Rigidbody body in Engine.SceneComponents<Rigidbody>())
                if (body.gameObject.activeInHierarchy)
                    body.Step(deltaTime);
            List<Collider> colliders = LiveColliders();
            Rigidbody[] bodies = colliders.Select(c => c.attachedRigidbody).ToArray();
            Vector3[] mins = new Vector3[colliders.Count], maxs = new Vector3[colliders.Count];
            for (int i = 0; i < colliders.Count; i++)
                colliders[i].GetBounds(out mins[i], out maxs[i]);
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                if (bodies[i] == null)
                    continue;
                for (int j = 0; j < colliders.Count; j++)
                {
                    if (j == i || (bodies[j] != null && j < i) || bodies[j] == bodies[i])
                        continue;
                    if (mins[i].x < maxs[j].x && mins[j].x < maxs[i].x && mins[i].y < maxs[j].y && mins[j].y < maxs[i].y && mins[i].z < maxs[j].z && mins[j].z < maxs[i].z)
                        now.Add(i < j ? (colliders[i], colliders[j]) : (colliders[j], colliders[i]));
                }
            }
            foreach ((Collider a, Collider b) in now)
            {
                if (!Live(a) || !Live(b))
                    continue;
                bool entered = !touching.Contains((a, b));
                if (a.isTrigger || b.isTrigger)
                {
                    string message = entered ? "OnTriggerEnter" : "OnTriggerStay";
                    Engine.Send(a.gameObject, message, b);
                    Engine.Send(b.gameObject, message, a);
                }
                else if (entered)
                {
                    Engine.Send(a.gameObject, "OnCollisionEnter", Hit(b));
                    Engine.Send(b.gameObject, "OnCollisionEnter", Hit(a));
                }
            }
            foreach ((Collider a, Collider b) in touching)
            {
                if (!now.Contains((a, b)) && Live(a) && Live(b) && (a.isTrigger || b.isTrigger))
                {
                    Engine.Send(a.gameObject, "OnTriggerExit", b);
                    Engine.Send(b.gameObject, "OnTriggerExit", a);
                }
            }
            touching = now;
        }

        /// <summary>
        /// A body whose solid box fell through the top of a solid box below it this step, and stands
        /// wholly over that box, comes to rest on its top; coming to rest on a new box is a collision.
        /// </summary>
        internal static void Land(Rigidbody body, float drop)
        {
            Collider own = body.GetComponent<Collider>();
            if (!Live(own) || own.isTrigger)
                return;
            Vector3 min, max, low, high;
            own.GetBounds(out min, out max);
            Collider support = null;
            float top = float.MinValue;
            foreach (Collider c in LiveColliders())
            {
                if (c.isTrigger || c.attachedRigidbody == body)
                    continue;
                c.GetBounds(out low, out high);
                if (min.y < high.y && min.y + drop >= high.y - 1e-4f && high.y > top && min.x >= low.x - 1e-4f && max.x <= high.x + 1e-4f && min.z >= low.z - 1e-4f && max.z <= high.z + 1e-4f)
                {
                    support = c;
                    top = high.y;
                }
            }
            if (support != null)
            {
                body.transform.position += Vector3.up * (top - min.y);
                body.velocity.y = 0;
                if (support != body.resting)
                {
                    Engine.Send(own.gameObject, "OnCollisionEnter", Hit(support));
                    Engine.Send(support.gameObject, "OnCollisionEnter", Hit(own));
                }
            }
            body.resting = support;
        }

        static Collision Hit(Collider other)
        {
            return new Collision { gameObject = other.gameObject, transform = other.transform, rigidbody = other.attachedRigidbody, collider = other };
        }

        /// <summary>
        /// Finds the nearest box that is not a trigger; a box the ray starts in is not hit.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            hitInfo = new RaycastHit();
            float nearest = float.MaxValue;
            foreach (Collider c in LiveColliders())
            {
                if (c.isTrigger)
                    continue;
                Vector3 min, max;
                c.GetBounds(out min, out max);
                float enter = 0, exit = float.MaxValue;
                if (!Slab(ray.origin.x, ray.direction.x, min.x, max.x, ref enter, ref exit)
                    || !Slab(ray.origin.y, ray.direction.y, min.y, max.y, ref enter, ref exit)
                    || !Slab(ray.origin.z, ray.direction.z, min.z, max.z, ref enter, ref exit))
                    continue;
                if (enter > 0 && enter <= distance && enter < nearest)
                {
                    nearest = enter;
                    hitInfo = new RaycastHit { point = ray.origin + ray.direction * enter, distance = enter, collider = c, transform = c.transform };
                }
            }
            return nearest < float.MaxValue;
        }

        static bool Slab(float origin, float direction, float min, float max, ref float enter, ref float exit)
        {
            if (Mathf.Abs(direction) < 1e-8f)
                return origin >= min && origin <= max;
            float t1 = (min - origin) / direction, t2 = (max - origin) / direction;
            enter = Math.Max(enter, Math.Min(t1, t2));
            exit = Math.Min(exit, Math.Max(t1, t2));
            return enter <= exit;
        }
    }
}
