// Stand-in for the Unity engine (UnityEngine): Time, Input, Screen, Application, Resources, Debug and
// the enums KeyCode, SystemLanguage and RuntimePlatform. Their state is set by Host.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD, unscaledD;
        static float dt, udt, scale = 1;
        static int frames;

        public static float deltaTime { get { return dt; } }
        public static float unscaledDeltaTime { get { return udt; } }
        public static float time { get { return (float)timeD; } }
        public static float unscaledTime { get { return (float)unscaledD; } }
        /// <summary>
        /// Unity reports real time since startup here; this stub returns the unscaled game time
        /// that Advance adds up frame by frame.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)unscaledD; } }
        public static float timeScale { get { return scale; } set { scale = Math.Max(0, value); } }
        public static float fixedDeltaTime { get; set; }
        public static int frameCount { get { return frames; } }

        internal static void Advance(float frameTime)
        {
            frames++;
            udt = frameTime;
            dt = frameTime * scale;
            unscaledD += frameTime;
            timeD += dt;
        }

        internal static void Reset()
        {
            timeD = unscaledD = 0;
            dt = udt = 0;
            scale = 1;
            frames = 0;
            fixedDeltaTime = 0.02f;
        }

        static Time() { Reset(); }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32
    }

    // Mouse button 0 stands for the one touch; Host.SetPointer sets it for one frame.
    public static class Input
    {
        internal static bool down, held, up, overUI;
        internal static Vector3 position;
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
        public static Vector3 mousePosition { get { return position; } }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
        public static int touchCount { get { return down || held || up ? 1 : 0; } }

        internal static void Reset()
        {
            down = held = up = overUI = false;
            keys.Clear();
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed, settable fields, where Unity's properties report the actual display size.
        /// </summary>
        public static int width = 1080;
        public static int height = 1920;
    }

    public enum SystemLanguage
    {
        Arabic, Chinese, Dutch, English, French, German, Italian, Japanese, Korean, Portuguese, Russian,
        Spanish, ChineseSimplified, ChineseTraditional, Unknown
    }

    public enum RuntimePlatform
    {
        OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor, WebGLPlayer
    }

    public static class Application
    {
        static string persistentPath;

        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static RuntimePlatform platform = RuntimePlatform.Android;
        // Stand-in only: what OpenURL and Quit were asked.
        public static readonly List<string> OpenedURLs = new List<string>();
        public static int QuitCount;

        // A folder the host sets (created when missing); by default one under the system temp folder.
        public static string persistentDataPath
        {
            get
            {
                if (persistentPath == null) persistentPath = Path.Combine(Path.GetTempPath(), "unity-standin", "persistent");
                Directory.CreateDirectory(persistentPath);
                return persistentPath;
            }
            set { persistentPath = value; }
        }

        public static string dataPath { get { return Path.Combine(AppContext.BaseDirectory, "Assets"); } }
        public static void OpenURL(string url) { OpenedURLs.Add(url); }
        public static void Quit() { QuitCount++; }
    }

    // An asset registered with Host.RegisterResource, else a file under Host.ResourcesRoot:
    // <path>.json, <path>.txt or <path> as a TextAsset, <path>.png as a Texture2D.
    public static class Resources
    {
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type type)
        {
            if (type == null) type = typeof(Object);
            Object asset;
            if (Host.resources.TryGetValue(path, out asset) && asset != null && type.IsInstanceOfType(asset)) return asset;
            string key = type.FullName + "|" + path;
            if (Host.loadedFiles.TryGetValue(key, out asset)) return asset;
            string file = Path.Combine(Host.ResourcesRoot, path);
            bool text = type.IsAssignableFrom(typeof(TextAsset));
            if (text && File.Exists(file + ".json")) asset = LoadText(file + ".json", path);
            else if (text && File.Exists(file + ".txt")) asset = LoadText(file + ".txt", path);
            else if (type.IsAssignableFrom(typeof(Texture2D)) && File.Exists(file + ".png"))
            {
                Texture2D tex = new Texture2D(1, 1);
                tex.LoadImage(File.ReadAllBytes(file + ".png"));
                tex.name = Path.GetFileName(path);
                asset = tex;
            }
            else if (text && File.Exists(file)) asset = LoadText(file, path);
            if (asset != null) Host.loadedFiles[key] = asset;
            return asset;
        }

        static TextAsset LoadText(string file, string path)
        {
            TextAsset asset = new TextAsset(File.ReadAllText(file));
            asset.name = Path.GetFileName(path);
            return asset;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Write(message); }
        /// <summary>
        /// The level shows only as a text prefix on one writer, where Unity logs the message as a
        /// warning or an error without adding a prefix.
        /// </summary>
        public static void LogWarning(object message) { Write("Warning: " + message); }
        public static void LogError(object message) { Write("Error: " + message); }

        static void Write(object message)
        {
            (Host.LogWriter ?? Console.Out).WriteLine(message == null ? "Null" : message.ToString());
        }
    }
}
