// Stand-in for the Unity engine: cameras (projection maths only, nothing is drawn), art holders and
// raycasts against sphere colliders.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>The screen: a fixed 1280x720.</summary>
    public static class Screen
    {
        public static int width => 1280;
        public static int height => 720;
    }

    /// <summary>A view of the scene; its screen is its target texture, else the Screen.</summary>
    public class Camera : Behaviour
    {
        public RenderTexture targetTexture;
        public bool orthographic;
        public float orthographicSize = 5, fieldOfView = 60, nearClipPlane = 0.3f, farClipPlane = 1000;

        public int pixelWidth => targetTexture != null ? targetTexture.width : Screen.width;
        public int pixelHeight => targetTexture != null ? targetTexture.height : Screen.height;
        public float aspect => (float)pixelWidth / pixelHeight;

        /// <summary>The world point at view coordinates (-1..1, -1..1) and the given depth along forward.</summary>
        Vector3 At(float nx, float ny, float depth)
        {
            Quaternion r = transform.rotation;
            float h = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2) * depth;
            return transform.position + r * new Vector3(nx * h * aspect, ny * h, depth);
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            float nx = pos.x / pixelWidth * 2 - 1, ny = pos.y / pixelHeight * 2 - 1;
            Vector3 origin = At(nx, ny, nearClipPlane);
            return new Ray(origin, orthographic ? transform.forward : origin - transform.position);
        }

        /// <summary>Pixels from the bottom left; z is the depth along the camera's forward.</summary>
        public Vector3 WorldToScreenPoint(Vector3 pos)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (pos - transform.position);
            float h = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2) * v.z;
            return new Vector3((v.x / (h * aspect) + 1) / 2 * pixelWidth, (v.y / h + 1) / 2 * pixelHeight, v.z);
        }
    }

    /// <summary>A picture; loaded art is a blank one named after its path.</summary>
    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    /// <summary>A blank render target; temporary ones are pooled by size.</summary>
    public class RenderTexture : Texture
    {
        static readonly List<RenderTexture> _free = new List<RenderTexture>();
        public int depth;

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
        }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0)
        {
            RenderTexture t = _free.Find(f => f.width == width && f.height == height && f.depth == depthBuffer);
            _free.Remove(t);
            return t ?? new RenderTexture(width, height, depthBuffer);
        }

        public static void ReleaseTemporary(RenderTexture temp) => _free.Add(temp);
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
        public Texture mainTexture;

        public Material(Material source)
        {
            name = source.name;
            mainTexture = source.mainTexture;
        }

        internal Material()
        {
        }
    }

    /// <summary>Draws with its materials; materials gives this renderer's own copies of the shared ones.</summary>
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] sharedMaterials = { new Material { name = "Default-Material" } };
        [System.NonSerialized] Material[] _materials;

        public Material[] materials
        {
            get => _materials ??= sharedMaterials.Select(m => new Material(m) { name = m.name + " (Instance)" }).ToArray();
            set => _materials = value;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;

        /// <summary>Distance along the ray to where it enters the shape; rays from inside miss.</summary>
        internal abstract bool Hit(Ray ray, out float distance);
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        public Vector3 center;

        internal override bool Hit(Ray ray, out float distance)
        {
            Vector3 oc = ray.origin - (transform.position + transform.rotation * center);
            float b = Vector3.Dot(oc, ray.direction), disc = b * b - oc.sqrMagnitude + radius * radius;
            distance = disc < 0 ? -1 : -b - Mathf.Sqrt(disc);
            return distance >= 0;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        /// <summary>The nearest hit within maxDistance among the enabled colliders of active objects
        /// whose layer is in layerMask.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default(RaycastHit);
            bool found = false;
            foreach (GameObject g in Transform._roots.ToArray().SelectMany(r => r.Tree(false)))
            {
                foreach (Collider c in g.GetComponents<Collider>())
                {
                    if (c.enabled && (layerMask & 1 << g.layer) != 0 && c.Hit(ray, out float d) && d <= maxDistance && (!found || d < hitInfo.distance))
                    {
                        found = true;
                        hitInfo = new RaycastHit { point = ray.GetPoint(d), distance = d, collider = c };
                    }
                }
            }
            return found;
        }
    }
}
