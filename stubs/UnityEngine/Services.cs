// Stand-in for UnityEngine's player services: PlayerPrefs (in memory for the run), Debug (console), Application,
// Input and Screen (state the host or a test sets), Random (seedable) and JsonUtility (public fields).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteKey(string key) { values.Remove(key); }
        public static void DeleteAll() { values.Clear(); }
        /// <summary>
        /// Does nothing, and the values never outlive the run, unlike Unity, which writes the
        /// preferences to persistent storage.
        /// </summary>
        public static void Save() { }
    }

    public static class Debug
    {
        /// <summary>Whether log lines reach the console (the host may turn them off).</summary>
        public static bool Echo = true;

        public static bool isDebugBuild { get { return true; } }

        static void Write(string level, object message)
        {
            if (Echo) Console.WriteLine(level + (message == null ? "Null" : message.ToString()));
        }

        public static void Log(object message) { Write("", message); }
        public static void Log(object message, Object context) { Write("", message); }
        public static void LogFormat(string format, params object[] args) { Write("", string.Format(format, args)); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
        public static void LogWarningFormat(string format, params object[] args) { Write("Warning: ", string.Format(format, args)); }
        public static void LogError(object message) { Write("Error: ", message); }
        public static void LogError(object message, Object context) { Write("Error: ", message); }
        public static void LogErrorFormat(string format, params object[] args) { Write("Error: ", string.Format(format, args)); }
        public static void LogException(Exception exception) { Write("Exception: ", exception); }
        /// <summary>
        /// DrawLine and DrawRay draw nothing here, while Unity draws these debug lines in the Scene
        /// view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default(Color), float duration = 0f) { }
        public static void Break() { }
    }

    public enum RuntimePlatform
    {
        WindowsEditor,
        OSXEditor,
        LinuxPlayer,
        Android,
        IPhonePlayer
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        /// <summary>Every URL the game asked to open, in order.</summary>
        public static readonly List<string> OpenedURLs = new List<string>();

        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static bool isEditor { get { return false; } }
        /// <summary>
        /// Always true here, even when platform is set to an editor or desktop value; Unity's
        /// answer depends on the platform the game runs on.
        /// </summary>
        public static bool isMobilePlatform { get { return true; } }
        public static bool isPlaying { get { return true; } }
        public static string identifier { get; set; } = "com.example.zombiedefence";
        public static string version { get; set; } = "1.0";
        /// <summary>
        /// Gives the system temporary folder, shared by everything on the machine, rather than
        /// Unity's per-application data folder.
        /// </summary>
        public static string persistentDataPath { get { return System.IO.Path.GetTempPath(); } }
        public static int targetFrameRate { get; set; } = 60;
        public static bool runInBackground { get; set; }
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.NotReachable;
        public static string loadedLevelName { get { return SceneManagement.SceneManager.GetActiveScene().name; } }

        public static void Quit() { Engine.QuitRequested = true; }

        /// <summary>
        /// Only records the URL in OpenedURLs, where Unity would hand it to the system to open.
        /// </summary>
        public static void OpenURL(string url) { OpenedURLs.Add(url); }

        internal static void Reset()
        {
            OpenedURLs.Clear();
            platform = RuntimePlatform.Android;
            internetReachability = NetworkReachability.NotReachable;
        }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        Home = 278,
        Menu = 319,
        Mouse0 = 323, Mouse1, Mouse2
    }

    /// <summary>Keys and the mouse hold the state that the host or a test sets.</summary>
    public static class Input
    {
        static readonly Dictionary<KeyCode, int> heldSince = new Dictionary<KeyCode, int>();
        static readonly Dictionary<KeyCode, int> releasedAt = new Dictionary<KeyCode, int>();

        public static Vector3 mousePosition { get; set; }
        public static bool multiTouchEnabled { get; set; } = true;
        /// <summary>
        /// Always 0 in this stub, so touch input never arrives, while Unity counts the fingers on
        /// the screen.
        /// </summary>
        public static int touchCount { get { return 0; } }

        /// <summary>Host call: presses or releases a key; a press is "down" during the next frame.</summary>
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed && !heldSince.ContainsKey(key)) heldSince[key] = Time.frameCount + 1;
            else if (!pressed && heldSince.Remove(key)) releasedAt[key] = Time.frameCount + 1;
        }

        public static bool GetKey(KeyCode key) { return heldSince.ContainsKey(key); }
        public static bool GetKeyDown(KeyCode key) { return heldSince.TryGetValue(key, out int f) && f == Time.frameCount; }
        public static bool GetKeyUp(KeyCode key) { return releasedAt.TryGetValue(key, out int f) && f == Time.frameCount; }

        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

        internal static void Reset()
        {
            heldSince.Clear();
            releasedAt.Clear();
            mousePosition = Vector3.zero;
        }
    }

    public enum ScreenOrientation
    {
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        LandscapeRight = 4,
        AutoRotation = 5
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        /// <summary>
        /// A fixed value here, while Unity reports the device's actual screen density.
        /// </summary>
        public static float dpi { get { return 320f; } }
        public static int sleepTimeout { get; set; }
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;

        internal static void Reset()
        {
            width = 1280;
            height = 720;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Random
    {
        /// <summary>
        /// Seeded with a fixed value, so every run draws the same sequence until InitState is
        /// called; Unity seeds from a varying source at startup.
        /// </summary>
        static System.Random rng = new System.Random(12345);

        public static void InitState(int seed) { rng = new System.Random(seed); }

        public static float value { get { return (float)rng.NextDouble(); } }

        /// <summary>Inclusive of both ends for floats.</summary>
        public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }

        /// <summary>Exclusive of max for ints; max &lt;= min gives min.</summary>
        public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }

        public static Vector2 insideUnitCircle
        {
            get
            {
                float a = Range(0f, Mathf.PI * 2f), r = Mathf.Sqrt(value);
                return new Vector2(Mathf.Cos(a) * r, Mathf.Sin(a) * r);
            }
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 v;
                do { v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); } while (v.sqrMagnitude > 1f);
                return v;
            }
        }

        public static Quaternion rotation { get { return Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f)); } }
    }

    /// <summary>Maps JSON to and from the public and [SerializeField] fields of a [Serializable] type.</summary>
    public static class JsonUtility
    {
        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            JsonDocument doc;
            try
            {
                doc = JsonDocument.Parse(json);
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
            using (doc)
            {
                if (doc.RootElement.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must represent an object type.");
                object obj = Activator.CreateInstance(type, true);
                Fill(obj, doc.RootElement);
                return obj;
            }
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            using (JsonDocument doc = JsonDocument.Parse(json)) Fill(objectToOverwrite, doc.RootElement);
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) yield return f;
            }
        }

        static void Fill(object obj, JsonElement e)
        {
            foreach (FieldInfo f in Fields(obj.GetType()))
            {
                if (e.TryGetProperty(f.Name, out JsonElement v)) f.SetValue(obj, Read(v, f.FieldType));
            }
        }

        static object Read(JsonElement v, Type t)
        {
            if (v.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (t == typeof(bool)) return v.GetBoolean();
            if (t.IsEnum) return Enum.ToObject(t, v.GetInt32());
            if (t.IsPrimitive) return Convert.ChangeType(v.GetDouble(), t, CultureInfo.InvariantCulture);
            if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(et));
                foreach (JsonElement item in v.EnumerateArray()) list.Add(Read(item, et));
                if (!t.IsArray) return list;
                Array arr = Array.CreateInstance(et, list.Count);
                list.CopyTo(arr, 0);
                return arr;
            }
            object obj = Activator.CreateInstance(t, true);
            Fill(obj, v);
            return obj;
        }

        public static string ToJson(object obj) { return ToJson(obj, false); }

        /// <summary>
        /// prettyPrint is ignored and the output is always compact, while Unity indents the text
        /// when it is true.
        /// </summary>
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            StringBuilder sb = new StringBuilder();
            Write(sb, obj);
            return sb.ToString();
        }

        static void Write(StringBuilder sb, object v)
        {
            if (v == null) { sb.Append("null"); return; }
            Type t = v.GetType();
            if (v is string s) { sb.Append(JsonSerializer.Serialize(s)); return; }
            if (v is bool b) { sb.Append(b ? "true" : "false"); return; }
            if (t.IsEnum) { sb.Append(Convert.ToInt32(v)); return; }
            if (t.IsPrimitive) { sb.Append(Convert.ToString(v, CultureInfo.InvariantCulture)); return; }
            if (v is IList list)
            {
                sb.Append('[');
                for (int i = 0; i < list.Count; i++) { if (i > 0) sb.Append(','); Write(sb, list[i]); }
                sb.Append(']');
                return;
            }
            sb.Append('{');
            bool first = true;
            foreach (FieldInfo f in Fields(t))
            {
                if (!first) sb.Append(',');
                first = false;
                sb.Append('"').Append(f.Name).Append("\":");
                Write(sb, f.GetValue(v));
            }
            sb.Append('}');
        }
    }
}
