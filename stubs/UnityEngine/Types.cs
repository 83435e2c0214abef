// Stand-in for the engine's value types, services and assets that the game calls: vectors and
// colours, Mathf, Random, Time, Input, Camera, PlayerPrefs (kept in a file), Resources (blank
// placeholder assets: no art or sound exists), Debug (to standard error), Application and the
// Android bridge (no device here: its calls reach nothing).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object o) => o is Vector3 v && v == this;
        public override int GetHashCode() => (x, y, z).GetHashCode();
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        public static Vector3 LerpUnclamped(Vector3 a, Vector3 b, float t) => a + (b - a) * t;
        public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1, 1);
        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public static class Mathf
    {
        public static int Max(int a, int b) => Math.Max(a, b);
        public static float Max(float a, float b) => Math.Max(a, b);
        public static int Min(int a, int b) => Math.Min(a, b);
        public static float Min(float a, float b) => Math.Min(a, b);
        public static float Abs(float f) => Math.Abs(f);
        public static float Ceil(float f) => (float)Math.Ceiling(f);
    }

    public static class Random
    {
        static System.Random rng = new System.Random();
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime => World.FrameTime;
    }

    public static class Input
    {
        internal static bool buttonDown;
        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// Only button 0 can report a press in this stub; Unity's GetMouseButtonDown also reports
        /// buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && buttonDown;
    }

    /// <summary>An orthographic camera at the origin: 100 screen pixels to one world unit.</summary>
    public class Camera : Behaviour
    {
        public static Camera main { get; } = new Camera();
        public Vector3 ScreenToWorldPoint(Vector3 p) => new Vector3(p.x / 100f, p.y / 100f, 0);
        public Vector3 WorldToScreenPoint(Vector3 p) => new Vector3(p.x * 100f, p.y * 100f, 0);
    }

    /// <summary>Kept as lines of "type key value" in the file named by SOLITAIRE_PREFS.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> data;
        static string loadedFrom;
        public static string Path => Environment.GetEnvironmentVariable("SOLITAIRE_PREFS")
            ?? System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".solitaire-prefs");

        static Dictionary<string, object> Data
        {
            get
            {
                if (data != null && loadedFrom == Path) return data;
                data = new Dictionary<string, object>();
                loadedFrom = Path;
                if (File.Exists(Path))
                    foreach (var line in File.ReadAllLines(Path))
                    {
                        var p = line.Split(' ', 3);
                        if (p.Length < 3) continue;
                        var v = Uri.UnescapeDataString(p[2]);
                        data[Uri.UnescapeDataString(p[1])] = p[0] == "i" ? int.Parse(v) : (object)v;
                    }
                return data;
            }
        }

        static T Get<T>(string key, T fallback) => Data.TryGetValue(key, out var v) && v is T t ? t : fallback;
        /// <summary>
        /// Each Set and DeleteKey rewrites the whole file at once, unlike Unity, which holds
        /// changes in memory until Save is called or the application quits.
        /// </summary>
        static void Set(string key, object value) { Data[key] = value; Save(); }
        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
        public static bool HasKey(string key) => Data.ContainsKey(key);
        public static void DeleteKey(string key) { Data.Remove(key); Save(); }

        public static void Save() => File.WriteAllLines(Path, Data.Select(p =>
            (p.Value is int ? "i" : "s") + " " + Uri.EscapeDataString(p.Key) + " " +
            Uri.EscapeDataString(Convert.ToString(p.Value, System.Globalization.CultureInfo.InvariantCulture))));
    }

    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class Material : Object { public Color color; }

    /// <summary>
    /// Load here never returns null, even for a path with no asset, whereas Unity returns null when
    /// nothing is found at the path.
    /// </summary>
    public static class Resources
    {
        /// <summary>No art or sound files exist: a blank placeholder asset named by its path.</summary>
        public static T Load<T>(string path) where T : Object, new() => new T { name = path };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        /// <summary>
        /// Play, Stop and PlayOneShot do nothing in this stub, where Unity would start or stop
        /// sound.
        /// </summary>
        public void Play() { }
        public void Stop() { }
        public void PlayOneShot(AudioClip shot) { }
    }

    public class Rigidbody : Component { public Vector3 velocity; }
    public class CanvasGroup : Behaviour { public float alpha = 1; }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true once Play is called; in Unity it turns false again when the system
        /// stops.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine("ERROR " + message);
    }

    public static class Application
    {
        /// <summary>
        /// This only raises a flag in this stub; in a Unity player build, Quit closes the
        /// application.
        /// </summary>
        public static void Quit() => World.QuitRequested = true;
    }

    /// <summary>The Android bridge: there is no device here, so calls reach nothing.</summary>
    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className, params object[] args) { }
        public void CallStatic(string methodName, params object[] args) { }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour { public Color color = Color.white; }
    public class Text : Graphic { public string text = ""; }

    public class Image : Graphic
    {
        public Sprite sprite;
        public Sprite overrideSprite;
        /// <summary>
        /// Leaves the size unchanged, unlike Unity, which resizes the image to its sprite's pixel
        /// size.
        /// </summary>
        public void SetNativeSize() { }
    }

    public class Button : Behaviour { }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { public Vector2 position; }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
}
