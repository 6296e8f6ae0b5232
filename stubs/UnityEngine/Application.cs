// Stand-in for the Unity engine: application facts, the console log, time, PlayerPrefs and scenes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>The assembly named "Game" when loaded, else the program's own.</summary>
        static AssemblyName Game => (AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == "Game")
            ?? Assembly.GetEntryAssembly()).GetName();

        public static string version => Game.Version.ToString(3);
        public static string productName => Game.Name;

        /// <summary>The folder in UNITY_PERSISTENT_DATA_PATH, else ~/.config/unity3d/&lt;productName&gt;; made if missing.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", productName);
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void LogException(Exception exception) => Console.Error.WriteLine("Exception: " + exception);
    }

    /// <summary>Frame times, set by StandInPlayer.Tick; timeScale 0 stops scaled time.</summary>
    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    /// <summary>Keys and values kept in PlayerPrefs.json in the persistent data folder (read and
    /// written at each call, so the folder can change).</summary>
    public static class PlayerPrefs
    {
        static string PrefsFile => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, string> Read() => File.Exists(PrefsFile)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(PrefsFile)) : new Dictionary<string, string>();

        static void Write(Dictionary<string, string> prefs) => File.WriteAllText(PrefsFile, JsonSerializer.Serialize(prefs));

        /// <summary>The stored value, its first letter telling its kind (i for int), or null.</summary>
        static string Get(string key, char kind) => Read().TryGetValue(key, out string v) && v[0] == kind ? v.Substring(1) : null;

        static void Set(string key, char kind, string value)
        {
            Dictionary<string, string> prefs = Read();
            prefs[key] = kind + value;
            Write(prefs);
        }

        public static int GetInt(string key, int defaultValue = 0) => int.TryParse(Get(key, 'i'), out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) => Set(key, 'i', value.ToString());
        /// <summary>Values are written as they are set; this writes the file even when nothing was set.</summary>
        public static void Save() => Write(Read());
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode
    {
        Single,
        Additive,
    }

    /// <summary>Scenes are empty: loading one destroys the root objects not kept by DontDestroyOnLoad.</summary>
    public static class SceneManager
    {
        static Scene _active = new Scene { name = "" };

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => _active;

        public static void LoadScene(string sceneName)
        {
            foreach (Transform root in Transform._roots.ToArray())
            {
                if (!root.gameObject._keep)
                {
                    Object.Destroy(root.gameObject);
                }
            }
            _active = new Scene { name = sceneName };
            sceneLoaded?.Invoke(_active, LoadSceneMode.Single);
        }
    }
}
