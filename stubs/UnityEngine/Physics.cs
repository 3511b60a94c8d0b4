// Stand-in for the Unity engine's physics (UnityEngine: Rigidbody, ForceMode, Physics, RaycastHit,
// Collision), kept plain: gravity, the accelerations given to a body, and the ground as the plane
// y = 0, which stops a body and is all that a ray can hit.
namespace UnityEngine
{
    public enum ForceMode { Acceleration }

    public struct RaycastHit
    {
        public Vector3 point;
    }

    public class Collision
    {
        public Vector3 relativeVelocity { get; internal set; }
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            direction = direction.normalized;
            if (origin.y < 0 || direction.y >= 0 || origin.y / -direction.y > maxDistance)
                return false;
            hitInfo.point = origin + direction * (origin.y / -direction.y);
            return true;
        }
    }

    public sealed class Rigidbody : Component
    {
        public Vector3 velocity;
        private Vector3 acceleration;
        private bool grounded;

        public void AddForce(Vector3 force, ForceMode mode) { acceleration = acceleration + force; }

        // One physics step: a body that reaches the ground stops there, and its scripts get
        // OnCollisionEnter once on arrival.
        internal void Step()
        {
            velocity = velocity + (new Vector3(0, -9.81f, 0) + acceleration) * Time.deltaTime;
            acceleration = Vector3.zero;
            Vector3 next = transform.position + velocity * Time.deltaTime;
            bool landing = next.y <= 0 && !grounded;
            grounded = next.y <= 0;
            if (grounded)
                next.y = 0;
            transform.position = next;
            if (!grounded)
                return;
            Collision hit = new Collision { relativeVelocity = velocity };
            velocity = Vector3.zero;
            if (landing)
                foreach (Component part in gameObject.components.ToArray())
                    Engine.Call(part as MonoBehaviour, "OnCollisionEnter", hit);
        }
    }
}
