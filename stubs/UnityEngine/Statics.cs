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
        public static float fixedDeltaTime => 0.02f;
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, LeftShift = 304, Mouse0 = 323, Mouse1, Mouse2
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
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
        public static float GetAxisRaw(string axisName) => GetAxis(axisName);

        public static float GetAxis(string axisName) => axisName switch
        {
            "Horizontal" => Axis(KeyCode.RightArrow, KeyCode.D, KeyCode.LeftArrow, KeyCode.A),
            "Vertical" => Axis(KeyCode.UpArrow, KeyCode.W, KeyCode.DownArrow, KeyCode.S),
            _ => throw new ArgumentException($"Input Axis {axisName} is not setup."),
        };

        static float Axis(KeyCode p1, KeyCode p2, KeyCode n1, KeyCode n2) =>
            Math.Clamp((GetKey(p1) ? 1 : 0) + (GetKey(p2) ? 1 : 0) - (GetKey(n1) ? 1 : 0) - (GetKey(n2) ? 1 : 0), -1, 1);
    }

    public enum RuntimePlatform { WindowsPlayer = 2, Android = 11, PS4 = 25 }

    public static class Application
    {
        public static bool isPlaying => true;
        public static bool isEditor => false;
        public static bool isMobilePlatform => Host.isMobilePlatform;
        public static bool isConsolePlatform => Host.isConsolePlatform;
        public static RuntimePlatform platform => isMobilePlatform ? RuntimePlatform.Android : isConsolePlatform ? RuntimePlatform.PS4 : RuntimePlatform.WindowsPlayer;
        public static void OpenURL(string url) => Engine.Log("OpenURL " + url);
        public static void LoadLevel(string name) => Engine.RequestLoad(name);
        public static AsyncOperation LoadLevelAsync(string levelName) => Engine.RequestLoad(levelName);
    }

    public static class Debug
    {
        public static bool isDebugBuild => false;
        public static void Log(object message) => Engine.Log($"{message}");
        public static void Log(object message, Object context) => Log(message);
        public static void LogWarning(object message) => Log(message);
        public static void LogError(object message) => Log(message);
        public static void LogError(object message, Object context) => Log(message);
        public static void LogErrorFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogException(Exception exception) => Engine.LogException(exception);
    }
}
