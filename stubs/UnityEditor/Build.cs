// Stand-in for the Unity Editor API: build targets and the build's post-process callbacks, importers,
// scripts and their execution order, editor preferences.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace UnityEditor {

    public enum BuildTarget { StandaloneOSX = 2, StandaloneWindows = 5, Android = 13, WSAPlayer = 21, StandaloneLinux64 = 24, PS4 = 31, XboxOne = 33, tvOS = 37, Switch = 38 }

    public enum WSASDK { SDK80, SDK81, PhoneSDK81, UniversalSDK81, UWP }

    /// <summary>
    /// Only None is defined here; Unity's BuildOptions has many more flags.
    /// </summary>
    public enum BuildOptions { None = 0 }

    public static class BuildPipeline {
        /// <summary>No player is built here; the build's [PostProcessBuild] callbacks run with the target and path, as after a build.</summary>
        public static string BuildPlayer(string[] levels, string locationPathName, BuildTarget target, BuildOptions options) {
            foreach(var method in StandInTypes.All().SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))) {
                if(method.IsDefined(typeof(Callbacks.PostProcessBuildAttribute), false)) StandInTypes.Invoke(method, null, new object[] { target, locationPathName });
            }
            return "";
        }
    }

    public class AssetImporter : UnityEngine.Object {
        private static readonly Dictionary<string, AssetImporter> importers = new Dictionary<string, AssetImporter>();

        /// <summary>The importer of the file at path (a plugin importer for a library), else null.</summary>
        public static AssetImporter GetAtPath(string path) {
            if(!File.Exists(Path.Combine(Application.projectFolder, path))) return null;
            AssetImporter importer;
            if(!importers.TryGetValue(path, out importer)) importers[path] = importer = path.EndsWith(".dll") ? new PluginImporter() : new AssetImporter();
            importer.path = path;
            return importer;
        }

        private string path;

        /// <summary>Shows the reimport as a notice: the file and, for a plugin, the platforms it is compatible with.</summary>
        public void SaveAndReimport() {
            var plugin = this as PluginImporter;
            StandInInput.Notice("[Reimport] " + path + (plugin != null ? ": compatible with " + string.Join(", ", plugin.compatible) : ""));
        }
    }

    public sealed class PluginImporter : AssetImporter {
        internal readonly HashSet<BuildTarget> compatible = new HashSet<BuildTarget>();

        public bool GetCompatibleWithPlatform(BuildTarget platform) { return compatible.Contains(platform); }

        public void SetCompatibleWithPlatform(BuildTarget platform, bool enable) {
            if(enable) compatible.Add(platform);
            else compatible.Remove(platform);
        }
    }

    /// <summary>A script asset: the class it defines.</summary>
    public sealed class MonoScript : UnityEngine.Object {
        private readonly Type type;

        internal MonoScript(Type type) {
            this.type = type;
            name = type != null ? type.Name : "";
        }

        public Type GetClass() { return type; }
    }

    public static class MonoImporter {
        private static readonly Dictionary<Type, int> executionOrder = new Dictionary<Type, int>();

        public static int GetExecutionOrder(MonoScript script) {
            int order;
            return script.GetClass() != null && executionOrder.TryGetValue(script.GetClass(), out order) ? order : 0;
        }

        public static void SetExecutionOrder(MonoScript script, int order) { executionOrder[script.GetClass()] = order; }
    }

    public static class EditorPrefs {
        /// <summary>
        /// Values live only in this dictionary for the run; Unity's EditorPrefs keep them across
        /// editor sessions.
        /// </summary>
        private static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static bool GetBool(string key) { return GetBool(key, false); }

        public static bool GetBool(string key, bool defaultValue) {
            object value;
            return prefs.TryGetValue(key, out value) && value is bool ? (bool)value : defaultValue;
        }

        public static void SetBool(string key, bool value) { prefs[key] = value; }
    }
}

namespace UnityEditor.Callbacks {

    /// <summary>
    /// Unlike Unity's, this attribute takes no callback order, so BuildPlayer calls the callbacks
    /// in the order reflection lists them.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class PostProcessBuildAttribute : Attribute {}
}

namespace UnityEditorInternal {

    public static class InternalEditorUtility {
        /// <summary>
        /// Always false here; in Unity it is true when the editor runs with -batchmode.
        /// </summary>
        public static bool inBatchMode { get { return false; } }

        /// <summary>
        /// Always true here, whereas Unity answers by the editor's license.
        /// </summary>
        public static bool HasPro() { return true; }
    }
}
