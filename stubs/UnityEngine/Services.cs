// Stand-in for the Unity engine's services: time, log, application, player prefs, resources, audio, input, screen, camera and JSON.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static float fixedDeltaTime { get { return Host.FrameTime; } }
    }

    public static class Debug
    {
        /// <summary>A release player.</summary>
        public static bool isDebugBuild { get { return false; } }
        public static void Log(object message) { Host.Write("Log", message); }
        public static void LogWarning(object message) { Host.Write("Warning", message); }
        public static void LogError(object message) { Host.Write("Error", message); }
        public static void LogException(Exception exception)
        {
            Host.Exceptions.Add(exception);
            Host.Write("Exception", exception);
        }
    }

    public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, Android = 11 }

    /// <summary>The player settings, kept in this one place.</summary>
    internal static class PlayerSettings
    {
        public const string Version = "1.0";
        public const string Identifier = "com.example.archerygame";
    }

    public static class Application
    {
        public static RuntimePlatform platform { get { return Host.Platform; } }
        public static string version { get { return PlayerSettings.Version; } }
        public static string identifier { get { return PlayerSettings.Identifier; } }
        /// <summary>The player's data folder, which always exists, as on a device.</summary>
        public static string persistentDataPath { get { Directory.CreateDirectory(Host.DataPath); return Host.DataPath; } }

        /// <summary>
        /// Nothing is opened: the address is only recorded and logged, while Unity hands it to the
        /// system browser.
        /// </summary>
        public static void OpenURL(string url)
        {
            Host.OpenedUrls.Add(url);
            Debug.Log("Application.OpenURL: " + url);
        }

        public static void Quit()
        {
            PlayerPrefs.Save();
            Host.QuitRequested = true;
            Debug.Log("Application.Quit");
        }
    }

    /// <summary>Kept in memory; Save writes them to a file in the data folder, read back at the next start.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values = new Dictionary<string, object>();

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

        internal static void Load()
        {
            values = new Dictionary<string, object>();
            if (!File.Exists(FilePath)) return;
            Dictionary<string, KeyValuePair<string, string>> stored =
                JsonConvert.DeserializeObject<Dictionary<string, KeyValuePair<string, string>>>(File.ReadAllText(FilePath));
            foreach (KeyValuePair<string, KeyValuePair<string, string>> e in stored)
            {
                string type = e.Value.Key, text = e.Value.Value;
                values[e.Key] = type == "int" ? (object)int.Parse(text) : type == "float" ? (object)float.Parse(text, System.Globalization.CultureInfo.InvariantCulture) : text;
            }
        }

        public static void Save()
        {
            Dictionary<string, KeyValuePair<string, string>> stored = new Dictionary<string, KeyValuePair<string, string>>();
            foreach (KeyValuePair<string, object> e in values)
            {
                string type = e.Value is int ? "int" : e.Value is float ? "float" : "string";
                stored[e.Key] = new KeyValuePair<string, string>(type, Convert.ToString(e.Value, System.Globalization.CultureInfo.InvariantCulture));
            }
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(stored, Formatting.Indented));
        }

        static T Get<T>(string key, T defaultValue)
        {
            object v;
            return values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
        }

        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    /// <summary>Blank placeholder art: the project ships no sounds, sprites or textures.</summary>
    public class AudioClip : Object { }
    public class Sprite : Object { }
    public class Texture2D : Object
    {
        /// <summary>
        /// The result is always an empty array, while Unity encodes the texture's pixels as JPG
        /// data.
        /// </summary>
        public byte[] EncodeToJPG() { return new byte[0]; }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

        internal static string Normalize(string path) { return path.Replace('\\', '/'); }

        /// <summary>A path the project ships nothing for, and the host registered nothing for, is art: a blank clip.</summary>
        public static Object Load(string path)
        {
            return Load(path, typeof(AudioClip));
        }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        static Object Load(string path, Type type)
        {
            path = Normalize(path);
            Object asset;
            if (registered.TryGetValue(path, out asset)) return type.IsInstanceOfType(asset) ? asset : null;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            foreach (string ext in new[] { ".json", ".txt" })
            {
                if (File.Exists(file + ext) && (type == typeof(TextAsset) || type == typeof(Object)))
                    return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file + ext) };
            }
            if (type == typeof(AudioClip) || type == typeof(Sprite) || type == typeof(Texture2D))
            {
                Object blank = (Object)Activator.CreateInstance(type);
                blank.name = Path.GetFileName(path);
                return blank;
            }
            return null;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }
        bool paused;

        /// <summary>
        /// isPlaying stays true until Stop or Pause, even for a clip that does not loop, whereas
        /// Unity clears it when the clip ends.
        /// </summary>
        public void Play() { isPlaying = true; paused = false; Host.Sounds.Add(clip == null ? null : clip.name); }
        public void Stop() { isPlaying = false; paused = false; }
        public void Pause() { if (isPlaying) { isPlaying = false; paused = true; } }
        public void UnPause() { if (paused) { isPlaying = true; paused = false; } }
        public void PlayOneShot(AudioClip oneShot) { Host.Sounds.Add(oneShot == null ? null : oneShot.name); }
    }

    public class Animator : Behaviour { }

    public class ParticleSystem : Component
    {
        [SerializeField] Color startColor = Color.white;

        public MainModule main { get { return new MainModule(this); } }

        public struct MinMaxGradient
        {
            public Color color;
            public static implicit operator MinMaxGradient(Color c) { return new MinMaxGradient { color = c }; }
        }

        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public MinMaxGradient startColor
            {
                get { return system.startColor; }
                set { system.startColor = value.color; }
            }
        }
    }

    public enum KeyCode { None = 0, Escape = 27 }

    public static class Input
    {
        static bool clickNext, click;
        static Vector3 clickPosition;
        static readonly List<KeyCode> keysNext = new List<KeyCode>();
        static readonly List<KeyCode> keys = new List<KeyCode>();
        internal static bool clickOnUI;

        /// <summary>
        /// The position moves only when BeginFrame takes a queued click, so between clicks it keeps
        /// the last click's point. Unity's mousePosition follows the pointer every frame.
        /// </summary>
        public static Vector3 mousePosition { get; private set; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && click; }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }

        internal static void QueueClick(Vector2 point, bool onUI)
        {
            clickNext = true;
            clickPosition = point;
            clickOnUI = onUI;
        }
        internal static void QueueKey(KeyCode key) { keysNext.Add(key); }

        internal static void BeginFrame()
        {
            click = clickNext;
            clickNext = false;
            if (click) mousePosition = clickPosition;
            keys.Clear();
            keys.AddRange(keysNext);
            keysNext.Clear();
        }

        internal static void EndFrame()
        {
            click = false;
            clickOnUI = false;
            keys.Clear();
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed, unlike Unity, which reports the real window or display size.
        /// </summary>
        public static int width { get { return 720; } }
        public static int height { get { return 1280; } }
    }

    /// <summary>The orthographic camera (size 5) at the origin that the screen and world conversions use.</summary>
    public class Camera : Behaviour
    {
        static Camera mainCamera;
        public float orthographicSize = 5f;

        /// <summary>
        /// A camera is made on first use, with no GameObject, so this is never null. Unity returns
        /// the first enabled camera tagged MainCamera, or null when there is none.
        /// </summary>
        public static Camera main
        {
            get
            {
                if (mainCamera == null) mainCamera = new Camera();
                return mainCamera;
            }
        }

        float HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            return new Vector3((p.x / Screen.width * 2 - 1) * HalfWidth, (p.y / Screen.height * 2 - 1) * orthographicSize, p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            return new Vector3((p.x / HalfWidth + 1) / 2 * Screen.width, (p.y / orthographicSize + 1) / 2 * Screen.height, p.z);
        }
    }

    /// <summary>Public fields and [SerializeField] ones, no properties; unknown keys are ignored.</summary>
    public static class JsonUtility
    {
        class FieldsResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                List<MemberInfo> members = new List<MemberInfo>();
                for (Type t = objectType; t != null && t != typeof(object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))) members.Add(f);
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.Readable = true;
                p.Writable = true;
                return p;
            }
        }

        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldsResolver(),
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
            MissingMemberHandling = MissingMemberHandling.Ignore,
        };

        /// <summary>
        /// Anything Newtonsoft.Json can read is accepted, top-level arrays included, which Unity's
        /// JsonUtility rejects.
        /// </summary>
        public static T FromJson<T>(string json)
        {
            try
            {
                return JsonConvert.DeserializeObject<T>(json, settings);
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
        }

        public static string ToJson(object obj) { return JsonConvert.SerializeObject(obj, settings); }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(string sceneName) { World.pendingScene = sceneName; }
    }
}
