// Stand-in for the Unity engine API: the application's folders and resource unloading.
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
    }

    public static class Resources {
        /// <summary>The stand-in keeps its assets in memory only (it cannot load them again from disk), so nothing is unloaded.</summary>
        public static void UnloadAsset(Object assetToUnload) {}
    }
}
