// Stand-in for Unity's Time, Input, KeyCode, Application and Debug: values the host sets, lines written to the log.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        internal static float m_DeltaTime;
        internal static bool inFixed;
        public static float deltaTime => inFixed ? fixedDeltaTime : m_DeltaTime;
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        /// <summary>
        /// Fixed at 0.02 with no setter, while Unity starts at 0.02 but lets it be set.
        /// </summary>
        public static float fixedDeltaTime => 0.02f;
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode
    {
        Escape = 27, Space = 32, A = 97, B, D = 100, N = 110, S = 115, W = 119,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Mouse0 = 323
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; internal set; }
        public static Vector3 acceleration { get; internal set; }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static float GetAxisRaw(string axisName) => GetAxis(axisName);

        /// <summary>
        /// No smoothing: the result jumps straight to -1, 0 or 1, whereas Unity's GetAxis eases
        /// toward it and only GetAxisRaw jumps.
        /// </summary>
        public static float GetAxis(string axisName) => axisName switch
        {
            "Horizontal" => Axis(KeyCode.RightArrow, KeyCode.D, KeyCode.LeftArrow, KeyCode.A),
            "Vertical" => Axis(KeyCode.UpArrow, KeyCode.W, KeyCode.DownArrow, KeyCode.S),
            _ => throw new ArgumentException($"Input Axis {axisName} is not setup."),
        };

        static float Axis(KeyCode p1, KeyCode p2, KeyCode n1, KeyCode n2) =>
            Math.Clamp((GetKey(p1) ? 1 : 0) + (GetKey(p2) ? 1 : 0) - (GetKey(n1) ? 1 : 0) - (GetKey(n2) ? 1 : 0), -1, 1);
    }

    public static class Application
    {
        public static bool isPlaying => true;
        public static bool isEditor => false;
        public static bool isMobilePlatform => Host.isMobilePlatform;
        public static bool isConsolePlatform => Host.isConsolePlatform;
        public static void OpenURL(string url) => Engine.Log("OpenURL " + url);
        public static void LoadLevel(string name) => Engine.RequestLoad(name);
        public static AsyncOperation LoadLevelAsync(string levelName) => Engine.RequestLoad(levelName);
    }

    public static class Debug
    {
        public static bool isDebugBuild => false;
        public static void Log(object message) => Engine.Log($"{message}");
        public static void Log(object message, Object context) => Log(message);
        /// <summary>
        /// Errors are logged exactly like Log, with no error level as in Unity.
        /// </summary>
        public static void LogError(object message) => Log(message);
        public static void LogError(object message, Object context) => Log(message);
        public static void LogErrorFormat(string format, params object[] args) => Log(string.Format(format, args));
    }
}
