// Stands in for UnityEngine.Application: scene loading (at the end of the frame), paths, quitting and the log callback.
namespace UnityEngine
{
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        internal static LogCallback s_logCallback;

        public static string loadedLevelName { get; internal set; } = "";
        public static int loadedLevel => EngineHost.s_sceneNames.IndexOf(loadedLevelName);
        public static string persistentDataPath => EngineHost.s_persistentDataPath;
        public static string streamingAssetsPath => EngineHost.s_streamingAssetsPath;
        public static string absoluteURL => "";
        public static string srcValue => "";

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadLevel(string name) { EngineHost.s_pendingScene = name; }

        public static bool CanStreamedLevelBeLoaded(string levelName) => true;
        public static float GetStreamProgressForLevel(string levelName) => 1f;

        public static void Quit() { EngineHost.QuitRequested = true; }
        public static void OpenURL(string url) => EngineHost.Output("OpenURL: " + url);
        public static void RegisterLogCallback(LogCallback handler) { s_logCallback = handler; }
    }
}
