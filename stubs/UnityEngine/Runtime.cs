// Stand-in for Unity's runtime services: Debug, Time, Input, Application, Resources and the key
// and log enums. The host (Host.cs) feeds them.
using System;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, Quote, Comma, Minus, Period, Slash,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Semicolon, Equals, LeftBracket, Backslash, RightBracket,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow, LeftShift, RightShift, LeftControl, RightControl
    }

    /// <summary>
    /// Each line is printed with its type and handed to Application.logMessageReceived.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message) { Write(message, LogType.Log); }
        public static void LogWarning(object message) { Write(message, LogType.Warning); }
        public static void LogError(object message) { Write(message, LogType.Error); }

        static void Write(object message, LogType type)
        {
            string text = (message == null) ? "Null" : message.ToString();
            Console.WriteLine("[" + type + "] " + text);
            Application.Raise(text, type);
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static int frameCount { get; internal set; }
    }

    public static class Input
    {
        public static bool GetKey(KeyCode key) { return Host.mKeys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return Host.mKeys.Contains(key) && !Host.mLastKeys.Contains(key); }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        internal static void Raise(string text, LogType type)
        {
            if (logMessageReceived != null)
                logMessageReceived(text, string.Empty, type);
        }

        internal static void ClearLogHandlers() { logMessageReceived = null; }

        /// <summary>
        /// At the end of the frame, sends OnApplicationQuit and marks the player as quitting; the
        /// host stops.
        /// </summary>
        public static void Quit() { Host.Quit(); }

        /// <summary>
        /// Loads the scene at the end of the frame, beside what is loaded.
        /// </summary>
        public static void LoadLevelAdditive(string name)
        {
            SceneManagement.SceneManager.LoadScene(name);
        }
    }

    public static class Resources
    {
        /// <summary>
        /// The asset the host registered under that path, else null.
        /// </summary>
        public static Object Load(string path) { return Host.Resource(path); }
    }
}
