// A stand-in for the Unity engine: cameras, renderers, colliders and physics queries, with no rendering and no simulation.
namespace UnityEngine
{
    /// <summary>
    /// Holds camera, renderer, collider and rigidbody settings as plain data and answers raycasts
    /// against sphere colliders.
    /// </summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        // The enabled camera on an active object tagged MainCamera
        public static Camera main
        {
            get
            {
                foreach (GameObject g in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera c = g.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }
    }

    public class Material
    {
        public Color color;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class Rigidbody : Component
    {
        /// <summary>
        /// Nothing moves the body by its velocity or by gravity here, unlike Unity's physics, which
        /// integrates both each step.
        /// </summary>
        public Vector3 velocity;
        public bool useGravity = true;
    }

    public struct ContactPoint
    {
        public Vector3 normal;
    }

    // What Unity's part hands to OnCollisionEnter, OnCollisionStay and OnCollisionExit
    public class Collision
    {
        public GameObject gameObject;
        public Collider collider;
        public ContactPoint[] contacts;

        public Collision(GameObject other, Vector3 normal)
        {
            gameObject = other;
            collider = other.GetComponent<Collider>();
            contacts = new ContactPoint[] { new ContactPoint { normal = normal } };
        }

        public Transform transform { get { return gameObject.transform; } }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public class Physics
    {
        // The nearest enabled sphere on an active object along the ray
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            foreach (GameObject g in Engine.objects)
            {
                // Only sphere colliders are tested here, so other collider types never block the
                // ray, unlike Unity, which also hits box, capsule and mesh colliders.
                SphereCollider s = g.GetComponent<SphereCollider>();
                if (s == null || !s.enabled || !g.activeInHierarchy)
                {
                    continue;
                }
                Vector3 to = g.transform.position - ray.origin;
                float along = Vector3.Dot(to, ray.direction);
                float miss = to.sqrMagnitude - along * along;
                if (miss > s.radius * s.radius)
                {
                    continue;
                }
                float distance = along - Mathf.Sqrt(s.radius * s.radius - miss);
                if (distance >= 0 && distance <= maxDistance)
                {
                    maxDistance = distance;
                    hitInfo.collider = s;
                }
            }
            return hitInfo.collider != null;
        }

        // No collisions are simulated, so there are none to change
        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore)
        {
        }
    }
}
