/*
 * Stand-in for the Unity engine: plain 2D physics. A Dynamic Rigidbody2D moves by its velocity and
 * gravity, a Kinematic one by its velocity alone, a Static one not at all; angularVelocity turns
 * it. A SpringJoint2D with a connected body keeps that body within its distance, as a rope does.
 * Circle and box trigger colliders send OnTriggerEnter2D, Stay2D and Exit2D to the scripts of both
 * objects while they overlap a moving body's collider.
 */
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public bool freezeRotation;
        [SerializeField] RigidbodyType2D type;

        /// <summary>A Static body has no velocity; making a body Static stops it.</summary>
        public RigidbodyType2D bodyType
        {
            get => type;
            set
            {
                type = value;
                if (value != RigidbodyType2D.Static) return;
                velocity = Vector2.zero;
                angularVelocity = 0;
            }
        }

        public void AddForce(Vector2 force)
        {
            // The force acts on velocity at once as if the body had mass 1, since there is no mass
            // here, while Unity divides the force by the body's mass.
            if (type == RigidbodyType2D.Dynamic) velocity += force * Time.fixedDeltaTime;
        }
    }

    public sealed class PhysicsMaterial2D : Object { }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    if (t.GetComponent<Rigidbody2D>() is Rigidbody2D body) return body;
                }
                return null;
            }
        }

        internal Vector2 Center => transform.TransformPoint(offset);
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal float WorldRadius => radius * Mathf.Max(Mathf.Abs(transform.lossyScale.x), Mathf.Abs(transform.lossyScale.y));
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal Vector2 HalfSize => new Vector2(Mathf.Abs(size.x * transform.lossyScale.x), Mathf.Abs(size.y * transform.lossyScale.y)) / 2;

        internal Vector2 Extents
        {
            get
            {
                float angle = transform.eulerAngles.z * Mathf.Deg2Rad, cos = Mathf.Abs(Mathf.Cos(angle)), sin = Mathf.Abs(Mathf.Sin(angle));
                return new Vector2(cos * HalfSize.x + sin * HalfSize.y, sin * HalfSize.x + cos * HalfSize.y);
            }
        }
    }

    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
        internal virtual void Solve() { }
    }

    public class AnchoredJoint2D : Joint2D
    {
        public Vector2 anchor;
    }

    public sealed class SpringJoint2D : AnchoredJoint2D
    {
        public float distance = 1;

        /// <summary>
        /// Unity's SpringJoint2D pulls toward distance from either side as a spring, but this acts
        /// only when the connected body is beyond distance, putting it back on that radius and
        /// cancelling its outward speed.
        /// </summary>
        internal override void Solve()
        {
            Rigidbody2D body = connectedBody;
            if (!body || body.bodyType != RigidbodyType2D.Dynamic) return;
            Vector2 anchorPoint = transform.TransformPoint(anchor);
            Vector2 offset = (Vector2)body.transform.position - anchorPoint;
            float length = offset.magnitude;
            if (length <= distance || length == 0) return;
            Vector2 normal = offset / length;
            Vector2 held = anchorPoint + normal * distance;
            body.transform.position = new Vector3(held.x, held.y, body.transform.position.z);
            float outward = Vector2.Dot(body.velocity, normal);
            if (outward > 0) body.velocity -= normal * outward;
        }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        internal static void Reset() => contacts.Clear();

        internal static void Simulate(float dt)
        {
            var live = Engine.LiveObjects().ToList();
            foreach (Rigidbody2D body in live.SelectMany(go => go.GetComponents<Rigidbody2D>()))
            {
                if (body.bodyType == RigidbodyType2D.Static) continue;
                if (body.bodyType == RigidbodyType2D.Dynamic) body.velocity += gravity * dt;
                body.transform.position += (Vector3)(body.velocity * dt);
                if (!body.freezeRotation) body.transform.Rotate(0, 0, body.angularVelocity * dt);
            }
            foreach (Joint2D joint in live.SelectMany(go => go.GetComponents<Joint2D>()).Where(j => j.enabled)) joint.Solve();

            var colliders = live.SelectMany(go => go.GetComponents<Collider2D>()).Where(c => c.enabled).ToList();
            var touching = new HashSet<(Collider2D, Collider2D)>();
            foreach (Collider2D mover in colliders)
            {
                Rigidbody2D body = mover.attachedRigidbody;
                if (body == null || body.bodyType == RigidbodyType2D.Static) continue;
                foreach (Collider2D other in colliders)
                {
                    // Only pairs where at least one collider is a trigger are tested, so solid
                    // colliders pass through each other and get no collision messages, unlike in
                    // Unity.
                    if (other != mover && (mover.isTrigger || other.isTrigger) && other.attachedRigidbody != body &&
                        !touching.Contains((other, mover)) && Overlap(mover, other)) touching.Add((mover, other));
                }
            }
            foreach (var pair in touching)
            {
                bool stays = contacts.Contains(pair) || contacts.Contains((pair.Item2, pair.Item1));
                Notify(pair, stays ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            }
            foreach (var pair in contacts)
            {
                if (!touching.Contains(pair) && !touching.Contains((pair.Item2, pair.Item1))) Notify(pair, "OnTriggerExit2D");
            }
            contacts = touching;
        }

        static void Notify((Collider2D a, Collider2D b) pair, string message)
        {
            if (!pair.a || !pair.b) return;
            foreach (MonoBehaviour mb in pair.a.GetComponents<MonoBehaviour>()) Engine.Send(mb, message, pair.b);
            foreach (MonoBehaviour mb in pair.b.GetComponents<MonoBehaviour>()) Engine.Send(mb, message, pair.a);
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            if (a is BoxCollider2D && b is CircleCollider2D) (a, b) = (b, a);
            if (a is CircleCollider2D circle)
            {
                if (b is CircleCollider2D other) return (circle.Center - other.Center).magnitude <= circle.WorldRadius + other.WorldRadius;
                var box = (BoxCollider2D)b;
                Vector2 local = Quaternion.Inverse(box.transform.rotation) * (Vector3)(circle.Center - box.Center);
                Vector2 half = box.HalfSize;
                var nearest = new Vector2(Mathf.Clamp(local.x, -half.x, half.x), Mathf.Clamp(local.y, -half.y, half.y));
                return (local - nearest).magnitude <= circle.WorldRadius;
            }
            var first = (BoxCollider2D)a;
            var second = (BoxCollider2D)b;
            Vector2 gap = first.Center - second.Center;
            // Rotated boxes are compared by their axis-aligned bounds, so two turned boxes can
            // report an overlap that Unity's exact test would not.
            return Mathf.Abs(gap.x) <= first.Extents.x + second.Extents.x && Mathf.Abs(gap.y) <= first.Extents.y + second.Extents.y;
        }
    }
}
