// Stand-in for Unity's physics, plain: rigid bodies integrated each fixed step, sphere colliders,
// and OnCollisionEnter sent to both objects when a body's sphere first overlaps another collider.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool useGravity = true, isKinematic, freezeRotation;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) => velocity += Change(force, mode);
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) => angularVelocity += Change(torque, mode);

        // Mass 1: a force acts over one fixed step, an impulse at once.
        static Vector3 Change(Vector3 f, ForceMode mode) => mode == ForceMode.Force || mode == ForceMode.Acceleration ? f * 0.02f : f;
    }

    public class Collider : Component { }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class Collision
    {
        public Transform transform { get; internal set; }
        public GameObject gameObject => transform.gameObject;
    }

    public struct RaycastHit
    {
        public Transform transform;
    }

    public static class Physics
    {
        static HashSet<(SphereCollider, SphereCollider)> touching = new HashSet<(SphereCollider, SphereCollider)>();

        internal static void Step(float dt)
        {
            var live = Engine.Objects.ToList();
            foreach (var rb in live.SelectMany(o => o.GetComponents<Rigidbody>()).Where(r => !r.isKinematic))
            {
                if (rb.useGravity) rb.velocity += new Vector3(0, -9.81f, 0) * dt;
                rb.transform.position += rb.velocity * dt;
                if (!rb.freezeRotation && rb.angularVelocity != Vector3.zero)
                    rb.transform.rotation = Quaternion.Euler(rb.angularVelocity * (dt * Mathf.Rad2Deg)) * rb.transform.rotation;
            }
            var spheres = live.SelectMany(o => o.GetComponents<SphereCollider>()).ToList();
            var now = new HashSet<(SphereCollider, SphereCollider)>();
            for (int i = 0; i < spheres.Count; i++)
                for (int j = i + 1; j < spheres.Count; j++)
                {
                    SphereCollider a = spheres[i], b = spheres[j];
                    // Only the presence of a Rigidbody is checked, so two kinematic bodies still
                    // collide here, unlike in Unity. Overlapping bodies are never pushed apart,
                    // and only OnCollisionEnter is sent, with no stay or exit message.
                    if (!a.GetComponent<Rigidbody>() && !b.GetComponent<Rigidbody>()) continue;
                    if (Vector3.Distance(a.transform.position, b.transform.position) > a.radius + b.radius) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    Engine.Message(new[] { a.gameObject }, "OnCollisionEnter", new Collision { transform = b.transform }, false);
                    Engine.Message(new[] { b.gameObject }, "OnCollisionEnter", new Collision { transform = a.transform }, false);
                }
            touching = now;
        }
    }
}
