// Stand-in for the Unity engine (not Unity's code): time, logging, storage, resources, scenes and
// the small asset types that the game calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Frames run on game time with a fixed step.
        /// </summary>
        public static float deltaTime
        {
            get { return Engine.StepSeconds; }
        }

        public static float time
        {
            get { return (float)Engine.now; }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.Error.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine("Exception: " + exception);
        }
    }

    public static class Application
    {
        /// <summary>
        /// PERSISTENT_DATA_PATH when set, else a folder under the user's home.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".cardgame");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }

    /// <summary>
    /// Keys and values in one JSON file under persistentDataPath, written on each change.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;

        static string File
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        internal static void Reload()
        {
            values = null;
        }

        static Dictionary<string, string> Values()
        {
            if (values == null || loadedFrom != File)
            {
                loadedFrom = File;
                values = System.IO.File.Exists(File) ? JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(File)) : new Dictionary<string, string>();
            }
            return values;
        }

        static void Save()
        {
            System.IO.File.WriteAllText(File, JsonSerializer.Serialize(values));
        }

        public static bool HasKey(string key)
        {
            return Values().ContainsKey(key);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values().TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values()[key] = value.ToString();
            Save();
        }

        public static void DeleteAll()
        {
            Values().Clear();
            Save();
        }
    }

    /// <summary>
    /// Public fields to and from JSON, handed on to System.Text.Json.
    /// </summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj)
        {
            return JsonSerializer.Serialize(obj, obj.GetType(), options);
        }

        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, options);
        }
    }

    public class TextAsset : Object
    {
        public string text;

        public override string ToString()
        {
            return text;
        }
    }

    public class Texture2D : Object
    {
        public int width;
        public int height;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { name = texture.name, texture = texture };
        }
    }

    public class AudioClip : Object
    {
    }

    /// <summary>
    /// No device: prints what it plays.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip)
        {
            Console.WriteLine("sound: " + clip.name);
        }
    }

    /// <summary>
    /// No network: every request is done at once with a blank texture.
    /// </summary>
    public class WWW : IDisposable
    {
        public Texture2D texture;

        public WWW(string url)
        {
            texture = new Texture2D(8, 8) { name = url };
        }

        /// <summary>
        /// Nothing to abort: the request is already done.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForEndOfFrame
    {
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        static string Find(string path, params string[] extensions)
        {
            foreach (var ext in extensions)
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                if (System.IO.File.Exists(file)) return file;
            }
            return null;
        }

        /// <summary>
        /// Text from Resources/path.txt or .json; a sprite or clip named after the path when its
        /// placeholder file exists; a GameObject or component from the game's views. Else null.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(TextAsset))
            {
                string file = Find(path, ".txt", ".json");
                return file == null ? null : (T)(Object)new TextAsset { name = path, text = System.IO.File.ReadAllText(file) };
            }
            if (typeof(T) == typeof(Sprite) || typeof(T) == typeof(AudioClip))
            {
                if (!loaded.TryGetValue(path, out var asset) && Find(path, ".png", ".wav") != null)
                {
                    asset = loaded[path] = typeof(T) == typeof(Sprite) ? new Sprite { name = path } : (Object)new AudioClip { name = path };
                }
                return asset as T;
            }
            GameObject view = Engine.Asset(path);
            if (view == null) return null;
            return view is T go ? go : (T)(object)view.GetComponent<T>();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Destroys the scene's objects, except those kept with DontDestroyOnLoad, and instantiates
        /// the view of that scene; within a frame, at its end.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Engine.LoadScene(sceneName);
        }
    }
}
