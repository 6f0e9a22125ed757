// Stand-in for Unity's built-in components and assets (Camera, renderers, materials, meshes, lights, audio,
// animation, particles, text): not Unity's code. Nothing is drawn or heard; they hold the data the scripts set
// and read, and the camera projects points as a perspective camera does.
using System;

namespace UnityEngine
{
    public partial class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;

        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>The enabled camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        /// <summary>A point of the view (0..1 across, 0..1 up) at depth z before the camera, in its own space.</summary>
        Vector3 ViewToLocal(float vx, float vy, float z)
        {
            float t = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector3((2f * vx - 1f) * t * aspect * z, (2f * vy - 1f) * t * z, z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 v) { return transform.position + transform.rotation * ViewToLocal(v.x, v.y, v.z); }
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float t = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float z = Math.Abs(local.z) < 1e-6f ? 1e-6f : local.z;
            return new Vector3((local.x / (t * aspect * z) + 1f) * 0.5f, (local.y / (t * z) + 1f) * 0.5f, local.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = WorldToViewportPoint(p);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }
        public Ray ViewportPointToRay(Vector3 v)
        {
            Vector3 near = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
            Vector3 far = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane + 1f));
            return new Ray(near, far - near);
        }
        public Ray ScreenPointToRay(Vector3 p) { return ViewportPointToRay(new Vector3(p.x / pixelWidth, p.y / pixelHeight, 0f)); }
    }

    public partial class Material : Object
    {
        public Color color = Color.white;
        public Vector2 mainTextureOffset;
        public Vector2 mainTextureScale = Vector2.one;
        public int renderQueue = 2000;

        public Material() { name = "Material"; }
        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            mainTextureOffset = source.mainTextureOffset;
            mainTextureScale = source.mainTextureScale;
            renderQueue = source.renderQueue;
        }

        /// <summary>
        /// Only "_MainTex" is stored here, and any other texture property name is ignored. Unity
        /// sets the offset of whichever texture property is named.
        /// </summary>
        public void SetTextureOffset(string property, Vector2 offset) { if (property == "_MainTex") mainTextureOffset = offset; }
        /// <summary>
        /// Only "_Color" reaches color here, and other color properties are dropped. Unity sets
        /// them on the material.
        /// </summary>
        public void SetColor(string property, Color c) { if (property == "_Color") color = c; }
    }

    public partial class Mesh : Object
    {
        public Bounds bounds = new Bounds(Vector3.zero, Vector3.one);
    }

    public partial class MeshFilter : Component
    {
        public Mesh sharedMesh;
        public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
    }

    /// <summary>Draws nothing. Its material is its own copy once a script asks for it, as in Unity.</summary>
    public partial class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        [NonSerialized] bool ownsMaterial;

        public Material material
        {
            get
            {
                if (!ownsMaterial)
                {
                    sharedMaterial = sharedMaterial != null ? new Material(sharedMaterial) : new Material();
                    ownsMaterial = true;
                }
                return sharedMaterial;
            }
            set { sharedMaterial = value; ownsMaterial = true; }
        }

        /// <summary>A unit cube under the object's pose (or the mesh's bounds), in world space.</summary>
        public Bounds bounds
        {
            get
            {
                MeshFilter f = GetComponent<MeshFilter>();
                Bounds local = f != null && f.sharedMesh != null ? f.sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.one);
                Vector3 s = transform.lossyScale;
                // Scale is applied but rotation is not, so a rotated object gets its unrotated
                // box. Unity's bounds enclose the rotated mesh.
                Vector3 size = Vector3.Scale(local.size, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
                return new Bounds(transform.TransformPoint(local.center), size);
            }
        }
    }

    public partial class MeshRenderer : Renderer { }

    public partial class TrailRenderer : Renderer
    {
        public float time = 5f, startWidth = 1f, endWidth;
    }

    public enum LightType { Point }

    public partial class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1f;
        public float range = 10f;
        public LightType type = LightType.Point;
    }

    public partial class AudioClip : Object
    {
        public float length = 1f;
        public static AudioClip Create(string name, float length) { return new AudioClip { name = name, length = length }; }
    }

    /// <summary>Plays nothing; knows its clip, volume, pitch, loop and whether it is playing.</summary>
    public partial class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        [NonSerialized] bool playing;
        [NonSerialized] float startedAt;

        public bool isPlaying
        {
            get
            {
                if (!playing || clip == null) return false;
                if (loop) return true;
                return Time.realtimeSinceStartup - startedAt < clip.length / Math.Max(Math.Abs(pitch), 0.01f);
            }
        }
        public void Play() { playing = true; startedAt = Time.realtimeSinceStartup; }
        public void Stop() { playing = false; }
        /// <summary>
        /// Empty in this stub: no sound and no change to isPlaying. Unity plays the clip once on
        /// this source.
        /// </summary>
        public void PlayOneShot(AudioClip c, float volumeScale = 1f) { }
    }

    /// <summary>Plays nothing.</summary>
    public partial class Animation : Behaviour
    {
        /// <summary>
        /// Empty in this stub, while Unity starts fading to the named animation.
        /// </summary>
        public void CrossFade(string name) { }
    }

    public partial class ParticleSystem : Component
    {
        public void Play() { }
        public void Clear() { }
    }
}
