// Stand-in for the Unity engine: sphere colliders, rigidbodies, rays, trigger events, the camera and the mouse.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
    }

    // The one collider shape the levels use; its radius grows with the object's largest scale.
    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        public Vector3 center;

        internal Vector3 worldCenter => transform.position + transform.rotation * Vector3.Scale(transform.lossyScale, center);

        internal float worldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * System.Math.Max(System.Math.Abs(s.x), System.Math.Max(System.Math.Abs(s.y), System.Math.Abs(s.z)));
            }
        }
    }

    // Moves its object by velocity each frame; no gravity.
    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        // The nearest collider the ray meets within maxDistance.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity)
        {
            hitInfo = default;
            float nearest = maxDistance;
            foreach (SphereCollider sphere in Engine.All<SphereCollider>())
            {
                Vector3 offset = ray.origin - sphere.worldCenter;
                float b = Vector3.Dot(offset, ray.direction);
                float c = Vector3.Dot(offset, offset) - sphere.worldRadius * sphere.worldRadius;
                if (b * b - c < 0) continue;
                float distance = -b - Mathf.Sqrt(b * b - c);
                if (distance < 0 || distance >= nearest) continue;
                nearest = distance;
                hitInfo = new RaycastHit { collider = sphere, point = ray.origin + ray.direction * distance, distance = distance };
            }
            return hitInfo.collider != null;
        }

        // OnTriggerEnter on both objects' scripts when two colliders start to overlap and either is a trigger.
        internal static void Triggers()
        {
            List<SphereCollider> all = Engine.All<SphereCollider>().ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
            {
                if (!all[i].isTrigger) continue;
                for (int j = 0; j < all.Count; j++)
                {
                    SphereCollider a = all[i], b = all[j];
                    if (a.gameObject == b.gameObject || (b.isTrigger && j < i)) continue;
                    if (Vector3.Distance(a.worldCenter, b.worldCenter) > a.worldRadius + b.worldRadius) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    Engine.Send(a.gameObject, "OnTriggerEnter", b);
                    Engine.Send(b.gameObject, "OnTriggerEnter", a);
                }
            }
            touching = now;
        }

        // OnMouseOver on the scripts of the object under the pointer.
        internal static void MouseOver()
        {
            Camera camera = Camera.main;
            if (camera != null && Raycast(camera.ScreenPointToRay(Input.mousePosition), out RaycastHit hit))
                Engine.Send(hit.collider.gameObject, "OnMouseOver");
        }
    }

    // A plain orthographic camera: screen point (x, y) lies (x - pixelWidth / 2, y - pixelHeight / 2) pixels from
    // its centre, and orthographicSize is half the height it sees, in world units.
    public class Camera : Component
    {
        public float orthographicSize = 5;
        public int pixelWidth = 800;
        public int pixelHeight = 600;

        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unit = 2 * orthographicSize / pixelHeight;
            return transform.position + transform.rotation * new Vector3((position.x - pixelWidth / 2f) * unit, (position.y - pixelHeight / 2f) * unit, position.z);
        }

        public Ray ScreenPointToRay(Vector3 position) => new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0)), transform.rotation * Vector3.forward);
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        internal static int buttonDown = -1;

        // For the host: the button reads as pressed for the next frame only.
        public static void PressMouseButton(int button) => buttonDown = button;

        public static bool GetMouseButtonDown(int button) => button == buttonDown;
    }
}
