// Stand-in for the Unity engine: time, logging, application data, player prefs, resources, JSON,
// screen, device and input, and the assets and attributes the scripts name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine {
    /// <summary>
    /// Imitates the Unity runtime in a plain process. Time moves only when the host calls Advance
    /// with a step. Log lines go to the console as well as to logMessageReceived. Saved data,
    /// resources and JSON live in folders and files on disk.
    /// </summary>
    public static class Time {
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float timeScale = 1f;
        public static int frameCount { get; private set; }
        internal static void Advance(float step) {
            frameCount++;
            deltaTime = step * timeScale;
            time += deltaTime;
        }
        internal static void Reset() { deltaTime = time = 0; frameCount = 0; timeScale = 1f; }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug {
        static void Write(LogType type, string message, string stackTrace) {
            var line = type == LogType.Log ? message : type + ": " + message + (type == LogType.Exception ? "\n" + stackTrace : "");
            if (type == LogType.Log) Console.Out.WriteLine(line); else Console.Error.WriteLine(line);
            Application.RaiseLog(message, stackTrace ?? "", type);
        }
        public static void Log(object message) { Write(LogType.Log, Convert.ToString(message), ""); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Write(LogType.Warning, Convert.ToString(message), Environment.StackTrace); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Write(LogType.Error, Convert.ToString(message), Environment.StackTrace); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception exception) {
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace);
        }
        public static void LogException(Exception exception, Object context) { LogException(exception); }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
        Finnish, French, German, Greek, Hebrew, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
        Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
        Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public static class Application {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void RaiseLog(string condition, string stackTrace, LogType type) {
            var handler = logMessageReceived;
            if (handler != null) handler(condition, stackTrace, type);
        }
        internal static void ResetEvents() { logMessageReceived = null; }

        static string s_persistentDataPath;
        /// <summary>The save folder: set by the host, else the PERSISTENT_DATA_PATH environment setting, else ./save.</summary>
        public static string persistentDataPath {
            get {
                if (s_persistentDataPath == null) {
                    s_persistentDataPath = Path.GetFullPath(Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? "save");
                }
                Directory.CreateDirectory(s_persistentDataPath);
                return s_persistentDataPath;
            }
            // Unity's persistentDataPath is read-only and fixed by the platform. Here the host may
            // set it, and doing so drops the cached player prefs so they reload from the new
            // folder.
            set { s_persistentDataPath = value; PlayerPrefs.Reload(); }
        }
        public static string version = "1.0";
        /// <summary>
        /// Always false here, while Unity returns true when running inside the editor.
        /// </summary>
        public static bool isEditor { get { return false; } }
        public static int targetFrameRate = -1;
        /// <summary>
        /// Fixed defaults the host may overwrite; Unity reports the device's language and network
        /// state read-only.
        /// </summary>
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>Every address opened, in order (the host has no browser: it prints them).</summary>
        public static readonly List<string> OpenedUrls = new List<string>();
        public static void OpenURL(string url) {
            OpenedUrls.Add(url);
            Console.Out.WriteLine("OpenURL " + url);
        }
    }

    /// <summary>Player preferences, kept in PlayerPrefs.json in the save folder.</summary>
    public static class PlayerPrefs {
        static Dictionary<string, object> s_values;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
        static Dictionary<string, object> Values {
            get {
                if (s_values == null) {
                    s_values = File.Exists(FilePath)
                        ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, object>();
                }
                return s_values;
            }
        }
        internal static void Reload() { s_values = null; }
        /// <summary>
        /// Each change is written to disk at once, whereas Unity keeps changes in memory until Save
        /// is called or the application quits.
        /// </summary>
        static void Set(string key, object value) { Values[key] = value; Save(); }
        public static void Save() { File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values)); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { object v; return Values.TryGetValue(key, out v) ? Convert.ToString(v) : defaultValue; }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { object v; return Values.TryGetValue(key, out v) ? Convert.ToInt32(v) : defaultValue; }
    }

    /// <summary>
    /// The project's Resources folder: text files load as TextAsset, ScriptableObject assets from their JSON file,
    /// fonts as blank placeholders.
    /// </summary>
    public static class Resources {
        /// <summary>The folder: set by the host, else the RESOURCES_PATH environment setting, else Resources beside the program.</summary>
        public static string RootPath = Environment.GetEnvironmentVariable("RESOURCES_PATH") ?? Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly Dictionary<string, Object> s_loaded = new Dictionary<string, Object>();

        internal static void ClearCache() { s_loaded.Clear(); }
        static string Normalise(string path) { return path.Replace('\\', '/'); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type type) {
            path = Normalise(path);
            Object asset;
            if (s_loaded.TryGetValue(type.FullName + ":" + path, out asset)) return asset;
            var dir = Path.Combine(RootPath, Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            var file = Directory.GetFiles(dir, Path.GetFileName(path) + ".*").OrderBy(f => f).FirstOrDefault();
            if (file == null) return null;
            if (typeof(ScriptableObject).IsAssignableFrom(type)) {
                var so = ScriptableObject.CreateInstance(type);
                JsonUtility.FromJsonOverwrite(File.ReadAllText(file), so);
                so.name = Path.GetFileName(path);
                asset = so;
            } else if (type.IsAssignableFrom(typeof(TextAsset))) {
                asset = new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            } else if (type == typeof(Font)) {
                asset = new Font { name = Path.GetFileName(path) };
            } else return null;
            s_loaded[type.FullName + ":" + path] = asset;
            return asset;
        }
    }

    /// <summary>Unity's JSON rules: public and [SerializeField] fields, no properties; handed on to Newtonsoft.Json.</summary>
    public static class JsonUtility {
        class FieldsResolver : DefaultContractResolver {
            protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization) {
                var list = new List<JsonProperty>();
                for (var t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType) {
                    var declared = new List<JsonProperty>();
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                        if (f.IsNotSerialized || f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true))) continue;
                        var p = CreateProperty(f, memberSerialization);
                        if (typeof(Object).IsAssignableFrom(f.FieldType)) p.Converter = s_assetReference;
                        p.Readable = p.Writable = true;
                        declared.Add(p);
                    }
                    list.InsertRange(0, declared);
                }
                return list;
            }
        }
        /// <summary>An asset names another asset by its resource path, as a Unity asset refers to another.</summary>
        class AssetReference : JsonConverter {
            /// <summary>
            /// Unity's JsonUtility writes a reference to an engine object as its instance ID. Here
            /// it is written as the object's name and read back through Resources.Load.
            /// </summary>
            public override bool CanConvert(Type type) { return typeof(Object).IsAssignableFrom(type); }
            public override object ReadJson(JsonReader reader, Type type, object existing, JsonSerializer serializer) {
                return reader.Value == null ? null : Resources.Load((string)reader.Value, type);
            }
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) { writer.WriteValue(((Object)value).name); }
        }
        static readonly JsonConverter s_assetReference = new AssetReference();
        static readonly JsonSerializerSettings s_settings = new JsonSerializerSettings {
            ContractResolver = new FieldsResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
        };
        public static string ToJson(object obj) { return ToJson(obj, false); }
        public static string ToJson(object obj, bool prettyPrint) {
            return obj == null ? "" : JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, s_settings);
        }
        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
        /// <summary>
        /// Unity's FromJson refuses types derived from UnityEngine.Object, such as
        /// ScriptableObject; this stub deserializes any type.
        /// </summary>
        public static object FromJson(string json, Type type) {
            if (string.IsNullOrEmpty(json)) return null;
            return JsonConvert.DeserializeObject(json, type, s_settings);
        }
        public static void FromJsonOverwrite(string json, object target) { JsonConvert.PopulateObject(json, target, s_settings); }
    }

    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = LandscapeLeft }
    public static class Screen {
        /// <summary>
        /// Fixed portrait-phone defaults; Unity's values come from the real display and are
        /// read-only.
        /// </summary>
        public static int width = 1080;
        public static int height = 1920;
        public static float dpi = 160f;
        public static ScreenOrientation orientation = ScreenOrientation.Portrait;
    }

    public static class SystemInfo {
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
        public static string deviceModel { get { return "Standalone host"; } }
    }

    public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32 }

    /// <summary>Input as the host sets it: the pointer position and the keys pressed this frame.</summary>
    public static class Input {
        public static Vector3 mousePosition;
        static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();
        public static void PressKey(KeyCode key) { s_down.Add(key); }
        public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
        internal static void EndFrame() { s_down.Clear(); }
        internal static void Reset() { s_down.Clear(); mousePosition = Vector3.zero; }
    }

    public class TextAsset : Object {
        readonly string _text;
        public TextAsset() : this("") { }
        public TextAsset(string text) { _text = text; }
        public string text { get { return _text; } }
    }
    /// <summary>Art and fonts carry no pixels here: each is a blank placeholder with a name.</summary>
    public class Sprite : Object { }
    public class Font : Object { }
    public class Material : Object { }
    public class Texture : Object {
        public int width, height;
    }
    public class Texture2D : Texture {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        /// <summary>
        /// Ignores the bytes and always returns true without changing the size. Unity decodes PNG
        /// or JPG data and resizes the texture to the image.
        /// </summary>
        public bool LoadImage(byte[] bytes) { return true; }
    }
    public class Camera : Behaviour { }
    public class Canvas : Behaviour {
        public Camera worldCamera;
    }

    public static class RectTransformUtility {
        /// <summary>
        /// The camera is ignored and the result is always true. Unity projects through the camera
        /// and returns false when the point misses the rectangle's plane.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint) {
            localPoint = rect.InverseTransformPoint(screenPoint);
            return true;
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class CreateAssetMenuAttribute : Attribute { public string fileName, menuName; public int order; }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DefaultExecutionOrder : Attribute {
        public readonly int order;
        public DefaultExecutionOrder(int order) { this.order = order; }
    }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
    }
}

namespace UnityEngine.Serialization {
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class FormerlySerializedAsAttribute : Attribute {
        public FormerlySerializedAsAttribute(string oldName) { }
    }
}

namespace UnityEngine.SceneManagement {
    public static class SceneManager { }
}
