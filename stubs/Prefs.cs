// Stand-in for Unity's PlayerPrefs (a dictionary kept in a file), Application, Resources, Debug,
// Screen and Input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static string path = "playerprefs.json";
        static Dictionary<string, object> values;
        static bool dirty;
        /// <summary>The file the values are kept in; setting it reloads them from there.</summary>
        public static string FilePath { get => path; set { path = value; values = null; dirty = false; } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (File.Exists(path))
                    foreach (var kv in JsonNode.Parse(File.ReadAllText(path)).AsObject())
                    {
                        string s = kv.Value.GetValue<string>();
                        string v = s.Substring(2);
                        values[kv.Key] = s[0] == 'i' ? int.Parse(v, CultureInfo.InvariantCulture) : s[0] == 'f' ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
                    }
                return values;
            }
        }
        public static IReadOnlyDictionary<string, object> All => Values;

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void SetInt(string key, int value) { Values[key] = value; dirty = true; }
        public static void SetFloat(string key, float value) { Values[key] = value; dirty = true; }
        public static void SetString(string key, string value) { Values[key] = value ?? ""; dirty = true; }
        public static void Save() { dirty = true; Flush(); }
        internal static void Flush()
        {
            if (!dirty || values == null) return;
            var o = new JsonObject();
            foreach (var kv in values.OrderBy(k => k.Key, StringComparer.Ordinal))
                o[kv.Key] = kv.Value switch
                {
                    int i => "i:" + i.ToString(CultureInfo.InvariantCulture),
                    float f => "f:" + f.ToString("R", CultureInfo.InvariantCulture),
                    _ => "s:" + kv.Value
                };
            File.WriteAllText(path, o.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
            dirty = false;
        }
    }

    public enum RuntimePlatform { WindowsEditor, Android, IPhonePlayer, OSXPlayer, LinuxPlayer }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static int targetFrameRate;
        /// <summary>
        /// Fixed at Android in this stub, where Unity reports the platform that is actually
        /// running; any code may assign it.
        /// </summary>
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>Loads the scene at the end of the frame, as Unity does.</summary>
        public static void LoadLevel(string name) => Engine.RequestScene(name);
        /// <summary>
        /// In this stub the address is only logged, whereas Unity opens it with the system's
        /// handler.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
        public static void Quit() { Debug.Log("Application.Quit"); Engine.QuitRequested = true; }
    }

    public static class Resources
    {
        /// <summary>Prefabs that Resources.Load finds by path, registered by the host.</summary>
        public static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
        /// <summary>The folder of the game's data files.</summary>
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        // A JSON file names the ScriptableObject type it makes in "type"; other paths ask the host's prefabs.
        public static Object Load(string path)
        {
            // Unity loads assets from its Resources folders; this stub returns host-registered
            // prefabs, otherwise builds an object from a JSON file under Root, and gives null when
            // neither exists.
            if (prefabs.TryGetValue(path, out var p)) return p;
            string file = Path.Combine(Root, path + ".json");
            if (!File.Exists(file)) return null;
            var node = JsonNode.Parse(File.ReadAllText(file)).AsObject();
            string typeName = node["type"].GetValue<string>();
            Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName)).FirstOrDefault(t => t != null)
                ?? throw new InvalidOperationException("No type " + typeName + " for " + path);
            var o = (Object)node.Deserialize(type, options);
            o.name = Path.GetFileName(path);
            return o;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Log("log: " + message);
        public static void LogWarning(object message) => Engine.Log("warning: " + message);
        public static void LogError(object message) => Engine.Log("error: " + message);
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1280 by 720 that any code may assign, unlike Unity's read-only size of the real
        /// screen.
        /// </summary>
        public static int width = 1280;
        public static int height = 720;
    }

    public enum KeyCode { None, Backspace, Tab, Return, Escape, Space, Alpha0, Alpha1, Alpha2, Alpha3, A, C, D, S, V, W, X, Z, UpArrow, DownArrow, RightArrow, LeftArrow, Mouse0 }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        public static Vector3 mousePosition;
        /// <summary>The host presses or releases a key; GetKeyDown/GetKeyUp see it for this frame.</summary>
        public static void SetKey(KeyCode k, bool pressed)
        {
            if (pressed && held.Add(k)) down.Add(k);
            if (!pressed && held.Remove(k)) up.Add(k);
        }
        public static bool GetKey(KeyCode k) => held.Contains(k);
        public static bool GetKeyDown(KeyCode k) => down.Contains(k);
        public static bool GetKeyUp(KeyCode k) => up.Contains(k);
        internal static void EndFrame() { down.Clear(); up.Clear(); }
        internal static void Reset() { held.Clear(); EndFrame(); mousePosition = Vector3.zero; }
    }
}

namespace UnityEngine
{
    /// <summary>Stand-in for Unity's JsonUtility: public fields of serializable classes to and from JSON.</summary>
    public static class JsonUtility
    {
        static readonly System.Text.Json.JsonSerializerOptions options = new System.Text.Json.JsonSerializerOptions { IncludeFields = true };
        /// <summary>
        /// Unlike Unity's JsonUtility, which writes fields only, System.Text.Json also writes
        /// public properties here.
        /// </summary>
        public static string ToJson(object obj) => System.Text.Json.JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => System.Text.Json.JsonSerializer.Deserialize<T>(json, options);
    }
}
