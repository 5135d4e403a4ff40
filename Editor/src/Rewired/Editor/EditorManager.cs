/*
 * Locates the Rewired install folder under the Unity project's Assets folder and reads platform
 * flags from an editor bridge type through reflection. It also keeps platform-specific plugin
 * files and the core DLL's import settings in line with the active build target. The static
 * constructor runs when the editor loads scripts; outside batch mode it hooks the editor update
 * loop and the build-target-changed event, and marks initialization as pending. The first update
 * tick that is neither playing nor compiling finds the folder, loads platform info, runs the
 * installer, and then checks for a required Input Manager axis. Several path properties are built
 * from the located folder, so they only hold real locations after that tick.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEditor;

namespace Rewired.Editor {

    [InitializeOnLoad]
    [CustomObfuscation(rename = false)]
    internal class EditorManager {

        /// <summary>
        /// Folder names, relative paths and file names used to build locations under the Rewired
        /// folder and under Assets/Plugins.
        /// </summary>
        public const string AssetsFolder = "Assets";
        public const string RewiredFolder = "Rewired";
        public const string DataFolder = "Data";
        public const string ResourcesFolder = "Resources";
        public const string AssetsRoot = "Assets";
        public const string PluginsFolder = "Plugins";
        public const string RewiredTempFolder = "RewiredTemp";
        public const string MetroFolder = "Metro";
        public const string Win80Folder = "Win80";
        public const string Win81Folder = "Win81";
        public const string WindowsPhone81Folder = "WindowsPhone81";
        public const string UwpFolder = "UWP";
        public const string Il2CppFolder = "IL2CPP";
        public const string DocumentationFolder = "Documentation";
        public const string IntegrationFolder = "Integration";
        public const string ExtrasFolder = "Extras";
        public const string PlatformsFolder = "Platforms";
        public const string RuntimeLibrariesPath = "Internal/Libraries/Runtime";
        public const string RuntimeCoreDllPath = "Internal/Libraries/Runtime/Rewired_Core.dll";
        public const string InternalFolder = "Internal";
        public const string DataFolderPrimary = "Data";
        public const string DataRoot = "Data";
        public const string EditorSettingsPath = "Data/EditorSettings.asset";
        public const string InternalAssetsPath = "Internal/Assets";
        public const string PluginsRoot = "Plugins";
        public const string RuntimeResourcesPath = "Internal/Libraries/Runtime/Resources";
        public const string RuntimeLibsPath = "Internal/Libraries/Runtime/Resources/Libs";
        public const string InputManagerSettingsPath = "Internal/Assets/InputManagerSettings.json";
        public const string DataResourcesPath = "Data/Resources";
        public const string RuntimeDataAssetPath = "Data/Resources/RuntimeData.asset";
        public const string EditorPlatformDataPath = "Internal/Data/EditorData/EditorPlatformData.asset";
        /// <summary>
        /// Scripting define symbols; OuyaSymbol is checked for Android builds in
        /// OnPostprocessBuild.
        /// </summary>
        public const string OuyaSymbol = "REWIRED_OUYA";
        public const string OuyaForgetVSymbol = "REWIRED_USE_OUYA_SDK_ON_FORGETV";
        public const string DisableLocationServiceSymbol = "REWIRED_UNITY_INPUT_OVERRIDE_DISABLE_LOCATION_SERVICE";
        public const string XboxOneDisableVibrationSymbol = "REWIRED_XBOXONE_DISABLE_VIBRATION";
        public const string CoreDllName = "Rewired_Core.dll";
        public const string CoreDllFileName = "Rewired_Core.dll";
        public const string Windows8StoreDllName = "Rewired_Windows8Store.dll";
        public const string CoreDllBinary = "Rewired_Core.dll";
        public const string CoreDllFile = "Rewired_Core.dll";
        public const string OuyaFolder = "Ouya";
        public const string OuyaInputSourceFile = "OuyaInputSource.cs";
        public const string WindowsBytesName = "Rewired_Windows.bytes";
        public const string OsxBytesName = "Rewired_OSX.bytes";
        public const string LinuxBytesName = "Rewired_Linux.bytes";
        public const string InputManagerScriptGuid = "8585f7dd92f1408baa6b387bf5293e42";

        /// <summary>
        /// EditorPrefs key that is set when the user picks "Don't Show Again" in the Input Manager
        /// warning; while it is true, the axis check is skipped.
        /// </summary>
        private const string IgnoreInputManagerEntryWarningKey = "Rewired.Editor.IgnoreInputManagerEntryWarning";

        /// <summary>
        /// Project-relative path such as "Assets/Plugins/Rewired", filled by FindRewiredFolder;
        /// Initialize uses the empty value to tell that the search hasn't run yet.
        /// </summary>
        private static string rewiredPath;
        /// <summary>
        /// Despite the name, this holds the absolute path of the Rewired folder itself (dataPath
        /// plus the relative part), e.g. "C:/Proj/Assets/Plugins/Rewired".
        /// </summary>
        private static string projectRootPath;
        /// <summary>
        /// These are copied from the editor bridge by LoadPlatformInfo and keep their default
        /// values if the bridge type isn't found.
        /// </summary>
        private static Rewired.Platforms.EditorPlatform editorPlatform;
        private static Rewired.Platforms.Platform platform;
        private static Rewired.Platforms.WebplayerPlatform webplayerPlatform;
        private static bool isEditor;
        /// <summary>
        /// Set by the static constructor and cleared at the start of Initialize, so the update hook
        /// does its work once per script load.
        /// </summary>
        private static bool initializePending;
        /// <summary>
        /// Build target names, matched case-insensitively against BuildTarget.ToString(), for which
        /// SetCoreDllPlatformCompatibility enables the core DLL.
        /// </summary>
        private static string[] coreDllPlatformNames;

        public static string RewiredPath {
            get {
                return rewiredPath;
            }
        }

        public static string ProjectRootPath {
            get {
                return projectRootPath;
            }
        }

        /// <summary>
        /// Built from projectRootPath, so this and the similar properties below return paths
        /// starting with "/Internal" or "/Documentation" until FindRewiredFolder has run.
        /// </summary>
        public static string ProjectInternalAssetsPath {
            get {
                return projectRootPath + "/Internal/Assets";
            }
        }

        /// <summary>
        /// Absolute path of Assets/Plugins; the Metro paths below nest under it rather than under
        /// the Rewired folder.
        /// </summary>
        public static string PluginsPath {
            get {
                return UnityEngine.Application.dataPath + "/Plugins";
            }
        }

        /// <summary>
        /// Places the temp folder beside Assets; ParentFolderPath already ends with '/', so no
        /// separator is added.
        /// </summary>
        public static string RewiredTempPath {
            get {
                return ParentFolderPath + RewiredTempFolder;
            }
        }

        public static string MetroPath {
            get {
                return PluginsPath + "/Metro";
            }
        }

        public static string Win80Path {
            get {
                return PluginsPath + "/Metro/Win80";
            }
        }

        public static string Win81Path {
            get {
                return PluginsPath + "/Metro/Win81";
            }
        }

        public static string WindowsPhone81Path {
            get {
                return PluginsPath + "/Metro/WindowsPhone81";
            }
        }

        public static string UwpRuntimePath {
            get {
                return projectRootPath + "/Internal/Libraries/Runtime/UWP";
            }
        }

        public static string Il2CppRuntimePath {
            get {
                return projectRootPath + "/Internal/Libraries/Runtime/UWP/IL2CPP";
            }
        }

        public static string DocumentationPath {
            get {
                return projectRootPath + "/Documentation";
            }
        }

        public static string IntegrationPath {
            get {
                return projectRootPath + "/Integration";
            }
        }

        public static string ExtrasPath {
            get {
                return projectRootPath + "/Extras";
            }
        }

        public static string PlatformsPath {
            get {
                return projectRootPath + "/Platforms";
            }
        }

        /// <summary>
        /// Drops the last segment of dataPath and keeps a trailing slash: "C:/Proj/Assets" splits
        /// into "C:", "Proj", "Assets", and the loop joins the first two into "C:/Proj/". A leading
        /// '/' survives as an empty first part, so "/home/p/Assets" becomes "/home/p/".
        /// </summary>
        public static string ParentFolderPath {
            get {
                string path = "";
                string[] parts = UnityEngine.Application.dataPath.Split(new char[] { '/' });
                for (int i = 0; i < parts.Length - 1; i++) {
                    path = path + parts[i] + "/";
                }
                return path;
            }
        }

        public static string ProjectSettingsPath {
            get {
                return ParentFolderPath + "ProjectSettings";
            }
        }

        public static string RewiredBackupPath {
            get {
                return ParentFolderPath + "RewiredBackup";
            }
        }

        public static Rewired.Platforms.EditorPlatform EditorPlatform {
            get {
                return editorPlatform;
            }
        }

        public static Rewired.Platforms.Platform Platform {
            get {
                return platform;
            }
        }

        public static Rewired.Platforms.WebplayerPlatform WebplayerPlatform {
            get {
                return webplayerPlatform;
            }
        }

        public static bool IsEditor {
            get {
                return isEditor;
            }
        }

        /// <summary>
        /// True when Unity runs from the command line without a UI; it suppresses the event hooks
        /// and the installer run.
        /// </summary>
        private static bool InBatchMode {
            get {
                return UnityEditorInternal.InternalEditorUtility.inBatchMode;
            }
        }

        static EditorManager() {
            rewiredPath = string.Empty;
            projectRootPath = string.Empty;
            coreDllPlatformNames = new string[] {
                "PS3",
                "PS4",
                "PSP2",
                "PSM",
                "XBOX360",
                "XboxOne",
                "WiiU",
                "N3DS",
                "SamsungTV",
                "Tizen",
                "tvOS",
                "BlackBerry",
                "Switch"
            };
            // In batch mode no hooks are registered and initializePending stays false, so
            // initialization never runs from the update loop.
            if (InBatchMode) return;
            // Re-checks platform files and DLL compatibility whenever the active build target
            // changes.
            EditorUserBuildSettings.activeBuildTargetChanged = new Action(OnBuildTargetChanged);
            // Delegate.Combine appends this handler to any existing update handlers instead of
            // replacing them.
            EditorApplication.update = (EditorApplication.CallbackFunction)Delegate.Combine(EditorApplication.update, new EditorApplication.CallbackFunction(OnEditorUpdate));
            initializePending = true;
        }

        private static void OnEditorUpdate() {
            // While playing or compiling, the pending flag stays set, so a later idle tick does
            // the work.
            if (EditorApplication.isPlaying || EditorApplication.isCompiling) return;
            if (!initializePending) return;

            try {
                // Initialize clears the pending flag before anything else, so a failure here is
                // logged once and not retried on later ticks.
                Initialize();
            } catch (Exception ex) {
                Logger.LogError("Error detecting platform!\n\n" + ex, false);
            }

            try {
                // One representative axis name stands in for the whole set of entries; if it is
                // undefined, the entries are treated as missing.
                if (!EditorPrefs.GetBool(IgnoreInputManagerEntryWarningKey) && !InputAxisChecker.IsAxisDefined("Joy1Axis1")) {
                    // DisplayDialog returns true for "Close" and false for "Don't Show Again", so
                    // only the second choice stores the suppress flag.
                    if (!EditorUtility.DisplayDialog(
                        "Rewired Installation Issue Detected",
                        "Some required Unity Input Manager entries are missing. You should reinstall Rewired from the menu:\n\nWindow -> Rewired -> Setup -> Run Installer\n\nYou will not lose input configuration data by reinstalling.",
                        "Close",
                        "Don't Show Again")) {
                        EditorPrefs.SetBool(IgnoreInputManagerEntryWarningKey, true);
                    }
                }
            } catch (Exception ex) {
                Logger.LogError("Error verifying input manager entries!\n\n" + ex, false);
            }
        }

        private static void OnBuildTargetChanged() {
            CheckPlatformFiles(EditorUserBuildSettings.activeBuildTarget);
            SetCoreDllPlatformCompatibility();
        }

        private static void Initialize() {
            initializePending = false;
            // The folder is searched only once per script load; later calls reuse the cached path.
            if (rewiredPath == string.Empty) FindRewiredFolder();
            LoadPlatformInfo();
            // Batch mode stops after loading platform info, so the installer is skipped.
            if (InBatchMode) return;
            Installer.Install(false);
        }

        private static void LoadPlatformInfo() {
            // Looks up the bridge type by name in the Unity editor assembly; if it is absent, the
            // method returns and the platform fields stay unchanged.
            Type bridgeType = Rewired.Utils.ReflectionTools.GetTypeInUnityEditorAssembly("Rewired.Editor.UnityEditorBridge", false);
            if (bridgeType == null) return;

            const BindingFlags fieldFlags = BindingFlags.GetField | BindingFlags.NonPublic | BindingFlags.Static;

            // Invoked first so the static fields read below are copied after the bridge's own
            // setup has run.
            bridgeType.InvokeMember("Initialize", BindingFlags.InvokeMethod | BindingFlags.NonPublic | BindingFlags.Static, null, null, null);

            FieldInfo field = bridgeType.GetField("editorPlatform", fieldFlags);
            // The fields are static, so the object passed to GetValue is ignored. GetField returns
            // null for a missing name, and the resulting exception reaches the catch in
            // OnEditorUpdate.
            editorPlatform = (Rewired.Platforms.EditorPlatform)field.GetValue(bridgeType);

            field = bridgeType.GetField("platform", fieldFlags);
            platform = (Rewired.Platforms.Platform)field.GetValue(bridgeType);

            field = bridgeType.GetField("webplayerPlatform", fieldFlags);
            webplayerPlatform = (Rewired.Platforms.WebplayerPlatform)field.GetValue(bridgeType);

            field = bridgeType.GetField("isEditor", fieldFlags);
            isEditor = (bool)field.GetValue(bridgeType);
        }

        private static void FindRewiredFolder() {
            string dataPath = UnityEngine.Application.dataPath;
            // Recursive search of every folder under Assets; the first path, in the order
            // returned, that passes both checks is used.
            string[] directories = Directory.GetDirectories(dataPath, "*", SearchOption.AllDirectories);
            for (int i = 0; i < directories.Length; i++) {
                // Returned paths may use backslashes on Windows while dataPath uses '/', so they
                // are normalized before the suffix test and before the dataPath prefix is cut off.
                directories[i] = EditorUtils.FileTools.ConvertBackslashes(directories[i]);
                if (!directories[i].EndsWith(RewiredFolder, StringComparison.OrdinalIgnoreCase)) continue;
                // The suffix test alone also accepts names like "NotRewired", so the core DLL must
                // exist to confirm the folder.
                if (!File.Exists(directories[i] + "/Internal/Libraries/Runtime/Rewired_Core.dll")) continue;

                rewiredPath = directories[i];
                // With dataPath "C:/Proj/Assets" and a match at "C:/Proj/Assets/Plugins/Rewired",
                // the tail is "/Plugins/Rewired". That gives projectRootPath
                // "C:/Proj/Assets/Plugins/Rewired" and rewiredPath "Assets/Plugins/Rewired".
                rewiredPath = rewiredPath.Substring(dataPath.Length, rewiredPath.Length - dataPath.Length);
                projectRootPath = dataPath + rewiredPath;
                rewiredPath = "Assets" + rewiredPath;
                return;
            }
            // No folder passed both checks; OnEditorUpdate catches and logs this.
            throw new Exception("Cannot find the Rewired folder! If you have changed its name, change it back to Rewired.");
        }

        private static void CheckPlatformFiles(BuildTarget target) {
            // Only the WSA target needs these extra files; every other target returns at once.
            if (target != BuildTarget.WSAPlayer) return;

            bool filesMissing = false;
            bool useUwp = false;

            // useUwp becomes true only when the editor supports UWP and the current wsaSDK value's
            // enum name contains "UWP". The property is read by reflection, and any failure leaves
            // it false, which selects the Windows 8 file set.
            if (Rewired.Utils.UnityTools.supportsWindowsUWP) {
                PropertyInfo sdkProperty = typeof(EditorUserBuildSettings).GetProperty("wsaSDK", BindingFlags.GetProperty | BindingFlags.Public | BindingFlags.Static);
                if (sdkProperty != null) {
                    try {
                        // wsaSDK is a static property, so the object passed to GetValue is
                        // ignored.
                        int sdkValue = (int)sdkProperty.GetValue(sdkProperty, null);
                        int[] values = (int[])(object)Enum.GetValues(typeof(WSASDK));
                        string[] names = Enum.GetNames(typeof(WSASDK));
                        // The value's position in the values array gives its name; -1 means an
                        // unknown value and keeps useUwp false.
                        int index = Array.IndexOf<int>(values, sdkValue);
                        if (index >= 0 && names[index].Contains(UwpFolder)) useUwp = true;
                    } catch {
                    }
                }
            }

            if (!useUwp) {
                // Windows 8 set: the core DLL in the 8.0, 8.1 and Phone 8.1 folders plus the store
                // DLL in the 8.0 folder; any single missing file triggers the prompt.
                if (!File.Exists(Win80Path + "/Rewired_Core.dll") ||
                    !File.Exists(Win80Path + "/Rewired_Windows8Store.dll") ||
                    !File.Exists(Win81Path + "/Rewired_Core.dll") ||
                    !File.Exists(WindowsPhone81Path + "/Rewired_Core.dll")) {
                    filesMissing = true;
                }
            } else if (Rewired.Utils.UnityTools.supportsWindowsUWP) {
                // UWP set: the core DLL in both the UWP and IL2CPP runtime folders.
                if (!File.Exists(UwpRuntimePath + "/Rewired_Core.dll") ||
                    !File.Exists(Il2CppRuntimePath + "/Rewired_Core.dll")) {
                    filesMissing = true;
                }
            }

            if (!filesMissing) return;

            // Offers only the installer for the file set that was checked; "Cancel" leaves the
            // files missing, and the prompt returns on the next switch to this target.
            if (!useUwp) {
                if (EditorUtility.DisplayDialog("Rewired Windows 8 Store", "Required files are missing for Windows 8 Store publishing. Would you like to install these files now?", "Install", "Cancel")) {
                    Installer.InstallWin8StoreFilesNow(false);
                }
                return;
            }

            if (!Rewired.Utils.UnityTools.supportsWindowsUWP) return;
            if (EditorUtility.DisplayDialog("Rewired Windows Universal", "Required files are missing for Windows Universal publishing. Would you like to install these files now?", "Install", "Cancel")) {
                Installer.InstallUWPFilesNow(false);
            }
        }

        /// <summary>
        /// Unity calls this after each build because of the PostProcessBuild attribute.
        /// </summary>
        [UnityEditor.Callbacks.PostProcessBuild]
        [CustomObfuscation(rename = false)]
        public static void OnPostprocessBuild(BuildTarget target, string pathToBuiltProject) {
            // Only Android builds are checked, and only a warning is logged when the OuyaSymbol
            // define is set; the build output is not changed.
            if (target != BuildTarget.Android) return;
            if (EditorUtils.UnityTools.ContainsScriptingSymbol(BuildTargetGroup.Android, OuyaSymbol)) {
                Logger.LogWarning("Building for Ouya is enabled. To disable building for Ouya, go to Menu -> Rewired -> Global Options.");
            }
        }

        public static void SetCoreDllPlatformCompatibility() {
            // Uses the project-relative RewiredPath because AssetImporter.GetAtPath takes
            // "Assets/..." paths. Before FindRewiredFolder runs, this becomes "/Internal/..." and
            // no importer is found.
            string dllPath = RewiredPath + "/Internal/Libraries/Runtime/Rewired_Core.dll";
            PluginImporter importer = (PluginImporter)AssetImporter.GetAtPath(dllPath);
            if (importer == null) {
                Logger.LogError("Rewired_Core.dll not found!", false);
                return;
            }

            BuildTarget target = EditorUserBuildSettings.activeBuildTarget;
            string targetName = target.ToString();
            // A target whose name is not in the list leaves the importer untouched.
            for (int i = 0; i < coreDllPlatformNames.Length; i++) {
                if (!targetName.Equals(coreDllPlatformNames[i], StringComparison.OrdinalIgnoreCase)) continue;
                // Reimports only when the setting actually changed, so switching to an already
                // enabled target does not trigger a reimport.
                if (!EnableCompatibility(importer, target)) return;
                importer.SaveAndReimport();
                return;
            }
        }

        /// <summary>
        /// Returns whether it changed anything, and false when the DLL is already marked compatible
        /// with the target. It only enables the given target and never disables any other.
        /// </summary>
        private static bool EnableCompatibility(PluginImporter importer, BuildTarget target) {
            if (importer.GetCompatibleWithPlatform(target)) return false;
            importer.SetCompatibleWithPlatform(target, true);
            return true;
        }
    }
}
