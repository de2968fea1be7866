// Stand-in for the game engine: input, screen, camera, colliders and raycasts, and the UI event
// system. Input reads what UnityEngine.Host feeds.
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
    }

    public class Gyroscope
    {
        public bool enabled;

        public Vector3 rotationRate
        {
            get { return Host.gyroRotationRate; }
        }
    }

    public static class Input
    {
        public static Gyroscope gyro { get; } = new Gyroscope();

        /// <summary>Never null.</summary>
        public static Touch[] touches
        {
            get { return Host.touches.ToArray(); }
        }

        public static int touchCount
        {
            get { return Host.touches.Count; }
        }

        public static Vector3 mousePosition
        {
            get { return Host.mousePosition; }
        }

        public static Vector3 acceleration
        {
            get { return Host.acceleration; }
        }

        /// <summary>True in the frame the button went down.</summary>
        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && Host.mouseDown;
        }

        /// <summary>True in the frame the button went up.</summary>
        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && Host.mouseUp;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return Host.keyThisFrame == key;
        }
    }

    public static class SystemInfo
    {
        public static bool supportsGyroscope
        {
            get { return Host.supportsGyroscope; }
        }
    }

    public static class Screen
    {
        public static int width
        {
            get { return Host.screenWidth; }
        }

        public static int height
        {
            get { return Host.screenHeight; }
        }
    }

    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;

        /// <summary>The enabled camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera"); }
        }

        /// <summary>The point's offset from the camera's axis in world units per unit of depth
        /// (perspective) or in world units (orthographic).</summary>
        Vector3 Offset(Vector3 position)
        {
            float lX = position.x / Screen.width * 2f - 1f;
            float lY = position.y / Screen.height * 2f - 1f;
            float lHeight = orthographic ? orthographicSize : (float)System.Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float lAspect = (float)Screen.width / Screen.height;
            return transform.rotation * new Vector3(lX * lHeight * lAspect, lY * lHeight, 0f);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 lForward = transform.rotation * Vector3.forward;
            if (orthographic)
            {
                return new Ray(transform.position + Offset(position), lForward);
            }
            return new Ray(transform.position, lForward + Offset(position));
        }

        /// <summary>The point position.z in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 lForward = transform.rotation * Vector3.forward;
            if (orthographic)
            {
                return transform.position + Offset(position) + lForward * position.z;
            }
            return transform.position + (lForward + Offset(position)) * position.z;
        }
    }

    /// <summary>A 3D collider: a box sized by its transform's scale, rotation ignored.</summary>
    public class Collider : Component
    {
        public bool enabled = true;

        public Bounds bounds
        {
            get { return new Bounds(transform.position, Abs(transform.lossyScale)); }
        }

        internal static Vector3 Abs(Vector3 v)
        {
            return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z));
        }
    }

    public class BoxCollider : Collider
    {
    }

    /// <summary>A 2D box sized by its transform's scale, with no depth, at the transform's z.</summary>
    public class BoxCollider2D : Behaviour
    {
        public Bounds bounds
        {
            get
            {
                Vector3 lSize = Collider.Abs(transform.lossyScale);
                lSize.z = 0f;
                return new Bounds(transform.position, lSize);
            }
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    public struct RaycastHit2D
    {
        public BoxCollider2D collider { get; internal set; }
    }

    public static class Physics
    {
        /// <summary>The nearest enabled collider on an active object along the ray.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float lNearest = float.MaxValue;
            foreach (Collider lCollider in Object.FindObjectsOfType<Collider>())
            {
                float lDistance;
                if (lCollider.enabled && Hit(ray.origin, ray.direction, lCollider.bounds, 3, out lDistance) && lDistance < lNearest)
                {
                    lNearest = lDistance;
                    hitInfo.collider = lCollider;
                }
            }
            return hitInfo.collider != null;
        }

        /// <summary>Slab test of a ray against a box on the first axes; the distance along it.</summary>
        internal static bool Hit(Vector3 origin, Vector3 direction, Bounds box, int axes, out float distance)
        {
            float lNear = 0f;
            float lFar = float.MaxValue;
            float[] lOrigin = { origin.x, origin.y, origin.z };
            float[] lDirection = { direction.x, direction.y, direction.z };
            float[] lMin = { box.min.x, box.min.y, box.min.z };
            float[] lMax = { box.max.x, box.max.y, box.max.z };
            for (int i = 0; i < axes; i++)
            {
                if (System.Math.Abs(lDirection[i]) < 1E-07f)
                {
                    if (lOrigin[i] < lMin[i] || lOrigin[i] > lMax[i])
                    {
                        distance = 0f;
                        return false;
                    }
                    continue;
                }
                float lA = (lMin[i] - lOrigin[i]) / lDirection[i];
                float lB = (lMax[i] - lOrigin[i]) / lDirection[i];
                lNear = System.Math.Max(lNear, System.Math.Min(lA, lB));
                lFar = System.Math.Min(lFar, System.Math.Max(lA, lB));
            }
            distance = lNear;
            return lNear <= lFar;
        }
    }

    public static class Physics2D
    {
        /// <summary>The first enabled 2D collider on an active object that holds the origin or
        /// lies along the direction: the nearest, and of those at the same distance the one with
        /// the lowest z (in front for a camera looking along +z). A null collider when none.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            RaycastHit2D lHit = new RaycastHit2D();
            float lNearest = float.MaxValue;
            foreach (BoxCollider2D lCollider in Object.FindObjectsOfType<BoxCollider2D>())
            {
                float lDistance;
                if (!lCollider.enabled || !Physics.Hit(origin, direction, lCollider.bounds, 2, out lDistance))
                {
                    continue;
                }
                if (lDistance < lNearest || (lDistance == lNearest && lCollider.transform.position.z < lHit.collider.transform.position.z))
                {
                    lNearest = lDistance;
                    lHit.collider = lCollider;
                }
            }
            return lHit;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        /// <summary>The enabled event system on an active object, or null.</summary>
        public static EventSystem current
        {
            get { return Object.FindObjectsOfType<EventSystem>().FirstOrDefault(e => e.enabled); }
        }

        /// <summary>Whether the pointer is over UI, as the host set it.</summary>
        public bool IsPointerOverGameObject()
        {
            return Host.pointerOverUI;
        }
    }
}
