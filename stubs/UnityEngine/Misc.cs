// Stand-in for the Unity engine's small services (Time, Input, Screen, Application, SystemInfo,
// QualitySettings, Debug, script attributes): a plain replacement written from what the game's scripts call,
// so the game's logic can run without the engine. Values the engine would read from the device are settable
// here so the host can choose them.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        private static float scale = 1f;

        /// <summary>Seconds since the last reset, advanced by deltaTime at the end of every frame.</summary>
        public static float time => (float)EngineState.time;

        public static float deltaTime => EngineLoop.FrameTime * scale;

        public static float timeScale
        {
            get => scale;
            set => scale = Math.Max(0f, value);
        }
    }

    public enum KeyCode
    {
        None,
        A,
        D,
        S,
        W,
        UpArrow,
        DownArrow,
        RightArrow,
        LeftArrow
    }

    /// <summary>Input as set by the host; values stay until changed or reset.</summary>
    public static class Input
    {
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static readonly Dictionary<KeyCode, int> keysDownSinceFrame = new Dictionary<KeyCode, int>();

        /// <summary>Stand-in setter: the value GetAxis returns for this axis.</summary>
        public static void SetAxis(string name, float value)
        {
            axes[name] = value;
        }

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0f;

        public static bool GetKey(KeyCode key) => keysDownSinceFrame.ContainsKey(key);

        internal static void ResetState()
        {
            axes.Clear();
            keysDownSinceFrame.Clear();
        }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;

        internal static void ResetState()
        {
            width = 1920;
            height = 1080;
        }
    }

    public enum RuntimePlatform
    {
        OSXPlayer,
        IPhonePlayer,
        Android,
        LinuxPlayer
    }

    public enum SystemLanguage
    {
        English
    }

    public static class Application
    {
        private static string dataPath = Path.Combine(Path.GetTempPath(), "persistent-data");

        public static int targetFrameRate { get; set; } = -1;

        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;

        public static string bundleIdentifier { get; set; } = "com.example.game";

        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        public static string version { get; set; } = "1.0";

        /// <summary>The save folder (made if missing), chosen by the host; kept across EngineLoop.Reset.</summary>
        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            set => dataPath = value;
        }

        /// <summary>Stand-in extra: the last URL passed to OpenURL.</summary>
        public static string lastOpenedURL { get; private set; }

        public static void OpenURL(string url)
        {
            lastOpenedURL = url;
            Console.Out.WriteLine("OpenURL: " + url);
        }

        internal static void ResetState()
        {
            targetFrameRate = -1;
            platform = RuntimePlatform.LinuxPlayer;
            bundleIdentifier = "com.example.game";
            systemLanguage = SystemLanguage.English;
            version = "1.0";
            lastOpenedURL = null;
        }
    }

    public static class SystemInfo
    {
        public static string deviceModel => "PC";
        public static string deviceName => "Host";
    }

    public static class QualitySettings
    {
        private static int level;

        public static int vSyncCount { get; set; } = 1;

        public static int GetQualityLevel() => level;

        internal static void ResetState()
        {
            level = 0;
            vSyncCount = 1;
        }
    }

    /// <summary>Prints to the console: messages as they are, warnings and errors with a prefix.</summary>
    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(Text(message));

        public static void LogWarning(object message) => Console.Out.WriteLine("Warning: " + Text(message));

        public static void LogError(object message) => Console.Out.WriteLine("Error: " + Text(message));

        /// <summary>Prints the exception with its stack trace as an error.</summary>
        public static void LogException(Exception exception) => LogError(exception);

        public static void Break() => Console.Out.WriteLine("Debug.Break");

        private static string Text(object message) => message == null ? "Null" : message.ToString();
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }
}
