// Stand-in for the Unity engine, not the engine: box colliders, raycasts, rigidbodies that only
// carry a velocity (no gravity, no collisions) and a camera that casts rays; nothing is rendered.
using System;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Cast(ray, out hitInfo) && hitInfo.distance <= maxDistance;
        }

        internal abstract bool Cast(Ray ray, out RaycastHit hitInfo);
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;

        /// <summary>
        /// Slab test in the box's own space; a ray that starts inside the box does not hit it.
        /// </summary>
        internal override bool Cast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default;
            Quaternion inverse = Quaternion.Inverse(transform.rotation);
            Vector3 scale = Vector3.Scale(transform.lossyScale, size);
            Vector3 origin = Vector3.Divide(inverse * (ray.origin - transform.position), scale);
            Vector3 direction = Vector3.Divide(inverse * ray.direction, scale);
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            int axis = 0;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(direction[i]) < 1e-9f)
                {
                    if (Math.Abs(origin[i]) > 0.5f)
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (-0.5f - origin[i]) / direction[i], t2 = (0.5f - origin[i]) / direction[i];
                if (Math.Min(t1, t2) > near)
                {
                    near = Math.Min(t1, t2);
                    axis = i;
                }
                far = Math.Min(far, Math.Max(t1, t2));
            }
            if (near > far || near < 0)
            {
                return false;
            }
            Vector3 normal = Vector3.zero;
            normal[axis] = -Math.Sign(direction[axis]);
            hitInfo = new RaycastHit { point = ray.GetPoint(near), normal = (transform.rotation * normal).normalized, distance = near, collider = this };
            return true;
        }
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest hit over the colliders of active objects.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default;
            bool found = false;
            foreach (Collider collider in Engine.Active().OfType<Collider>())
            {
                if (collider.Cast(ray, out RaycastHit hit) && (!found || hit.distance < hitInfo.distance))
                {
                    hitInfo = hit;
                    found = true;
                }
            }
            return found;
        }
    }

    /// <summary>
    /// What the host sends with OnCollisionEnter; the scripts read nothing from it.
    /// </summary>
    public class Collision
    {
    }

    public enum ForceMode
    {
        Impulse
    }

    public class Rigidbody : Component
    {
        public float mass { get; set; } = 1;

        public bool isKinematic { get; set; }

        public Vector3 velocity { get; set; }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            velocity = velocity + force * (1f / mass);
        }

        public bool IsSleeping() => velocity.magnitude < 0.01f;
    }

    public enum DepthTextureMode
    {
        None,
        Depth,
        DepthNormals
    }

    public class Camera : Component
    {
        public const int pixelWidth = 800;
        public const int pixelHeight = 600;
        private const float fieldOfView = 60;

        public static Camera main => Engine.Active().OfType<Camera>().FirstOrDefault();

        public DepthTextureMode depthTextureMode { get; set; }

        /// <summary>
        /// A ray from the camera through a pixel; (0, 0) is the bottom left of the screen.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            float scale = (float)Math.Tan(fieldOfView * Math.PI / 360) / (pixelHeight / 2f);
            Vector3 local = new Vector3((position.x - pixelWidth / 2f) * scale, (position.y - pixelHeight / 2f) * scale, 1);
            return new Ray(transform.position, transform.rotation * local);
        }
    }
}
