// Stand-in for the Unity engine (UnityEngine): an orthographic camera, box colliders, ray casts
// and rigidbodies that move with their velocity. No physics engine is rebuilt.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        /// <summary>The enabled camera of an active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (var go in World.objects.ToArray())
                {
                    var camera = go.GetComponent<Camera>();
                    if (camera != null && camera.isActiveAndEnabled && go.tag == "MainCamera")
                        return camera;
                }
                return null;
            }
        }

        private float HalfWidth => orthographicSize * Screen.width / Screen.height;

        public Ray ScreenPointToRay(Vector3 pos)
        {
            float x = (pos.x / Screen.width * 2f - 1f) * HalfWidth;
            float y = (pos.y / Screen.height * 2f - 1f) * orthographicSize;
            return new Ray(transform.TransformPoint(new Vector3(x, y, 0f)), transform.forward);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var local = transform.InverseTransformPoint(position);
            return new Vector3((local.x / HalfWidth + 1f) / 2f * Screen.width, (local.y / orthographicSize + 1f) / 2f * Screen.height, local.z);
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        internal virtual bool Raycast(Ray ray, out float distance)
        {
            distance = 0f;
            return false;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        /// <summary>Slab test in the collider's own space.</summary>
        internal override bool Raycast(Ray ray, out float distance)
        {
            var origin = transform.InverseTransformPoint(ray.origin) - center;
            var direction = Quaternion.Inverse(transform.rotation) * ray.direction;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int axis = 0; axis < 3; axis++)
            {
                float o = Axis(origin, axis), d = Axis(direction, axis), half = Axis(size, axis) / 2f;
                if (Math.Abs(d) < 1e-8f)
                {
                    if (Math.Abs(o) > half)
                    {
                        distance = 0f;
                        return false;
                    }
                    continue;
                }
                float t1 = (-half - o) / d, t2 = (half - o) / d;
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            distance = Math.Max(near, 0f);
            return near <= far && far >= 0f;
        }

        private static float Axis(Vector3 v, int axis) => axis == 0 ? v.x : axis == 1 ? v.y : v.z;
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform => collider?.transform;
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        /// <summary>The nearest enabled collider of an active object along the ray.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default(RaycastHit);
            bool found = false;
            foreach (var go in World.objects.ToArray())
            {
                if (!go.activeInHierarchy)
                    continue;
                foreach (var collider in go.GetComponents<Collider>())
                {
                    if (collider.enabled && collider.Raycast(ray, out float distance) && (!found || distance < hitInfo.distance))
                    {
                        found = true;
                        hitInfo = new RaycastHit { collider = collider, distance = distance, point = ray.GetPoint(distance) };
                    }
                }
            }
            return found;
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }

        /// <summary>A push over one physics step of 0.02 s on a body of mass 1, as Unity's default force mode gives.</summary>
        public void AddForce(Vector3 force)
        {
            if (!isKinematic)
                velocity += force * 0.02f;
        }

        public void AddTorque(Vector3 torque)
        {
            if (!isKinematic)
                angularVelocity += torque * 0.02f;
        }

        internal void Step(float deltaTime)
        {
            if (isKinematic)
                return;
            transform.position += velocity * deltaTime;
            transform.rotation = Quaternion.Euler(angularVelocity * (deltaTime * Mathf.Rad2Deg)) * transform.rotation;
        }
    }
}
