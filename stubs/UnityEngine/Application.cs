// Stand-in for the Unity engine API: the application's folders, version and web links, the console, text assets,
// resource unloading.
using System.IO;

namespace UnityEngine {

    public static class Application {
        private static string projectFolderValue;

        /// <summary>Stand-in only: the Unity project folder, set by the host (default: the current directory).</summary>
        public static string projectFolder {
            get { return projectFolderValue ?? Directory.GetCurrentDirectory(); }
            set { projectFolderValue = value == null ? null : Path.GetFullPath(value); }
        }

        /// <summary>The project's Assets folder, with forward slashes as in Unity.</summary>
        public static string dataPath { get { return projectFolder.Replace('\\', '/').TrimEnd('/') + "/Assets"; } }

        /// <summary>The engine version this stand-in plays.</summary>
        public static string unityVersion { get { return "2019.4.0f1"; } }

        /// <summary>No browser here: the address is shown as a line.</summary>
        public static void OpenURL(string url) { StandInInput.Notice("[OpenURL] " + url); }
    }

    /// <summary>The editor's console: each message is shown as a line.</summary>
    public static class Debug {
        public static void Log(object message) { StandInInput.Notice("[Log] " + message); }
        public static void LogWarning(object message) { StandInInput.Notice("[Warning] " + message); }
        public static void LogError(object message) { StandInInput.Notice("[Error] " + message); }
    }

    /// <summary>A text file, as an asset.</summary>
    public class TextAsset : Object {
        public TextAsset(string text) { this.text = text; }
        public string text { get; private set; }
    }

    public static class Resources {
        /// <summary>The stand-in keeps a loaded asset in memory for the run (its file is read again only after AssetDatabase.Refresh), so nothing is unloaded.</summary>
        public static void UnloadAsset(Object assetToUnload) {}
    }
}
