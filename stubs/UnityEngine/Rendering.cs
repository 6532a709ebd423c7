// Stand-in for UnityEngine's camera, renderers, sprites, materials and particle systems: plain records of their values;
// nothing is drawn. The camera maps screen, viewport and world points orthographically.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public Color backgroundColor = Color.black;
        public int cullingMask = -1;
        public float depth;

        /// <summary>The first enabled camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (Object o in Engine.FindObjects(typeof(Camera), false))
                {
                    Camera c = (Camera)o;
                    if (c.enabled && c.CompareTag("MainCamera")) return c;
                }
                return null;
            }
        }

        public float aspect { get { return (float)Screen.width / Screen.height; } }
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }

        Vector2 WorldSize { get { return new Vector2(orthographicSize * 2f * aspect, orthographicSize * 2f); } }

        /// <summary>
        /// Unity projects through fieldOfView when orthographic is false and follows the camera's
        /// rotation. These mappings always use orthographicSize with an unrotated view, so a
        /// perspective or turned camera gives results unlike the engine's.
        /// </summary>
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 p = transform.position;
            Vector2 size = WorldSize;
            return new Vector3(p.x + (v.x - 0.5f) * size.x, p.y + (v.y - 0.5f) * size.y, p.z + v.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 w)
        {
            Vector3 p = transform.position;
            Vector2 size = WorldSize;
            return new Vector3((w.x - p.x) / size.x + 0.5f, (w.y - p.y) / size.y + 0.5f, w.z - p.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 s) { return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }

        public Vector3 ViewportToScreenPoint(Vector3 v) { return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }

        public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(ScreenToViewportPoint(s)); }

        public Vector3 WorldToScreenPoint(Vector3 w) { return ViewportToScreenPoint(WorldToViewportPoint(w)); }
    }

    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class RenderTexture : Texture
    {
    }

    public class Shader : Object
    {
        /// <summary>
        /// Unity returns null for a shader name it cannot find; here every name gives a new Shader.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public Shader shader;
        public Color color = Color.white;
        public Texture mainTexture;

        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; color = source.color; mainTexture = source.mainTexture; properties = new Dictionary<string, object>(source.properties); }

        public void SetFloat(string name, float value) { properties[name] = value; }
        public float GetFloat(string name) { return properties.TryGetValue(name, out object v) ? (float)v : 0f; }
        public void SetInt(string name, int value) { properties[name] = (float)value; }
        public void SetColor(string name, Color value) { properties[name] = value; }
        public Color GetColor(string name) { return properties.TryGetValue(name, out object v) ? (Color)v : Color.white; }
        public void SetTexture(string name, Texture value) { properties[name] = value; }
        public bool HasProperty(string name) { return properties.ContainsKey(name); }
    }

    public static class Graphics
    {
        /// <summary>
        /// Unity copies source into dest, through mat in the other overload. Both overloads here do
        /// nothing, so dest keeps its contents.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }

    public class Sprite : Object
    {
        public Rect rect;
        public Vector2 pivot;
        public float pixelsPerUnit = 100f;
        public Texture2D texture;

        /// <summary>
        /// Unity offsets the bounds' center from the pivot; here the center is always the origin,
        /// whatever pivot holds.
        /// </summary>
        public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0)); } }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot };
        }
    }

    public class Renderer : Component
    {
        Material instanceMaterial;

        public bool enabled = true;
        public Material sharedMaterial;
        public string sortingLayerName = "Default";
        public int sortingLayerID;
        public int sortingOrder;

        /// <summary>Reading it gives this renderer its own copy of the shared material, as the engine does.</summary>
        public Material material
        {
            get
            {
                if (instanceMaterial == null)
                {
                    instanceMaterial = sharedMaterial != null ? new Material(sharedMaterial) : new Material((Shader)null);
                    sharedMaterial = instanceMaterial;
                }
                return instanceMaterial;
            }
            set { instanceMaterial = value; sharedMaterial = value; }
        }

        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }

        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public enum SpriteDrawMode
    {
        Simple,
        Sliced,
        Tiled
    }

    public enum SpriteMaskInteraction
    {
        None,
        VisibleInsideMask,
        VisibleOutsideMask
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
        public bool flipY;
        public SpriteDrawMode drawMode;
        public Vector2 size = Vector2.one;
        public SpriteMaskInteraction maskInteraction;

        /// <summary>The sprite's size (or 1x1 without one) scaled by the transform, around its position.</summary>
        public override Bounds bounds
        {
            get
            {
                Vector3 s = sprite != null ? sprite.bounds.size : Vector3.one;
                Vector3 scale = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x * scale.x), Mathf.Abs(s.y * scale.y), 0));
            }
        }
    }

    public class LineRenderer : Renderer
    {
        public int positionCount;
        /// <summary>
        /// Unity stores the point at index; here it is discarded.
        /// </summary>
        public void SetPosition(int index, Vector3 position) { }
    }

    public class SpriteMask : Renderer
    {
        public Sprite sprite;
        public int frontSortingOrder;
        public int backSortingOrder;
    }

    /// <summary>Holds the values a particle system is given; Play and Stop switch isPlaying.</summary>
    public class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public float constant;
            public float constantMin;
            public float constantMax;

            public MinMaxCurve(float constant) { this.constant = constant; constantMin = constant; constantMax = constant; }

            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }

        public struct MinMaxGradient
        {
            public Color color;

            public MinMaxGradient(Color color) { this.color = color; }

            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
        }

        internal float durationValue = 5f;
        internal MinMaxCurve lifetimeValue = 5f;
        internal MinMaxCurve rateValue = 10f;
        internal float radiusValue = 1f;
        internal bool loopValue = true;
        internal MinMaxGradient startColorValue = Color.white;
        internal bool emissionEnabled = true;

        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public float duration { get { return ps.durationValue; } set { ps.durationValue = value; } }
            public MinMaxCurve startLifetime { get { return ps.lifetimeValue; } set { ps.lifetimeValue = value; } }
            public bool loop { get { return ps.loopValue; } set { ps.loopValue = value; } }
            public MinMaxGradient startColor { get { return ps.startColorValue; } set { ps.startColorValue = value; } }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem ps;
            internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
            public bool enabled { get { return ps.emissionEnabled; } set { ps.emissionEnabled = value; } }
            public MinMaxCurve rateOverTime { get { return ps.rateValue; } set { ps.rateValue = value; } }
        }

        public struct ShapeModule
        {
            readonly ParticleSystem ps;
            internal ShapeModule(ParticleSystem ps) { this.ps = ps; }
            public float radius { get { return ps.radiusValue; } set { ps.radiusValue = value; } }
        }

        public bool playOnAwake = true;

        public MainModule main { get { return new MainModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }
        public ShapeModule shape { get { return new ShapeModule(this); } }

        public bool isPlaying { get; private set; }
        public bool isStopped { get { return !isPlaying; } }
        /// <summary>
        /// Only Emit and Clear change particleCount. In Unity a playing system adds the particles
        /// it emits and drops each one as its lifetime ends.
        /// </summary>
        public int particleCount { get; private set; }

        double aliveUntil;

        public void Play() { isPlaying = true; }
        /// <summary>
        /// withChildren is ignored here. Unity also plays the child particle systems when it is
        /// true.
        /// </summary>
        public void Play(bool withChildren) { isPlaying = true; }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { isPlaying = false; aliveUntil = Time.timeD + lifetimeValue.constant; }
        /// <summary>
        /// Unity keeps isStopped false while a system is paused. Here Pause only clears isPlaying,
        /// so isStopped turns true.
        /// </summary>
        public void Pause() { isPlaying = false; }
        public void Clear() { Clear(true); }
        public void Clear(bool withChildren) { particleCount = 0; aliveUntil = 0; }
        public void Emit(int count) { particleCount += count; aliveUntil = Time.timeD + lifetimeValue.constant; }

        /// <summary>True while it plays or its last particles have not outlived their lifetime.</summary>
        public bool IsAlive() { return isPlaying || Time.timeD < aliveUntil; }
        public bool IsAlive(bool withChildren) { return IsAlive(); }
        /// <summary>
        /// Unity advances the system by t seconds; here nothing changes.
        /// </summary>
        public void Simulate(float t) { }
    }

    public class TextAsset : Object
    {
        readonly string content;

        public TextAsset() : this(string.Empty) { }

        public TextAsset(string text) { content = text; }

        public string text { get { return content; } }
        public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(content); } }

        public override string ToString() { return content; }
    }

    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;

        public Keyframe(float time, float value) : this(time, value, 0, 0) { }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }
    }

    /// <summary>Hermite curve through its keys, as the engine evaluates it.</summary>
    [Serializable]
    public class AnimationCurve
    {
        [SerializeField] Keyframe[] m_Keys;

        public AnimationCurve(params Keyframe[] keys) { m_Keys = keys ?? new Keyframe[0]; }

        public Keyframe[] keys { get { return m_Keys; } set { m_Keys = value; } }
        public int length { get { return m_Keys.Length; } }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            float t = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0, t), new Keyframe(timeEnd, valueEnd, t, 0));
        }

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }

        public float Evaluate(float time)
        {
            if (m_Keys.Length == 0) return 0;
            if (time <= m_Keys[0].time) return m_Keys[0].value;
            Keyframe last = m_Keys[m_Keys.Length - 1];
            if (time >= last.time) return last.value;
            for (int i = 0; i < m_Keys.Length - 1; i++)
            {
                Keyframe a = m_Keys[i], b = m_Keys[i + 1];
                if (time > b.time) continue;
                float dt = b.time - a.time;
                float t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
                return (2 * t3 - 3 * t2 + 1) * a.value + (t3 - 2 * t2 + t) * dt * a.outTangent
                    + (-2 * t3 + 3 * t2) * b.value + (t3 - t2) * dt * b.inTangent;
            }
            return last.value;
        }
    }
}

namespace UnityEngine.Rendering
{
    public class SortingGroup : Behaviour
    {
        public string sortingLayerName = "Default";
        public int sortingLayerID;
        public int sortingOrder;
    }
}
