// Stand-in for Unity's physics (Rigidbody, colliders, FixedJoint, Physics): one fixed step a frame.
// Colliders are boxes around their object, ignoring rotation. A moving body's own solid collider is
// pushed out of static colliders (those with no Rigidbody) and loses its velocity into them; there
// are no other contacts. Triggers call OnTriggerEnter/OnTriggerExit on their object.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force,
        Impulse,
        VelocityChange
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public bool useGravity = true;
        public bool isKinematic;
        public bool freezeRotation;

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

        /// <summary>
        /// Sets the rotation at once, whereas Unity moves the body to it during its next physics
        /// step.
        /// </summary>
        public void MoveRotation(Quaternion rot)
        {
            rotation = rot;
        }

        /// <summary>
        /// Changes the velocity at once, with the fixed 0.02 s frame as the step for Force; Unity
        /// instead gathers added forces and applies them in its next physics step.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            float step = mode == ForceMode.Force ? Time.deltaTime : 1;
            float per_mass = mode == ForceMode.Force || mode == ForceMode.Impulse ? 1 / mass : 1;
            velocity += force * step * per_mass;
        }

        /// <summary>The force moves the body; no torque is made.</summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position)
        {
            AddForce(force);
        }

        /// <summary>Pushes away from the centre, fading to nothing at the radius.</summary>
        public void AddExplosionForce(float force, Vector3 centre, float radius, float upwardsModifier, ForceMode mode)
        {
            // upwardsModifier is ignored, and a radius of 0 gives no force at all; Unity uses
            // upwardsModifier to make the push lift bodies, and with a radius of 0 applies the
            // full force at any distance.
            Vector3 away = position - centre;
            if (away.magnitude < radius)
                AddForce(away.normalized * force * (1 - away.magnitude / radius), mode);
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;

        internal virtual Vector3 box { get { return Vector3.one; } }
        internal Vector3 min { get { return transform.position - box / 2; } }
        internal Vector3 max { get { return transform.position + box / 2; } }
        internal bool live { get { return !destroyed && gameObject.activeInHierarchy; } }

        internal bool Overlaps(Collider other)
        {
            return min.x < other.max.x && other.min.x < max.x && min.y < other.max.y && other.min.y < max.y && min.z < other.max.z && other.min.z < max.z;
        }

        internal bool Contains(Vector3 p)
        {
            return p.x > min.x && p.x < max.x && p.y > min.y && p.y < max.y && p.z > min.z && p.z < max.z;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        internal override Vector3 box { get { return size; } }
    }

    public class CapsuleCollider : Collider
    {
        public float height = 2;

        /// <summary>
        /// Width and depth are fixed at 1 here, while Unity's capsule takes them from its radius.
        /// </summary>
        internal override Vector3 box { get { return new Vector3(1, height, 1); } }
    }

    public class FixedJoint : Component
    {
        public Rigidbody connectedBody;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;

        public Rigidbody rigidbody { get { return collider.GetComponentInParent<Rigidbody>(); } }
        public Transform transform { get { return rigidbody != null ? rigidbody.transform : collider.transform; } }
    }

    public static class Physics
    {
        static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();

        static IEnumerable<Collider> Colliders()
        {
            return Engine.objects.SelectMany(g => g.components.OfType<Collider>()).Where(c => c.live).ToList();
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance)
        {
            RaycastHit hit;
            return Raycast(origin, direction, out hit, maxDistance);
        }

        /// <summary>Hits the nearest solid box that does not hold the origin.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit { distance = float.MaxValue };
            Vector3 d = direction.normalized;
            // Triggers are never hit here, whereas Unity's Raycast hits triggers by default.
            foreach (Collider c in Colliders().Where(c => !c.isTrigger && !c.Contains(origin)))
            {
                float near = 0, far = maxDistance;
                float[] o = { origin.x, origin.y, origin.z }, dir = { d.x, d.y, d.z }, lo = { c.min.x, c.min.y, c.min.z }, hi = { c.max.x, c.max.y, c.max.z };
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    if (MathF.Abs(dir[i]) < 1e-8f)
                    {
                        if (o[i] < lo[i] || o[i] > hi[i]) near = float.MaxValue;
                        continue;
                    }
                    float t1 = (lo[i] - o[i]) / dir[i], t2 = (hi[i] - o[i]) / dir[i];
                    near = MathF.Max(near, MathF.Min(t1, t2));
                    far = MathF.Min(far, MathF.Max(t1, t2));
                }
                if (near <= far && near < hitInfo.distance)
                    hitInfo = new RaycastHit { point = origin + d * near, distance = near, collider = c };
            }
            return hitInfo.collider != null;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return Colliders().Where(c =>
            {
                Vector3 nearest = new Vector3(Mathf.Clamp(position.x, c.min.x, c.max.x), Mathf.Clamp(position.y, c.min.y, c.max.y), Mathf.Clamp(position.z, c.min.z, c.max.z));
                return Vector3.Distance(nearest, position) <= radius;
            }).ToArray();
        }

        internal static void Step()
        {
            List<Collider> colliders = Colliders().ToList();
            List<Collider> solid = colliders.Where(c => !c.isTrigger && c.GetComponentInParent<Rigidbody>() == null).ToList();
            foreach (Rigidbody body in Engine.objects.SelectMany(g => g.components.OfType<Rigidbody>()).Where(b => !b.isKinematic && b.gameObject.activeInHierarchy).ToList())
            {
                if (body.useGravity) body.velocity += gravity * Time.deltaTime;
                body.position += body.velocity * Time.deltaTime;
                foreach (Collider own in body.gameObject.components.OfType<Collider>().Where(c => !c.isTrigger))
                    foreach (Collider wall in solid.Where(own.Overlaps))
                        PushOut(body, own, wall);
            }
            HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
            // Only the trigger's own object is told, and only if the other collider has a
            // Rigidbody; Unity also sends these messages to the other object, and accepts a
            // Rigidbody on either side.
            foreach (Collider trigger in colliders.Where(c => c.isTrigger))
                foreach (Collider other in colliders.Where(c => c.gameObject != trigger.gameObject && c.GetComponentInParent<Rigidbody>() != null && c.Overlaps(trigger)))
                    now.Add(new KeyValuePair<Collider, Collider>(trigger, other));
            foreach (KeyValuePair<Collider, Collider> pair in now.Where(p => !touching.Contains(p)).ToList())
                Tell(pair.Key, "OnTriggerEnter", pair.Value);
            // Unity sends no exit when a collider is switched off or destroyed.
            foreach (KeyValuePair<Collider, Collider> pair in touching.Where(p => !now.Contains(p) && p.Key.live && p.Value.live).ToList())
                Tell(pair.Key, "OnTriggerExit", pair.Value);
            touching = now;
        }

        static void Tell(Collider trigger, string message, Collider other)
        {
            foreach (MonoBehaviour b in trigger.gameObject.components.OfType<MonoBehaviour>().ToList())
                Engine.Send(b, message, other);
        }

        /// <summary>Out along the axis of least overlap; the velocity into the wall is lost.</summary>
        static void PushOut(Rigidbody body, Collider own, Collider wall)
        {
            float[] up = { wall.max.x - own.min.x, wall.max.y - own.min.y, wall.max.z - own.min.z };
            float[] down = { own.max.x - wall.min.x, own.max.y - wall.min.y, own.max.z - wall.min.z };
            int axis = 0;
            for (int i = 1; i < 3; i++)
                if (MathF.Min(up[i], down[i]) < MathF.Min(up[axis], down[axis])) axis = i;
            float shift = up[axis] < down[axis] ? up[axis] : -down[axis];
            float[] p = { body.position.x, body.position.y, body.position.z }, v = { body.velocity.x, body.velocity.y, body.velocity.z };
            p[axis] += shift;
            if (v[axis] * shift < 0) v[axis] = 0;
            body.position = new Vector3(p[0], p[1], p[2]);
            body.velocity = new Vector3(v[0], v[1], v[2]);
        }
    }
}
