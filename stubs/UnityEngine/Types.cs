// Stand-in for the Unity engine (not Unity itself): math types, random numbers, PlayerPrefs,
// logging, resources, sound and animation state. Nothing renders and nothing is heard.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text.Json;

[assembly: InternalsVisibleTo("Example")]
[assembly: InternalsVisibleTo("Tests")]

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        /// <summary>
        /// Exact comparison of each component; Unity's == counts two vectors as equal when they are
        /// merely very close, so values that differ only by rounding compare unequal here.
        /// </summary>
        public static bool operator ==(Vector2 a, Vector2 b) { return a.x == b.x && a.y == b.y; }
        public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }
        public override bool Equals(object o) { return o is Vector2 v && v == this; }
        public override int GetHashCode() { return (x, y).GetHashCode(); }
        public override string ToString() { return "(" + x + ", " + y + ")"; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        /// <summary>
        /// Exact per component, as in Vector2, where Unity's == allows a tiny difference.
        /// </summary>
        public static bool operator ==(Vector3 a, Vector3 b) { return a.x == b.x && a.y == b.y && a.z == b.z; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
        public override bool Equals(object o) { return o is Vector3 v && v == this; }
        public override int GetHashCode() { return (x, y, z).GetHashCode(); }
        public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }

        // Moves at most maxDistanceDelta towards target, landing on it once within one step.
        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            float dx = target.x - current.x, dy = target.y - current.y, dz = target.z - current.z;
            float distance = (float)Math.Sqrt(dx * dx + dy * dy + dz * dz);
            if (distance <= maxDistanceDelta || distance == 0)
            {
                return target;
            }
            float k = maxDistanceDelta / distance;
            return new Vector3(current.x + dx * k, current.y + dy * k, current.z + dz * k);
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public static Quaternion identity { get { return new Quaternion { w = 1 }; } }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color clear { get { return new Color(0, 0, 0, 0); } }
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static void InitState(int seed) { random = new System.Random(seed); }

        // Both ends can come out.
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);
        }

        // The upper end is left out.
        public static int Range(int minInclusive, int maxExclusive)
        {
            return maxExclusive <= minInclusive ? minInclusive : random.Next(minInclusive, maxExclusive);
        }
    }

    /// <summary>
    /// Keys and values in memory; where the host names a file, they are read from it and each
    /// Save writes them back.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values = new Dictionary<string, string>();
        static string file;

        public static void UseFile(string path)
        {
            file = path;
            values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
        }

        /// <summary>
        /// Writes only when UseFile named a file; otherwise the values stay in memory alone,
        /// whereas Unity keeps PlayerPrefs on disk.
        /// </summary>
        public static void Save()
        {
            if (file != null)
            {
                File.WriteAllText(file, JsonSerializer.Serialize(values));
            }
        }

        static string Get(string key, char type)
        {
            return values.TryGetValue(key, out string v) && v[0] == type ? v.Substring(1) : null;
        }

        public static void SetInt(string key, int value) { values[key] = "i" + value; }
        public static void SetFloat(string key, float value) { values[key] = "f" + value.ToString("R", System.Globalization.CultureInfo.InvariantCulture); }
        public static void SetString(string key, string value) { values[key] = "s" + value; }
        public static int GetInt(string key, int defaultValue = 0) { string v = Get(key, 'i'); return v == null ? defaultValue : int.Parse(v); }
        public static float GetFloat(string key, float defaultValue = 0) { string v = Get(key, 'f'); return v == null ? defaultValue : float.Parse(v, System.Globalization.CultureInfo.InvariantCulture); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, 's') ?? defaultValue; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteKey(string key) { values.Remove(key); }
        public static void DeleteAll() { values.Clear(); }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;

        internal static void Log(object message, LogType type = LogType.Log)
        {
            // The stack trace passed to listeners is always empty here, while Unity passes the
            // trace of the message.
            logMessageReceived?.Invoke(message?.ToString() ?? "Null", "", type);
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Application.Log(message); }
    }

    /// <summary>
    /// Assets by path. Unity reads them from the project's Resources folders; here the host
    /// registers each one. A registered GameObject is a prefab: it belongs to no scene.
    /// </summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static void Register(string path, Object asset)
        {
            if (asset is GameObject g && g.transform.parent == null)
            {
                g.scene?.roots.Remove(g);
                g.scene = null;
            }
            assets[path] = asset;
        }

        public static T Load<T>(string path) where T : Object
        {
            return assets.TryGetValue(path, out Object asset) ? asset as T : null;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        /// <summary>
        /// A plain field with no effect on the device, unlike Unity, where setting it controls
        /// whether the screen may dim.
        /// </summary>
        public static int sleepTimeout;
    }

    public class TouchScreenKeyboard { }

    public class GUIStyle
    {
        public bool richText;
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    /// <summary>
    /// Records every clip it plays with the volume it plays at (the source's volume times the
    /// clip's scale).
    /// </summary>
    public class AudioSource : Behaviour
    {
        public float volume = 1;
        [NonSerialized] public List<(AudioClip clip, float volume)> played = new List<(AudioClip, float)>();

        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1); }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            played.Add((clip, volume * volumeScale));
        }

        /// <summary>
        /// Empty body: nothing stops and played is kept, while Unity's Stop halts the source's
        /// playback.
        /// </summary>
        public void Stop() { }
    }

    public class Animator : Behaviour
    {
        [NonSerialized] internal readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
    }

    public class SpriteRenderer : Behaviour
    {
        public bool flipX;
        public Color color = new Color(1, 1, 1, 1);
    }
}
