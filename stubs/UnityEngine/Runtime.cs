// Stand-in for the Unity engine: Application, Debug, Time, PlayerPrefs (a file in persistentDataPath), Resources
// (objects the host registers, else PNG files) and SceneManager (loads at the end of the frame).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Application
    {
        public static string persistentDataPath = ".";
        public static string dataPath = ".";
        public static bool isEditor;
        public static bool isPlaying = true;
        /// <summary>Set by Quit: the host ends.</summary>
        public static bool quitRequested;

        /// <summary>
        /// Only logs the URL, while Unity opens it.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
        public static void Quit()
        {
            Engine.SendToAll("OnApplicationQuit");
            quitRequested = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public static class Time
    {
        public static float time;
        /// <summary>
        /// Fixed at one sixtieth of a second, unlike Unity, where it is the measured length of the
        /// last frame.
        /// </summary>
        public static float deltaTime => 1f / 60;
    }

    public static class SystemInfo
    {
        public static int processorCount => Environment.ProcessorCount;
    }

    public static class PlayerPrefs
    {
        internal static Dictionary<string, object> values;

        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.txt");

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (string[] p in File.ReadAllLines(FilePath).Select(l => l.Split('\t')).Where(p => p.Length == 3))
                        values[p[1]] = p[0] == "i" ? int.Parse(p[2]) : p[0] == "f" ? float.Parse(p[2], System.Globalization.CultureInfo.InvariantCulture) : (object)p[2];
                return values;
            }
        }

        static T Get<T>(string key, T defaultValue) => Values.TryGetValue(key, out object v) && v is T t ? t : defaultValue;
        static void Set(string key, object value)
        {
            Values[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            // Every Set rewrites the whole file at once, whereas Unity writes PlayerPrefs to disk
            // on Save or when the application quits.
            File.WriteAllLines(FilePath, values.Select(kv => (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + kv.Key + "\t"
                + Convert.ToString(kv.Value, System.Globalization.CultureInfo.InvariantCulture)));
        }

        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

        /// <summary>Host side: what Load answers for a path, as the project's Resources folder would hold it.</summary>
        public static void Register(string path, Object asset) => registered[path] = asset;

        /// <summary>
        /// Besides the registered objects, only Sprites load here, from PNG files. Unity loads any
        /// asset type from the project's Resources folders.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            if (registered.TryGetValue(path, out Object asset)) return asset as T;
            string file = Application.dataPath + "/Resources/" + path + ".png";
            if (typeof(T) != typeof(Sprite) || !File.Exists(file)) return null;
            Texture2D texture = new Texture2D(2, 2) { name = Path.GetFileNameWithoutExtension(file) };
            texture.LoadImage(File.ReadAllBytes(file));
            return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f)) as T;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName);
    }
}
