// Stand-in for the Unity engine: Time, Input and KeyCode, Application, QualitySettings, Debug.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now, realNow;

        // Scaled seconds since the start (sum of deltaTime).
        public static float time => (float)now;
        public static float deltaTime { get; private set; }
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; private set; }

        internal static void Advance(float seconds)
        {
            frameCount++;
            deltaTime = seconds * timeScale;
            now += deltaTime;
            realNow += seconds;
        }

        internal static void Reset()
        {
            now = realNow = 0;
            deltaTime = 0;
            timeScale = 1;
            frameCount = 0;
        }
    }

    // Keys pressed and released by the host (EngineHost.Press/Release).
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

        // Characters typed this frame (digits, letters, space).
        public static string inputString { get; private set; } = "";

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);

        internal static void Press(KeyCode key)
        {
            if (!held.Add(key))
                return;
            down.Add(key);
            // Letters always come out lower case here, as A..Z have lowercase ASCII codes; Unity's
            // inputString follows Shift and also carries backspace and return characters.
            if (key >= KeyCode.Alpha0 && key <= KeyCode.Alpha9 || key >= KeyCode.A && key <= KeyCode.Z || key == KeyCode.Space)
                inputString += (char)key;
        }

        internal static void Release(KeyCode key)
        {
            if (held.Remove(key))
                up.Add(key);
        }

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
            inputString = "";
        }

        internal static void Reset()
        {
            held.Clear();
            EndFrame();
        }
    }

    // Unity's key codes (letters and digits are their ASCII characters).
    public enum KeyCode
    {
        None = 0, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow
    }

    public enum RuntimePlatform
    {
        WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16
    }

    public static class Application
    {
        /// <summary>
        /// Always Android here, whatever machine runs the code; Unity reports the platform actually
        /// running.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isPlaying => true;
        public static int targetFrameRate { get; set; } = -1;

        // No browser here: the URL is kept in EngineHost.LastURL and printed.
        public static void OpenURL(string url)
        {
            EngineHost.LastURL = url;
            Console.WriteLine("OpenURL: " + url);
        }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }

    // Prints each message as a line on the console.
    public static class Debug
    {
        /// <summary>
        /// Always false here; in the Unity editor it is always true.
        /// </summary>
        public static bool isDebugBuild => false;

        public static void Log(object message) => Console.WriteLine(Text(message));
        public static void Log(object message, Object context) => Log(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + Text(message));
        public static void LogError(object message) => Console.WriteLine("Error: " + Text(message));
        public static void LogException(Exception exception) => Console.WriteLine(exception);
        public static void ClearDeveloperConsole() { }

        static string Text(object message) => message == null ? "Null" : message.ToString();
    }
}
