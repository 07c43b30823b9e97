// Stand-in for the Unity engine's physics and camera (Unity can't be had here), kept plain: box
// colliders at their object's position with rotation ignored, rays, a rigidbody that falls and
// stops on solid colliders, and trigger messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// A box of the given size centred on its object's position.
    /// </summary>
    public class Collider : Component
    {
        public bool isTrigger;
        public Vector3 size = new Vector3(1f, 1f, 1f);

        internal bool Overlaps(Vector3 at, Collider other)
        {
            Vector3 d = at - other.transform.position;
            return Math.Abs(d.x) * 2f < size.x + other.size.x && Math.Abs(d.y) * 2f < size.y + other.size.y
                && Math.Abs(d.z) * 2f < size.z + other.size.z;
        }

        /// <summary>
        /// Distance along the unit direction at which the ray enters the box, or infinity.
        /// </summary>
        internal float Entry(Vector3 origin, Vector3 direction)
        {
            float[] o = { origin.x, origin.y, origin.z }, d = { direction.x, direction.y, direction.z };
            Vector3 p = transform.position;
            float[] c = { p.x, p.y, p.z }, h = { size.x / 2f, size.y / 2f, size.z / 2f };
            float near = 0f, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-6f)
                {
                    if (Math.Abs(o[i] - c[i]) >= h[i]) return float.PositiveInfinity;
                    continue;
                }
                float t1 = (c[i] - h[i] - o[i]) / d[i], t2 = (c[i] + h[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far ? near : float.PositiveInfinity;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public enum ForceMode
    {
        Impulse
    }

    /// <summary>
    /// A body of mass 1: gravity and impulses change its velocity, and a step that would sink it
    /// into a solid collider is not taken and ends its velocity.
    /// </summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 position => transform.position;
        public Quaternion rotation => transform.rotation;

        public void MovePosition(Vector3 position) => transform.position = position;
        public void MoveRotation(Quaternion rotation) => transform.rotation = rotation;
        public void AddForce(Vector3 force, ForceMode mode) => velocity += force;

        internal void Step()
        {
            velocity += Physics.gravity * Time.deltaTime;
            Vector3 next = transform.position + velocity * Time.deltaTime;
            Collider own = GetComponent<Collider>();
            if (own != null && Player.Active<Collider>().Any(c => c != own && !c.isTrigger && own.Overlaps(next, c))) velocity = Vector3.zero;
            else transform.position = next;
        }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        static HashSet<(Collider, Collider)> sTouching = new HashSet<(Collider, Collider)>();

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance);

        /// <summary>
        /// The nearest active collider on the ray within the distance, passing over colliders that
        /// hold the ray's start.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            float nearest = float.PositiveInfinity;
            foreach (Collider c in Player.Active<Collider>())
            {
                float d = c.Entry(origin, direction.normalized);
                if (d > 0f && d <= maxDistance && d < nearest)
                {
                    nearest = d;
                    hitInfo.collider = c;
                }
            }
            return hitInfo.collider != null;
        }

        /// <summary>
        /// Moves the bodies, then sends OnTriggerEnter / OnTriggerExit to both objects of a pair,
        /// one of them a trigger, that starts or stops overlapping.
        /// </summary>
        internal static void Simulate()
        {
            foreach (Rigidbody r in Player.Active<Rigidbody>()) r.Step();
            List<Collider> all = Player.Active<Collider>();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    if ((all[i].isTrigger || all[j].isTrigger) && all[i].Overlaps(all[i].transform.position, all[j])) now.Add((all[i], all[j]));
                }
            }
            foreach ((Collider a, Collider b) in now.Where(p => !sTouching.Contains(p)).ToList()) Touch("OnTriggerEnter", a, b);
            foreach ((Collider a, Collider b) in sTouching.Where(p => !now.Contains(p)).ToList()) Touch("OnTriggerExit", a, b);
            sTouching = now;
        }

        static void Touch(string message, Collider a, Collider b)
        {
            foreach ((Collider self, Collider other) in new[] { (a, b), (b, a) })
            {
                if (!self.gameObject.activeInHierarchy || !other.gameObject.activeInHierarchy) return;
                foreach (MonoBehaviour s in self.gameObject.mComponents.OfType<MonoBehaviour>().ToList()) Player.Send(s, message, other);
            }
        }
    }

    public class Camera : Component
    {
        /// <summary>
        /// The active camera tagged MainCamera.
        /// </summary>
        public static Camera main => Player.Active<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));

        /// <summary>
        /// Orthographic, one screen unit to one world unit: from the camera's position moved by
        /// (x, y), along its forward.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position) => new Ray(transform.position + new Vector3(position.x, position.y, 0f), transform.forward);
    }
}
