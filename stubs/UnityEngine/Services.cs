/*
 * Stand-in for the Unity engine: the services the scripts call. Time, Screen, Application (an
 * Android device; its data folder moves with the environment variable GAME_DATA), Input as the
 * host sets it, SystemInfo, PlayerPrefs kept in a file in the data folder, JsonUtility over public
 * fields, Debug, WWW (an http address is a form POST or GET run in the background; a plain path
 * reads the file), SceneManager, Resources (registered prefabs and blank placeholders), Analytics
 * and the Android Java bridge, whose Java side is C# methods called by name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; } = Engine.FrameTime;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720 in this stub whatever the window. Unity reports the real screen
        /// size.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
    }

    public enum RuntimePlatform { OSXEditor = 0, IPhonePlayer = 8, Android = 11 }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// Fixed in this stub. Unity returns the version set in the player settings.
        /// </summary>
        public static string version => "1.0";
        public static bool isPlaying => true;
        /// <summary>
        /// Always Android in this stub, even on a desktop. Unity reports the platform actually
        /// running.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_DATA");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SwingGame");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// Only sets a flag for the host to read. Unity's Quit ends the player.
        /// </summary>
        public static void Quit() => Engine.QuitRequested = true;
    }

    public enum KeyCode
    {
        None, Escape = 27,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    public static class Input
    {
        internal static bool mouseDown, mouseHeld, mouseUp;
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysHeld = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// Only button 0 can ever read as pressed here. Unity also reports the right and middle
        /// buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetKey(KeyCode key) => keysHeld.Contains(key);
        public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);

        internal static void EndFrame()
        {
            mouseDown = mouseUp = false;
            keysDown.Clear();
            keysUp.Clear();
        }

        internal static void Reset()
        {
            EndFrame();
            mouseHeld = false;
            keysHeld.Clear();
            mousePosition = Vector3.zero;
        }
    }

    public static class SystemInfo
    {
        /// <summary>The same on every run on one machine: a hash of its name and user.</summary>
        public static string deviceUniqueIdentifier =>
            Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName))).ToLowerInvariant();
    }

    public static class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store;
        static string storePath;

        /// <summary>Read from the data folder's file on first use, and again when that folder moves.</summary>
        static Store Data
        {
            get
            {
                string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (store == null || path != storePath)
                {
                    storePath = path;
                    store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : new Store();
                }
                return store;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Data.ints.TryGetValue(key, out int value) ? value : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Data.strings.TryGetValue(key, out string value) ? value : defaultValue;

        public static void SetInt(string key, int value)
        {
            Data.strings.Remove(key);
            Data.ints[key] = value;
            // This stub writes the file on every set, while Unity keeps changes in memory until
            // Save or quit.
            Save();
        }

        public static void SetString(string key, string value)
        {
            Data.ints.Remove(key);
            Data.strings[key] = value;
            Save();
        }

        internal static void Reset() => store = null;

        public static void Save()
        {
            string json = JsonSerializer.Serialize(Data);
            File.WriteAllText(storePath, json);
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { FieldsOnly } }
        };

        /// <summary>Only fields are serialized, as in Unity; properties such as Vector3.magnitude are left out.</summary>
        static void FieldsOnly(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object) return;
            for (int i = info.Properties.Count - 1; i >= 0; i--)
            {
                if (!(info.Properties[i].AttributeProvider is FieldInfo)) info.Properties.RemoveAt(i);
            }
        }

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json)) return default;
            try { return JsonSerializer.Deserialize<T>(json, options); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message); }
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Write(message == null ? "Null" : message.ToString());
        public static void LogError(object message) => Engine.Write("Error: " + message);

        public static void LogException(Exception exception) =>
            Engine.Write("Exception: " + exception.GetType().Name + ": " + exception.Message + " " + exception.StackTrace?.Split('\n')[0].Trim());
    }

    public sealed class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
    }

    public sealed class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        static readonly List<WWW> running = new List<WWW>();
        volatile bool done;
        string body = "", failure;

        public string url { get; }
        public bool isDone => done;
        public string text => done ? body : "";
        public string error => done ? failure : null;

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            if (url.StartsWith("http://") || url.StartsWith("https://"))
            {
                running.Add(this);
                _ = Download(form);
                return;
            }
            if (File.Exists(url)) body = File.ReadAllText(url);
            else failure = "Couldn't open file " + url;
            done = true;
        }

        async Task Download(WWWForm form)
        {
            try
            {
                using HttpResponseMessage response = form == null
                    ? await client.GetAsync(url).ConfigureAwait(false)
                    : await client.PostAsync(url, new FormUrlEncodedContent(form.fields)).ConfigureAwait(false);
                body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e) { failure = e.Message; }
            done = true;
        }

        internal static bool Pending
        {
            get
            {
                running.RemoveAll(w => w.done);
                return running.Count > 0;
            }
        }

        internal static void Reset() => running.Clear();
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> placeholders = new Dictionary<string, Object>();

        /// <summary>A GameObject path gives the prefab the host registered; other assets are blank placeholders named after the path.</summary>
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(GameObject)) return Engine.Prefab(path) as T;
            string key = typeof(T).Name + ":" + path;
            // Unity returns null for a path with no asset. This stub instead makes and caches a
            // blank object of the asked type.
            if (!placeholders.TryGetValue(key, out Object asset))
            {
                asset = (Object)Activator.CreateInstance(typeof(T), true);
                asset.name = path.Substring(path.LastIndexOf('/') + 1);
                placeholders[key] = asset;
            }
            return (T)asset;
        }

        internal static void Reset() => placeholders.Clear();
    }

    /// <summary>A Java interface implemented in C#: Invoke calls the C# method of that name.</summary>
    public class AndroidJavaProxy
    {
        public readonly string javaInterface;
        public AndroidJavaProxy(string javaInterface) { this.javaInterface = javaInterface; }

        public virtual AndroidJavaObject Invoke(string methodName, object[] args)
        {
            Engine.Send(this, methodName, args);
            return null;
        }
    }

    /// <summary>A Java object whose methods are C# methods of a subclass, called by name.</summary>
    public class AndroidJavaObject
    {
        /// <summary>
        /// The class name and arguments are ignored and no Java object is made. Unity builds a real
        /// one through JNI.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args) { }
        public ReturnType Call<ReturnType>(string methodName, params object[] args) => (ReturnType)Engine.Send(this, methodName, args);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>The scene loads at the end of the frame; a name the host does not build is logged as an error.</summary>
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
        public static Scene GetActiveScene() => new Scene { name = Engine.ActiveScene };
    }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            // Only logs the event and always returns Ok. Unity sends it to its analytics service.
            Debug.Log("[analytics] " + customEventName + " " + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value)));
            return AnalyticsResult.Ok;
        }
    }
}
