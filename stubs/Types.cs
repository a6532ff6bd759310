// Stand-in for the Unity engine's value types and services (not Unity itself): math, time,
// screen, touch input, camera, logging, application, PlayerPrefs, Resources and the drawing types,
// which draw nothing.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 one => new Vector2(1, 1);
        public static Vector2 right => new Vector2(1, 0);
        public float magnitude => (float)Math.Sqrt(x * x + y * y);
        public Vector2 normalized => magnitude > 1e-5f ? this / magnitude : zero;
        public static float Distance(Vector2 a, Vector2 b) => (a - b).magnitude;
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator *(float d, Vector2 a) => a * d;
        public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
        public static bool operator ==(Vector2 a, Vector2 b) => (a - b).x * (a - b).x + (a - b).y * (a - b).y < 9.99999944E-11f;
        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00})", x, y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { t = Mathf.Clamp(t, 0, 1); return a + (b - a) * t; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00}, {2:0.00})", x, y, z);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color black => new Color(0, 0, 0);
        public static Color white => new Color(1, 1, 1);
        public static Color gray => new Color(0.5f, 0.5f, 0.5f);
        public static Color green => new Color(0, 1, 0);
        public static Color yellow => new Color(1, 0.92f, 0.016f);
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public static float Abs(float f) => Math.Abs(f);
        public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
        public static float Cos(float f) => (float)Math.Cos(f);
        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Max(float a, float b) => Math.Max(a, b);
        public static float Pow(float f, float p) => (float)Math.Pow(f, p);
        public static float Sqrt(float f) => (float)Math.Sqrt(f);
        public static int RoundToInt(float f) => (int)Math.Round(f, MidpointRounding.ToEven);
    }

    public static class Random
    {
        internal static System.Random random = new System.Random();
        public static int Range(int min, int max) => max <= min ? min : random.Next(min, max);
        /// <summary>
        /// Results run from min up to but not including max. Unity's float Range can also return
        /// max itself.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static float dpi { get; set; } = 440;
        public static bool fullScreen { get; set; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum KeyCode { Escape = 27 }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        internal static readonly List<Touch> touchList = new List<Touch>();
        internal static bool backKey;
        static Vector3 lastMouse;

        public static Touch[] touches => touchList.ToArray();
        public static int touchCount => touchList.Count;
        public static bool GetKeyDown(KeyCode key) => key == KeyCode.Escape && backKey;
        /// <summary>
        /// Button 0 follows only the first touch in the list, and any other button always reads
        /// false. Nothing here reads a mouse.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && touchList.Count > 0 && touchList[0].phase != TouchPhase.Ended;
        public static bool GetMouseButtonUp(int button) => button == 0 && touchList.Count > 0 && touchList[0].phase == TouchPhase.Ended;
        public static Vector3 mousePosition => touchList.Count > 0 ? lastMouse = touchList[0].position : lastMouse;

        /// <summary>Host side: a finger goes down, moves or lifts; the back key is pressed.</summary>
        public static void Down(int finger, float x, float y) => touchList.Add(new Touch { fingerId = finger, position = new Vector2(x, y), phase = TouchPhase.Began });
        public static void Move(int finger, float x, float y) => Set(finger, t => { t.phase = TouchPhase.Moved; t.position = new Vector2(x, y); return t; });
        public static void Up(int finger) => Set(finger, t => { t.phase = TouchPhase.Ended; return t; });
        public static void Back() => backKey = true;
        static void Set(int finger, Func<Touch, Touch> f)
        {
            int i = touchList.FindIndex(t => t.fingerId == finger);
            if (i >= 0) touchList[i] = f(touchList[i]);
        }
        internal static void EndFrame()
        {
            backKey = false;
            touchList.RemoveAll(t => t.phase == TouchPhase.Ended);
            for (int i = 0; i < touchList.Count; i++) { Touch t = touchList[i]; t.phase = TouchPhase.Stationary; touchList[i] = t; }
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        /// <summary>
        /// Takes the first enabled Camera among the Host's objects and ignores tags. Unity's
        /// Camera.main is the first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => Host.Find(o => true).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
        float halfWidth => orthographicSize * Screen.width / Screen.height;
        /// <summary>
        /// Treats the camera as orthographic and ignores its rotation. Unity uses the camera's full
        /// projection. At 1920x1080 with size 5, halfWidth is about 8.89, so a point 8.89 units
        /// right of the camera lands at x 1920.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / halfWidth * Screen.width / 2 + Screen.width / 2f,
                               (p.y - c.y) / orthographicSize * Screen.height / 2 + Screen.height / 2f, p.z - c.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) / (Screen.width / 2f) * halfWidth,
                               c.y + (p.y - Screen.height / 2f) / (Screen.height / 2f) * orthographicSize, c.z + p.z);
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogException(Exception e) => Console.WriteLine("Exception: " + e);
    }

    public enum SystemLanguage { Basque, Catalan, English, Spanish }

    public static class Application
    {
        public static string dataPath { get; set; }
        public static bool isPlaying { get; set; } = true;
        public static SystemLanguage systemLanguage => CultureInfo.CurrentCulture.TwoLetterISOLanguageName switch
        {
            "es" => SystemLanguage.Spanish, "eu" => SystemLanguage.Basque, "ca" => SystemLanguage.Catalan, _ => SystemLanguage.English
        };
        public static void LoadLevel(string name) => Host.levelToLoad = name;
        public static void Quit() => Host.quit = true;
    }

    /// <summary>Kept in a JSON file named by the environment variable PLAYERPREFS_FILE.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string file => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.json";
        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
                return values;
            }
        }
        /// <summary>
        /// Every set or delete rewrites the whole JSON file at once. Unity keeps changes in memory
        /// and writes them on PlayerPrefs.Save or when the application quits.
        /// </summary>
        static void Set(string key, string value) { Values[key] = value; Save(); }
        static void Save() => File.WriteAllText(file, JsonSerializer.Serialize(values));
        static string Get(string key, string prefix) => Values.TryGetValue(key, out string v) && v.StartsWith(prefix) ? v.Substring(2) : null;

        /// <summary>Host side: forget the loaded values so the file is read again.</summary>
        public static void Reload() => values = null;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) { Values.Remove(key); Save(); }
        public static int GetInt(string key) => int.TryParse(Get(key, "i:"), out int v) ? v : 0;
        public static float GetFloat(string key) => float.TryParse(Get(key, "f:"), NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : 0;
        public static string GetString(string key) => Get(key, "s:") ?? "";
        public static void SetInt(string key, int value) => Set(key, "i:" + value);
        public static void SetFloat(string key, float value) => Set(key, "f:" + value.ToString("R", CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, "s:" + value);
    }

    public class TextAsset : Object { public string text; }

    public static class Resources
    {
        public static Object Load(string path) => Load<Object>(path);
        public static T Load<T>(string path) where T : Object
        {
            // Assets registered with the Host come first. The file fallback below knows only .txt
            // text as TextAsset, while Unity's Resources.Load finds any asset type kept in a
            // Resources folder.
            if (Host.assets.TryGetValue(path, out object a)) return a as T ?? (a as T[])?.FirstOrDefault();
            string file = Path.Combine(Application.dataPath ?? ".", "Resources", path + ".txt");
            if ((typeof(T) == typeof(TextAsset) || typeof(T) == typeof(Object)) && File.Exists(file))
                return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) } as T;
            return null;
        }
        public static T[] LoadAll<T>(string path) where T : Object =>
            Host.assets.TryGetValue(path, out object a) ? (a as T[] ?? new[] { a as T }.Where(x => x != null).ToArray()) : new T[0];
    }

    public class Sprite : Object
    {
        /// <summary>
        /// In this stub every sprite has one-unit square bounds at the origin. In Unity a sprite's
        /// bounds come from its texture rect and pixels per unit.
        /// </summary>
        public Bounds bounds = new Bounds(Vector3.zero, Vector3.one);
        public Sprite(string name) { this.name = name; }
    }

    public class RuntimeAnimatorController : Object { }

    public class Renderer : Component
    {
        public bool enabled = true;
        /// <summary>
        /// Only checks whether the object's pivot falls inside the main camera's screen. Unity's
        /// isVisible is true when any camera would render the renderer's bounds.
        /// </summary>
        public bool isVisible
        {
            get
            {
                Camera cam = Camera.main;
                if (cam == null || !gameObject.activeInHierarchy) return false;
                Vector3 p = cam.WorldToScreenPoint(transform.position);
                return p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Animator : Behaviour
    {
        internal readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public RuntimeAnimatorController runtimeAnimatorController;
        public void SetBool(string n, bool v) => parameters[n] = v;
        public void SetInteger(string n, int v) => parameters[n] = v;
        public void SetTrigger(string n) => parameters[n] = true;
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class ParticleEmitter : Component
    {
        public float minEmission, maxEmission;
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;

        /// <summary>
        /// Keeps every outermost canvas over the main camera's view, one canvas unit a screen pixel
        /// from the bottom left, just in front of the camera, as a screen-space canvas is.
        /// </summary>
        internal static void AlignAll()
        {
            Camera cam = Camera.main;
            if (cam == null) return;
            foreach (GameObject go in Host.Find(o => o.GetComponent<Canvas>() != null))
            {
                Transform p = go.transform.parent;
                while (p != null && p.GetComponent<Canvas>() == null) p = p.parent;
                if (p != null) continue;
                float scale = 2 * cam.orthographicSize / Screen.height;
                Vector3 cp = cam.transform.position;
                go.transform.position = new Vector3(cp.x - scale * Screen.width / 2, cp.y - cam.orthographicSize, cp.z + 1);
                Vector3 parentScale = go.transform.parent == null ? Vector3.one : go.transform.parent.lossyScale;
                go.transform.localScale = new Vector3(scale / parentScale.x, scale / parentScale.y, 1);
            }
        }
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}
