// Stand-in for the Unity engine (UnityEngine.dll): Application, Time (a fixed-step game clock), Debug (to standard output) and PlayerPrefs (kept in a file).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public sealed class Application
    {
        // The game's folder (src/).
        public static string dataPath
        {
            get { return StandInPlayer.DataPath; }
        }

        public static string persistentDataPath
        {
            get { return StandInPlayer.PersistentDataPath; }
        }

        public static bool isPlaying
        {
            get { return true; }
        }

        // The game is built for Android.
        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.Android; }
        }

        public static int targetFrameRate { get; set; } = -1;

        /// <summary>
        /// This only logs the address, unlike Unity, which opens it in the system browser or the
        /// app that handles it.
        /// </summary>
        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL: " + url);
        }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            StandInPlayer.SendToAll("OnApplicationQuit", null);
            StandInPlayer.QuitRequested = true;
        }

        public static void LoadLevel(string name)
        {
            SceneManagement.SceneManager.LoadScene(name);
        }
    }

    // Each frame advances the clock by StandInPlayer.FrameTime (scaled by timeScale for game time);
    // real time is the same clock unscaled, so runs are repeatable.
    public sealed class Time
    {
        private static double s_Time;
        private static double s_Unscaled;
        private static int s_Frames;

        public static float timeScale { get; set; } = 1f;

        public static float time
        {
            get { return (float)s_Time; }
        }

        public static float deltaTime
        {
            get { return StandInPlayer.FrameTime * timeScale; }
        }

        public static float realtimeSinceStartup
        {
            get { return (float)s_Unscaled; }
        }

        public static int frameCount
        {
            get { return s_Frames; }
        }

        internal static void Advance()
        {
            if (s_Frames > 0)
            {
                s_Time += (double)timeScale / StandInPlayer.FrameRate;
                s_Unscaled += 1.0 / StandInPlayer.FrameRate;
            }
            s_Frames++;
        }

        internal static void Reset()
        {
            s_Time = 0;
            s_Unscaled = 0;
            s_Frames = 0;
            timeScale = 1f;
        }
    }

    public sealed class Debug
    {
        public static void Log(object message)
        {
            StandInPlayer.Log(Text(message), null, LogType.Log);
        }

        /// <summary>
        /// The context is ignored here, whereas Unity uses it to highlight that object when the
        /// console entry is selected.
        /// </summary>
        public static void Log(object message, Object context)
        {
            Log(message);
        }

        public static void LogWarning(object message)
        {
            StandInPlayer.Log(Text(message), null, LogType.Warning);
        }

        public static void LogWarning(object message, Object context)
        {
            LogWarning(message);
        }

        public static void LogError(object message)
        {
            StandInPlayer.Log(Text(message), null, LogType.Error);
        }

        public static void LogError(object message, Object context)
        {
            LogError(message);
        }

        public static void LogException(Exception exception)
        {
            StandInPlayer.Log(exception.GetType().FullName + ": " + exception.Message, exception.StackTrace, LogType.Exception);
        }

        public static void LogException(Exception exception, Object context)
        {
            LogException(exception);
        }

        private static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }
    }

    // Kept in <persistentDataPath>/PlayerPrefs.json, written on every change.
    public sealed class PlayerPrefs
    {
        private static Dictionary<string, string> s_Values = new Dictionary<string, string>();

        private static string FilePath
        {
            get { return Path.Combine(StandInPlayer.PersistentDataPath, "PlayerPrefs.json"); }
        }

        internal static void Load()
        {
            s_Values = File.Exists(FilePath)
                ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                : new Dictionary<string, string>();
        }

        public static void Save()
        {
            if (StandInPlayer.PersistentDataPath.Length > 0)
            {
                File.WriteAllText(FilePath, JsonSerializer.Serialize(s_Values));
            }
        }

        // Values are kept as "<kind>:<value>"; a key read as another kind gives the default.
        private static string Get(string key, char kind)
        {
            string v;
            return s_Values.TryGetValue(key, out v) && v.Length > 1 && v[0] == kind ? v.Substring(2) : null;
        }

        private static void Set(string key, char kind, string value)
        {
            s_Values[key] = kind + ":" + value;
            Save();
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string v = Get(key, 'i');
            return v != null ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, 'i', value.ToString(CultureInfo.InvariantCulture));
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Get(key, 's') ?? defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Set(key, 's', value ?? "");
        }

        public static void DeleteKey(string key)
        {
            if (s_Values.Remove(key))
            {
                Save();
            }
        }

        public static void DeleteAll()
        {
            s_Values.Clear();
            Save();
        }
    }
}
