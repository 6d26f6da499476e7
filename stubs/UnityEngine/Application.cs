// Stand-in for UnityEngine.Application, Debug, Time and the device values (network reachability) that the
// host side sets. Debug lines go to EngineHost.LogSink (standard output by default).
using System;

namespace UnityEngine
{
    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public static class Application
    {
        public static string persistentDataPath { get { return EngineHost.DataPath; } }

        public static NetworkReachability internetReachability { get { return EngineHost.Reachability; } }

        public static int targetFrameRate { get; set; }

        public static string loadedLevelName { get { return EngineHost.ActiveScene; } }

        public static void LoadLevel(string name) { EngineHost.LoadScene(name); }

        /// <summary>
        /// Unity opens the address in the device's browser; this stub only records it in
        /// EngineHost.OpenedUrls and logs it.
        /// </summary>
        public static void OpenURL(string url)
        {
            EngineHost.OpenedUrls.Add(url);
            Debug.Log("OpenURL: " + url);
        }
    }

    public static class Debug
    {
        public static void Log(object message) { EngineHost.Write(message == null ? "Null" : message.ToString()); }
        /// <summary>
        /// The context is dropped here, while Unity uses it to highlight that object in the Editor.
        /// </summary>
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { EngineHost.Write("Warning: " + message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { EngineHost.Write("Error: " + message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception exception) { EngineHost.Write("Exception: " + exception); }
    }

    public static class Time
    {
        public static float time { get { return EngineHost.time; } }
        public static float deltaTime { get { return EngineHost.deltaTime; } }
        public static float unscaledDeltaTime { get { return EngineHost.unscaledDeltaTime; } }
        public static float unscaledTime { get { return EngineHost.unscaledTime; } }
        public static float realtimeSinceStartup { get { return EngineHost.unscaledTime; } }
        public static int frameCount { get { return EngineHost.frameCount; } }

        public static float timeScale
        {
            get { return EngineHost.timeScale; }
            set { EngineHost.timeScale = value < 0f ? 0f : value; }
        }
    }
}
