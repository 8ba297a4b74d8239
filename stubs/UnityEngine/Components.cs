// Stand-in for the engine's built-in components and assets: renderers with per-renderer
// materials, meshes, colliders that raycasts test in x/y, the orthographic camera (1 unit = 1
// pixel), audio that prints what starts, Animation, ParticleSystem and TextMesh.
using System;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        Color[] mPixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            mPixels = new Color[width * height];
        }

        public void SetPixel(int x, int y, Color color) { mPixels[y * width + x] = color; }
        public Color[] GetPixels() { return (Color[])mPixels.Clone(); }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;

        public Material() { }
        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            mainTexture = source.mainTexture;
        }

        public void SetTexture(string property, Texture texture)
        {
            if (property == "_MainTex")
                mainTexture = texture;
        }

        public void SetColor(string property, Color value)
        {
            if (property == "_Color")
                color = value;
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; private set; }
    }

    public class AudioClip : Object { }

    public enum MeshTopology { Triangles, Lines, LineStrip }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
        public Vector2[] uv;
        public Vector3[] normals;
        public Color[] colors;
        public Bounds bounds;

        // Only triangles take part in raycasts; lines are drawn and nothing else.
        public void SetIndices(int[] indices, MeshTopology topology, int submesh)
        {
            if (topology == MeshTopology.Triangles)
                triangles = indices;
        }

        public void RecalculateBounds()
        {
            bounds = new Bounds(vertices.Length > 0 ? vertices[0] : Vector3.zero, Vector3.zero);
            foreach (Vector3 v in vertices)
                bounds.Encapsulate(v);
        }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;

        internal override bool localBounds(out Bounds b)
        {
            b = mesh != null ? mesh.bounds : new Bounds();
            return mesh != null;
        }
    }

    public class Renderer : Behaviour
    {
        public Material sharedMaterial;
        bool mOwnMaterial;

        // The first read makes this renderer's own copy, so changes don't reach other renderers.
        public Material material
        {
            get
            {
                if (!mOwnMaterial && sharedMaterial != null)
                    sharedMaterial = new Material(sharedMaterial);
                mOwnMaterial = true;
                return sharedMaterial;
            }
            set
            {
                sharedMaterial = value;
                mOwnMaterial = false;
            }
        }

        // World bounds of what the object draws.
        public Bounds bounds
        {
            get
            {
                Bounds local = new Bounds();
                foreach (Component c in gameObject.mComponents)
                    if (c.localBounds(out local))
                        break;
                Bounds world = new Bounds(transform.TransformPoint(local.min), Vector3.zero);
                world.Encapsulate(transform.TransformPoint(local.max));
                world.Encapsulate(transform.TransformPoint(new Vector3(local.min.x, local.max.y, local.center.z)));
                world.Encapsulate(transform.TransformPoint(new Vector3(local.max.x, local.min.y, local.center.z)));
                return world;
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public abstract class Collider : Behaviour
    {
        internal abstract bool holds(Vector2 local);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size;

        internal override bool holds(Vector2 p)
        {
            return Mathf.Abs(p.x - center.x) <= size.x * 0.5f && Mathf.Abs(p.y - center.y) <= size.y * 0.5f;
        }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;

        internal override bool holds(Vector2 p)
        {
            if (sharedMesh == null)
                return false;
            Vector3[] v = sharedMesh.vertices;
            int[] t = sharedMesh.triangles;
            for (int i = 0; i + 2 < t.Length; i += 3)
            {
                float d1 = side(p, v[t[i]], v[t[i + 1]]), d2 = side(p, v[t[i + 1]], v[t[i + 2]]), d3 = side(p, v[t[i + 2]], v[t[i]]);
                if (!((d1 < 0 || d2 < 0 || d3 < 0) && (d1 > 0 || d2 > 0 || d3 > 0)))
                    return true;
            }
            return false;
        }

        static float side(Vector2 p, Vector2 a, Vector2 b) { return (p.x - b.x) * (a.y - b.y) - (a.x - b.x) * (p.y - b.y); }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public static class Physics
    {
        // Along the view: the nearest enabled collider of an active object under the ray's point.
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit();
            float nearest = float.MaxValue;
            foreach (Collider c in Object.FindObjectsOfType(typeof(Collider)))
            {
                float z = c.transform.position.z;
                if (c.enabled && z < nearest && c.holds(c.transform.InverseTransformPoint(ray.origin)))
                {
                    nearest = z;
                    hit.collider = c;
                }
            }
            return hit.collider != null;
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main { get { return (Camera)Object.FindObjectOfType(typeof(Camera)); } }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(p.x - Screen.width * 0.5f + c.x, p.y - Screen.height * 0.5f + c.y, c.z + p.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 p)
        {
            return ScreenToWorldPoint(new Vector3(p.x * Screen.width, p.y * Screen.height, p.z));
        }

        public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(p), Vector3.forward); }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute, playOnAwake = true;
        public bool isPlaying { get; private set; }

        public void PlayOneShot(AudioClip shot) { announce(shot); }

        public void Play()
        {
            isPlaying = true;
            announce(clip);
        }

        public void Stop() { isPlaying = false; }

        void announce(AudioClip sound)
        {
            if (sound != null && !mute)
                Console.WriteLine("sound: " + sound.name);
        }
    }

    public class Animation : Behaviour
    {
        bool mStopped;
        public bool isPlaying { get { return !mStopped; } }
        public void Stop() { mStopped = true; }
    }

    public class ParticleSystem : Component
    {
        bool mEmitting = true;

        public struct EmissionModule
        {
            internal ParticleSystem mSystem;
            public bool enabled { get { return mSystem.mEmitting; } set { mSystem.mEmitting = value; } }
        }

        public EmissionModule emission { get { return new EmissionModule { mSystem = this }; } }
    }

    public class TextMesh : Component
    {
        public string text;
    }
}
