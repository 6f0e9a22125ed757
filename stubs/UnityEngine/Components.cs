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
        public float farClipPlane = 1000f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public Color backgroundColor = Color.black;
        public float depth;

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
            if (orthographic) return new Vector3((2f * vx - 1f) * orthographicSize * aspect, (2f * vy - 1f) * orthographicSize, z);
            float t = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector3((2f * vx - 1f) * t * aspect * z, (2f * vy - 1f) * t * z, z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 v) { return transform.position + transform.rotation * ViewToLocal(v.x, v.y, v.z); }
        public Vector3 ScreenToWorldPoint(Vector3 p) { return ViewportToWorldPoint(new Vector3(p.x / pixelWidth, p.y / pixelHeight, p.z)); }
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            if (orthographic) return new Vector3((local.x / (orthographicSize * aspect) + 1f) * 0.5f, (local.y / orthographicSize + 1f) * 0.5f, local.z);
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

    public partial class Texture : Object { public int width, height; }
    public partial class Texture2D : Texture { }

    public partial class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public partial class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        public Vector2 mainTextureOffset;
        public Vector2 mainTextureScale = Vector2.one;
        public Shader shader;
        public int renderQueue = 2000;
        readonly System.Collections.Generic.Dictionary<string, object> properties = new System.Collections.Generic.Dictionary<string, object>();

        public Material() { name = "Material"; }
        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            mainTexture = source.mainTexture;
            mainTextureOffset = source.mainTextureOffset;
            mainTextureScale = source.mainTextureScale;
            shader = source.shader;
            renderQueue = source.renderQueue;
            foreach (var p in source.properties) properties[p.Key] = p.Value;
        }
        public Material(Shader shader) : this() { this.shader = shader; }

        public void SetTextureOffset(string property, Vector2 offset) { if (property == "_MainTex") mainTextureOffset = offset; else properties[property + "_ST"] = offset; }
        public Vector2 GetTextureOffset(string property) { object v; return property == "_MainTex" ? mainTextureOffset : properties.TryGetValue(property + "_ST", out v) ? (Vector2)v : Vector2.zero; }
        public void SetColor(string property, Color c) { if (property == "_Color") color = c; else properties[property] = c; }
        public Color GetColor(string property) { object v; return property == "_Color" ? color : properties.TryGetValue(property, out v) ? (Color)v : Color.clear; }
        public void SetFloat(string property, float f) { properties[property] = f; }
        public float GetFloat(string property) { object v; return properties.TryGetValue(property, out v) ? (float)v : 0f; }
        public bool HasProperty(string property) { return property == "_Color" || property == "_MainTex" || properties.ContainsKey(property); }
    }

    public partial class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
        public Vector2[] uv = new Vector2[0];
        public Color[] colors = new Color[0];
        public Bounds bounds = new Bounds(Vector3.zero, Vector3.one);
        public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; colors = new Color[0]; }
        public void RecalculateBounds()
        {
            if (vertices.Length == 0) { bounds = new Bounds(Vector3.zero, Vector3.zero); return; }
            Bounds b = new Bounds(vertices[0], Vector3.zero);
            foreach (Vector3 v in vertices) b.Encapsulate(v);
            bounds = b;
        }
        public void RecalculateNormals() { }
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
        public bool castShadows, receiveShadows;
        public int sortingOrder;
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
        public Material[] materials { get { return new[] { material }; } set { material = value.Length > 0 ? value[0] : null; } }
        public Material[] sharedMaterials { get { return new[] { sharedMaterial }; } set { sharedMaterial = value.Length > 0 ? value[0] : null; } }
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }

        /// <summary>A unit cube under the object's pose (or the mesh's bounds), in world space.</summary>
        public Bounds bounds
        {
            get
            {
                MeshFilter f = GetComponent<MeshFilter>();
                Bounds local = f != null && f.sharedMesh != null ? f.sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.one);
                Vector3 s = transform.lossyScale;
                Vector3 size = Vector3.Scale(local.size, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
                return new Bounds(transform.TransformPoint(local.center), size);
            }
        }
    }

    public partial class MeshRenderer : Renderer { }
    public partial class SkinnedMeshRenderer : Renderer { }

    public partial class LineRenderer : Renderer
    {
        public bool useWorldSpace = true;
        public Vector3[] positions = new Vector3[0];
        public float startWidth = 1f, endWidth = 1f;
        public Color startColor = Color.white, endColor = Color.white;
        public void SetVertexCount(int count) { Array.Resize(ref positions, count); }
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
    }

    public partial class TrailRenderer : Renderer
    {
        public float time = 5f, startWidth = 1f, endWidth;
    }

    public enum LightType { Spot, Directional, Point, Area }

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

    public static partial class AudioListener
    {
        public static float volume = 1f;
        public static bool pause;
    }

    /// <summary>Plays nothing; knows its clip, volume, pitch, loop and whether it is playing.</summary>
    public partial class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        [NonSerialized] bool playing;
        [NonSerialized] float startedAt;
        [NonSerialized] public AudioClip lastOneShot;

        public bool isPlaying
        {
            get
            {
                if (!playing || clip == null) return false;
                if (loop) return true;
                return Time.realtimeSinceStartup - startedAt < clip.length / Math.Max(Math.Abs(pitch), 0.01f);
            }
        }
        public float time { get { return playing && clip != null ? (Time.realtimeSinceStartup - startedAt) % Math.Max(clip.length, 0.001f) : 0f; } set { startedAt = Time.realtimeSinceStartup - value; } }
        public void Play() { playing = true; startedAt = Time.realtimeSinceStartup; }
        public void Play(ulong delay) { Play(); }
        public void Stop() { playing = false; }
        public void Pause() { playing = false; }
        public void PlayOneShot(AudioClip c, float volumeScale = 1f) { lastOneShot = c; }
        public static void PlayClipAtPoint(AudioClip c, Vector3 position, float volume = 1f) { }
    }

    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8 }

    public partial class AnimationClip : Object { public float length = 1f; public WrapMode wrapMode; }

    public partial class AnimationState
    {
        public string name;
        public float speed = 1f, time, weight = 1f;
        public bool enabled;
        public WrapMode wrapMode;
        public float length = 1f;
        public float normalizedTime { get { return length > 0f ? time / length : 0f; } set { time = value * length; } }
    }

    public partial class Animation : Behaviour
    {
        public AnimationClip clip;
        public WrapMode wrapMode;
        public bool playAutomatically = true;
        [NonSerialized] readonly System.Collections.Generic.Dictionary<string, AnimationState> states = new System.Collections.Generic.Dictionary<string, AnimationState>();
        [NonSerialized] string playingName;

        public AnimationState this[string name]
        {
            get
            {
                AnimationState s;
                if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState { name = name };
                return s;
            }
        }
        public bool isPlaying { get { return playingName != null; } }
        public bool IsPlaying(string name) { return playingName == name; }
        public bool Play() { playingName = clip != null ? clip.name : ""; return true; }
        public bool Play(string name) { playingName = name; this[name].time = 0f; return true; }
        public void CrossFade(string name) { Play(name); }
        public void Stop() { playingName = null; }
        public void Stop(string name) { if (playingName == name) playingName = null; }
    }

    public partial class ParticleSystem : Component
    {
        public float emissionRate = 10f;
        public bool enableEmission = true;
        public bool loop = true;
        public float duration = 5f;
        public Color startColor = Color.white;
        public float startSize = 1f, startSpeed = 5f, startLifetime = 5f, playbackSpeed = 1f;
        [NonSerialized] bool playing = true;
        [NonSerialized] int emitted;
        public bool isPlaying { get { return playing; } }
        public bool isStopped { get { return !playing; } }
        public int particleCount { get { return emitted; } }
        public void Play() { playing = true; }
        public void Stop() { playing = false; }
        public void Pause() { playing = false; }
        public void Clear() { emitted = 0; }
        public void Emit(int count) { emitted += count; }
    }

    public partial class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public partial class GUIText : Behaviour
    {
        public string text = "";
    }
}
