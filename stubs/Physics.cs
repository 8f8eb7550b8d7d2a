// Stand-in for the engine's physics (UnityEngine), kept plain: rigidbodies move by their velocity
// with drag and no gravity; axis-aligned box colliders are overlap-tested each step and report
// trigger and collision contacts to the scripts by message.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        public float mass = 1;
        public float drag;
        public bool isKinematic;
        public Vector3 velocity;
        public Vector3 angularVelocity;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            switch (mode)
            {
                case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                case ForceMode.VelocityChange: velocity += force; break;
            }
        }

        /// <summary>
        /// The position is ignored here, so no torque is added; Unity applies the force at that
        /// point and adds the resulting torque.
        /// </summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force) => AddForce(force, mode);
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>
        /// The box ignores the object's rotation here and always stays axis-aligned in world space,
        /// unlike Unity's BoxCollider, which turns with its transform.
        /// </summary>
        internal Bounds WorldBounds()
        {
            Vector3 scale = transform.lossyScale;
            return new Bounds(transform.TransformPoint(center),
                new Vector3(System.Math.Abs(size.x * scale.x), System.Math.Abs(size.y * scale.y), System.Math.Abs(size.z * scale.z)));
        }
    }

    public class Collision
    {
        public Collider collider;
        public Rigidbody rigidbody;
        public Transform transform;
        public GameObject gameObject;
    }

    internal static class Physics
    {
        static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

        internal static void Reset() => touching = new HashSet<(BoxCollider, BoxCollider)>();

        internal static void Step(float dt)
        {
            var colliders = new List<BoxCollider>();
            var bodies = new List<Rigidbody>();
            foreach (var root in Engine.Roots.ToArray())
            {
                colliders.AddRange(root.GetComponentsInChildren<BoxCollider>());
                bodies.AddRange(root.GetComponentsInChildren<Rigidbody>());
            }
            foreach (var body in bodies)
            {
                // Bodies here get no gravity, their angularVelocity is never applied and
                // overlapping colliders are not pushed apart; Unity's physics does all three.
                if (!body.isKinematic)
                {
                    body.velocity *= Mathf.Clamp01(1 - body.drag * dt);
                    body.transform.position += body.velocity * dt;
                }
            }
            colliders.RemoveAll(c => !c.enabled);
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    BoxCollider a = colliders[i], b = colliders[j];
                    if (a.id > b.id)
                    {
                        (a, b) = (b, a);
                    }
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if ((ra == null && rb == null) || ra == rb || !Overlap(a.WorldBounds(), b.WorldBounds()))
                    {
                        continue;
                    }
                    now.Add((a, b));
                    if (!touching.Contains((a, b)))
                    {
                        Contact(a, b, "Enter");
                    }
                }
            }
            foreach (var pair in touching)
            {
                if (!now.Contains(pair) && pair.Item1.gameObject.activeInHierarchy && pair.Item2.gameObject.activeInHierarchy)
                {
                    Contact(pair.Item1, pair.Item2, "Exit");
                }
            }
            touching = now;
        }

        static bool Overlap(Bounds a, Bounds b) =>
            Mathf.Abs(a.center.x - b.center.x) * 2 < a.size.x + b.size.x
            && Mathf.Abs(a.center.y - b.center.y) * 2 < a.size.y + b.size.y
            && Mathf.Abs(a.center.z - b.center.z) * 2 < a.size.z + b.size.z;

        static void Contact(BoxCollider a, BoxCollider b, string phase)
        {
            if (a.isTrigger || b.isTrigger)
            {
                Send(a, "OnTrigger" + phase, b);
                Send(b, "OnTrigger" + phase, a);
            }
            else
            {
                Send(a, "OnCollision" + phase, Hit(b));
                Send(b, "OnCollision" + phase, Hit(a));
            }
        }

        static Collision Hit(Collider other)
        {
            Rigidbody body = other.attachedRigidbody;
            Transform t = body != null ? body.transform : other.transform;
            return new Collision { collider = other, rigidbody = body, transform = t, gameObject = t.gameObject };
        }

        /// <summary>Sends the contact to the collider's object and to its rigidbody's object.</summary>
        static void Send(Collider self, string message, object arg)
        {
            var targets = new List<GameObject> { self.gameObject };
            Rigidbody body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject)
            {
                targets.Add(body.gameObject);
            }
            foreach (var target in targets)
            {
                foreach (var c in target.components.ToArray())
                {
                    (c as Behaviour)?.Call(message, arg);
                }
            }
        }
    }
}
