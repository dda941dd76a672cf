// Stand-in for the Unity engine's physics, with no physics engine behind it: colliders are boxes
// aligned with the world axes, rigidbodies fall and move by their velocity, a solid contact pushes
// the moved body back out along the axis of least overlap and takes away its velocity along it,
// wheels drive and brake their body, and rays and spheres find collider boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
    public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic }

    public struct Bounds
    {
        public Vector3 min, max;

        public bool Intersects(Bounds o)
        {
            // Boxes that only touch on a face do not intersect here, because every test is strict;
            // Unity's Bounds.Intersects counts touching boxes as intersecting.
            return min.x < o.max.x && max.x > o.min.x && min.y < o.max.y && max.y > o.min.y && min.z < o.max.z && max.z > o.min.z;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public bool useGravity = true;
        /// <summary>
        /// freezeRotation, centerOfMass and collisionDetectionMode are only stored: bodies in this
        /// stub never rotate and no mode changes how contacts are found, unlike Unity, where these
        /// settings shape rotation and contact detection.
        /// </summary>
        public bool freezeRotation;
        public Vector3 centerOfMass;
        public CollisionDetectionMode collisionDetectionMode;

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            switch (mode)
            {
                case ForceMode.Force: velocity += force * (Time.fixedDeltaTime / mass); break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }

        /// <summary>
        /// The position is ignored, so the force never turns the body; Unity's AddForceAtPosition
        /// also adds torque when the point is off the centre of mass.
        /// </summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force) { AddForce(force, mode); }

        /// <summary>An impulse away from the centre, fading to nothing at the radius.</summary>
        public void AddExplosionForce(float force, Vector3 explosionPosition, float radius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
        {
            // upwardsModifier is ignored here; in Unity it lowers the explosion centre by that
            // amount, so the push gains an upward part.
            Vector3 away = position - explosionPosition;
            float fade = 1f - away.magnitude / radius;
            if (fade > 0f) AddForce(away.normalized * (force * fade), mode);
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
        [SerializeField] bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; Engine.version++; }
        }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    var body = t.GetComponent<Rigidbody>();
                    if (body != null) return body;
                }
                return null;
            }
        }

        internal virtual Vector3 Size { get { return Vector3.one; } }
        internal virtual Vector3 Center { get { return Vector3.zero; } }

        public Bounds bounds
        {
            get
            {
                // The box follows lossyScale but not rotation, so a turned collider keeps its
                // unrotated extents; Unity's bounds enclose the rotated shape.
                Vector3 c = transform.TransformPoint(Center);
                Vector3 s = Vector3.Scale(transform.lossyScale, Size) / 2f;
                s = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
                return new Bounds { min = c - s, max = c + s };
            }
        }

        internal bool Usable { get { return enabled && !(this is WheelCollider) && gameObject.activeInHierarchy && gameObject.InScene; } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Vector3 Size { get { return size; } }
        internal override Vector3 Center { get { return center; } }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        /// <summary>
        /// The capsule is handled as the box around it, with no rounded ends, unlike Unity.
        /// </summary>
        internal override Vector3 Size { get { return new Vector3(2 * radius, height, 2 * radius); } }
        internal override Vector3 Center { get { return center; } }
    }

    public struct WheelHit
    {
        public Vector3 point;
        public float sidewaysSlip;
    }

    public class WheelCollider : Collider
    {
        public float radius = 0.5f;
        public float suspensionDistance = 0.3f;
        public float motorTorque;
        public float brakeTorque;
        public float steerAngle;

        internal Vector3 Heading { get { return transform.rotation * Quaternion.Euler(0f, steerAngle, 0f) * Vector3.forward; } }

        /// <summary>True when a solid collider lies within radius + suspensionDistance below the wheel.</summary>
        public bool GetGroundHit(out WheelHit hit)
        {
            hit = default(WheelHit);
            RaycastHit ray;
            if (!enabled || !Physics.Raycast(transform.position, -transform.up, out ray, radius + suspensionDistance, attachedRigidbody)) return false;
            Vector3 side = Vector3.Cross(transform.up, Heading).normalized;
            var body = attachedRigidbody;
            hit = new WheelHit
            {
                point = ray.point,
                sidewaysSlip = body == null ? 0f : Vector3.Dot(body.velocity, side),
            };
            return true;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider == null ? null : (collider.attachedRigidbody != null ? collider.attachedRigidbody.transform : collider.transform); } }
    }

    public class Collision
    {
        public Vector3 impulse { get; internal set; }
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
        public Transform transform { get { return rigidbody != null ? rigidbody.transform : collider.transform; } }
        public GameObject gameObject { get { return transform.gameObject; } }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        static HashSet<(Collider, Collider)> lastContacts = new HashSet<(Collider, Collider)>();
        static HashSet<(Collider, Collider)> lastTriggers = new HashSet<(Collider, Collider)>();

        static int cachedVersion = -1;
        static List<Collider> colliders;
        static List<Rigidbody> bodies;
        static int[] owner;
        static List<int>[] ownColliders;
        static WheelCollider[][] wheels;
        static Dictionary<Collider, int> index;

        // As in the engine, queries see the colliders where the last physics step left them.
        static Bounds[] boxes;

        static Bounds Box(Collider c) { return boxes[index[c]]; }

        /// <summary>The scene's colliders and bodies, kept until something is created, destroyed or switched.</summary>
        static List<Collider> Colliders()
        {
            if (cachedVersion == Engine.version) return colliders;
            var live = Engine.objects.Where(o => o.activeInHierarchy && o.InScene).ToList();
            colliders = live.SelectMany(o => o.GetComponents<Collider>()).Where(c => c.Usable).ToList();
            bodies = live.SelectMany(o => o.GetComponents<Rigidbody>()).ToList();
            index = new Dictionary<Collider, int>();
            owner = new int[colliders.Count];
            ownColliders = bodies.Select(b => new List<int>()).ToArray();
            boxes = new Bounds[colliders.Count];
            for (int i = 0; i < colliders.Count; i++)
            {
                index[colliders[i]] = i;
                owner[i] = bodies.IndexOf(colliders[i].attachedRigidbody);
                if (owner[i] >= 0) ownColliders[owner[i]].Add(i);
                boxes[i] = colliders[i].bounds;
            }
            wheels = bodies.Select(b => b.GetComponentsInChildren<WheelCollider>().Where(w => w.attachedRigidbody == b).ToArray()).ToArray();
            cachedVersion = Engine.version;
            return colliders;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(origin, direction, out hitInfo, maxDistance, null);
        }

        internal static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, Rigidbody ignore)
        {
            hitInfo = default(RaycastHit);
            Vector3 dir = direction.normalized;
            float best = maxDistance;
            foreach (var c in Colliders())
            {
                // Triggers are always skipped, as if Physics.queriesHitTriggers were off; in Unity
                // it is on by default, so rays hit triggers.
                if (c.isTrigger || (ignore != null && owner[index[c]] >= 0 && bodies[owner[index[c]]] == ignore)) continue;
                Bounds b = Box(c);
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                int axis = 0;
                bool miss = false;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    if (Math.Abs(dir[i]) < 1e-8f)
                    {
                        miss = origin[i] < b.min[i] || origin[i] > b.max[i];
                        continue;
                    }
                    float t1 = (b.min[i] - origin[i]) / dir[i], t2 = (b.max[i] - origin[i]) / dir[i];
                    if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; }
                    if (t1 > near) { near = t1; axis = i; }
                    far = Math.Min(far, t2);
                }
                // A ray that starts inside a box does not hit it, as in the engine.
                if (miss || near > far || near < 0f || near > best) continue;
                best = near;
                var normal = Vector3.zero;
                normal[axis] = -Math.Sign(dir[axis]);
                hitInfo = new RaycastHit { point = origin + dir * near, normal = normal, distance = near, collider = c };
            }
            return hitInfo.collider != null;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return Colliders().Where(c =>
            {
                Bounds b = Box(c);
                var closest = new Vector3(Mathf.Clamp(position.x, b.min.x, b.max.x), Mathf.Clamp(position.y, b.min.y, b.max.y), Mathf.Clamp(position.z, b.min.z, b.max.z));
                return (closest - position).sqrMagnitude <= radius * radius;
            }).ToArray();
        }

        /// <summary>One physics step: gravity, wheels, movement, then contacts and their messages.</summary>
        internal static void Step(float dt)
        {
            var all = Colliders();
            int count = all.Count;
            for (int i = 0; i < count; i++) boxes[i] = all[i].bounds;
            var contacts = new Dictionary<(Collider, Collider), Vector3>();
            var triggers = new HashSet<(Collider, Collider)>();
            for (int id = 0; id < bodies.Count; id++)
            {
                var body = bodies[id];
                if (body.destroyed || !body.gameObject.activeInHierarchy) continue;
                if (body.useGravity) body.velocity += gravity * dt;
                foreach (var wheel in wheels[id]) Drive(body, wheel, dt);
                if (body.velocity == Vector3.zero) continue;
                body.position += body.velocity * dt;

                var own = ownColliders[id];
                foreach (int o in own) boxes[o] = all[o].bounds;
                foreach (int o in own)
                    for (int j = 0; j < count; j++)
                    {
                        if (owner[j] == id || !boxes[o].Intersects(boxes[j])) continue;
                        var key = Key(all[o], all[j]);
                        if (all[o].isTrigger || all[j].isTrigger) { triggers.Add(key); continue; }
                        Vector3 impulse = PushOut(body, boxes[o], boxes[j]);
                        foreach (int moved in own) boxes[moved] = all[moved].bounds;
                        contacts[key] = contacts.TryGetValue(key, out var earlier) ? earlier + impulse : impulse;
                    }
            }

            // Only enter messages are sent for triggers, and only enter or stay messages for
            // contacts; Unity also sends OnTriggerStay, OnTriggerExit and OnCollisionExit.
            foreach (var key in triggers.Where(k => !lastTriggers.Contains(k)))
            {
                Send(key.Item1, "OnTriggerEnter", key.Item2);
                Send(key.Item2, "OnTriggerEnter", key.Item1);
            }
            foreach (var pair in contacts)
            {
                string message = lastContacts.Contains(pair.Key) ? "OnCollisionStay" : "OnCollisionEnter";
                Send(pair.Key.Item1, message, new Collision { collider = pair.Key.Item2, impulse = pair.Value });
                Send(pair.Key.Item2, message, new Collision { collider = pair.Key.Item1, impulse = pair.Value });
            }
            lastTriggers = triggers;
            lastContacts = new HashSet<(Collider, Collider)>(contacts.Keys);
        }

        static (Collider, Collider) Key(Collider a, Collider b)
        {
            return a.GetHashCode() < b.GetHashCode() ? (a, b) : (b, a);
        }

        static void Send(Collider c, string message, object arg)
        {
            var target = c.attachedRigidbody != null ? c.attachedRigidbody.gameObject : c.gameObject;
            Engine.SendMessage(target, message, arg);
            if (target != c.gameObject) Engine.SendMessage(c.gameObject, message, arg);
        }

        /// <summary>Pushes the body out along the axis of least overlap; the impulse is mass times the velocity taken away.</summary>
        static Vector3 PushOut(Rigidbody body, Bounds own, Bounds other)
        {
            int axis = 0;
            float push = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float up = other.max[i] - own.min[i], down = own.max[i] - other.min[i];
                float d = up < down ? up : -down;
                if (Math.Abs(d) < Math.Abs(push)) { push = d; axis = i; }
            }
            var move = Vector3.zero;
            move[axis] = push;
            body.position += move;
            var v = body.velocity;
            var removed = Vector3.zero;
            if (v[axis] * push < 0f)
            {
                removed[axis] = -v[axis];
                v[axis] = 0f;
                body.velocity = v;
            }
            return removed * body.mass;
        }

        /// <summary>A grounded wheel pushes along its heading by motorTorque / radius; its brake slows the body.</summary>
        static void Drive(Rigidbody body, WheelCollider wheel, float dt)
        {
            WheelHit hit;
            if ((wheel.motorTorque == 0f && wheel.brakeTorque == 0f) || !wheel.GetGroundHit(out hit)) return;
            Vector3 heading = wheel.Heading;
            body.velocity += heading * (wheel.motorTorque / wheel.radius / body.mass * dt);
            float along = Vector3.Dot(body.velocity, heading);
            float slow = Math.Min(Math.Abs(along), wheel.brakeTorque / wheel.radius / body.mass * dt);
            body.velocity -= heading * (Math.Sign(along) * slow);
        }
    }
}
