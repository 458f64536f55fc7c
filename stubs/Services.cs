// Stand-in for Unity's player services: Time, Debug (the kept log), PlayerPrefs (kept in a file
// whose place is Engine.PrefsPath), Resources, Application, Screen, Input, Handheld, WWW (reads a
// jar: URL's entry from the folder standing for the package), SceneManager, Camera, LayerMask.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime = 1f / 60f;
        public static float fixedDeltaTime = 0.02f;
        public static float time;
        public static int frameCount;
    }

    public static class Debug
    {
        static void Write(string line)
        {
            Engine.Log.Add(line);
            Engine.LogWriter?.Invoke(line);
        }
        public static void Log(object message) => Write(Convert.ToString(message, CultureInfo.InvariantCulture));
        public static void LogError(object message) => Write("Error: " + message);
        public static void LogException(Exception exception)
        {
            Engine.Exceptions.Add(exception);
            Write("Exception: " + exception);
        }
        /// <summary>
        /// Draws nothing in this stub, unlike Unity, which draws the ray in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        internal static void Load()
        {
            values.Clear();
            if (!File.Exists(Engine.PrefsPath)) return;
            foreach (string line in File.ReadAllLines(Engine.PrefsPath))
            {
                string[] p = line.Split('\t');
                values[p[0]] = p[1] == "i" ? int.Parse(p[2], CultureInfo.InvariantCulture)
                    : p[1] == "f" ? float.Parse(p[2], CultureInfo.InvariantCulture) : (object)p[2];
            }
        }

        static void Set(string key, object value)
        {
            values[key] = value;
            // Each set rewrites the whole prefs file at once, unlike Unity, which writes prefs to
            // disk on Save or on quit.
            File.WriteAllLines(Engine.PrefsPath, values.Select(kv => kv.Key + "\t" + (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t"
                + Convert.ToString(kv.Value, CultureInfo.InvariantCulture)));
        }
        static T Get<T>(string key, T defaultValue) => values.TryGetValue(key, out object v) && v is T t ? t : defaultValue;

        public static bool HasKey(string key) => values.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => Engine.Resources.TryGetValue(path, out Object o) ? o as T : null;
    }

    public static class Application
    {
        public static string dataPath => Engine.DataPath;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920 here, unlike Unity, which reports the real screen size.
        /// </summary>
        public static int width = 1080;
        public static int height = 1920;
    }

    public static class Input
    {
        public static bool GetMouseButtonUp(int button) => button == 0 && Engine.tapFrame == Time.frameCount;
    }

    public static class Handheld
    {
        /// <summary>
        /// Only logs "Vibrate", which tests look for in Engine.Log; Unity vibrates the device.
        /// </summary>
        public static void Vibrate() => Debug.Log("Vibrate");
    }

    public class WWW
    {
        public string text { get; }
        /// <summary>
        /// Always true because the constructor reads the file synchronously; Unity's WWW loads
        /// asynchronously.
        /// </summary>
        public bool isDone => true;
        public WWW(string url)
        {
            // "jar:file://<package>!/<entry>": the package is a folder here.
            string[] parts = url.Replace("jar:file://", "").Split(new[] { "!/" }, 2, StringSplitOptions.None);
            text = File.ReadAllText(Path.Combine(parts[0], parts[1]));
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main => Engine.objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c);
    }

    public static class LayerMask
    {
        public static int NameToLayer(string layerName) => Engine.Layers.TryGetValue(layerName, out int layer) ? layer : -1;
    }

    namespace SceneManagement
    {
        public static class SceneManager
        {
            public static void LoadScene(int sceneBuildIndex) => Engine.LoadScene(sceneBuildIndex);
        }
    }

    // GameData names this namespace; nothing in it is used.
    namespace Networking { internal static class Placeholder { } }
}
