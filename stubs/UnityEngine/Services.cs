// Stand-in for Unity's engine services (UnityEngine.Application, Time, Input, Debug, Physics, PlayerPrefs, WWW,
// AssetBundle, textures, Android and the phone). Devices and outside programs only log what they were asked.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Answers Unity's static services from Host's state: Input reads Host's pressed names and
    /// axes, LoadLevel and Quit set Host's flags, PlayerPrefs live in a JSON file, and WWW and
    /// AssetBundle read real bytes.
    /// </summary>
    public enum RuntimePlatform { LinuxPlayer, Android }

    public enum KeyCode { Escape, Home }

    public enum FullScreenMovieControlMode { CancelOnInput }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale = 1;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message ?? "Null");
        public static void DrawLine(Vector3 start, Vector3 end) { }
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Host.pressed.Contains(key.ToString());
        public static bool GetButtonDown(string buttonName) => Host.pressed.Contains(buttonName);
        public static float GetAxis(string axisName) => Host.axes.TryGetValue(axisName, out float value) ? value : 0;
    }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        static string dataPath = Path.Combine(Path.GetTempPath(), "dinogame", "data");

        /// <summary>A folder that the host may set; as in Unity, it exists.</summary>
        public static string persistentDataPath
        {
            get => Directory.CreateDirectory(dataPath).FullName;
            set => dataPath = value;
        }

        /// <summary>At the end of the frame the scene's objects are destroyed and the host builds the named scene.</summary>
        public static void LoadLevel(string name) => Host.pendingScene = name;

        public static void Quit()
        {
            foreach (MonoBehaviour behaviour in Host.SceneComponents<MonoBehaviour>().ToList()) Host.Send(behaviour, "OnApplicationQuit");
            Host.quit = true;
        }

        public static void OpenURL(string url) => Debug.Log("Application.OpenURL " + url);
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
    }

    public static class Physics
    {
        /// <summary>Hits the nearest box (axis-aligned, its centre and size around the object) of an active object, ahead of the origin.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            hitInfo = default;
            float nearest = float.MaxValue;
            float[] o = { origin.x, origin.y, origin.z }, d = { direction.x, direction.y, direction.z };
            foreach (BoxCollider box in Host.SceneComponents<BoxCollider>())
            {
                Vector3 c = box.transform.position + box.center;
                // Unlike Unity's BoxCollider, the transform's scale and rotation are not applied
                // to size or center.
                float[] centre = { c.x, c.y, c.z }, half = { box.size.x / 2, box.size.y / 2, box.size.z / 2 };
                float enter = float.MinValue, exit = float.MaxValue;
                for (int i = 0; i < 3; i++)
                {
                    float low = centre[i] - half[i], high = centre[i] + half[i];
                    if (d[i] == 0)
                    {
                        if (o[i] < low || o[i] > high) exit = -1;
                        continue;
                    }
                    float t1 = (low - o[i]) / d[i], t2 = (high - o[i]) / d[i];
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (enter >= 0 && enter <= exit && enter < nearest)
                {
                    nearest = enter;
                    hitInfo = new RaycastHit { point = origin + direction * enter, collider = box };
                }
            }
            return hitInfo.collider != null;
        }
    }

    /// <summary>Kept in a file in persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, string> Values()
        {
            if (loadedFrom != FilePath)
            {
                loadedFrom = FilePath;
                values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
            }
            return values;
        }

        public static string GetString(string key, string defaultValue) => Values().TryGetValue(key, out string value) ? value : defaultValue;
        /// <summary>
        /// Unity gives the default when a key holds a string, but here a stored value that is not
        /// an integer makes int.Parse throw FormatException.
        /// </summary>
        public static int GetInt(string key, int defaultValue) => int.Parse(GetString(key, defaultValue.ToString()));
        public static void SetInt(string key, int value) => SetString(key, value.ToString());

        public static void SetString(string key, string value)
        {
            Values()[key] = value;
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        /// <summary>No resources ship with the scripts, so there is nothing to load.</summary>
        public static Object Load(string path) => null;
    }

    /// <summary>A real HTTP GET; on failure error is set and text is empty.</summary>
    public class WWW
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly byte[] bytes;
        public readonly string text = "", error;
        /// <summary>
        /// Unlike Unity's WWW, the constructor blocks until the GET ends or hits its 10 s timeout,
        /// so isDone is true at once.
        /// </summary>
        public bool isDone => true;

        public WWW(string url)
        {
            try
            {
                bytes = http.GetByteArrayAsync(url).GetAwaiter().GetResult();
                text = Encoding.UTF8.GetString(bytes);
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        public Texture2D texture => Texture2D.FromPng(bytes);
    }

    public class AsyncOperation { }

    public class Texture2D : Object
    {
        public int width, height;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        // Width and height come from the PNG header.
        internal static Texture2D FromPng(byte[] png) => png == null || png.Length < 24 || Encoding.ASCII.GetString(png, 1, 3) != "PNG" ? null :
            new Texture2D(BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20)));
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture };
    }

    /// <summary>The bundle file is UTF-8 JSON: each component's type name with its field values (an Animation: its clip names).</summary>
    public class AssetBundle : Object
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        JsonElement components;

        public static AssetBundle LoadFromMemory(byte[] binary) => new AssetBundle { components = JsonDocument.Parse(binary).RootElement };

        /// <summary>
        /// Unlike Unity, which gives null for a name the bundle lacks, here the name only picks
        /// Host's asset object, and every call adds all of the file's components to it.
        /// </summary>
        public Object LoadAsset(string name)
        {
            GameObject asset = Host.Asset(name);
            foreach (JsonProperty entry in components.EnumerateObject())
            {
                Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(entry.Name) ?? a.GetType("UnityEngine." + entry.Name)).First(t => t != null);
                Component component = asset.AddComponent(type);
                if (component is Animation animation)
                    foreach (JsonElement clip in entry.Value.EnumerateArray()) animation.AddClip(new AnimationClip { name = clip.GetString() }, clip.GetString());
                else
                    foreach (JsonProperty field in entry.Value.EnumerateObject())
                        type.GetField(field.Name).SetValue(component, field.Value.Deserialize(type.GetField(field.Name).FieldType, options));
            }
            return asset;
        }
    }

    public static class Handheld
    {
        public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) => Debug.Log("Handheld.PlayFullScreenMovie " + path);
    }

    public class AndroidJavaObject
    {
        readonly string className;

        public AndroidJavaObject(string className)
        {
            this.className = className;
        }

        public void Call(string methodName, params object[] args) => Debug.Log("AndroidJavaObject.Call " + className + "." + methodName + "(" + string.Join(", ", args) + ")");

        public T Call<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            return default;
        }

        public T GetStatic<T>(string fieldName) => (T)(object)new AndroidJavaObject(className + "." + fieldName);
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
